/*
 * Firestore document for a scale that maps its ids, name, workstation, company and group to
 * fields. Obs has no FirestoreProperty, so it is not stored. NOME_COLECAO names the "balancas"
 * collection.
 */
using Google.Cloud.Firestore;
using Timer = System.Timers.Timer;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    class Balanca
    {
        [FirestoreProperty("weighnet_id")]
        public string WeighnetId { get; set; }

        [FirestoreProperty("req_softkey_id")]
        public string ReqSoftkeyId { get; set; }

        [FirestoreProperty("nome")]
        public string Nome { get; set; }

        [FirestoreProperty("estacao_de_trabalho")]
        public string EstacaDeTrabalho { get; internal set; }

        [FirestoreProperty("empresa")]
        public Empresa Empresa { get; set; }

        [FirestoreProperty("grupo")]
        public Grupo Grupo { get; set; }

        public string Obs { get; internal set; }

        internal const string NOME_COLECAO = "balancas";
    }
}
