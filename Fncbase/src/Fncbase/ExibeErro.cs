/*
 * Collects exception details in a text buffer and a flag, then shows them in a warning message
 * box, appends them to a file, or only keeps them. Every public entry point first calls LogaErro,
 * which adds the current Acao text plus the exception's message, source and stack trace. Entries
 * build up across calls until Exibir shows them or Clear runs. Set Acao before logging so the
 * context line matches the failing step.
 */
using System;
// referencia-se uma dll necessaria para o funcionamento, que é a Microsoft.VisualBasic
using Microsoft.VisualBasic;
using System.Windows.Forms;

namespace Fncbase
{
    public class ExibeErro
    {
        string lStrAcao;
        string lStrErro;
        /// <summary>
        /// Holds only the latest entry, while lStrErro holds every entry since the last Clear.
        /// </summary>
        string lStrLastErro;
        bool lBlnTemErro;
        string lStrProductName;

        public bool TemErro()
        {
            return lBlnTemErro;
        }

        /// <summary>
        /// Leaves Acao as it is, so the context carries over to later errors.
        /// </summary>
        public void Clear()
        {
            lStrErro = "";
            lStrLastErro = "";
            lBlnTemErro = false;
        }

        public ExibeErro(string aStrProductName)
        {
            lStrProductName = aStrProductName;
        }

        public string Acao
        {
            get
            {
                return lStrAcao;
            }
            set
            {
                lStrAcao = value;
            }
        }

        public void ExibeSeTiverErro()
        {
            if (lBlnTemErro)
            {
                Exibir();
            }
        }

        /// <summary>
        /// Shows all the accumulated text, titled with the product name, and then resets it.
        /// </summary>
        private void Exibir()
        {
            MessageBox.Show(lStrErro, lStrProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            Clear();
        }

        public void Exibir(Exception aErro)
        {
            LogaErro(aErro);
            Exibir();
        }

        public void printErro(Exception aErro)
        {
            LogaErro(aErro);              
        }

        public void SalvaErro(Exception aErro, string aStrArquivo)
        {
            LogaErro(aErro);
            try
            {
                // lStrErro is not reset here, so each call writes a timestamp line followed by
                // every entry gathered since the last Clear. Write failures are swallowed, and the
                // text stays in memory.
                Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(aStrArquivo, DateTime.Now + "\n" + lStrErro, true);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Example: with Acao "Salvar" and message "x", the entry is "Salvar\nx\nSource:
        /// …\nStacktrace: …\n".
        /// </summary>
        public void LogaErro(Exception aErro)
        {
            string lStrTexto = null;

            lStrTexto = lStrAcao + "\n";

            lStrTexto = lStrTexto + aErro.Message + "\n";
            lStrTexto = lStrTexto + "Source: " + aErro.Source + "\n";
            lStrTexto = lStrTexto + "Stacktrace: " + aErro.StackTrace + "\n";

            lStrErro += lStrTexto;
            lStrLastErro = lStrTexto;

            lBlnTemErro = true;
        }

    }
}
