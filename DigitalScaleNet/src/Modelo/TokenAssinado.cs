/*
 * Stores a signed token as two strings, payload and signature, mapped to Firestore fields.
 */
using Google.Cloud.Firestore;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    class TokenAssinado
    {
        [FirestoreProperty("payload")]
        public string Payload { get; set; }

        [FirestoreProperty("assinatura")]
        public string Assinatura { get; set; }
    }
}
