/*
 * Represents one logged event and also serves as the per-cell entries of EventoBal.CelLogs. It
 * holds weight, counts, spans, drift, life and reference values, mapped to Firestore through
 * attributes. Members without an attribute stay local, such as Data, BalancaLigadaEm, ManterAlerta
 * and the formatted strings. Data reaches the store only as UTC, through DataUtc.
 * RetornaDescricaoDoEvento turns TipoEvento into text, and Clone gives a separate copy.
 */
using System;
using Google.Cloud.Firestore;
using Fennerix.Constantes;
using Fennerix.Localization;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    public class Evento : ICloneable
    {
        /// <summary>
        /// This public field has no Firestore attribute, so it is never stored. CountFmt neither
        /// reads nor sets it.
        /// </summary>
        public string lStrCountFmt;

        [FirestoreProperty("cel_ok")]
        public bool CellOk { get; set; }

        [FirestoreProperty("peso")]
        public double Peso { get; set; }

        [FirestoreProperty("tipo_evento")]
        public TipoEvento TipoEvento { get; set; }

        /// <summary>
        /// No Firestore attribute here. EventoBal stores its own time under bal_ligada_em.
        /// </summary>
        public DateTime? BalancaLigadaEm { get; set; }

        public DateTime Data { get; set; }

        /// <summary>
        /// This read-only view is written in place of Data. ConvertTimeToUtc treats a Data of Local
        /// or Unspecified kind as local time, so 10:00 at UTC-3 is written as 13:00. A Data of Utc
        /// kind passes through unchanged.
        /// </summary>
        [FirestoreProperty("data")]
        public DateTime DataUtc { get { return TimeZoneInfo.ConvertTimeToUtc(Data); } }

        [FirestoreProperty("cel_num")]
        public int Adr { get; set; }

        [FirestoreProperty("codigo_bal")]
        public int Codigo { get; set; }

        [FirestoreProperty("counts")]
        public int Count { get; set; }

        public bool ManterAlerta { get; set; }

        /// <summary>
        /// While CellOk is false, this and CountFmt show six dashes whatever Peso or Count hold. A
        /// newly built Evento therefore shows dashes until CellOk is set to true.
        /// </summary>
        public string PesoFmt { get { return CellOk ? Peso.ToString() : "------"; } }

        public string CountFmt { get { return CellOk ? Count.ToString() : "------"; } }

        public string DescricaoDoEvento
        {
            get
            {
                return RetornaDescricaoDoEvento();
            }
        }

        /// <summary>
        /// Each case returns a resource string. A TipoEvento member without a case falls to default
        /// and gets empty text.
        /// </summary>
        public string RetornaDescricaoDoEvento()
        {
            // Nenhum, LogDiario and unknown values give empty text. Every other type maps to a
            // localized string.
            switch (TipoEvento)
            {
                case TipoEvento.Nenhum:
                    return "";
                case TipoEvento.CalibracaoZero:
                    return Strings.AjusteDeZero;
                case TipoEvento.CalibracaoSpan:
                    return Strings.AjusteDeSpan;
                case TipoEvento.CalibracaoSecao:
                    return Strings.AjusteDeCantoPorSecao;
                case TipoEvento.CalibracaoCelulas:
                    return Strings.AjusteDeCantoPorCelula;
                case TipoEvento.ConfiguracaoBalanca:
                    return Strings.ConfiguracaoDeBalanca;
                case TipoEvento.ConfiguracaoGeral:
                    return Strings.ConfiguracaoGeral;
                case TipoEvento.EnderecamentoCelulas:
                    return Strings.EnderecamentoDeCelulas;
                case TipoEvento.IdentificacaoBalanca:
                    return Strings.IdentificacaoDaBalanca;
                case TipoEvento.ImportacaoDadosCalibracao:
                    return Strings.ImportacaoDeDadosDeCalibracao;
                case TipoEvento.ParemetrosDeFabrica:
                    return Strings.RestauracaoDosParametrosDeFabrica;
                case TipoEvento.SobreCargaGeral:
                    return Strings.SobrecargaGeral;
                case TipoEvento.SobreCargaSecao:
                    return Strings.SobrecargaSecao;
                case TipoEvento.SobreCargaCelula:
                    return Strings.SobrecargaCelula;
                case TipoEvento.VidaUtilDaCel:
                    return Strings.AlertaDeVidaUtil;
                case TipoEvento.DerivacaoInstantanea:
                    return Strings.AlertaDeDerivacaoInstantanea;
                case TipoEvento.LogDiario:
                    return "";
                case TipoEvento.ConfigEnvioAlerta:
                    return Strings.ConfiguracaoDeEnvioDeAlerta;
                case TipoEvento.FalhaCell:
                    return Strings.FalhaNaCelula;
                case TipoEvento.FalhaSealingBox:
                    return Strings.FalhaNaSealingBox;
                case TipoEvento.ConfiguracaoUsuario:
                    return Strings.ConfiguracaoDoUsuario;
                case TipoEvento.CadastroIndicadores:
                    return Strings.CadastroDeIndicadores;
                case TipoEvento.ReferenciaDeMonitoramento:
                    return Strings.ReferenciaDeMonitoramento;
                case TipoEvento.NaoRetornoAZero:
                    return Strings.NaoRetornoAZero;
                default:
                    return "";
            }
        }

        public object Clone()
        {
            // Every member is a value type, an enum or a string. So this shallow copy shares
            // nothing that one copy could change under the other.
            return MemberwiseClone();
        }

        /// <summary>
        /// Sets only Count and TipoEvento. Codigo, Adr, CellOk, Peso and Data keep their defaults.
        /// </summary>
        public Evento(int cout, TipoEvento tipoEvento)
        {
            Count = cout;
            TipoEvento = tipoEvento;
        }

        /// <summary>
        /// Sets the code, the Adr (stored as cel_num) and the type. Count and CellOk keep their
        /// defaults.
        /// </summary>
        public Evento(int codigo, int adr, TipoEvento tipoEvento)
        {
            Codigo = codigo;
            Adr = adr;
            TipoEvento = tipoEvento;
        }

        /// <summary>
        /// Firestore's attribute mapping creates instances through this parameterless constructor
        /// when it reads documents.
        /// </summary>
        public Evento()
        {
        }

        /// <summary>
        /// Builds CDATE('yyyy-MM-dd HH:mm:ss') text for embedding in SQL. It uses the local Data,
        /// not DataUtc.
        /// </summary>
        public string DataFmtAccess { get { return  "CDATE('" + Data.ToString("yyyy-MM-dd HH:mm:ss") + "')"; } }

        /// <summary>
        /// Only code in this assembly assigns these internal setters. The values are still written
        /// under the field names shown.
        /// </summary>
        [FirestoreProperty("ciclos_do_dia")]
        public int CiclosDoDia { get; internal set; }

        [FirestoreProperty("counts_max")]
        public int CountsMax { get; internal set; }

        [FirestoreProperty("span_cell")]
        public double SpanCell { get; internal set; }

        [FirestoreProperty("span_secao")]
        public double SpanSecao { get; internal set; }

        /// <summary>
        /// Unlike SpanCell and SpanSecao, this has no attribute and is not stored with the entry.
        /// EventoBal keeps its own SpanGeral under span_geral.
        /// </summary>
        public double SpanGeral { get; internal set; }

        [FirestoreProperty("deriva")]
        public double Deriva { get; set; }

        [FirestoreProperty("vida_util")]
        public double VidaUtil { get; set; }

        [FirestoreProperty("referencia")]
        public int Referencia { get; set; }

        /// <summary>
        /// BrutoMax and Classificacao are local only too. EventoBal stores a BrutoMax as
        /// peso_max_ciclo.
        /// </summary>
        public double? BrutoMax { get; internal set; }
        public string Classificacao { get; internal set; }
    }
}
