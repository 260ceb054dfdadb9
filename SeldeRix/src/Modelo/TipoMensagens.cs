/*
 * Four values, from nenhuma (0) through siga (3), in declared order.
 */
namespace SeldeRix.modelo;

public enum TipoMensagens
{
    nenhuma,
    pare,
    aguarde,
    siga
}
