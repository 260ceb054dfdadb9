/*
 * Maps a company with an id and a name to the collection named by NOME_COLECAO. ToString returns
 * the name, or null if none was set.
 */
using Google.Cloud.Firestore;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    class Empresa
    {
        internal const string NOME_COLECAO = "empresas";

        [FirestoreProperty("empresa_id")]
        public string EmpresaId { get; set; }

        [FirestoreProperty("nome")]
        public string Nome { get; set; }

        public override string ToString()
        {
            return Nome;
        }
    }
}
