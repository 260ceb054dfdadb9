/*
 * Carries a 1024-byte receive buffer as async state; each instance gets its own array.
 */
namespace DigitalScaleNet.Comunicacao
{
    class Estado
    {
        public byte[] Buffer { get; set; } = new byte[1024];
    }
}
