/*
 * Stores scale events in the historico table and reads them back. RegistrarEvento inserts one row
 * per event. statusDeAlerta rebuilds the alerts still held for a scale code and when its next
 * daily log is due. darBaixaNoAlerta rewrites the manterAlerta flag of matching rows.
 * SincronizarDadosAsync sends unsynchronized rows to the Weighnet repository in groups and marks
 * each accepted group as synchronized. The column layout is registered once in the constructor,
 * and every insert relies on it; queries opened with Open leave their rows in the inherited record
 * set, which getLista and the sync loop read by index.
 */
using DigitalScaleNet.Auxiliar;
using DigitalScaleNet.Constantes;
using DigitalScaleNet.Modelo;
using DigitalScaleNet.Repositorio;
using clsBanco;
using Fncbase;
using Fennerix.Constantes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading.Tasks;

namespace DigitalScaleNet.Dao
{
    /// <summary>
    /// Data access for historico rows, built on the base class's column registry and record set;
    /// each instance keeps one connection and the title shown in its error messages.
    /// </summary>
    public class HistoricoDao : clsBanco.clsBanco
    {
        /// <summary>
        /// Passed to every ExibeErro created here, so errors raised by this DAO are shown under the
        /// caller's title.
        /// </summary>
        private readonly string lStrTitulo;
        public HistoricoDao(IDbConnection aConnection, ConnectionManager.TiposDeBanco aTipoBanco, string aStrTitulo) : base(aTipoBanco)
        {
            // The connection is assigned before prepararInsertUpdate runs, so the command it
            // builds is tied to this connection.
            ActiveConnection = aConnection;
            lStrTitulo = aStrTitulo;
            prepararInsertUpdate();
        }

        /// <summary>
        /// Each column must be registered with its type before CriaInsertUpdateCommand is called; a
        /// new column in the table needs its own AddCol line here and a matching value in
        /// RegistrarEvento.
        /// </summary>
        private void prepararInsertUpdate()
        {
            AddCol("data", clsBanco.TiposDeDados.WtType.wtdtime);
            AddCol("bal_ligada_em", clsBanco.TiposDeDados.WtType.wtdtime);
            AddCol("adr", clsBanco.TiposDeDados.WtType.wtdNumICurle);
            AddCol("codigo", clsBanco.TiposDeDados.WtType.wtdNumICurle);
            AddCol("tipoEvento", clsBanco.TiposDeDados.WtType.wtdNumICurle);
            AddCol("ciclos_do_dia", clsBanco.TiposDeDados.WtType.wtdNumICurle);
            AddCol("adCount", clsBanco.TiposDeDados.WtType.wtdNumICurle);
            AddCol("peso", clsBanco.TiposDeDados.WtType.wtdNumCurle);
            AddCol("commOk", clsBanco.TiposDeDados.WtType.wtdLogico);
            AddCol("sincronizado", clsBanco.TiposDeDados.WtType.wtdNumICurle);
            AddCol("manterAlerta", clsBanco.TiposDeDados.WtType.wtdNumICurle);
            AddCol("counts_max", clsBanco.TiposDeDados.WtType.wtdNumICurle);
            AddCol("span_geral", clsBanco.TiposDeDados.WtType.wtdNumCurle);
            AddCol("span_cell", clsBanco.TiposDeDados.WtType.wtdNumCurle);
            AddCol("span_secao", clsBanco.TiposDeDados.WtType.wtdNumCurle);
            AddCol("bruto_max", clsBanco.TiposDeDados.WtType.wtdNumCurle);
            // The four columns in the array are handed over separately from the full column list
            // above.
            CriaInsertUpdateCommand("Historico", new string[] { "data", "adr", "codigo", "tipoEvento" });
        }

        internal void RegistrarEvento(Evento aEvento, bool sincronizado)
        {
            // Clears values left by a previous insert or update on this instance, so only this
            // event's columns are written.
            ClearCampoEValor();
            AddColValDate("data", aEvento.Data);
            // A missing power-on time becomes DateTime.MinValue here; SincronizarDadosAsync turns
            // that value back into null when it reads the row.
            AddColValDate("bal_ligada_em", aEvento.BalancaLigadaEm.GetValueOrDefault());
            AddColValComoNum("adr", aEvento.Adr.ToString());
            AddColValComoNum("codigo", aEvento.Codigo.ToString());
            AddColValComoNum("ciclos_do_dia", aEvento.CiclosDoDia.ToString());
            // The enum is stored as its integer value, which statusDeAlerta and the sync loop cast
            // back to TipoEvento.
            AddColValComoNum("tipoEvento", Convert.ToInt32(aEvento.TipoEvento).ToString());
            AddColValComoNum("adCount", aEvento.Count.ToString());
            AddColValComoNum("peso", aEvento.Peso.ToString());
            AddColValComoNum("commOk", aEvento.CellOk.ToString());
            // New rows are normally stored with 0, which is what SincronizarDadosAsync selects as
            // pending.
            AddColValComoNum("sincronizado", sincronizado ? "1" : "0");
            AddColValComoNum("manterAlerta", Convert.ToInt32(aEvento.ManterAlerta).ToString());
            AddColValComoNum("counts_max", aEvento.CountsMax.ToString());
            AddColValComoNum("span_geral", aEvento.SpanGeral.ToString());
            AddColValComoNum("span_cell", aEvento.SpanCell.ToString());
            AddColValComoNum("span_secao", aEvento.SpanSecao.ToString());
            // When BrutoMax has no value, bruto_max is left out of the insert instead of being
            // written.
            if (aEvento.BrutoMax != null)
            {
                AddColValComoNum("bruto_max", aEvento.BrutoMax.ToString());
            }
            ExecutarInsert("Historico");
        }
        /// <summary>
        /// Builds the alert state for one scale code. It scans rows whose manterAlerta is nonzero
        /// and sets a flag for each alert event type, then derives when the next daily log is due
        /// from the newest event. Errors are shown and the status is returned with whatever was
        /// filled before the failure.
        /// </summary>
        public StatusDeAlerta statusDeAlerta(string aStrCodigo)
        {
            StatusDeAlerta oStatus = new StatusDeAlerta();
            ExibeErro oErro = new ExibeErro(lStrTitulo);

            TipoEvento lEvento = TipoEvento.Nenhum;
            int lIntAdr = 0;
            StringBuilder lSql = new StringBuilder();

            // Set before the try block, so it is present even when the query fails.
            oStatus.CelQtde = 1;
            try
            {
                oErro.Acao = @"Error opening table 'Histórico'";

                // A non-numeric code throws here; the outer catch shows the error and the status
                // returned has no alerts set.
                int lIntCodigo = Convert.ToInt32(aStrCodigo);

                lSql.Append(@"SELECT * FROM historico WHERE manterAlerta <> 0 ");
                lSql.Append(@"AND codigo=" + lIntCodigo);

                Open(lSql.ToString());
                for (int i = 0; i < RecordCount; i++)
                {
                    lEvento = (TipoEvento)GetIntP("TipoEvento", i);
                    // The table stores 1-based addresses, and the per-cell setters take a 0-based
                    // index: adr 1 sets index 0.
                    lIntAdr = (int)GetIntP("Adr", i) - 1;
                    switch (lEvento)
                    {
                        // Event types that are not alerts fall through with no effect on the
                        // status.
                        case TipoEvento.Nenhum:
                            break;
                        case TipoEvento.saturacao:
                            break;
                        case TipoEvento.travar_poll:
                            break;
                        case TipoEvento.destravar_poll:
                            break;
                        case TipoEvento.CalibracaoZero:
                            break;
                        case TipoEvento.CalibracaoSpan:
                            break;
                        case TipoEvento.processadorReset:
                            break;
                        case TipoEvento.externoIntrucaoState:
                            break;
                        case TipoEvento.externoIntrucaoHelth:
                            break;
                        case TipoEvento.SobreCargaGeral:
                            oStatus.SobreCargaGeral = true;
                            break;
                        case TipoEvento.SobreCargaSecao:
                            oStatus.set_SobreCargaSecao(lIntAdr, true);
                            break;
                        case TipoEvento.SobreCargaCelula:
                            oStatus.set_SobreCargaCelula(lIntAdr, true);
                            break;
                        case TipoEvento.VidaUtilDaCel:
                            oStatus.set_VidaUtilDaCel(lIntAdr, true);
                            break;
                        case TipoEvento.FalhaSealingBox:
                            oStatus.FalhaSealingBox = true;
                            break;
                        case TipoEvento.iQube2CellConnect:
                            oStatus.set_iQube2CellConnect(lIntAdr, true);
                            break;
                        case TipoEvento.iQube2PowerSupply:
                            oStatus.iQube2PowerSupply = true;
                            break;
                        case TipoEvento.iQube2MsConnect:
                            oStatus.set_iQube2MsConnect(lIntAdr, true);
                            break;
                        case TipoEvento.iQube2Excitation:
                            oStatus.iQube2Excitation = true;
                            break;
                        default:
                            break;
                    }
                }

                lSql = new StringBuilder();
                lSql.Append(@"SELECT TOP 1 data FROM historico WHERE codigo=" + lIntCodigo + " ORDER BY data DESC");

                oErro.Acao = "Verifying date of the last saved event";

                // With no rows the result converts to an empty string, which makes the date parse
                // below throw.
                var lStrDataBruta = Convert.ToString(ExecutarEscalar(lSql.ToString())) ?? "";

                try
                {
                    // A parse failure lands in the inner catch and sets the next log to now, so a
                    // daily log becomes due at once.
                    DateTime lDtData = Convert.ToDateTime(lStrDataBruta);
                    // Staging repeats the log after 60 seconds and development after 3; elsewhere,
                    // a last event at 10:00 gives a next log at 10:00 the following day.
                    if (Ambiente.IsStg)
                    {
                        oStatus.ProximoLogDiario = lDtData.AddSeconds(60);
                    }
                    else if (Ambiente.IsDev)
                    {
                        oStatus.ProximoLogDiario = lDtData.AddSeconds(3);
                    }
                    else
                    {
                        oStatus.ProximoLogDiario = lDtData.AddDays(1);
                    }
                }
                catch (Exception)
                {
                    oStatus.ProximoLogDiario = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                oErro.Exibir(ex);
            }

            // Close runs outside the main try so the table is closed after a failure too; an error
            // while closing is ignored.
            try
            {
                Close();
            }
            catch (Exception)
            {
            }

            return oStatus;
        }

        /// <summary>
        /// Updates every row matching the event's address, code and type, setting manterAlerta to
        /// the event's own flag value. Errors are shown, not rethrown.
        /// </summary>
        public void darBaixaNoAlerta(Evento aEvento)
        {
            ExibeErro oErro = new ExibeErro(lStrTitulo);

            StringBuilder lStrWhere = new StringBuilder("");

            lStrWhere.Append(@"adr = " + aEvento.Adr + @" AND ");
            lStrWhere.Append(@"codigo = " + aEvento.Codigo + @" AND ");
            lStrWhere.Append(@"tipoEvento = " + Convert.ToInt32(aEvento.TipoEvento));

            try
            {
                oErro.Acao = @"Error updating data to table 'Histórico'";
                // Clears earlier values so manterAlerta is the only column in the update.
                ClearCampoEValor();

                AddColValComoNum("manterAlerta", Convert.ToInt32(aEvento.ManterAlerta).ToString());

                ExecultarUpdate("Historico", lStrWhere.ToString());
            }
            catch (Exception ex)
            {
                oErro.Exibir(ex);
            }
        }

        /// <summary>
        /// Converts the rows currently held in the record set into events. Only some columns are
        /// read, and data defaults to the current time. The list is empty unless a query is open.
        /// </summary>
        public List<Evento> getLista()
        {
            List<Evento> lLista = new List<Evento>();

            for (int i = 0; i < RecordCount; i++)
            {
                Evento evento = new Evento
                {
                    Data = GetDateTimeP("data", i, DateTime.Now),
                    Adr = (int)GetIntP("adr", i),
                    Codigo = (int)GetIntP("codigo", i),
                    TipoEvento = (TipoEvento)GetIntP("tipoEvento", i),
                    Count = (int)GetIntP("adCount", i),
                    Peso = (double)GetDoubleP("peso", i),
                    CellOk = (bool)GetBooleanP("commOk", i),
                    ManterAlerta = (bool)GetBooleanP("manterAlerta", i)
                };

                lLista.Add(evento);
            }

            return lLista;
        }

        /// <summary>
        /// Returns false when no Weighnet repository is set, when any group is rejected or when an
        /// exception occurs; returns true when nothing is pending or every group was saved. Rows
        /// are read in date, code and address order and grouped while the address keeps rising, so
        /// each run of rising addresses becomes one EventoBal.
        /// </summary>
        public async Task<bool> SincronizarDadosAsync(DigitalScale lDados)
        {
            if (V.weighnet == null)
            {
                return false;
            }
            WeighnetRepo weighnet = V.weighnet;

            try
            {
                var lSql = "SELECT h.* FROM historico h " +
                    "WHERE h.codigo = " + Convert.ToInt32(lDados.pStrCodigo) + " AND sincronizado = 0 " +
                    "ORDER BY h.data, h.codigo, h.adr";

                Open(lSql);

                if (RecordCount == 0)
                {
                    // Leaving here skips the keep-alive call, so it is only made when there is
                    // something to send.
                    return true;
                }

                lDados.proximoKeepAlive();

                // Starts at -1 so the first row never triggers a flush.
                int adrAnterior = -1;
                List<Evento> conjuntoDeEventos = new List<Evento>();
                // The group's main event type is the last type seen that is neither Nenhum nor
                // LogDiario. It does not reset between groups, so it carries over until another
                // such type appears.
                TipoEvento eventoPrincipal = TipoEvento.LogDiario;
                int ciclosDoDia = 0;
                string weighnetId = lDados.weighnetIdSb;
                for (int i = 0; i < RecordCount; i++)
                {
                    bool isFinalRegisters = i == (RecordCount - 1);
                    // A missing address falls back to 31, which reads index 30 of the per-cell
                    // arrays below.
                    int adr = GetIntP("adr", i, 31);
                    int idxAdr = adr - 1;
                    // Each missing calibration value falls back to the scale's current value for
                    // the same cell or section.
                    int cMax = GetIntP("counts_max", i, lDados.CountsMax);
                    int cReferRaw = GetIntP("referencia", i, lDados.pIntRefCell[idxAdr]);
                    double spanGeral = GetDoubleP("span_geral", i, lDados.pDblSpank);
                    double spanCell = GetDoubleP("span_cell", i, lDados.pDblSpanCellK[idxAdr]);
                    // Two cells share each section: adr 5 and adr 6 give indexes 4 and 5, and both
                    // floor to section 2.
                    double spanGroup = GetDoubleP("span_secao", i, lDados.pDblSpanSecaoK[Convert.ToInt32(Math.Floor(idxAdr / 2.0))]);

                    int countsCell = (int)GetIntP("adCount", i);

                    // Drift is computed from the raw counts against the cell reference and
                    // maximum, and the life estimate is derived from that drift.
                    double derivaRaw = lDados.calcularDeriva(countsCell, cReferRaw, cMax);
                    double deriva = derivaRaw;
                    double vidaUtil = lDados.calcularSaude(derivaRaw);

                    var e = new Evento
                    {
                        Data = GetDateTimeP("data", i, DateTime.Now),
                        BalancaLigadaEm = GetDateTimeP("bal_ligada_em", i),
                        Adr = adr,
                        Codigo = (int)GetIntP("codigo", i),
                        TipoEvento = (TipoEvento)GetIntP("tipoEvento", i),
                        Count = countsCell,
                        Peso = (double)GetDoubleP("peso", i),
                        CountsMax = cMax,
                        Deriva = deriva,
                        VidaUtil = vidaUtil,
                        Referencia = cReferRaw,
                        CellOk = (bool)GetBooleanP("commOk", i),
                        ManterAlerta = (bool)GetBooleanP("manterAlerta", i),
                        SpanGeral = spanGeral,
                        SpanCell = spanCell,
                        SpanSecao = spanGroup,
                        CiclosDoDia = (int)GetIntP("ciclos_do_dia", i),
                        BrutoMax = GetDoubleP("bruto_max", i)
                    };

                    // DateTime.MinValue is what RegistrarEvento stores for an unknown power-on
                    // time, so it is mapped back to null before sending.
                    if (e.BalancaLigadaEm == DateTime.MinValue)
                    {
                        e.BalancaLigadaEm = null;
                    }

                    // A group is flushed before the current row is added, so the row whose address
                    // wrapped around starts the next group. On the last row it is appended first,
                    // so the final group is sent with it included, unless its address wrapped, in
                    // which case it is sent afterwards as a group of its own.
                    while (e.Adr <= adrAnterior || isFinalRegisters)
                    {
                        // Trace with addresses 1,2,3,1,2: the fourth row sends {1,2,3} and starts
                        // a new group. The last row, adr 2 > 1, is appended first, and {1,2} is
                        // sent.
                        if (isFinalRegisters && e.Adr > adrAnterior)
                        {
                            ciclosDoDia = e.CiclosDoDia;
                            conjuntoDeEventos.Add(e);
                            spanGeral = e.SpanGeral;

                            if (e.TipoEvento != TipoEvento.Nenhum && e.TipoEvento != TipoEvento.LogDiario)
                            {
                                eventoPrincipal = e.TipoEvento;
                            }
                        }

                        var oEventosBal = new EventoBal
                        {
                            WeighnetId = weighnetId,
                            BalancaLigadaEm = conjuntoDeEventos[0].BalancaLigadaEm != null ? TimeZoneInfo.ConvertTimeToUtc((DateTime)conjuntoDeEventos[0].BalancaLigadaEm) : (DateTime?)null,
                            CelLogs = conjuntoDeEventos,
                            OcorridoEm = TimeZoneInfo.ConvertTimeToUtc(conjuntoDeEventos[0].Data),
                            CriadoEm = TimeZoneInfo.ConvertTimeToUtc(conjuntoDeEventos[0].Data),
                            EnviadoEm = TimeZoneInfo.ConvertTimeToUtc(DateTime.Now),
                            CiclosDoDia = ciclosDoDia,
                            TipoEvento = eventoPrincipal,
                            SpanGeral = spanGeral,
                            EstatacaDeTrabalho = lDados.tokenRepo.SoftkeyToken.EstacaoDeTrabalho,
                            BrutoMax = conjuntoDeEventos[0].BrutoMax
                        };

                        // A rejected group stops the run at once; groups already sent stay marked,
                        // and this and later rows stay pending for the next call.
                        if (await weighnet.SavarEventosBalAsync(oEventosBal))
                        {
                            // Only rows matching the first event's date and code are marked.
                            MarcarSincronizado(conjuntoDeEventos[0]);
                        }
                        else
                        {
                            return false;
                        }
                        conjuntoDeEventos.Clear();
                        // Leaves after one send unless this is the last row and its address
                        // wrapped.
                        if (!isFinalRegisters || e.Adr > adrAnterior)
                        {
                            break;
                        }
                        // Resetting makes the wrapped last row pass the Adr > adrAnterior test on
                        // the next pass, so it is appended and sent on its own.
                        adrAnterior = -1;
                    }

                    if (e.TipoEvento != TipoEvento.Nenhum && e.TipoEvento != TipoEvento.LogDiario)
                    {
                        eventoPrincipal = e.TipoEvento;
                    }

                    ciclosDoDia = e.CiclosDoDia;
                    conjuntoDeEventos.Add(e);
                    spanGeral = e.SpanGeral;
                    // Records the address that the next row is compared with to detect a wrap.
                    adrAnterior = e.Adr;
                }
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Close();
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Sets sincronizado to 1 on rows with this event's date and code. The date comes from
        /// DataFmtAccess as it is formatted for the SQL text. Failures are swallowed, so those rows
        /// stay at 0 and are sent again by a later sync.
        /// </summary>
        public void MarcarSincronizado(Evento aEvento)
        {
            string strWhere = $"data = {aEvento.DataFmtAccess} AND " +

                                $"codigo = {aEvento.Codigo}";

            try
            {
                ClearCampoEValor();

                AddColValComoNum("sincronizado", "1");

                ExecultarUpdate("Historico", strWhere);
            }
            catch (Exception)
            {
            }
        }
    }
}
