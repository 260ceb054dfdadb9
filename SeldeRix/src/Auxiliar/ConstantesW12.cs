/*
 * ConstantesW12 is an empty internal class; it declares no members.
 */
namespace SeldeRix.Auxiliar;

internal class ConstantesW12
{
}
