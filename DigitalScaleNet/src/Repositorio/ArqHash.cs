/*
 * Holds a file name paired with its hash string, both set when constructed.
 */
namespace DigitalScaleNet.Repositorio
{
    class ArqHash
    {
        public string nome { get; set; }
        public string hash { get; set; }
        public ArqHash(string nome, string hash)
        {
            this.nome = nome;
            this.hash = hash;
        }
    }
}
