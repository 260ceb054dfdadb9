/*
 * Codes four values 0 to 3. TipoString, 0, is the default.
 */
namespace DigitalScaleNet.Modelo
{
    internal enum TipoResposta
    {
        TipoString = 0,
        TipoDouble = 1,
        TipoInteger = 2,
        TipoOk = 3
    }
}
