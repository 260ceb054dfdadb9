/*
 * Codes four values 0 to 3. lerPeso, 0, is the default.
 */
namespace DigitalScaleNet.Modbus
{
    internal enum TipoAcao
    {
        lerPeso = 0,
        lerParametros = 1,
        escreverParametros = 2,
        lerStatusDasCelulas = 3
    }
}
