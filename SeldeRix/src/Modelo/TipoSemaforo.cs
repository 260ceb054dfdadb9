/*
 * Six values, from semaforo (0) through formatoDeX (5), in declared order.
 */
namespace SeldeRix.modelo;

public enum TipoSemaforo
{
    semaforo,
    setaPraCima,
    setaPraDireita,
    setaPraBaixo,
    setaPraEsquerda,
    formatoDeX
}
