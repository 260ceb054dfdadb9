/*
 * Reads and writes event rows in a Historico table through the clsBanco.clsBanco base class. The
 * constructor binds the given connection and registers the eight columns once. After that,
 * registraEvento inserts a row, darBaixaNoAlerta rewrites the manterAlerta value on matching rows,
 * and statusDeAlerta turns the rows still flagged for a code into a StatusDeAlerta, plus a check
 * for an event already saved today. The writes share the base class's pending column values, so
 * each one clears them first. getLista runs no query of its own and converts whatever rows the
 * base class last loaded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using clsBanco;
using Fncbase;
using System.Data;


namespace DigitalScaleNet
{
    public class historicoDao : clsBanco.clsBanco
    {
        private string lStrTitulo;


        public historicoDao(IDbConnection aConnection,
                            ConnectionManager.TiposDeBanco aTipoBanco,
                            string aStrTitulo)
            : base(aTipoBanco)
        {
            base.ActiveConnection = aConnection;  
            this.lStrTitulo = aStrTitulo;

            // Registered here so that registraEvento and darBaixaNoAlerta can fill values by
            // column name without defining the columns again.
            this.prepararInsertUpdate();
        }
        private void prepararInsertUpdate()
        {

            base.AddCol("data", TiposDeDados.WtType.wtdbVarChar,255);
            base.AddCol("adr", TiposDeDados.WtType.wtdbInt, 255);
            base.AddCol("codigo", TiposDeDados.WtType.wtdbInt, 255);
            base.AddCol("tipoEvento", TiposDeDados.WtType.wtdbInt, 255);
            base.AddCol("adCount", TiposDeDados.WtType.wtdbInt, 255);
            base.AddCol("peso", TiposDeDados.WtType.wtdbDouble, 255);
            base.AddCol("commOk", TiposDeDados.WtType.wtdbBoolean, 255);
            base.AddCol("manterAlerta", TiposDeDados.WtType.wtdbInt, 255);
            
            // The four columns passed here are the same ones darBaixaNoAlerta filters on when it
            // updates rows.
            base.CriaInsertUpdateCommand("Historico", new string[]
                {
                    "data", "adr", "codigo", "tipoEvento"
                });
        }

        public void registraEvento(RegistroDeEvento aEvento)
        {
            base.ClearCampoEValor();

            // The date is stored as text in the current culture's format; statusDeAlerta later
            // relies on CDATE to parse it back for ordering.
            base.AddColValComoStr("data", aEvento.Data.ToString());
            base.AddColValComoNum("adr", aEvento.Adr.ToString());
            base.AddColValComoNum("codigo", aEvento.Codigo.ToString());
            base.AddColValComoNum("tipoEvento", Convert.ToInt32(aEvento.TipoEvento).ToString());

            base.AddColValComoNum("adCount", aEvento.Count.ToString());
            base.AddColValComoNum("peso", aEvento.Peso.ToString());
            base.AddColValComoNum("commOk", aEvento.CellOk.ToString());
            // Stored as its Convert.ToInt32 value, 1 for true and 0 for false, which is what the
            // manterAlerta <> 0 filter in statusDeAlerta tests.
            base.AddColValComoNum("manterAlerta", Convert.ToInt32(aEvento.manterAlerta).ToString());
            base.ExecutarInsert("Historico");
        }
        public StatusDeAlerta statusDeAlerta(string aStrCodigo)
        {
            StatusDeAlerta lStLsts = new StatusDeAlerta();
            ExibeErro lExErro = new ExibeErro(this.lStrTitulo);

            clsDigitalScale.TipoEvento lTpStatus = clsDigitalScale.TipoEvento.Nenhum;
            int lInAdr = 0;

            StringBuilder lSbSql = new StringBuilder();

            // The status object is returned even if a step below fails, so callers get a partly
            // filled status rather than an exception.
            lStLsts.CelQtde = 1;

            try
            {
                // Acao is set before the code is parsed, so a non-numeric aStrCodigo is reported
                // under this table-opening message.
                lExErro.Acao = "Error opening table 'Histórico'";

                // Parsing to long first means a value like 12a fails here with a FormatException
                // before any query is sent.
                long lLgCodigo = Convert.ToInt64(aStrCodigo);

                lSbSql.Append("SELECT * FROM historico WHERE manterAlerta <> 0 ");
                lSbSql.Append("AND codigo=" + lLgCodigo);

                base.Open(lSbSql.ToString());

                for (int i = 0; i < base.RecordCount; i++)
                {
                    lTpStatus = (clsDigitalScale.TipoEvento)base.GetIntP("TipoEvento", i);
                    // Adr is stored 1-based and becomes a 0-based index for the per-cell setters:
                    // Adr 3 gives index 2, and a value read as 0 gives -1.
                    lInAdr = base.GetIntP("Adr", i, 0) - 1;
                    
                    // Only the later event types raise flags; the earlier cases leave the status
                    // unchanged. Some set a single flag, others mark the section or cell at
                    // lInAdr.
                    switch (lTpStatus)
                    {
                        case clsDigitalScale.TipoEvento.Nenhum:
                            break;
                        case clsDigitalScale.TipoEvento.Delatracao:
                            break;
                        case clsDigitalScale.TipoEvento.GolpeForte:
                            break;
                        case clsDigitalScale.TipoEvento.MuitosDescarregamentos:
                            break;
                        case clsDigitalScale.TipoEvento.AlteracaoNaPiramide:
                            break;
                        case clsDigitalScale.TipoEvento.ReducaoDePeso:
                            break;
                        case clsDigitalScale.TipoEvento.PesagemIncompleta:
                            break;

                        case clsDigitalScale.TipoEvento.Escorregou:
                            break;

                        case clsDigitalScale.TipoEvento.Rough:
                            break;

                        case clsDigitalScale.TipoEvento.Corner:
                            break;

                        case clsDigitalScale.TipoEvento.InclinacaoGeral:
                            break;
                            
                        case clsDigitalScale.TipoEvento.InclinacaoLongitudinal:
                            lStLsts.SobreCargaGeral = true;
                            break;

                        case clsDigitalScale.TipoEvento.InclinacaoTransversal:
                            lStLsts.set_SobreCargaSecao(lInAdr, true);
                            break;

                        case clsDigitalScale.TipoEvento.TendenciaDeDescalibragem:
                            lStLsts.set_SobreCargaCelula(lInAdr, true);
                            break;

                        case clsDigitalScale.TipoEvento.VidaUtil:
                            lStLsts.set_VidaUtilDaCel(lInAdr, true);
                            break;

                        case clsDigitalScale.TipoEvento.FalhaSealingBox:
                            lStLsts.FalhaSealingBox = true;
                            break;

                        // Event types are combined with |, so an iQube2 case matches only when the
                        // stored integer equals the bitwise OR of iQube2 and exactly that subtype.
                        case (clsDigitalScale.TipoEvento.iQube2 | clsDigitalScale.TipoEvento.PowerSupply):
                            lStLsts.iQube2PowerSupply = true;
                            break;

                        case (clsDigitalScale.TipoEvento.iQube2 | clsDigitalScale.TipoEvento.MSConnect):
                            lStLsts.set_iQube2MsConnect(lInAdr, true);
                            break;

                        case (clsDigitalScale.TipoEvento.iQube2 | clsDigitalScale.TipoEvento.Excitation):
                            lStLsts.iQube2Excitation = true;
                            break;

                        case (clsDigitalScale.TipoEvento.iQube2 | clsDigitalScale.TipoEvento.CellConnect):
                            lStLsts.set_iQube2CellConnect(lInAdr, true);
                            break;

                    }
                }
                //verifica se o evento diario for salvo
                lSbSql = new StringBuilder();
                // CDATE makes the text dates sort chronologically rather than alphabetically, so
                // TOP 1 is the newest event for the code whatever its manterAlerta value.
                lSbSql.Append("SELECT TOP 1 data FROM historico WHERE codigo=" + lLgCodigo + " ORDER BY CDATE(data) DESC");

                lExErro.Acao = "Verifying date of the last saved event";

                // When the code has no rows the result is empty, and RegistroDiario stays false.
                string lStrUltimoEvDataHora = Convert.ToString(base.ExecutarEscalar(lSbSql.ToString())) ?? "";

                if (!string.IsNullOrEmpty(lStrUltimoEvDataHora))
                {
                    // Both sides go through ToShortDateString, so only the calendar day is
                    // compared: an event at 23:59 yesterday does not count.
                    if (Convert.ToDateTime(lStrUltimoEvDataHora).ToShortDateString() == DateTime.Now.ToShortDateString())
                    {
                        lStLsts.RegistroDiario = true;
                    }
                }
            }
            catch (Exception Ex)
            {
                // Errors are shown to the user and swallowed, and flags set before the failure
                // stay in the returned status.
                lExErro.ExibeErro(Ex);
            }

            return lStLsts;
        }
        public void darBaixaNoAlerta(RegistroDeEvento aEvento)
        {
            ExibeErro lExErro = new ExibeErro(this.lStrTitulo);

            StringBuilder lSbWrClausula = new StringBuilder("");

            // The filter uses adr, codigo and tipoEvento, so every row of that event type for that
            // address and code is updated, not only the latest one.
            lSbWrClausula.Append("adr = " + aEvento.Adr + " AND ");
            lSbWrClausula.Append("codigo = " + aEvento.Codigo + " AND ");
            lSbWrClausula.Append("tipoEvento = " + Convert.ToInt32(aEvento.TipoEvento));

            try
            {
                lExErro.Acao = "Error updating data to table 'Histórico'";

                base.ClearCampoEValor();

                // The event's current manterAlerta is written, so a caller passing false (stored
                // as 0) removes those rows from the alert query in statusDeAlerta.
                base.AddColValComoNum("manterAlerta", Convert.ToInt32(aEvento.manterAlerta).ToString());

                base.ExecultarUpdate("Historico", lSbWrClausula.ToString());
            }
            catch (Exception Ex)
            {
                lExErro.ExibeErro(Ex);
            }
        }
        public List<RegistroDeEvento> getLista()
        {
            List<RegistroDeEvento> lLstEvts = new List<RegistroDeEvento>();

            for (int i = 0; i < base.RecordCount; i++)
            {
                RegistroDeEvento lEvt = new RegistroDeEvento();
                lEvt.Data = base.GetDateTimeP("data", i);
                lEvt.Adr = base.GetIntP("adr", i);
                lEvt.Codigo = base.GetIntP("codigo", i);
                lEvt.TipoEvento = (clsDigitalScale.TipoEvento)base.GetIntP("tipoEvento", i);
                lEvt.Count = base.GetIntP("adCount", i);
                lEvt.Peso = base.GetDoubleP("peso", i);
                lEvt.CellOk = base.GetBooleanP("commOk", i);
                lEvt.manterAlerta = base.GetBooleanP("manterAlerta", i);
                // The description is not a column; it is derived from the event type cast back
                // from its stored integer.
                lEvt.DescricaoDoEvento = lEvt.retornaDescricaoDoEvento(lEvt.TipoEvento);

                lLstEvts.Add(lEvt);
            }

            return lLstEvts;
        }
    }
}
