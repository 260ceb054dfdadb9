/*
 * Represents a step size as an integer times a power of ten, and compares two instances by those
 * two fields.
 */
namespace SeldeRix.Modelo;
using System;
class Divisao
{
    public int Incremento { get; set; }
    public int CasasDecimais { get; set; }
    /// <summary>
    /// Example: Incremento 5 with CasasDecimais 2 gives 5 × 10^-2 = 0.05; a negative CasasDecimais
    /// scales up instead.
    /// </summary>
    public double Valor => Incremento * Math.Pow(10,- CasasDecimais);

    public override bool Equals(object obj)
    {
        if (obj == null || GetType() != obj.GetType())
            return false;

        Divisao p = (Divisao)obj;
        return Incremento == p.Incremento && CasasDecimais == p.CasasDecimais;
    }

    public override int GetHashCode()
    {
        return (base.GetHashCode());
    }
}
