/*
 * A license request document for the req_softkey collection. It bundles the company, machine,
 * user, partner, workstation, timestamps, cell count, capacity, division, hash and AD type. Most
 * properties are mapped to both Firestore and Newtonsoft.Json under the same snake_case names.
 * SoftkeyToken extends it with activation and check data.
 */
using DigitalScaleNet.Auxiliar;
using Google.Cloud.Firestore;
using Newtonsoft.Json;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    class Requisicao
    {
        internal const string NOME_COLECAO = "req_softkey";

        [JsonProperty("softkey_id"), FirestoreProperty("softkey_id")]
        public string SoftkeyId { get; set; }

        [JsonProperty("weighnet_id"), FirestoreProperty("weighnet_id")]
        public string WeighnetId { get; set; }

        [JsonProperty("req_softkey_id"), FirestoreProperty("req_softkey_id")]
        public string ReqSoftkeyId { get; set; }

        [FirestoreProperty("numero_de_serie"), JsonProperty("numero_de_serie")]
        public string NumeroDeSerie { get; set; }

        [FirestoreProperty("empresa"), JsonProperty("empresa")]
        public Empresa Empresa { get; set; }

        /// <summary>
        /// Because these carry JsonProperty, Json.NET also uses their internal setters when reading
        /// JSON.
        /// </summary>
        [FirestoreProperty("maquina"), JsonProperty("maquina")]
        public Maquina Maquina { get; internal set; }

        [FirestoreProperty("usuario"), JsonProperty("usuario")]
        public Usuario Usuario { get; internal set; }

        [FirestoreProperty("parceiro"), JsonProperty("parceiro")]
        public Parceiro Parceiro { get; internal set; }

        [FirestoreProperty("estacao_de_trabalho"), JsonProperty("estacao_de_trabalho")]
        public string EstacaoDeTrabalho { get; internal set; }

        /// <summary>
        /// The server fills DataRequisicao on write. DataDaMaquina is not server-filled, so it
        /// keeps whatever time is assigned.
        /// </summary>
        [FirestoreProperty("data_requisicao"), ServerTimestamp, JsonProperty("data_requisicao")]
        public Timestamp DataRequisicao { get; internal set; }

        [FirestoreProperty("data_da_maquina"), JsonProperty("data_da_maquina")]
        public Timestamp DataDaMaquina { get; internal set; }

        /// <summary>
        /// These two have only Firestore attributes. Json.NET writes them under their C# property
        /// names instead of snake_case keys.
        /// </summary>
        [FirestoreProperty("versao_fennerix")]
        public string VersaoFennerix { get; internal set; }

        [FirestoreProperty("vincular_maquina")]
        public bool VincularMaquina { get; internal set; }

        [JsonProperty("cel_qtde"), FirestoreProperty("cel_qtde")]
        public int CelQtde { get; internal set; }

        [JsonProperty("capacidade"), FirestoreProperty("capacidade")]
        public int Capacidade { get; internal set; }

        /// <summary>
        /// The stored key is incremendo in both formats, not the property name. Documents and JSON
        /// are read by this exact key, so changing it stops existing data from loading.
        /// </summary>
        [JsonProperty("incremendo"), FirestoreProperty("incremendo")]
        public int Incremento { get; internal set; }

        [JsonProperty("casas_decimais"), FirestoreProperty("casas_decimais")]
        public int CasasDecimais { get; internal set; }

        /// <summary>
        /// Computed on each read from Incremento and CasasDecimais. It has no setter, so JSON or
        /// stored input never sets it.
        /// </summary>
        [JsonProperty("divisao"), FirestoreProperty("divisao")]
        public string Divisao { get { return Funcs.CalcularE(Incremento, CasasDecimais); } }

        [JsonProperty("hash_sb"), FirestoreProperty("hash_sb")]
        public string HashSb { get; internal set; }

        [JsonProperty("tipo_ad"), FirestoreProperty("tipo_ad")]
        public string TipoAd { get; internal set; }
    }
}
