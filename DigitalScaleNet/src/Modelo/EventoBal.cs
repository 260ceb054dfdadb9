/*
 * A scale-level event document for the eventos collection. It nests the per-cell Evento list under
 * cel_logs, along with timestamps, the day's cycle count, the type, the overall span, the
 * workstation, the maximum cycle weight and the versions.
 */
using System;
using System.Collections.Generic;
using Google.Cloud.Firestore;
using Fennerix.Constantes;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    class EventoBal
    {
        public const string nomeColecao = "eventos";

        [FirestoreProperty("evento_id")]
        public string EventoId { get; set; }

        [FirestoreProperty("weighnet_id")]
        public string WeighnetId { get; set; }

        [FirestoreProperty("ocorrido_em")]
        public DateTime OcorridoEm { get; set; }

        [FirestoreProperty("bal_ligada_em")]
        public DateTime? BalancaLigadaEm { get; set; }

        /// <summary>
        /// ServerTimestamp makes Firestore write the server's time for EnviadoEm and CriadoEm
        /// instead of the value set here.
        /// </summary>
        [FirestoreProperty("enviado_em"), ServerTimestamp]
        public DateTime EnviadoEm { get; set; }

        [FirestoreProperty("criado_em"), ServerTimestamp]
        public DateTime CriadoEm { get; set; }

        /// <summary>
        /// Each nested Evento follows its own attributes. Its unattributed members such as Data are
        /// left out, and DataUtc is written as data.
        /// </summary>
        [FirestoreProperty("cel_logs")]
        public List<Evento> CelLogs { get; set; }

        [FirestoreProperty("ciclos_do_dia")]
        public int CiclosDoDia { get; internal set; }

        [FirestoreProperty("tipo_evento")]
        public TipoEvento TipoEvento { get; internal set; }

        [FirestoreProperty("span_geral")]
        public double SpanGeral { get; internal set; }

        [FirestoreProperty("estacao_de_trabalho")]
        public string EstatacaDeTrabalho { get; internal set; }
        [FirestoreProperty("peso_max_ciclo")]
        public double? BrutoMax { get; internal set; }
        /// <summary>
        /// Stored as a nested map built from Versao's own attributed fields.
        /// </summary>
        [FirestoreProperty("versao")]
        public Versao Versao { get; internal set; }
    }
}
