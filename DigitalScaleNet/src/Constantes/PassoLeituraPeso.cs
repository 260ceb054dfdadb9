/*
 * Gives its four values the fixed integer codes 0 through 3.
 */
namespace DigitalScaleNet.Constantes
{
    internal enum PassoLeituraPeso
    {
        escreverCmdr = 0,
        lerCounts = 1,
        lerPeso = 2,
        lerDadosInstrumento = 3
    }
}
