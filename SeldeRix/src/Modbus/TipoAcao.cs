/*
 * Enum with two values, lerPeso (0) and escreverParametros (1).
 */
namespace SeldeRix.Modbus;

internal enum TipoAcao
{
    lerPeso,
    escreverParametros
}
