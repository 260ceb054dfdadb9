/*
 * Holds a start flag and two timing values that only the assembly can set.
 */
namespace DigitalScaleNet.Modelo
{
    class ControlePorta
    {
        public bool   Start { get; internal set; }
        public double TryTm { get; internal set; }
        public double Tm    { get; internal set; }
    }
}
