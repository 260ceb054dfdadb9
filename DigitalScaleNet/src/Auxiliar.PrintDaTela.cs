/*
 * Saves a PNG snapshot of a form's on-screen area into a Log\PrintScreen subfolder and returns the
 * saved file's path. SalvaPrintDaTela builds the file name from the caller's name, title, serial
 * number and a timestamp, then passes it through retirarCaracteresIlegais before prepending the
 * folder. Any failure is shown through Fncbase.ExibeErro, and the method then returns an empty
 * string. Avalanche and Indicador are plain string holders with get/set properties.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DigitalScaleNet
{
    namespace Auxiliar
    {
    public static partial class Funcs
    {

        /// <summary>
        /// Returns the full file path on success, or "" after showing the error. The folder
        /// argument is joined by plain concatenation, so it must end with a separator. aStrTitulo
        /// serves both as the error dialog title and as part of the file name.
        /// </summary>
        public static string SalvaPrintDaTela(Form aForm, string aStrPastaProgramData, string aStrNome, string aStrNumeroDeSerie, string aStrTitulo)
        {
            Bitmap lBmp = null;
            Fncbase.ExibeErro lExibeErro = new Fncbase.ExibeErro(aStrTitulo);
            string lStrData;
            // The timestamp only goes down to the second. Two captures with the same name, title
            // and serial within one second get the same path, and File.Create then overwrites the
            // first file.
            lStrData = DateTime.Now.ToString("yyyyMMddHHmmss");
            string lStrNomeArquivo;
            lStrNomeArquivo = "";
            try
            {
                lExibeErro.Acao = "Preparando para salvar o arquivo de print-screen";
                lBmp = new Bitmap(aForm.Width, aForm.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                // CopyFromScreen reads the live screen at the form's position, so any window
                // covering the form is captured too.
                // Only the part on the screen is copied (under X11 a region off the screen ends the
                // process); the rest of the image stays blank.
                Rectangle lRetTela = Rectangle.Intersect(aForm.Bounds, SystemInformation.VirtualScreen);
                if (!lRetTela.IsEmpty)
                {
                    // Source and destination offsets differ when the form sticks out of the
                    // screen. Example: a 400x300 form at (-100, 50) on a screen starting at (0, 0)
                    // gives an intersection at (0, 50) sized 300x300, which is drawn at (100, 0)
                    // in the bitmap. The left 100 columns stay transparent.
                    Graphics.FromImage(lBmp).CopyFromScreen(lRetTela.Left, lRetTela.Top, lRetTela.Left - aForm.Left, lRetTela.Top - aForm.Top, lRetTela.Size, CopyPixelOperation.SourceCopy);
                }
                lStrNomeArquivo = aStrNome + "_" + aStrTitulo + "_" + aStrNumeroDeSerie + "_" + lStrData + ".png";
                // The name is cleaned before the folder is prepended, so the folder's own
                // backslashes survive. Characters in the name, title or serial are stripped, not
                // replaced: "A/B:1" becomes "AB1".
                lStrNomeArquivo = retirarCaracteresIlegais(lStrNomeArquivo);
                lStrNomeArquivo = aStrPastaProgramData + @"Log\PrintScreen\" + lStrNomeArquivo;
                lExibeErro.Acao = "Salvanto o arquivo de print screen: " + lStrNomeArquivo;
                // CreateDirectory also creates missing parent folders and does nothing if the
                // folder already exists.
                System.IO.Directory.CreateDirectory(aStrPastaProgramData + @"Log\PrintScreen\");
                // Through a managed stream, so Mono's MONO_IOMAP maps the backslashes as well.
                using (var lFs = System.IO.File.Create(lStrNomeArquivo))
                {
                    lBmp.Save(lFs, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            catch (Exception f)
            {
                // Cleared here because an exception can occur after the name was built, for
                // example while creating or writing the file.
                lStrNomeArquivo = "";
                lExibeErro.Exibir(f);
            }
            return lStrNomeArquivo;
        }

        /// <summary>
        /// Deletes each of nine characters that Windows forbids in file names, leaving the rest
        /// unchanged. Because it removes rather than substitutes, different inputs can map to the
        /// same result, such as "a:b" and "ab".
        /// </summary>
        public static string retirarCaracteresIlegais(string texto)
        {
            string lStrEnche = "";
            texto = texto.Replace(@"\", lStrEnche);
            texto = texto.Replace("/", lStrEnche);
            texto = texto.Replace(":", lStrEnche);
            texto = texto.Replace("*", lStrEnche);
            texto = texto.Replace("?", lStrEnche);
            texto = texto.Replace("\"", lStrEnche);
            texto = texto.Replace("<", lStrEnche);
            texto = texto.Replace(">", lStrEnche);
            texto = texto.Replace("|", lStrEnche);
            return texto;
        }
    }
    }

    
    public class Avalanche
    {
        private string  resto;

        public string restoo
         {
            get { return resto; }
            set { resto = value; }
        }
        /// <summary>
        /// Returns "" regardless of restoo.
        /// </summary>
        public string legal()
        {
            return "";
        }
    }

    /// <summary>
    /// Holds the code, name and serial number as strings with no validation or conversion.
    /// </summary>
    public class Indicador
    {
        private string lStrCodigo;
        private string lStrNome;
        private string lStrNumeroDeSerie;

        public string  Codigo
        {
            get { return lStrCodigo; }
            set { lStrCodigo = value; }
        }

        public string Nome
        {
            get { return lStrNome; }
            set { lStrNome = value; }
        }

        public string NumeroDeSerie
        {
            get { return lStrNumeroDeSerie; }
            set { lStrNumeroDeSerie = value; }
        }
       
    }
}
