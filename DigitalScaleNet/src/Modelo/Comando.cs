/*
 * Carries one command's code, an optional value, the reply flags Respondido and RespostaOk, two
 * reply integers, and name and description text.
 */
using DigitalScaleNet.Constantes;

namespace DigitalScaleNet.Modelo
{
    class Comando
    {
        public int Cmdr { get; set; }
        public int? Valor { get; set; }
        public bool RespostaOk { get; set; }
        public int Exc { get; internal set; }
        public int Aexc { get; internal set; }
        public bool Respondido { get; internal set; }
        public string Nome { get; internal set; }
        public string Descricao { get; internal set; }
    }
}
