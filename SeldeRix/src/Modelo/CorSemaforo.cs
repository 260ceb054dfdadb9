/*
 * Four values, from apagado (0) through amarelo (3), in declared order.
 */
namespace SeldeRix.modelo;

public enum CorSemaforo
{
    apagado,
    verde,
    vermelho,
    amarelo
}
