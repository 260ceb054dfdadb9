/*
 * Event handlers for the scale setup form: timer-driven zero and span calibration, press-and-hold
 * manual span adjustment, field formatting and dialog launchers, all reading and writing the
 * shared lDados object. Zero calibration averages readings in TmrZero_Tick until the accumulated
 * sample time passes the calibration time. Span calibration runs in phases: TmrSpanCell_Tick
 * averages per-cell or per-section sums into one matriz row per phase, uses FaseU to pick the row
 * and next position, and, when all phases are done, runs Matriz to get coefficients. Manual
 * adjustment starts on MouseDown by creating a SpamManual and the tmrAjusteSecaoManual timer, and
 * stops on the tick after MouseUp sets IsPararAjuste. lBlnPodeEvento guards most handlers so
 * programmatic control changes don't run them.
 */
#region

using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using clsBanco;
using DigitalScaleNet.Auxiliar;
using DigitalScaleNet.Constantes;
using DigitalScaleNet.Licenca;
using DigitalScaleNet.Modelo;
using DigitalScaleNet.SealingBox;
using DigitalScaleNet.Tela.Monitoramento;
using DigitalScaleNet.Tela.SealingBoxV2;
using Fncbase;
using Fennerix.Constantes;
using Fennerix.Localization;
using Funcs = DigitalScaleNet.Auxiliar.Funcs;

#endregion

// ReSharper disable All
namespace DigitalScaleNet
{
    internal partial class frmScaleDigital : Form
    {
        #region debug

        /// <summary>
        /// Each accepted tick adds the real weight and the sum of all raw cell counts to running
        /// totals. Calibration ends once Medidas times the timer interval passes the calibration
        /// time; with a 100 ms interval and 5000 ms it ends on the 51st accepted tick (5100 &gt;
        /// 5000), dividing both totals by 51.
        /// </summary>
        private void TmrZero_Tick(object eventSender, EventArgs eventArgs)
        {
            // Ticks without a valid reading are skipped before Medidas is incremented, so only
            // accepted samples count toward the calibration time.
            if (!lDados.pBlnPesoOk)
            {
                return;
            }

            if (!pBar.Visible)
            {
                pBar.Visible = true;
            }

            // Debug mode uses its own, separate calibration time for the progress bar maximum and
            // the end check.
            int tempoCalibracao = lDados.isDebug ? TEMPO_CALIBRACAO_DEBUG : TEMPO_CALIBRACAO;

            if (pBar.Maximum != tempoCalibracao)
            {
                pBar.Maximum = tempoCalibracao;
            }

            Medidas++;
            tmrZero_Tick_ZeroM += lDados.pLngPesoReal;

            for (int i = 0; i < lDados.celQtde; i++)
            {
                tmrZero_Tick_ZeroMTb += lDados.pIntCount[i];
            }

            // Medidas already includes this tick's sample, so it is at least 1 and the averages
            // below never divide by zero.
            if (Medidas * tmrZero.Interval > tempoCalibracao)
            {
                // The initial and manual zero offsets are cleared, so the averaged weight becomes
                // the only zero value kept.
                lDados.pLngZeroInicial = 0;
                lDados.pLngZeroManual = 0;
                lDados.pLngZeroCal = Convert.ToInt32(tmrZero_Tick_ZeroM / Medidas);
                lDados.pDblZeroTb = Convert.ToInt32(tmrZero_Tick_ZeroMTb / Medidas);
                tmrZero_Tick_ZeroM = 0;
                tmrZero_Tick_ZeroMTb = 0;
                Medidas = 0;
                tmrZero.Enabled = false;
                pBar.Visible = false;

                // The averaged zero is split evenly between cells, e.g. a zero of 1000 with 4
                // cells gives 250 each, and each cell's current raw count is kept as its last
                // zero.
                for (int i = 0; i < lDados.celQtde; i++)
                {
                    lDados.pDblZeroCell[i] = Convert.ToInt32(lDados.pLngZeroCal / (double) lDados.celQtde);
                    lDados.pIntUltimoZero[i] = lDados.pIntCount[i];
                }

                // The event is recorded and the calibration type set before GravarSealingBox
                // persists the data.
                lDados.RegistraCalibracao(TipoEvento.CalibracaoZero);
                lDados.tipoCalibracao = TipoCalibracao.zero;
                lDados.GravarSealingBox();
                HabilitaBtns();
                Cursor = Cursors.Default;
            }
            else
            {
                // The progress bar is measured in milliseconds of accepted samples, the same unit
                // as its maximum.
                pBar.Value = Convert.ToInt32(Medidas * tmrZero.Interval);
            }
        }

        /// <summary>
        /// Maps a phase number to the 1-based matriz row and position shown to the user. Section
        /// mode halves odd phases (1→1, 3→2, 5→3). U-sequence with 4 cells maps phases 1,2,3,4 to
        /// 1,3,4,2, going up one side and back down the other. Otherwise the phase is used as is.
        /// The section and default branches read the field fase; every call here passes that field,
        /// so the result is the same.
        /// </summary>
        private int FaseU(int fase)
        {
            int retorno;
            if (optSecao.Checked)
            {
                retorno = (int) ((this.fase + 1) / 2.0);
            }
            else if (chkSequenciaU.Checked)
            {
                if (fase <= lDados.celQtde / 2.0)
                {
                    retorno = fase * 2 - 1;
                }
                else
                {
                    retorno = (lDados.celQtde - fase + 1) * 2;
                }
            }
            else
            {
                retorno = this.fase;
            }
            return retorno;
        }

        /// <summary>
        /// Runs one span calibration phase per position. While the phase time hasn't passed it
        /// accumulates sums; after that (and on CLM8 once the device write is done) it stores the
        /// averages in the matriz row, advances the phase, and either prompts for the next position
        /// or solves the matrix and saves the coefficients.
        /// </summary>
        private void TmrSpanCell_Tick(object eventSender, EventArgs eventArgs)
        {
            Progress = true;
            if (!lDados.pBlnPesoOk)
            {
                return;
            }

            int tempoCalibracao = lDados.isDebug ? TEMPO_CALIBRACAO_DEBUG : TEMPO_CALIBRACAO;

            if (pBar.Maximum != tempoCalibracao)
            {
                pBar.Maximum = tempoCalibracao;
            }

            // Decided from samples already taken; on the tick where this is true, the current
            // reading is not added.
            bool isProximaFase = Medidas * tmrSpanCell.Interval > tempoCalibracao;
            bool escritaConcluida = true;
            // On CLM8 the first tick past the phase time sends command 6701 with the cell number
            // from NumCellClm8 and sets escritaConcluida false. Later ticks poll EscritaConcluida,
            // and the timer keeps running without storing anything until the device reports the
            // write done.
            if (isProximaFase && lDados.IsClm8)
            {
                var ieExc = NumCellClm8();

                if (!lDados.clm8.IniciouAjuste)
                {
                    //envia comando de ajuste
                    lDados.clm8.IniciouAjuste = true;
                    lDados.clm8.ExecutarComando(6701, ieExc);
                    escritaConcluida = false;
                }
                else
                {
                    //verificar o RECALC_MV antes de prosseguir
                    escritaConcluida = lDados.clm8.EscritaConcluida;
                }
            }

            if (!isProximaFase)
            {
                //usa leituras brutas para media

                if (optSecao.Checked)
                {
                    // Section mode sums each pair of cells 2i and 2i+1, weighted by their current
                    // cell coefficients; 8 cells give sections 0 to 3, since Convert.ToInt32(8 /
                    // 2.0 - 1) is 3.
                    for (int i = 0; i <= Convert.ToInt32(lDados.celQtde / 2.0 - 1); i++)
                    {
                        Cell[i] = Cell[i] + lDados.pIntCount[i * 2] * lDados.pDblSpanCellK[i * 2] +
                                  lDados.pIntCount[i * 2 + 1] * lDados.pDblSpanCellK[i * 2 + 1];
                    }
                }
                else
                {
                    for (int i = 0; i < lDados.celQtde; i++)
                    {
                        Cell[i] = Cell[i] + lDados.pIntCount[i];
                    }
                }

                // The total over all cells is accumulated for every sample and later becomes the
                // right-hand column of the matrix.
                for (int i = 0; i < lDados.celQtde; i++)
                {
                    lIntSomaCellsTotal += lDados.pIntCount[i];
                }

                // The bar is set from Medidas before the increment, so it trails the sample count
                // by one interval.
                pBar.Value = (int) (Medidas * tmrSpanCell.Interval);
                Medidas++;
            }
            else if (isProximaFase && escritaConcluida)
            {
                //gravar dados
                tmrSpanCell.Enabled = false;
                int indexOfFase = FaseU(fase);

                // Each column gets the phase average. In section mode only the first celQtde/2
                // entries of Cell were accumulated, so the other columns keep the value Cell was
                // reset to.
                for (int i = 0; i < lDados.celQtde; i++)
                {
                    matriz[indexOfFase - 1, i] = Cell[i] / Medidas;
                }

                // The reset runs up to celQtde inclusive, so Cell must have at least celQtde + 1
                // entries.
                for (int i = 0; i <= lDados.celQtde; i++)
                {
                    Cell[i] = 0;
                }

                bool escritaComSucesso = true;
                string msgErro = "";
                // On CLM8 the result of the first write command decides success. Error code Aexc 9
                // gets its own message: concentrate weight on one side in section mode, or weight
                // on another cell in cell mode.
                if (lDados.IsClm8)
                {
                    var comando = lDados.clm8.ComandosDeEscrita[0];
                    escritaComSucesso = comando.RespostaOk;

                    if (!comando.RespostaOk)
                    {
                        if (optSecao.Checked && comando.Aexc == 9)
                        {
                            // pode acontecer de nao ser possivel ajustar a secao do CLM8
                            string lado = etapa == 0 ? "esquerdo" : "direito";
                            // etapa 0 names the left side and etapa 1 the right side of the rear
                            // axle.
                            msgErro =
                                $"Não foi possível ajustar essa seção. Por favor concentre aproximadamente {PESO_CONCENTRADO} kg no lado {lado} do eixo traseiro do caminhão";
                        }
                        else if (comando.Aexc == 9)
                        {
                            // pode acontecer de ja ter sido ajustada previamente
                            msgErro =
                                $"Essa célula já foi ajustada, por favor coloque o peso na célula {indexOfFase}";
                        }
                        else
                        {
                            // Any other error pair is turned into text by the CLM8 object.
                            msgErro = lDados.clm8.mensagemExc(comando.Exc, comando.Aexc);
                        }
                    }
                }

                // The phase advances only on success; after a failed write fase stays put and the
                // same position is offered again below.
                if (escritaComSucesso)
                {
                    // Sections use odd phases stepping by 2, which FaseU halves into section
                    // numbers; cells step by 1.
                    fase += (optSecao.Checked ? 2 : 1);
                    indexOfFase = FaseU(fase);
                    if (lDados.IsClm8 && optSecao.Checked)
                    {
                        // interrompe o processo caso
                        // fase > lDados.celQtde e etapa == 0
                        if (fase > lDados.celQtde && etapa == 0)
                        {
                            etapa = 1;
                            if (chkSequencia2.Checked)
                            {
                                fase = (int) lDados.celQtde - 1;
                            }
                            else
                            {
                                fase = 1;
                            }

                            indexOfFase = FaseU(fase);
                        }
                        // Caso o processo esteja em sequenciaU
                        // e a ultima seção falhou, o processo retorna
                        // ao inicio para tentar ajustar novamente
                        else if (fase > lDados.celQtde && chkSequencia2.Checked && ultimaSecaoOk == false)
                        {
                            fase = 1;
                            indexOfFase = FaseU(fase);
                            // set flag indicando que ja foi realizado um ciclo nao finalizado
                            ultimaSecaoOk = true;
                        }
                    }
                }

                // Calibration ends when fase passes the cell count, or when ultimaSecaoOk is set
                // and fase reaches celQtde - 1; with 8 cells after the restart, reaching phase 7
                // ends it.
                if (fase > lDados.celQtde || ((fase == lDados.celQtde - 1) && ultimaSecaoOk))
                {
                    btnAjustarCanto.Text = Strings.String12;

                    // Average of the summed raw counts over the samples of the phase just
                    // finished, since both counters are reset at the end of each phase.
                    double cellsBrutaCanto = lIntSomaCellsTotal / Medidas;

                    // The same value is written into column n of rows 0 to n-1, where n is the
                    // section count (celQtde/2) or the cell count; 8 cells in section mode fill
                    // rows 0 to 3, column 4.
                    for (int i = 0;
                        i <= Convert.ToInt32(optSecao.Checked ? lDados.celQtde / 2.0 - 1 : lDados.celQtde - 1);
                        i++)
                    {
                        matriz[i, Convert.ToInt32(optSecao.Checked ? lDados.celQtde / 2.0 : lDados.celQtde)] =
                            cellsBrutaCanto;
                    }

                    // Matriz works on n unknowns, and the coefficients are read back one index at
                    // a time with Coeficiente.
                    Matriz.Calcular(matriz, Convert.ToInt32(optSecao.Checked ? lDados.celQtde / 2.0 : lDados.celQtde));
                    if (optSecao.Checked)
                    {
                        for (int i = 0; i <= Convert.ToInt32(lDados.celQtde / 2.0 - 1); i++)
                        {
                            lDados.pDblSpanSecaoK[i] = Matriz.Coeficiente(i);
                        }
                    }
                    else
                    {
                        // Cell mode replaces every cell coefficient and sets the section
                        // coefficients for indices below celQtde/2 to 1.
                        for (int i = 0; i < lDados.celQtde; i++)
                        {
                            if (i < lDados.celQtde / 2.0)
                            {
                                lDados.pDblSpanSecaoK[i] = 1;
                            }

                            lDados.pDblSpanCellK[i] = Matriz.Coeficiente(i);
                        }
                    }

                    // Span values are saved and the event recorded by mode before GravarSealingBox
                    // persists them; the calibration type is set afterwards.
                    SalvarPesoSpan();

                    if (optSecao.Checked)
                    {
                        lDados.RegistraCalibracao(TipoEvento.CalibracaoSecao);
                    }
                    else
                    {
                        lDados.RegistraCalibracao(TipoEvento.CalibracaoCelulas);
                    }

                    lDados.GravarSealingBox();
                    lDados.tipoCalibracao = TipoCalibracao.equalizacao;
                    Matriz = null;

                    // fase, etapa and ultimaSecaoOk go back to their start values, so the next
                    // calibration begins at its first phase and first pass.
                    tmrPisca.Enabled = false;
                    ResetaCores();
                    fase = 0;
                    etapa = 0;
                    ultimaSecaoOk = false;

                    lblMsg.Text = "";
                    pBar.Visible = false;
                    MostraSpanK();
                    HabilitaBtns();
                    Cursor = Cursors.Default;
                }
                else
                {
                    // When more positions remain, the button and message show the next position
                    // from FaseU; any write error is shown afterwards, then AjustarCanto is
                    // called.
                    btnAjustarCanto.Enabled = true;
                    tmrPisca.Enabled = false;
                    lblMsg.Text = Convert.ToString(optSecao.Checked
                        ? Strings.String32 + " " + indexOfFase
                        : Strings.String31 + " " + indexOfFase);
                    btnAjustarCanto.Text = (optSecao.Checked ? Strings.String12 : Strings.String11) + " " + indexOfFase;
                    ResetaCores();
                    pBar.Visible = false;
                    btnAjustarCanto.Focus();

                    if (!escritaComSucesso)
                    {
                        string titulo = optSecao.Checked ? "Erro ao ajustar a seção" : "Erro ao ajustar a célula";
                        MessageBox.Show(this, msgErro,
                            titulo,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    AjustarCanto();
                }

                // Both per-phase counters are cleared after the stored or finished phase, so each
                // phase averages only its own samples.
                Progress = false;
                Medidas = 0;
                lIntSomaCellsTotal = 0;
            }
        }

        /// <summary>
        /// Cell number sent with the CLM8 adjust command. Cell mode uses FaseU. In section mode
        /// with 8 cells, etapa 0 maps phases 1,3,5,7 to 1,3,5,8 and etapa 1 maps them to 2,4,6,7;
        /// the last phase, celQtde - 1, is handled on its own.
        /// </summary>
        private int NumCellClm8()
        {
            int ieExc;
            if (optCelula.Checked)
            {
                ieExc = FaseU(fase);
            }
            else if (fase == lDados.celQtde - 1)
            {
                ieExc = etapa == 0 ? lDados.celQtde : lDados.celQtde - 1;
            }
            else
            {
                ieExc =fase + etapa;
            }

            return ieExc;
        }

        /// <summary>
        /// A new array sized to the current cell count replaces the previous one, holding one event
        /// per cell with that cell's current raw count.
        /// </summary>
        private void EventoDeConfiguracao(TipoEvento aTipoEvento)
        {
            lDados.pEventoDeConfiguracao = new Evento[lDados.celQtde];
            for (int i = 0; i < lDados.celQtde; i++)
            {
                lDados.pEventoDeConfiguracao[i] = new Evento(lDados.pIntCount[i], aTipoEvento);
            }
        }

        /// <summary>
        /// Outside CLM8 the filter change is queued: the command text, address 1 and the pBlnComand
        /// flag are set on lDados instead of sending directly.
        /// </summary>
        private void CmbFiltro_SelectedIndexChanged(object eventSender, EventArgs eventArgs)
        {
            if (lBlnPodeEvento && !lDados.IsClm8)
            {
                lDados.pBteFiltro = Convert.ToByte(cmbFiltro.Text);
                lDados.pStrCmd = lDados.FiltroCmd(lDados.pBteFiltro);
                lDados.pBlnComand = true;
                lDados.pIntAdr = 1;
            }
        }

        /// <summary>
        /// Re-reads the cell count from the text box, updates the sealing box hash with it, then
        /// shows or hides the controls for up to 16 cells and 8 sections. A section is shown when
        /// its index is below half the count, so 5 cells show sections 0 to 2.
        /// </summary>
        private void MostraCelula()
        {
            if (Simulate.IsNumeric(txtCelQtde.Text))
            {
                int parsedValue = Convert.ToByte(txtCelQtde.Text);

                var dadosHash = new DadosHash
                {
                    Capacidade = lDados.capacidade,
                    CasasDecimais = lDados.casasDecimais,
                    Incremento = lDados.incremento,
                    NumeroDeSerie = lDados.numeroDeSerie,
                    CelQtde = parsedValue,
                    VersaoFennerix = lDados.versaoFennerix,
                    TipoAd = lDados.tipoAd.ToString()
                };

                // The hash is updated with the new count before celQtde itself changes.
                lDados.atualizarHashSb(dadosHash);

                for (int i = 0; i <= 15; i++)
                {
                    if (i < parsedValue / 2.0)
                    {
                        lLblSecaoK[i].Visible = true;
                        // Section +/- buttons appear only in manual corner adjustment with section
                        // mode selected; the cell buttons below need cell mode instead.
                        btnSpamMaisSecao[i].Visible = (chkAjusteDeCantoManual.Checked && optSecaoManual.Checked);
                        btnSpamMenosSecao[i].Visible = (chkAjusteDeCantoManual.Checked && optSecaoManual.Checked);
                    }
                    else if (i < 8)
                    {
                        lLblSecaoK[i].Visible = false;
                        btnSpamMaisSecao[i].Visible = false;
                        btnSpamMenosSecao[i].Visible = false;
                    }

                    bool newVisible = i < parsedValue;

                    fraPeso[i].Visible = newVisible;
                    lblPesoSpan[i].Visible = newVisible;
                    lblSpanCellK[i].Visible = newVisible;
                    lblPeso[i].Visible = newVisible;
                    lblDeriv[i].Visible = newVisible;
                    lblDerivG[i].Visible = newVisible;
                    btnSpamMaisCel[i].Visible = (newVisible && chkAjusteDeCantoManual.Checked && optCelulaManual.Checked);
                    btnSpamMenosCel[i].Visible =
                        (newVisible && chkAjusteDeCantoManual.Checked && optCelulaManual.Checked);
                }

                // Filters are resized to the new count before celQtde is updated.
                lDados.redimensionarFiltros(parsedValue);
                lDados.celQtde = parsedValue;
            }
        }

        private void TxtKeyPress(object eventSender, KeyPressEventArgs e)
        {
            Funcs.Fu_TeclaNumerica(e, false, eventSender);
        }

        /// <summary>
        /// The port is taken only when events are enabled, the text is numeric and the value is at
        /// most 255; an unchanged value doesn't flag a port change.
        /// </summary>
        private void TxtPortaBal_TextChanged(object eventSender, EventArgs eventArgs)
        {
            if (!lBlnPodeEvento)
            {
                return;
            }

            // se não for numerico, return
            if (!Simulate.IsNumeric(txtPortaBal.Text))
            {
                return;
            }

            // se a porta for maior que 255, return
            if (Convert.ToInt32(txtPortaBal.Text) > 255)
            {
                return;
            }

            if (lDados.portaBal != txtPortaBal.Text)
            {
                lDados.portaBal = txtPortaBal.Text;
                lDados.pMudaPorta = DigitalScale.MudarPorta.Ad;
            }
        }

        private void TxtPortaDisplay_TextChanged(object eventSender, EventArgs eventArgs)
        {
        }

        private void TxtTara_Enter(object eventSender, EventArgs eventArgs)
        {
        }

        private void TxtTara_KeyPress(object eventSender, KeyPressEventArgs eventArgs)
        {
            // A rejected key in the tare box plays the system beep.
            if (!oWTDigitar.TeclaNumerica(eventArgs, true, txtTara))
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }

        /// <summary>
        /// Blinks the sum label on each tick until lDados reports both initialization and a valid
        /// weight, then leaves it visible and fills the form once. A non-empty cell error string
        /// enables the error timer if it isn't already running.
        /// </summary>
        private void TmrInicializar_Tick(object sender, EventArgs e)
        {
            if (lblSoma.Visible)
            {
                lblSoma.Visible = false;
            }
            else
            {
                lblSoma.Visible = true;
            }

            if (lDados.pBlnInicializado & lDados.pBlnPesoOk)
            {
                tmrInicializar.Enabled = false;
                lblSoma.Visible = true;
                PreencheDados();
            }

            if (!string.IsNullOrEmpty(lDados.pStrCellsError) && !tmrError.Enabled)
            {
                tmrError.Enabled = true;
            }
        }

        /// <summary>
        /// Toggles relative zero. The first click takes the current span weights as zero offsets,
        /// so lDblPesoSpanOld becomes 0; the next click adds the offset back into lDblPesoSpanOld
        /// and clears it. The loops go to celQtde inclusive, so these arrays need celQtde + 1
        /// entries.
        /// </summary>
        private void BtnZerarCelulas_Click(object sender, EventArgs e)
        {
            if (btnZerarCelulas_Click_blnZerar)
            {
                for (int i = 0; i <= lDados.celQtde; i++)
                {
                    // Pegar diferença da leitura agora
                    lDblPesoZero[i] = lDblPesoSpan[i];
                    lDblPesoSpanOld[i] = lDblPesoSpan[i] - lDblPesoZero[i];
                }

                btnZerarCelulas.Text = Strings.String24;
                btnZerarCelulas_Click_blnZerar = false;
            }
            else
            {
                for (int i = 0; i <= lDados.celQtde; i++)
                {
                    //Pegar diferença da leitura atual + a ultima que pegou
                    lDblPesoSpanOld[i] = lDblPesoSpan[i] + lDblPesoZero[i];
                    lDblPesoZero[i] = 0;
                }

                btnZerarCelulas.Text = Strings.String124;
                btnZerarCelulas_Click_blnZerar = true;
            }
        }

        private void BtnNumeroDeSerie_Click(object sender, EventArgs e)
        {
            // NumeroDeSerie is stored for lDados to run later rather than called here;
            // SoPedirJumper is called after the routine and flag are set.
            lDados.ExecutaRotinaLft = NumeroDeSerie;
            lDados.pBlnContinuarLeitura = true;

            lDados.SoPedirJumper();
        }

        private void NumeroDeSerie()
        {
            var frmNumeroDeSerie = new frmNumeroDeSerie(lDados);
            lDados.pBlnAlterouNumSerie = false;
            frmNumeroDeSerie.Icon = Icon;
            frmNumeroDeSerie.ShowDialog();

            // The form title is reset only when the dialog reports that the serial number changed.
            if (lDados.pBlnAlterouNumSerie)
            {
                Text = "Fennerix";
            }
        }

        private void TxtCapacidade_Leave(object sender, EventArgs e)
        {
            // Converte os valores: Capacidade
            if (Simulate.IsNumeric(txtCapacidade.Text))
            {
                // Numeric text is rewritten with the scale's number mask; any other text is left
                // unchanged. The three handlers below follow the same rule.
                txtCapacidade.Text = Convert.ToDouble(txtCapacidade.Text).ToString(lDados.pStrMasc);
            }
        }

        private void TxtSpan_Leave(object sender, EventArgs e)
        {
            // converte os valores: Span
            if (Simulate.IsNumeric(txtSpan.Text))
            {
                txtSpan.Text = Convert.ToDouble(txtSpan.Text).ToString(lDados.pStrMasc);
            }
        }

        private void TxtSpanCell_Leave(object sender, EventArgs e)
        {
            // converte os valores: Span por Célula
            if (Simulate.IsNumeric(txtSpanCell.Text))
            {
                txtSpanCell.Text = Convert.ToDouble(txtSpanCell.Text).ToString(lDados.pStrMasc);
            }
        }

        private void TxtTara_Leave(object sender, EventArgs e)
        {
            // converte os valores: Tara
            if (Simulate.IsNumeric(txtTara.Text))
            {
                txtTara.Text = Convert.ToDouble(txtTara.Text).ToString(lDados.pStrMasc);
            }
        }

        private void BtnLerSealingBox_Click(object sender, EventArgs e)
        {
        }

        private void CmbFiltroDigi_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!lBlnPodeEvento)
            {
                return;
            }

            // Text that Convert.ToInt16 can't parse is ignored and the previous filter value is
            // kept; CLM8 leaves the value untouched.
            if (!lDados.IsClm8)
            {
                try
                {
                    lDados.pIntFiltroDigi = Convert.ToInt16(cmbFiltroDigi.Text);
                }
                catch (Exception ex)
                {
                }
            }
        }


        private void CmbFiltroDigi2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!lBlnPodeEvento)
            {
                return;
            }

            if (!lDados.IsClm8)
            {
                try
                {
                    lDados.pIntFiltroDigi2 = Convert.ToInt16(cmbFiltroDigi2.Text);
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Drags the borderless form. The reference point is updated only while no button is held,
        /// and since e.X and e.Y are relative to the form, moving it by the offset keeps the grab
        /// point under the cursor.
        /// </summary>
        private void FrmScaleDigital_MouseMove(object sender, MouseEventArgs e)
        {
            frmScaleDigital_MouseMove_intX = e.X;
            frmScaleDigital_MouseMove_inty = e.Y;

            if (e.Button == MouseButtons.Left)
            {
                base.Left = base.Left + (frmScaleDigital_MouseMove_intX - frmScaleDigital_MouseMove_intXOld);
                base.Top = base.Top + (frmScaleDigital_MouseMove_inty - frmScaleDigital_MouseMove_intYOld);
            }
            else
            {
                frmScaleDigital_MouseMove_intXOld = frmScaleDigital_MouseMove_intX;
                frmScaleDigital_MouseMove_intYOld = frmScaleDigital_MouseMove_inty;
            }
        }

        private void FrmScaleDigital_Resize(object sender, EventArgs e)
        {
            // The size is clamped to the working area of the screen that holds the form.
            if (Height > Screen.GetWorkingArea(this).Height)
            {
                Height = Screen.GetWorkingArea(this).Height;
            }

            if (Width > Screen.GetWorkingArea(this).Width)
            {
                Width = Screen.GetWorkingArea(this).Width;
            }
        }

        private void BtnSpamMaisCel_Click(object sender, EventArgs e)
        {
        }

        private void BtnSpamMenosCel_Click(object sender, EventArgs e)
        {
        }

        private void BtnSpamMaisSecao_Click(object sender, EventArgs e)
        {
        }

        private void BtnSpamMenosSecao_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Press-and-hold adjustment: MouseDown starts the repeat timer and MouseUp only sets the
        /// stop flag, so one more step is applied on the next tick before it stops.
        /// </summary>
        private void BtnSpamMaisCel_MouseDown(object sender, MouseEventArgs e)
        {
            IniciarSpamCel(sender, SpamManual.TIPO_SPAM_CEL, true);
        }

        private void BtnSpamMaisCel_MouseUp(object sender, MouseEventArgs e)
        {
            spamManual.IsPararAjuste = true;
        }

        private void BtnSpamMenosCel_MouseDown(object sender, MouseEventArgs e)
        {
            IniciarSpamCel(sender, SpamManual.TIPO_SPAM_CEL, false);
        }

        private void BtnSpamMenosCel_MouseUp(object sender, MouseEventArgs e)
        {
            spamManual.IsPararAjuste = true;
        }

        private void BtnSpamMaisSecao_MouseDown(object sender, EventArgs e)
        {
            IniciarSpamCel(sender, SpamManual.TIPO_SPAM_SECAO, true);
        }

        private void BtnSpamMaisSecao_MouseUp(object sender, EventArgs e)
        {
            spamManual.IsPararAjuste = true;
        }

        private void BtnSpamMenosSecao_MouseDown(object sender, EventArgs e)
        {
            IniciarSpamCel(sender, SpamManual.TIPO_SPAM_SECAO, false);
        }

        private void BtnSpamMenosSecao_MouseUp(object sender, EventArgs e)
        {
            spamManual.IsPararAjuste = true;
        }

        private void IniciarSpamCel(object sender, int tipoSpam, bool isAumentar)
        {
            // The button's Tag must hold a boxed int with the cell or section index, or the cast
            // throws; each press replaces the previous SpamManual state.
            int index = (int) ((Button) sender).Tag;
            spamManual = new SpamManual(tipoSpam, index, isAumentar);
            tmrAjusteSecaoManual.Start();
        }

        /// <summary>
        /// Each tick applies one step; larger fracao means a smaller step. Elapsed time is
        /// Interacoes times the interval, read before the increment. Holding up to 3 s uses 10,
        /// then 5 up to 6 s, 1 up to 30 s, and 0.1 after that, so each step grows up to 100 times
        /// larger the longer the button is held.
        /// </summary>
        private void TmrAjusteSecaoManual_Tick(object sender, EventArgs e)
        {
            double fracao = 10;
            int tempo = spamManual.Interacoes++ * tmrAjusteSecaoManual.Interval;
            if (tempo > SpamManual.TEMPO_AUMENTAR_3)
            {
                fracao = 0.1;
            }
            else if (tempo > SpamManual.TEMPO_AUMENTAR_2)
            {
                fracao = 1;
            }
            else if (tempo > SpamManual.TEMPO_AUMENTAR_1)
            {
                fracao = 5;
            }

            SpamCel(fracao);

            // The interval is set back to 200 ms when the hold ends.
            if (spamManual.IsPararAjuste)
            {
                tmrAjusteSecaoManual.Interval = 200;
                tmrAjusteSecaoManual.Stop();
            }
        }

        private void SpamCel(double fracao)
        {
            if (spamManual.TipoSpam == SpamManual.TIPO_SPAM_CEL)
            {
                lDados.pDblSpanCellK[spamManual.Index] =
                    NovoSpamManual(spamManual.Index, spamManual.IsAumentar, fracao);
            }
            else
            {
                lDados.pDblSpanSecaoK[spamManual.Index] =
                    NovoSpamSecaoManual(spamManual.Index, spamManual.IsAumentar, fracao);
            }
        }

        /// <summary>
        /// Shifts a section coefficient so that coefficient times parcela, the weighted raw sum of
        /// its two cells, changes by exactly novaCarga. With real division 1, increment 10 and
        /// fracao 10, novaCarga is 1; with parcela 5000 the coefficient moves by 0.0002. A zero
        /// parcela returns the coefficient unchanged instead of dividing by zero.
        /// </summary>
        private double NovoSpamSecaoManual(int aIntIndex, bool aBlnAumentar, double fracao)
        {
            //' Qualquer modificação nessa função deverá ser modificada também no backup dos ajustes de canto.
            double novaCarga = lDados.pDblDivReal * lDados.incremento / fracao;
            int vez;
            if (aBlnAumentar)
            {
                vez = 1;
            }
            else
            {
                vez = -1;
            }

            int cell1Index = aIntIndex * 2;
            int cell2Index = cell1Index + 1;
            double parcela = ((lDados.pIntCount[cell1Index] * lDados.pDblSpanCellK[cell1Index]) +
                              (lDados.pIntCount[cell2Index] * lDados.pDblSpanCellK[cell2Index]));

            if (parcela == 0)
            {
                return lDados.pDblSpanSecaoK[aIntIndex];
            }

            return lDados.pDblSpanSecaoK[aIntIndex] + (vez * novaCarga / parcela);
        }

        /// <summary>
        /// Same rule per cell: the coefficient moves by novaCarga divided by the raw count, so
        /// coefficient times count changes by novaCarga; a zero count leaves it unchanged.
        /// </summary>
        private double NovoSpamManual(int index, bool isAumentar, double fracao)
        {
            //' Qualquer modificação nessa função deverá ser modificada também no backup dos ajustes de canto.
            double novaCarga = lDados.pDblDivReal * lDados.incremento / fracao;
            int vez;
            if (isAumentar)
            {
                vez = 1;
            }
            else
            {
                vez = -1;
            }

            if (lDados.pIntCount[index] == 0)
            {
                return lDados.pDblSpanCellK[index];
            }

            return lDados.pDblSpanCellK[index] + (vez * novaCarga / lDados.pIntCount[index]);
        }

        private void ChkAjusteDeCantoManual_CheckedChanged(object sender, EventArgs e)
        {
            if (!lBlnPodeEvento)
            {
                return;
            }

            // Checking is undone at once, and the real enabling runs later through
            // ExecutaRotinaLft once pBlnStop is handled. HabilitarAjusteDeCantoManual checks the
            // box again with lBlnPodeEvento false, so this handler returns early instead of
            // looping.
            if (chkAjusteDeCantoManual.Checked)
            {
                chkAjusteDeCantoManual.Checked = false;
                lDados.ExecutaRotinaLft = HabilitarAjusteDeCantoManual;
                lDados.pBlnStop = true;
            }
            else
            {
                optSecaoManual.Visible = false;
                optCelulaManual.Visible = false;
                lDados.isAjustandoCantoManual = false;
                MostraCelula();
            }
        }

        private void HabilitarAjusteDeCantoManual()
        {
            // Events are switched off while the controls are set up, so the CheckedChanged
            // handlers triggered here don't act.
            lBlnPodeEvento = false;
            chkAjusteDeCantoManual.Checked = true;

            optSecaoManual.Visible = true;
            optCelulaManual.Visible = true;
            optCelulaManual.Checked = true;
            lDados.isAjustandoCantoManual = true;
            MostraCelula();
            lBlnPodeEvento = true;
        }

        /// <summary>
        /// Switching between cell and section manual modes refreshes which +/- buttons are visible.
        /// </summary>
        private void OptCelulaManual_CheckedChanged(object sender, EventArgs e)
        {
            if (optCelulaManual.Checked)
            {
                MostraCelula();
            }
        }

        private void OptSecaoManual_CheckedChanged(object sender, EventArgs e)
        {
            if (optSecaoManual.Checked)
            {
                MostraCelula();
            }
        }


        private void BtnMonitoramento_Click(object sender, EventArgs e)
        {
            var monitoramento = new frmMonitoramento(lDados, Icon);
            if (monitoramento.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Only an OK result opens the chosen screen: history, alert sending settings, or cloud
            // activation.
            switch (monitoramento.formSelecionado)
            {
                case (frmMonitoramento.formEscolhido.Historico):
                    FrmHistorico frmHistorico = new FrmHistorico(lDados, Icon);
                    frmHistorico.ShowDialog(this);
                    break;
                case (frmMonitoramento.formEscolhido.ConfigEnvio):
                    Monitoramento();
                    break;
                case (frmMonitoramento.formEscolhido.Nuvem):
                    var ativarNuvemForm = new AtivarNuvemForm(Icon, lDados);
                    ativarNuvemForm.ShowDialog(this);
                    break;
            }
        }

        private void Monitoramento()
        {
            frmEnvioDeAlerta envioDeAlerta = new frmEnvioDeAlerta(lDados, Icon);
            envioDeAlerta.ShowDialog();
        }

        /// <summary>
        /// Loads calibration parameters from an encrypted backup file. The checksum flag and the
        /// stored sealing box data are cleared before reading, so the flag reflects only this file.
        /// On a checksum failure the data is read from the device again; otherwise the import is
        /// recorded and persisted. exibeErro.Acao is updated before each step, so an error names
        /// the step that failed.
        /// </summary>
        private void ImportarParametros()
        {
            var ler = new Ler(lDados, this, true);

            var openFileDialog = new OpenFileDialog
            {
                InitialDirectory = lDados.pStrPastaProgramData,
                Filter = "Arquivo de calibração|*.calbkp",
                Title = "Selecionar Arquivo",
                FileName = "Fennerix"
            };


            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            string filePath = openFileDialog.FileName;
            var exibeErro = new ExibeErro(lDados.pStrTitulo);

            try
            {
                exibeErro.Acao = Strings.ErroAoLerArquivoDeBackup;
                string encriptado = File.ReadAllText(filePath);

                lDados.sb.CmdIndex = Convert.ToInt32(DigitalScale.SealingBoxCMD.SCC);

                exibeErro.Acao = Strings.CarregandoParametrosAPartirDoArquivo;
                lDados.pStrDadosSealingBox = "";
                lDados.sb.DeuFalhaDeChecksum = false;

                ler.LerSealingBox(lDados.Decriptar(encriptado), false);

                if (lDados.sb.DeuFalhaDeChecksum)
                {
                    MessageBox.Show(Strings.ErroDeCheckSumBackup);
                    lDados.IniciarLerSealingBox();
                }
                else
                {
                    exibeErro.Acao = Strings.Finalizando;
                    lDados.RegistraCalibracao(TipoEvento.ImportacaoDadosCalibracao);
                    lDados.pBlnPreencherCampos = true;
                    lDados.GravarSealingBox();
                }
            }
            catch (Exception ex)
            {
                exibeErro.Exibir(ex);
            }
        }

        private void LimparContagemDeFalhasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clears the general failure count and the per-cell failure counts for the current
            // number of cells.
            lDados.falhasGerais = 0;
            for (int i =  0; i < lDados.celQtde;  i++)
            {
                lDados.pIntFalha[i] = 0;
            }
        }

        private void BtnConfigurarAd_Click(object sender, EventArgs e)
        {
            var frmConfigAd = new frmConfigAd(lDados, Icon);
            // guardando o tipo de AD atual, para comparar se foi mudado na tela
            var tipoAd = lDados.tipoAd;

            if (frmConfigAd.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // After an OK the AD is reinitialized and a port change is flagged, whether or not any
            // setting changed.
            lDados.InicializarAd();
            lDados.pMudaPorta = DigitalScale.MudarPorta.Ad;

            if (tipoAd != lDados.tipoAd && lDados.IsClm8)
            {
                // running the fill fields
                PreencheDados();
            }

            // habilitar ou desabilitar o botao de endereco do sealingbox
            HabilitarBtnAddress();
        }

        private void btnConfigSbv2_Click(object sender, EventArgs e)
        {
            var frmConfigAd = new SealingBoxV2Form(lDados, Icon);
            frmConfigAd.ShowDialog(this);
        }

        private void BtnReiniciarClm8_Click(object sender, EventArgs e)
        {
            lDados.clm8.ExecutarComando(9999, null);
        }

        /// <summary>
        /// On CLM8, a division beyond index 2 forces zero decimal places.
        /// </summary>
        private void CmbDivisao_SelectionChangeCommitted(object sender, EventArgs e)
        {
            //Se alterar a divisão, força as casas decimais ser zero
            if (!lBlnPodeEvento)
            {
                return;
            }

            if (lDados.IsClm8 && cmbDivisao.SelectedIndex > 2)
            {
                // Sem decimal
                cmbCasasDecimais.SelectedIndex = 0;
            }
        }

        private void CmbCasasDecimais_SelectionChangeCommitted(object sender, EventArgs e)
        {
            //Se a divisão do clm8 for numero inteiro n usa casas decimais
            if (!lBlnPodeEvento)
            {
                return;
            }

            if (lDados.IsClm8)
            {
                AdequarDivisao();
            }
        }

        /// <summary>
        /// With decimal places chosen and a division beyond index 2, the division is cut to its
        /// leading digit by dividing by 10 until it is below 10, e.g. 50 becomes 5 and 200 becomes
        /// 2. A division that can't be parsed resets the combo to index 0.
        /// </summary>
        private void AdequarDivisao()
        {
            //n permite divisões maior que 100
            if (cmbCasasDecimais.SelectedIndex == 0 ||
                cmbDivisao.SelectedIndex <= 2)
            {
                return;
            }

            int divisao;
            try
            {
                divisao = Convert.ToInt32(cmbDivisao.Text);
            }
            catch (Exception ex)
            {
                cmbDivisao.SelectedIndex = 0;
                return;
            }

            for (; divisao >= 10; divisao /= 10)
            {
            }

            lDados.SetarCombo(cmbDivisao, divisao.ToString());
        }

        /// <summary>
        /// Valid numbers are shown with two decimals; text that doesn't parse is left as typed.
        /// </summary>
        private void TxtZeroManualF_Leave(object sender, EventArgs e)
        {
            try
            {
                var intValue = Convert.ToDouble(txtZeroManualF.Text);
                txtZeroManualF.Text = intValue.ToString("0.00");
            }
            catch (Exception exception)
            {
            }
        }

        private void TxtZeroManualF_KeyPress(object sender, KeyPressEventArgs e)
        {
            Funcs.Fu_TeclaNumerica(e, true, sender);
        }

        #endregion

        #region Internal Helpers

        private void BtnExportarDb_Click(object sender, EventArgs e)
        {
            lDados.ExportarDadosNaNuvem();
        }

        /// <summary>
        /// State of one press-and-hold adjustment. The TEMPO values are milliseconds compared with
        /// Interacoes times the timer interval, and TipoSpam picks whether Index names a cell or a
        /// section.
        /// </summary>
        private class SpamManual
        {
            public const int TIPO_SPAM_CEL = 0;
            public const int TIPO_SPAM_SECAO = 1;
            public const int TEMPO_AUMENTAR_1 = 3_000;
            public const int TEMPO_AUMENTAR_2 = 6_000;
            public const int TEMPO_AUMENTAR_3 = 30_000;
            public bool IsPararAjuste { get; set; }
            public int TipoSpam { get; set; }
            public int Index { get; set; }
            public bool IsAumentar { get; set; }
            public int Interacoes { get; set; }

            public SpamManual(int tipoSpam, int index, bool isAumentar)
            {
                TipoSpam = tipoSpam;
                Index = index;
                IsAumentar = isAumentar;
                Interacoes = 0;
            }
        }

        #endregion
    }
}
