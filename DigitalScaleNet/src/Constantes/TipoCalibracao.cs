/*
 * Codes five values 0 to 4. nenhuma, 0, is the default.
 */
namespace DigitalScaleNet.Constantes
{
    internal enum TipoCalibracao
    {
        nenhuma = 0,
        capacidadeDivisao = 1,
        zero = 2,
        peso = 3,
        equalizacao = 4
    }
}
