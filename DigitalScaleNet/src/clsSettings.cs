/*
 * Keeps named settings as child elements under the root of one XML file. The constructor loads the
 * file once. getParametro reads a child's text and falls back to a caller default. setParametro
 * edits or appends children in memory only, and nothing reaches disk until Save writes the whole
 * document back to the same path.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace DigitalScaleNet
{
    public class clsSettings
    {
        private XmlNodeList loXmlNodelist;
        private XmlDocument loXmlDocument;
        private XmlElement newElem;

        private string lStrNomeArquivo = "";
        public clsSettings(string aStrNomeDoArquivo)
        {
            lStrNomeArquivo = aStrNomeDoArquivo;

            carregaXml();
        }

        public void carregaXml()
        {
            loXmlDocument = new XmlDocument();

            try
            {
                loXmlDocument.Load(lStrNomeArquivo);
            }
            catch (Exception)
            {
                // Any load failure, such as a missing or malformed file, starts an empty Config
                // root, so later reads return their defaults and Save can create the file.
                loXmlDocument.LoadXml("<Config></Config>");
            }
        }
        public enum TipoDado
        {
            AlfaNumerico,
            Booleano,
            Numerico
        }
        public string getParametro(string aStrNomeDoParametro, string aStrValorPadrao, TipoDado aTpDado)
        {
            string lStrValor = null;

            try
            {
                // The indexer gives null when no child has this name, so InnerText throws and the
                // default is used.
                lStrValor = loXmlDocument.DocumentElement[aStrNomeDoParametro].InnerText;
            }
            catch (Exception)
            {
                lStrValor = aStrValorPadrao;
            }

            switch (aTpDado)
            {
                case TipoDado.AlfaNumerico:
                    break;

                case TipoDado.Booleano:
                    try
                    {
                        // Accepts true or false text in any case and normalizes it, so TRUE comes
                        // back as True. Text like 1 throws and yields the default, which itself is
                        // never checked.
                        bool lBoValor = Convert.ToBoolean(lStrValor);
                        lStrValor = lBoValor.ToString();
                    }
                    catch (Exception)
                    {
                        lStrValor = aStrValorPadrao;
                    }
                    break;

                case TipoDado.Numerico:
                    if (!Simulate.IsNumeric(lStrValor))
                    {
                        lStrValor = aStrValorPadrao;
                    }
                    break;
            }

            return lStrValor;
        }
        public void setParametro(string aStrNomeDoParametro, string aStrValor)
        {
            try
            {
                loXmlDocument.DocumentElement[aStrNomeDoParametro].InnerText = aStrValor;
            }
            catch (System.Exception)
            {
                // Reached when the lookup found no element of this name; the new element goes
                // after the existing children.
                newElem = loXmlDocument.CreateElement(aStrNomeDoParametro);
                newElem.InnerText = aStrValor;
                loXmlDocument.DocumentElement.AppendChild(newElem);
            }
        }
        public bool Save()
        {
            try
            {
                loXmlDocument.Save(lStrNomeArquivo);

                return true;
            }
            catch (System.Exception ex)
            {
                // The failure is reported to the user and the in-memory changes stay unsaved.
                MessageBox.Show("Erro ao salvar o arquivo:\n" + lStrNomeArquivo + "\n" + ex.Message);

                return false;
            }
        }
    }
}
