using System;

namespace SeldeRix.Auxiliar
{
    /// <summary>
    /// Collects text fragments until Terminador arrives; the line-based counterpart to
    /// RespostaCompleta.
    /// </summary>
    internal class AnalisePacote
    {

        private string lStrDadoS, dadoCompletoTempS;

        public string Terminador { get; internal set; }  = "\r\n"; // Byte que finaliza a comunicação

        public string Dado
        {
            get { return lStrDadoS; }
            set { lStrDadoS = value; }
        }

        #region Métodos

        /// <summary>
        /// Aguarda até obter um delimitador valido
        /// </summary>
        /// <param name="dado">Dados vindo da leitura da porta de entrada</param>
        /// <returns>true se a comunicação está completa</returns>
        internal bool DadoCompleto(string dado)
        {

            bool valor = false;
            string lStrChar;
            try
            {
                // Avalia cada caracter
                for (int cont = 0; cont < dado.Length; cont++)
                {

                    lStrChar = dado.Substring(cont, 1);// pega um caracter
                    // String concatenation is O(n^2) for long fragments; the text is kept across
                    // calls until the terminator arrives.
                    dadoCompletoTempS += lStrChar;


                    if (dadoCompletoTempS.EndsWith(Terminador))
                    {
                        // If a chunk holds several terminators, only the last complete message is
                        // kept in Dado.
                        valor = true;
                        lStrDadoS = dadoCompletoTempS;
                        dadoCompletoTempS = "";
                    }

                }
            }
            catch (Exception ex)
            {
                // A null dado throws here and is reported as incomplete.
                valor = false;
            }

            return valor;
        }
        #endregion
    }
}
