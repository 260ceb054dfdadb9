/*
 * Enum with two values, escreverCmdr (0) and lerPeso (1).
 */
namespace SeldeRix.Constantes;

internal enum PassoLeituraPeso
{
    escreverCmdr,
    lerPeso
}
