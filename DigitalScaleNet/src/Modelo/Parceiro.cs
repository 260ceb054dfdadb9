/*
 * A partner record for the parceiros collection. Each property has the same field name for
 * Firestore and Newtonsoft.Json, so both formats use identical keys.
 */
using Google.Cloud.Firestore;
using Newtonsoft.Json;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    public class Parceiro
    {
        internal const string NOME_COLECAO = "parceiros";

        [FirestoreProperty("parceiro_id"), JsonProperty("parceiro_id")]
        public string ParceiroId { get; set; }

        [FirestoreProperty("nome"), JsonProperty("nome")]
        public string Nome { get; set; }

        [FirestoreProperty("email"), JsonProperty("email")]
        public string Email { get; set; }
    }
}
