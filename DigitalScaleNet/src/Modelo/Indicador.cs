/*
 * Holds an indicator's code, name and serial number as strings behind plain properties. There is
 * no validation, and all start null.
 */
namespace DigitalScaleNet.Modelo
{
    public class Indicador
    {
        private string lStrCodigo;
        private string lStrNome;
        private string lStrNumeroDeSerie;


        public string Codigo { get => lStrCodigo; set => lStrCodigo = value; }
        public string Nome { get => lStrNome; set => lStrNome = value; }
        public string NumeroDeSerie { get => lStrNumeroDeSerie; set => lStrNumeroDeSerie = value; }
    }
}
