using System.Text.RegularExpressions;

namespace DigitalScaleNet.Modelo
{
    class CmdInfo
    {
        public string  nome;
        public double? maxValue;
        public Regex   regExp;
        public bool    protegido;
        public CmdInfo(string nome)
        {
            this.nome = nome;
        }

        /// <summary>
        /// Null means no length check is made on the reply.
        /// </summary>
        public int? Tamanho { get; set; } //Usar numerador da maybe (?), pois Tamanho só será obrigatório nos comandos que não tenham conversão de string para inteiro já embutida
    }
}
