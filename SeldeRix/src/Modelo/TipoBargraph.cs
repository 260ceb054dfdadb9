/*
 * Three values: SemBargraph (0), DireitaEsquerda (1), EsquerdaDireita (2).
 */
namespace SeldeRix.modelo;

public enum TipoBargraph
{
    SemBargraph,
    DireitaEsquerda,
    EsquerdaDireita
}
