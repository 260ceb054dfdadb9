/*
 * Holds one command: code Cmdr, nullable Valor, and reply flags and texts whose setters are
 * internal to this assembly.
 */
namespace SeldeRix.Modelo;

using System;
internal class Comando
{
    public int Cmdr { get; set; }
    // need be Nullable type
    public int? Valor { get; set; }
    public bool RespostaOk { get; set; }
    public int Exc { get; internal set; }
    public int Aexc { get; internal set; }
    public bool Respondido { get; internal set; }
    public string Nome { get; internal set; }
    public string Descricao { get; internal set; }
}
