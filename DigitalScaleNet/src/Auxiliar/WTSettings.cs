/*
 * Keeps name-value settings in an XML file whose root holds one child element per parameter, named
 * after it, with the value as its text. The constructor reads the file once into memory.
 * getParametro and setParametro work on that in-memory copy, and only Save writes it back to the
 * same path.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace DigitalScaleNet.Auxiliar
{
    public class WTSettings
    {

        public enum TipoDado
        {
            AlfaNumerico = 0,
            Booleano = 1,
            Numerico = 2
        }

        XmlDocument loXmlDocument;
        XmlElement newElem;
        string lStrNomeArquivo = "";        

        public WTSettings(string aStrNomeDoArquivo)
        {
            lStrNomeArquivo = aStrNomeDoArquivo;
            carregaXml();
        }

        public void carregaXml()
        {
            loXmlDocument = new XmlDocument();
            // With no resolver, external resources referenced by the file are not fetched while
            // loading.
            loXmlDocument.XmlResolver = null;

            try
            {
                loXmlDocument.Load(lStrNomeArquivo);
            }
            catch (Exception)
            {
                // Any load failure, such as a missing or malformed file, leaves an empty Config
                // root, so lookups return defaults and Save creates the file.
                loXmlDocument.LoadXml("<Config></Config>");
            }  
        }

        public string getParametro(string aStrNomeDoParametro, string aStrValorPadrao, TipoDado aTpDado)
        {            
            string lStrValor = null ;

            try
            {
                // The indexer returns the first child with that name, or null when there is none;
                // InnerText on null throws, and the catch substitutes the default.
                lStrValor = loXmlDocument.DocumentElement[aStrNomeDoParametro].InnerText;
            }
            catch (Exception)
            {
                lStrValor = aStrValorPadrao;
                //Faz nada, pois retorna o valor padrão se der erro
            }            
            
            // The value is then checked against the requested type; the default itself is never
            // checked. Booleans come back normalised, so 'true' is returned as 'True'.
            switch (aTpDado)
            {
                case TipoDado.Booleano:
                    try
                    {
                        lStrValor = Convert.ToBoolean(lStrValor).ToString();
                    }
                    catch (Exception)
                    {
                        lStrValor = aStrValorPadrao;
                    }
                    break;
                case TipoDado.Numerico:
                    if (!Simulate.IsNumeric(lStrValor))
                        lStrValor = aStrValorPadrao;
                    break;
                case TipoDado.AlfaNumerico:
                    break;
            }

            return lStrValor;
        }

        public void setParametro(string aStrNomeDoParametro, string aStrValor)
        {

            // A missing element makes the indexer return null, so the assignment throws and a new
            // element is created and appended under the root instead.
            try
            {
                //Seta os novos valores na arvore xml
                loXmlDocument.DocumentElement[aStrNomeDoParametro].InnerText = aStrValor;
            }
            catch (Exception)
            {
                //Se falhar então insere o elemento
                newElem = loXmlDocument.CreateElement(aStrNomeDoParametro);
                newElem.InnerText = aStrValor;

                //Adiciona o novo elemento a lista de documentos (ttxml)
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
            catch (Exception err)
            {
                // Reports the failure in a message box and returns false instead of throwing.
                MessageBox.Show("Erro ao salvar o arquivo:\n" + lStrNomeArquivo + "\n" + err.Message);
                return false;
            }  
        }

    }
}
