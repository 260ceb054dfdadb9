/*
 * Firestore-mapped group with an id and a name.
 */
using Google.Cloud.Firestore;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    class Grupo
    {
        [FirestoreProperty("grupo_id")]
        public string GrupoId { get; set; }

        [FirestoreProperty("nome")]
        public string Nome { get; set; }

        /// <summary>
        /// Formatting a Grupo as text yields Nome itself, which is null when it is unset.
        /// </summary>
        public override string ToString()
        {
            return Nome;
        }

        internal const string NOME_COLECAO = "grupos";
    }
}
