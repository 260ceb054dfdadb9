/*
 * Firestore-mapped client with an id and a name; its NOME_COLECAO constant points at the
 * "empresas" collection.
 */
using Google.Cloud.Firestore;
using Newtonsoft.Json;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    class Cliente
    {
        [FirestoreProperty("cliente_id")]
        public string ClienteId { get; set; }

        [FirestoreProperty("nome")]
        public string Nome { get; set; }
        internal const string NOME_COLECAO = "empresas";
    }
}
