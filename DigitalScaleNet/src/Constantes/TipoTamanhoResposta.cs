/*
 * Codes four values 0 to 3. divergente, 0, is the default.
 */
namespace DigitalScaleNet.Constantes
{
    internal enum TipoTamanhoResposta
    {
        divergente = 0,
        menor = 1,
        maior = 2,
        ok = 3
    }
}
