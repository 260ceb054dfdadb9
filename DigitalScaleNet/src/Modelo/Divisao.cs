/*
 * Describes a division as an integer step and a number of decimal places. Valor is the step times
 * 10 to the minus places, so 5 and 2 give 0.05.
 */
using System;

namespace DigitalScaleNet.Modelo
{
    class Divisao
    {
        public int Incremento { get; set; }
        public int CasasDecimais { get; set; }
        public double Valor { get { return Incremento * Math.Pow(10, -CasasDecimais); } }

        public override bool Equals(object obj)
        {
            // The exact type check means an instance of a subclass never equals a Divisao.
            if (obj == null || !GetType().Equals(obj.GetType()))
                return false;
            var outra = (Divisao)obj;
            return Incremento == outra.Incremento && CasasDecimais == outra.CasasDecimais;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
