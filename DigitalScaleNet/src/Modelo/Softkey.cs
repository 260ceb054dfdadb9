/*
 * A license key document for the softkeys collection, linked back to its request by
 * req_softkey_id. It holds the activation date, last and next validation dates, expiry date, a
 * signed token, the license type and the activation status.
 */
using Google.Cloud.Firestore;
using System;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    class Softkey
    {
        internal const string NOME_COLECAO = "softkeys";

        [FirestoreProperty("softkey_id")]
        public string SoftkeyId { get; set; }

        [FirestoreProperty("req_softkey_id")]
        public string ReqSoftkeyId { get; set; }

        [FirestoreProperty("data_ativacao")]
        public DateTime DataAtivacao { get; set; }

        [FirestoreProperty("data_ultima_validacao")]
        public DateTime DataUltimaValidacao { get; set; }

        [FirestoreProperty("data_validade")]
        public DateTime DataValidade { get; set; }

        [FirestoreProperty("data_proxima_validacao")]
        public DateTime DataProximaValidacao { get; set; }

        /// <summary>
        /// Stored as a nested map holding payload and signature strings.
        /// </summary>
        [FirestoreProperty("token_assinado")]
        public TokenAssinado Token { get; set; }

        [FirestoreProperty("tipo_licenca")]
        public string TipoLicenca { get; set; }

        [FirestoreProperty("status_ativacao")]
        public string StatusAtivacao { get; set; }
    }
}
