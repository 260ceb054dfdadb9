/*
 * Extends Requisicao with activation data read from JSON and with check state set inside this
 * assembly. Ma compares machine ids, Ha compares hashes, and IdOk needs a non-blank token id equal
 * to WeighnetIdSb. La combines Ma, IdOk and status "ativado", and LaC also needs Ha.
 */
using Google.Cloud.Firestore;
using Newtonsoft.Json;
using System;

namespace DigitalScaleNet.Modelo
{
    class SoftkeyToken : Requisicao
    {
        [JsonProperty("data_ativacao")]
        public Timestamp DataAtivacao { get; set; }

        [JsonProperty("status_ativacao")]
        public string StatusAtivacao { get; set; }

        [JsonProperty("versao_do_banco")]
        public int? VersaoDoBanco { get; internal set; }

        [JsonProperty("maquina_id")]
        public string MaquinaId { get; set; }

        /// <summary>
        /// Two nulls compare equal in Ma and Ha, so those are true when neither side is set. IdOk
        /// alone rejects blank ids.
        /// </summary>
        public bool La { get { return (Ma && IdOk && StatusAtivacao == "ativado"); } }
        public bool LaC { get { return (Ha && La); } }
        public bool Ha { get { return HashSb == HashSbReal; } }
        public bool Ma { get { return MaquinaId == MaquinaIdReal; } }
        public string MaquinaIdReal { get; internal set; }
        public bool IdOk { get { return !string.IsNullOrWhiteSpace(WeighnetId) && WeighnetId == WeighnetIdSb; } }
        /// <summary>
        /// True when at least one side has an id and the two differ. For example, token "A" with no
        /// device id gives true, and both blank gives false.
        /// </summary>
        public bool TemIdsDiferentes { get { return (TemIdSb || TemIdToken) && WeighnetId != WeighnetIdSb; } }
        public bool TemIdSb { get { return !string.IsNullOrWhiteSpace(WeighnetIdSb); } }
        public bool TemIdToken { get { return !string.IsNullOrWhiteSpace(WeighnetId); } }
        public string WeighnetIdSb { get; internal set; }
        public bool HashOk { get; internal set; }
        public bool Verificado { get; internal set; } = false;
        /// <summary>
        /// Defaults to the moment the object is created.
        /// </summary>
        public DateTime PodeRenovarEm { get; internal set; } = DateTime.Now;
        public string HashSbReal { get; internal set; }
    }
}
