/*
 * Three values: portugues (0), ingles (1) and espanhol (2).
 */
namespace SeldeRix.modelo;

public enum TipoIdioma
{
    portugues,
    ingles,
    espanhol
}
