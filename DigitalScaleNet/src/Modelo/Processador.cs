/*
 * Firestore-mapped processor record holding an id and an information string.
 */
using Google.Cloud.Firestore;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
   class Processador
    {
        [FirestoreProperty("processador_id")]
        public string Id { get; set; }

        [FirestoreProperty("information")]
        public string Info { get; set; }
    }
}
