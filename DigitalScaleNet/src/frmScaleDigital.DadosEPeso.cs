/*
 * Loads the scale's stored settings into the calibration form, shows live weight and per-cell
 * readings on timers, and runs zero and span calibration. PreencheDados builds the combo lists
 * through CarregarConfigClm8 or CarregarConfigNormal and then copies values into them. The
 * carregouConfigClm8 and carregouConfigNormal flags make each builder rebuild the lists only when
 * the converter type changes. TmrMostraPeso_Tick repaints the totals and each cell's frame, and
 * keeps max, min and stability state in form fields from one tick to the next. Zero and span
 * calibration set lDados.ExecutaRotinaLft and ask for the jumper; the stored routine then prompts
 * the user and starts tmrZero or tmrSpan.
 */
using DigitalScaleNet.Auxiliar;
using DigitalScaleNet.Constantes;
using Fncbase;
using Firebase.Auth;
using Google.Cloud.Firestore;
using Fennerix;
using Fennerix.Constantes;
using Fennerix.Localization;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace DigitalScaleNet
{
    internal partial class frmScaleDigital : Form
    {
        /// <summary>
        /// Fills every settings control from lDados, caches the per-cell and per-section controls
        /// in arrays, and sets the window title. For CLM8 it maps the converter's Settings onto
        /// list indexes. For other converter types it sets combo text from lDados fields. The
        /// shared tail (span, ports, cell arrays, title) runs for both types unless the CLM8 block
        /// returns early.
        /// </summary>
        internal void PreencheDados()
        {
            if (lDados.tipoAd == DigitalScale.TipoAD.CLM8)
            {
                CarregarConfigClm8();
                // CarregarConfigClm8 does not assign clm8, so without a loaded CLM8 the method
                // returns here and the span fields, cell arrays and title are left unfilled.
                if (lDados.clm8 == null) return;

                if (lDados.isDebug)
                {
                    lblAcr.Visible = true;
                    lblAcr.Text = lDados.clm8.Settings.AcrFormatado();
                }

                txtZeroManualF.Text = lDados.zeroManualF.ToString("0.00");

                try
                {
                    // porc is the initial zero as a percentage of Mass. The loop runs from the top
                    // threshold down and picks the largest faixaZeroInicial entry not above porc.
                    // Example: ZeroInicial 300 and Mass 10000 give 3, so index 2 ("2 %") is
                    // chosen, because 3 is below 5 but at least 2. A negative porc selects
                    // nothing, and an exception here leaves the current selection as it is.
                    var porc = 100 * lDados.clm8.Settings.ZeroInicial / lDados.clm8.Settings.Mass;
                    for (var i = cmbZeroInicial.Items.Count - 1; i >= 0; i--)
                    {
                        if (porc >= faixaZeroInicial[i])
                        {
                            cmbZeroInicial.SelectedIndex = i;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                }

                // The stability time is divided by ten and matched against tempoEstabilizacao,
                // whose entries line up with cmbEstabT's items. The loop keeps the last index
                // whose value is not above it. Example: 15 gives 1.5, which passes 0.1, 0.2, 0.5
                // and 1 and stops at 2, so index 3 is chosen. Values below 0.1 fall back to index
                // 0.
                var estabilizacao = lDados.clm8.Settings.TempoEstabilidade / 10.0;
                var lIntTempo = 0;
                for (var i = 0; i < cmbEstabT.Items.Count; i++)
                {
                    if (estabilizacao < tempoEstabilizacao[i])
                        break;

                    lIntTempo = i;
                }
                cmbEstabT.SelectedIndex = lIntTempo;


                var filtro = lDados.clm8.Settings.Filtro;

                // These combos hold the lists built by CarregarConfigClm8, so the values passed
                // here refer to those lists.
                lDados.SetarCombo(cmbFiltro, filtro.Nivel);
                lDados.SetarCombo(cmbFiltroDigi, filtro.Tipo);
                lDados.SetarCombo(cmbFiltroDigi2, lDados.clm8.Settings.AntiPico);
                lDados.SetarCombo(cmbAutoZeroF, lDados.clm8.Settings.AutoZero);
                lDados.SetarCombo(cmbEstabF, lDados.clm8.Settings.TipoEstabilidade);
                lDados.SetarCombo(cmbDivisao, lDados.clm8.Settings.Divisao.Incremento.ToString());
                lDados.SetarCombo(cmbCasasDecimais, lDados.clm8.Settings.Divisao.CasasDecimais);
                txtCapacidade.Text = lDados.clm8.Settings.Capacidade.ToString(lDados.pStrMasc);
            }
            else
            {
                CarregarConfigNormal();
                // The formats used here ("0.00", "0.0") are the same ones CarregarConfigNormal
                // uses to build the lists, so stored values that are on a list show as that item's
                // text.
                cmbFiltro.Text = Convert.ToString(lDados.pBteFiltro);
                cmbFiltroDigi.Text = Convert.ToString(lDados.pIntFiltroDigi);
                cmbFiltroDigi2.Text = Convert.ToString(lDados.pIntFiltroDigi2);
                cmbAutoZeroF.Text = lDados.pDblAutoZeroF.ToString("0.00");
                cmbAutoZeroT.Text = lDados.pDblAutoZeroT.ToString("0.00");
                cmbEstabF.Text = lDados.pDblEstabF.ToString("0.0");
                cmbEstabT.Text = lDados.pDblEstabT.ToString("0.0");
                cmbZeroInicial.Text = Convert.ToString(lDados.pBteZeroInicial);
                txtZeroManualF.Text = lDados.zeroManualF.ToString("0.00");
                txtCapacidade.Text = lDados.ValorComCasasFormatado(lDados.capacidade);
                lDados.SetarCombo(cmbDivisao, lDados.incremento.ToString());
                lDados.SetarCombo(cmbCasasDecimais, lDados.casasDecimais);

                // Per-section and per-cell calibration are exclusive, so optCelula is always the
                // opposite of optSecao.
                optSecao.Checked = lDados.pBlnPorSecao;
                optCelula.Checked = !optSecao.Checked;
            }
            // The span weights are kept scaled by 10^casasDecimais and are scaled back for
            // display. Example: pesoSpan 5000 with casasDecimais 2 is shown as 50 under pStrMasc.
            txtSpan.Text = (lDados.pesoSpan * Math.Pow(10, -lDados.casasDecimais)).ToString(lDados.pStrMasc);
            txtSpanCell.Text = (lDados.pDblPesoSpanCell * Math.Pow(10, -lDados.casasDecimais)).ToString(lDados.pStrMasc);
            chkMemTaraZero.Checked = lDados.pBlnMemTaraZero;
            txtCelQtde.Text = Convert.ToString(lDados.celQtde);
            chkAtivarDisplay.Checked = lDados.pBlnAtivarDisplay;
            

            // The TCP-specific fields are adjusted before the port text is written below.
            if (lDados.tipoComunicacaoBal == DigitalScale.TipoComunicacao.ethernet)
            {
                CamposBalTcp();
            }

            txtPortaBal.Text = lDados.portaBal;
            txtPortaDisplay.Text = Convert.ToString(lDados.pBtePortaDisplay);
            txtCelQtde.Text = Convert.ToString(lDados.celQtde);

            HabilitarBtnAddress();

            // grpCelulas must contain fraPeso0 to fraPeso15, each with its named child controls. A
            // missing name gives null, and the Tag assignment on that button then throws.
            for (var x = 0; x <= 15; x++)
            {
                // Each MouseDown/MouseUp handler is removed before it is added, so repeated calls
                // leave one handler per button.
                lblPeso[x] = (Label)grpCelulas.Controls["fraPeso" + x.ToString()].Controls["lblPeso" + x.ToString()];
                lblSpanCellK[x] = (Label)grpCelulas.Controls["fraPeso" + x.ToString()].Controls["lblSpanCellK" + x.ToString()];
                lblPesoSpan[x] = (Label)grpCelulas.Controls["fraPeso" + x.ToString()].Controls["lblPesoSpan" + x.ToString()];
                fraPeso[x] = (GroupBox)grpCelulas.Controls["fraPeso" + x.ToString()];
                lblDeriv[x] = (Label)grpCelulas.Controls["fraPeso" + x.ToString()].Controls["_lblDeriv_" + x.ToString()];
                lblDerivG[x] = (Label)grpCelulas.Controls["fraPeso" + x.ToString()].Controls["_lblDerivG_" + x.ToString()];
                btnSpamMaisCel[x] = (Button)grpCelulas.Controls["fraPeso" + x.ToString()].Controls["btnSpamMaisCel" + x.ToString()];
                // Tag holds the cell index, so the shared MouseDown and MouseUp handlers can tell
                // which cell's span is being changed.
                btnSpamMaisCel[x].Tag = x;
                btnSpamMaisCel[x].MouseDown -= new MouseEventHandler(BtnSpamMaisCel_MouseDown);
                btnSpamMaisCel[x].MouseDown += new MouseEventHandler(BtnSpamMaisCel_MouseDown);
                btnSpamMaisCel[x].MouseUp -= new MouseEventHandler(BtnSpamMaisCel_MouseUp);
                btnSpamMaisCel[x].MouseUp += new MouseEventHandler(BtnSpamMaisCel_MouseUp);
                btnSpamMenosCel[x] = (Button)grpCelulas.Controls["fraPeso" + x.ToString()].Controls["btnSpamMenosCel" + x.ToString()];
                btnSpamMenosCel[x].Tag = x;
                btnSpamMenosCel[x].MouseDown -= new MouseEventHandler(BtnSpamMenosCel_MouseDown);
                btnSpamMenosCel[x].MouseDown += new MouseEventHandler(BtnSpamMenosCel_MouseDown);
                btnSpamMenosCel[x].MouseUp -= new MouseEventHandler(BtnSpamMenosCel_MouseUp);
                btnSpamMenosCel[x].MouseUp += new MouseEventHandler(BtnSpamMenosCel_MouseUp);
                lblFalha[x] = (Label)grpCelulas.Controls["fraPeso" + x.ToString()].Controls["lblFalha" + x.ToString()];
            }

            // Eight section controls sit directly in grpCelulas rather than inside a frame. Tag
            // again carries the section index for the shared handlers.
            for (var y = 0; y <= 7; y++)
            {
                lLblSecaoK[y] = (Label)grpCelulas.Controls["lblSecaoK" + y.ToString()];
                btnSpamMaisSecao[y] = (Button)grpCelulas.Controls["btnSpamMaisSecao" + y.ToString()];
                btnSpamMaisSecao[y].Tag = y;
                btnSpamMaisSecao[y].MouseDown -= new MouseEventHandler(BtnSpamMaisSecao_MouseDown);
                btnSpamMaisSecao[y].MouseDown += new MouseEventHandler(BtnSpamMaisSecao_MouseDown);
                btnSpamMaisSecao[y].MouseUp -= new MouseEventHandler(BtnSpamMaisSecao_MouseUp);
                btnSpamMaisSecao[y].MouseUp += new MouseEventHandler(BtnSpamMaisSecao_MouseUp);
                btnSpamMenosSecao[y] = (Button)grpCelulas.Controls["btnSpamMenosSecao" + y.ToString()];
                btnSpamMenosSecao[y].Tag = y;
                btnSpamMenosSecao[y].MouseDown -= new MouseEventHandler(BtnSpamMenosSecao_MouseDown);
                btnSpamMenosSecao[y].MouseDown += new MouseEventHandler(BtnSpamMenosSecao_MouseDown);
                btnSpamMenosSecao[y].MouseUp -= new MouseEventHandler(BtnSpamMenosSecao_MouseUp);
                btnSpamMenosSecao[y].MouseUp += new MouseEventHandler(BtnSpamMenosSecao_MouseUp);
            }
            
            // This has to come after both loops, because MostraSpanK writes through the
            // lblSpanCellK array filled above.
            MostraCelula();
            MostraSpanK();
            Text = "Fennerix - (" + Strings.String126 + " " + lDados.pStrCodigo + "-" + lDados.pStrNome + ") " + Strings.String68 + ": " + lDados.numeroDeSerie + " - " + Strings.AnoDeFabricacao + ": " + Convert.ToString(lDados.pIntAno) + ". " + lDados.dadosInstrumento + ". Sw" + lDados.versaoFennerix + ". Sb: " + lDados.versaoSb + "," + lDados.firmwareSb;
            HabilitaBtns();
        }

        /// <summary>
        /// Builds the option lists and visibility for converters other than CLM8. It also hides the
        /// CLM8-only controls.
        /// </summary>
        private void CarregarConfigNormal()
        {
            // The lists are already in place for this mode, so nothing is rebuilt and any user
            // selections are kept.
            if (carregouConfigNormal)
            { return; }

            chkAjusteDeCantoManual.Visible = true;
            btnReiniciarClm8.Visible = false;
            chkSequencia2.Visible = false;

            // Clearing the CLM8 flag makes a later switch back to CLM8 rebuild its lists.
            carregouConfigClm8 = false;
            carregouConfigNormal = true;
            CarregaTitulos();
            cmbFiltro.Items.Clear();
            cmbFiltroDigi.Items.Clear();
            cmbFiltroDigi2.Items.Clear();

            // Zemic gets levels 0 to 5 and other types 0 to 10; both loops include the upper
            // bound, so the lists hold 6 or 11 items.
            var filtroMax = lDados.tipoAd == DigitalScale.TipoAD.Zemic ? 5 : 10;

            for (var i = 0; i <= filtroMax; i++)
            {
                cmbFiltro.Items.Add(i.ToString());
            }

            for (var i = 0; i <= filtroMax; i++)
            {
                cmbFiltroDigi.Items.Add(i.ToString());
                cmbFiltroDigi2.Items.Add(i.ToString());
            }

            // The auto-zero lists are cleared before items are added here, like the filter and
            // zero lists.
            cmbAutoZeroF.Items.Clear();
            // Gives 0.00, 0.25, 0.50 and then 1.00 to 9.00, which is twelve items. cmbAutoZeroT
            // below stops at 5.00, which is eight items.
            cmbAutoZeroF.Items.Add(0.ToString("0.00"));
            cmbAutoZeroF.Items.Add(0.25.ToString("0.00"));
            cmbAutoZeroF.Items.Add(0.5.ToString("0.00"));
            for (var i = 0; i <= 8; i++)
                cmbAutoZeroF.Items.Add((i + 1).ToString("0.00"));

            cmbAutoZeroT.Items.Clear();
            cmbAutoZeroT.Items.Add(0.ToString("0.00"));
            cmbAutoZeroT.Items.Add(0.25.ToString("0.00"));
            cmbAutoZeroT.Items.Add(0.5.ToString("0.00"));
            for (var i = 0; i <= 4; i++)
                cmbAutoZeroT.Items.Add((i + 1).ToString("0.00"));

            cmbEstabF.Items.Clear();
            // Both stability lists run 0.5, then 1.0 to 5.0, which is six items, matching the
            // "0.0" text set in PreencheDados.
            cmbEstabF.Items.Add(0.5.ToString("0.0"));
            for (var i = 0; i <= 4; i++)
                cmbEstabF.Items.Add((i + 1).ToString("0.0"));

            cmbEstabT.Items.Clear();
            cmbEstabT.Items.Add(0.5.ToString("0.0"));
            for (var i = 0; i <= 4; i++)
                cmbEstabT.Items.Add((i + 1).ToString("0.0"));

            lblAutoZeroT.Visible = true;
            lblAutoZeroTs.Visible = true;
            lblAutoZeroFs.Visible = true;
            cmbAutoZeroT.Visible = true;
            lblZeroInicialCap.Visible = true;
            lblEstabFs.Visible = true;
            lblEstabTs.Visible = true;

            chkMemTaraZero.Visible = false;

            cmbZeroInicial.Items.Clear();
            // The initial zero percentages are plain strings; PreencheDados selects one by setting
            // Text from pBteZeroInicial.
            cmbZeroInicial.Items.AddRange(new object[] { "2", "5", "10", "20" });
        }

        /// <summary>
        /// Both lists are set only in CarregarConfigClm8 and stay null until then. PreencheDados
        /// reads them only in the CLM8 branch, after calling that method.
        /// </summary>
        List<double> faixaZeroInicial;
        List<Double> tempoEstabilizacao;

        /// <summary>
        /// Builds the CLM8 option lists and hides the controls that do not apply to it. Manual
        /// corner adjustment is also unchecked, so it cannot stay active while in CLM8 mode.
        /// </summary>
        private void CarregarConfigClm8()
        {
            if (carregouConfigClm8)
            { return; }

            chkAjusteDeCantoManual.Checked = false;
            chkAjusteDeCantoManual.Visible = false;
            optCelulaManual.Visible = false;
            btnReiniciarClm8.Visible = true;
            chkSequencia2.Visible = true;

            carregouConfigClm8 = true;
            carregouConfigNormal = false;
            // Index i of faixaZeroInicial lines up with item i of cmbZeroInicial. Entry 0 (0 %) is
            // shown as "Desabilitado", and the rest are added below as "1 %" to "10 %".
            // tempoEstabilizacao lines up the same way with cmbEstabT.
            faixaZeroInicial = new List<double> { 0, 1, 2, 5, 10 };
            tempoEstabilizacao = new List<double>() { 0.1, 0.2, 0.5, 1, 2, 3 };
            lblFiltroCelula.Text = "Nível do filtro";

            cmbFiltro.Items.Clear();
            for (var i = 0; i < 10; i++)
            {
                cmbFiltro.Items.Add(i.ToString());
            }

            lblFiltroDigital1.Text = "Tipo de filtro";
            cmbFiltroDigi.Items.Clear();
            cmbFiltroDigi.Items.AddRange(new object[] { "0: Padrão", "1: Média móvel" });

            lblFiltroDigital2.Text = "Anti pico";

            cmbFiltroDigi2.Items.Clear();
            cmbFiltroDigi2.Items.AddRange(new object[] { "Desabilitado", "Habilitado" });

            cmbAutoZeroF.Items.Clear();
            cmbAutoZeroF.Items.AddRange(new object[] { "Desabilitado", "1 d", "2 d", "3 d", "4 d", "5 d" });

            lblAutoZeroT.Visible = false;
            lblAutoZeroTs.Visible = false;
            lblAutoZeroFs.Visible = false;
            cmbAutoZeroT.Visible = false;

            lblZeroInicialCap.Visible = false;

            cmbEstabF.Items.Clear();
            cmbEstabF.Items.AddRange(new object[] { "0,5 d", "1,0 d" });

            lblEstabFs.Visible = false;
            lblEstabTs.Visible = false;

            cmbEstabT.Items.Clear();
            for (var i = 0; i < tempoEstabilizacao.Count; i++)
                cmbEstabT.Items.Add(tempoEstabilizacao[i].ToString("0.0"));

            cmbZeroInicial.Items.Clear();
            cmbZeroInicial.Items.Add("Desabilitado");
            for (var i = 1; i < faixaZeroInicial.Count; i++)
                cmbZeroInicial.Items.Add($"{faixaZeroInicial[i]:0} %");

            chkMemTaraZero.Visible = false;
        }

        /// <summary>
        /// Shows the overall span factor and the factor of each of the first celQtde cells, with
        /// nine decimals.
        /// </summary>
        private void MostraSpanK()
        {
            lblSpank.Text = lDados.pDblSpank.ToString("0.000000000");
            for (var i = 0; i < lDados.celQtde; i++)
            {
                lblSpanCellK[i].Text = lDados.pDblSpanCellK[i].ToString("0.000000000");
            }
        }

        /// <summary>
        /// Once the weight is valid and the scale is initialized, it shows String94 and turns
        /// itself off. Otherwise it toggles the caption between the cell error text and empty on
        /// each tick, so the error blinks. TmrMostraPeso_Tick turns it back on whenever pBlnPesoOk
        /// is false.
        /// </summary>
        private void TmrError_Tick(object eventSender, EventArgs eventArgs)
        {
            if (lDados.pBlnPesoOk && lDados.pBlnInicializado)
            {
                grpResultado.ForeColor = ColorTranslator.FromOle(-2147483630);
                grpResultado.Text = Strings.String94;
                tmrError.Enabled = false;
            }
            else
            {
                grpResultado.ForeColor = ColorTranslator.FromOle(255);
                if (string.IsNullOrEmpty(grpResultado.Text))
                {
                    grpResultado.Text = lDados.pStrCellsError;
                }
                else
                {
                    grpResultado.Text = "";
                }
            }
        }

        /// <summary>
        /// Refreshes the whole live display on each tick. The locals find this tick's highest and
        /// lowest cell. The tmrMostraPeso_Tick_* and lDblPeso* fields carry max and min counts,
        /// previous weights and the stability timer over to the next tick.
        /// </summary>
        private void TmrMostraPeso_Tick(object eventSender, EventArgs eventArgs)
        {
            double dblCountSoma = 0;
            double dblCountMaxOld = 0;
            double dblCountMinOld = 0;
            int sIntCelMaxOld = 0, sIntCelMinOld = 0;
            double[] dblCountCorrigidoOld = new double[17];
            int intCountMaxOld2 = 0;
            double dblCountMinOld2 = 0;
            var sIntCelMinOld2 = 0;

            // lblSoma shows "++++++" with no valid weight and "OL" on overload. Otherwise it shows
            // the net weight scaled down by casasDecimais.
            if (!lDados.pBlnPesoOk)
            {
                if (tmrError.Enabled == false)
                    tmrError.Enabled = true;
                lblSoma.Text = "++++++";
            }
            else if (lDados.pStrStatus == "OL")
            {
                lblSoma.Text = "OL";
            }
            else
            {
                lblSoma.Text = ((lDados.liquido * Math.Pow(10, -lDados.casasDecimais))).ToString(lDados.pStrMasc);
            }

            lblAmostraPorsegundo.Text = "a/s: " + lDados.monitorDeLeitura.LeiturasPorSegundo().ToString("0.0");

            // Only "ST", "US" and "OL" change these labels; any other status leaves the previous
            // colours and text.
            switch (lDados.pStrStatus)
            {
                case "ST":
                    {
                        lblEstavel.ForeColor = ColorTranslator.FromOle(16711680);
                        lblOscilando.ForeColor = ColorTranslator.FromOle(8421504);
                        lblSobreCarga.Text = "";
                        break;
                    }
                case "US":
                    {
                        lblEstavel.ForeColor = ColorTranslator.FromOle(8421504);
                        lblOscilando.ForeColor = ColorTranslator.FromOle(255);
                        lblSobreCarga.Text = "";
                        break;
                    }
                case "OL":
                    {
                        lblSobreCarga.Text = Strings.String103;
                        break;
                    }
            }

            if (lDados.isLiquido)
            {
                lblBruto.ForeColor = ColorTranslator.FromOle(8421504);
                lblLiquido.ForeColor = ColorTranslator.FromOle(16711680);
            }
            else
            {
                lblBruto.ForeColor = ColorTranslator.FromOle(16711680);
                lblLiquido.ForeColor = ColorTranslator.FromOle(8421504);
            }

            lblTara.Text = ((lDados.pDblTaraRedonda * Math.Pow(10, -lDados.casasDecimais))).ToString(lDados.pStrMasc) + " kg";

            if (lDados.pBlnInZero)
            {
                lblInZero.ForeColor = ColorTranslator.FromOle(16711680);
            }
            else
            {
                lblInZero.ForeColor = ColorTranslator.FromOle(8421504);
            }

            if (lDados.pBlnPesoCongelado)
            {
                lblHold.ForeColor = ColorTranslator.FromOle(16711680);
            }
            else
            {
                lblHold.ForeColor = ColorTranslator.FromOle(8421504);
            }

            lblSomaR.Text = lDados.pLngPesoReal.ToString("0");
            lblVivo.Text = lDados.pDblPesoVivoR.ToString("0");
            // The zero point is stored in counts and is multiplied by the span factor to show it
            // as weight.
            lblZero.Text = (lDados.pDblZero * lDados.pDblSpank).ToString("0.0");
            lblDivisao.Text = lDados.pDblDivReal.ToString("0.000");
            lblVivoS.Text = lDados.pIntLiquidoR.ToString("0.0");

            if (lDados.IsClm8)
            {
                lblFalhaGeral.SetText(lDados.falhasGerais == 0 ? "" : $"CLM8: ({lDados.falhasGerais})");
            }
            else
            {
                lblFalhaGeral.SetText("");
            }
            // Each cell is processed once: its totals and extremes, its failure text, its count
            // and max/min labels, its span weight, and its frame's stability state.
            for (var i = 0; i < lDados.celQtde; i++)
            {
                lblSpanCellK[i].Text = lDados.pDblSpanCellK[i].ToString("0.000000000");

                dblCountSoma += lDados.pIntCount[i];
                // The max starts at 0, so only a positive count can become the highest, and the
                // cell number is stored one-based (0 means none). Example: counts 5, 9, 7 give max
                // 9 at cell 2.
                if (lDados.pIntCount[i] > dblCountMaxOld)
                {
                    dblCountMaxOld = lDados.pIntCount[i];
                    sIntCelMaxOld = i + 1;
                }
                else if (lDados.pIntCount[i] > intCountMaxOld2)
                {
                    intCountMaxOld2 = lDados.pIntCount[i];
                }

                // A current minimum of 0 is treated as not yet set, so the next count replaces it.
                // Example: counts 5, 9, 7 give min 5 at cell 1.
                if (lDados.pIntCount[i] < dblCountMinOld || dblCountMinOld == 0)
                {
                    dblCountMinOld = lDados.pIntCount[i];
                    sIntCelMinOld = i + 1;
                }
                else if (lDados.pIntCount[i] < dblCountMinOld2 || dblCountMinOld2 == 0)
                {
                    dblCountMinOld2 = lDados.pIntCount[i];
                    sIntCelMinOld2 = i + 1;
                }

                // Per-cell failure counts are shown only for converters other than CLM8; CLM8
                // reports its failures in lblFalhaGeral instead.
                if (lDados.IsClm8 == false && lDados.pIntFalha[i] > 0)
                {
                    lblFalha[i].Text = "(" + lDados.pIntFalha[i] + ")";
                }
                else
                {
                    lblFalha[i].Text = "";
                }

                if (lDados.pBlnCelOk[i])
                {
                    lblPeso[i].Text = Convert.ToString(lDados.pIntCount[i]);

                    // Only cells whose index is below the section count have a section label to
                    // update.
                    if (i < lDados.GetNumSecoes())
                    {
                        lLblSecaoK[i].Text = lDados.pDblSpanSecaoK[i].ToString("0.000000000");
                    }

                    // On the first tick after tmrMostraPeso_Tick_blnStart is set, each cell's max
                    // and min are seeded with its current count. On later ticks they only widen,
                    // and a label is rewritten only when its value changes.
                    if (tmrMostraPeso_Tick_blnStart)
                    {
                        lDblPesoSpanOld[i] = lDblPesoSpan[i];
                        tmrMostraPeso_Tick_dblCountMax[i] = lDados.pIntCount[i];
                        tmrMostraPeso_Tick_dblCountMin[i] = lDados.pIntCount[i];
                        lblDeriv[i].Text = "Max: " + tmrMostraPeso_Tick_dblCountMax[i];
                        lblDerivG[i].Text = "Min: " + tmrMostraPeso_Tick_dblCountMin[i];
                    }
                    else
                    {
                        if (lDados.pIntCount[i] > tmrMostraPeso_Tick_dblCountMax[i])
                        {
                            tmrMostraPeso_Tick_dblCountMax[i] = lDados.pIntCount[i];
                            lblDeriv[i].Text = "Max: " + tmrMostraPeso_Tick_dblCountMax[i];
                        }
                        else if (lDados.pIntCount[i] < tmrMostraPeso_Tick_dblCountMin[i])
                        {
                            tmrMostraPeso_Tick_dblCountMin[i] = lDados.pIntCount[i];
                            lblDerivG[i].Text = "Min: " + tmrMostraPeso_Tick_dblCountMin[i];
                        }
                    }
                }
                else
                {
                    lblPeso[i].Text = "++++++";
                }

                // The cell weight is the corrected count times the span factor, rounded to whole
                // counts, scaled by casasDecimais, minus that cell's zero. Example: count 12345,
                // spank 0.1 and one decimal give Math.Round(1234.5), which is 1234 under to-even
                // rounding, then 123.4 minus lDblPesoZero.
                dblCountCorrigidoOld[i] = Math.Round(lDados.pIntCountCorrigido[i] * lDados.pDblSpank, 0) * Math.Pow(10, -lDados.casasDecimais) - lDblPesoZero[i];

                // With "reter pico" checked, the value is replaced only by one of larger
                // magnitude, so the peak is held.
                if (chkReterPico.Checked == false)
                {
                    lDblPesoSpan[i] = dblCountCorrigidoOld[i];
                }
                else if (Math.Abs(dblCountCorrigidoOld[i]) > Math.Abs(lDblPesoSpan[i]))
                {
                    lDblPesoSpan[i] = dblCountCorrigidoOld[i];
                }

                // While the net weight is exactly zero, the current cell weight is kept as that
                // cell's zero reference.
                if (lDados.liquido == 0)
                {
                    lDblPesoZeroReg[i] = lDblPesoSpan[i];
                }

                // This is the cell's distance from its reference count, as a percentage of
                // CountsMax; the guard avoids dividing by zero. Example: count 3000, reference
                // 1000 and CountsMax 20000 give 10 %.
                var iPercentual = 0;
                if (lDados.CountsMax > 0)
                {
                    iPercentual = Convert.ToInt32((double)(100 * (lDados.pIntCount[i] - lDados.pIntRefCell[i])) / lDados.CountsMax);
                }

                var strTexto = (i + 1).ToString("00") + " (" + iPercentual + "%)";
                // A change larger than pDblEstabF increments since the previous tick marks the
                // cell as moving: its frame turns red and shows String75. The stability timer
                // restarts, and that timer is shared by every cell.
                if (Math.Abs(lDblPesoSpanOld[i] - lDblPesoSpan[i]) > lDados.pDblEstabF * lDados.incremento)
                {
                    lblFalha[i].Visible = false;
                    strTexto = (i + 1).ToString("00") + " " + Strings.String75;
                    if (fraPeso[i].Text != strTexto)
                        fraPeso[i].Text = strTexto;

                    if (fraPeso[i].Text != strTexto)
                        fraPeso[i].Text = strTexto;

                    if (fraPeso[i].ForeColor != Color.Red)
                        fraPeso[i].ForeColor = Color.Red;

                    tmrMostraPeso_Tick_dblEstabTime = Funcs.CTimer();
                }
                else if (Math.Abs(Funcs.CTimer() - tmrMostraPeso_Tick_dblEstabTime) >= lDados.pDblEstabT)
                {
                    if (fraPeso[i].Text != strTexto)
                        fraPeso[i].Text = strTexto;

                    lblFalha[i].Visible = true;

                    if (i == tmrMostraPeso_Tick_sIntCelMaxOld - 1)
                    {
                        if (fraPeso[i].ForeColor != Color.Coral)
                            fraPeso[i].ForeColor = Color.Coral;
                    }
                    else if (i == tmrMostraPeso_Tick_sIntCelMinOld - 1)
                    {
                        if (fraPeso[i].ForeColor != Color.Gray)
                            fraPeso[i].ForeColor = Color.Gray;
                    }
                    else if (fraPeso[i].ForeColor != Color.Black)
                        fraPeso[i].ForeColor = Color.Black;
                }

                // Saving this tick's weight is what lets the next tick's stability test measure
                // the change between ticks.
                lDblPesoSpanOld[i] = lDblPesoSpan[i];

                lblPesoSpan[i].Text = lDblPesoSpan[i].ToString(lDados.pStrMasc) + " kg";
            }

            // Shows the extremes as a percentage of the mean cell count. Example: counts 5, 9, 7
            // give a mean of 7, so the max shows 9/7, about 129 %.
            lblMax.Text = "Cel " + sIntCelMaxOld.ToString() + " : " + (dblCountMaxOld / (dblCountSoma / lDados.celQtde)).ToString("00") + "%";
            lblMin.Text = "Cel " + sIntCelMinOld.ToString() + " : " + (dblCountMinOld / (dblCountSoma / lDados.celQtde)).ToString("00") + "%";

            // These are stored for the next tick's frame colouring, and seeding stops from now on.
            tmrMostraPeso_Tick_sIntCelMaxOld = sIntCelMaxOld;
            tmrMostraPeso_Tick_sIntCelMinOld = sIntCelMinOld;
            tmrMostraPeso_Tick_sIntCelMin2Old = sIntCelMinOld2;
            tmrMostraPeso_Tick_blnStart = false;
        }

        /// <summary>
        /// While Progress is set, the message shows the phase number from FaseU and a trail of 0 to
        /// 6 '&gt;' characters that grows on each tick and then wraps to empty. The wording depends
        /// on whether per-section calibration is selected.
        /// </summary>
        private void TmrPisca_Tick(object eventSender, EventArgs eventArgs)
        {
            int piscaFase = FaseU(fase);

            if (Progress == true)
            {
                piscaTmp += 1;
                if (piscaTmp > 6)
                {
                    piscaTmp = 0;
                }

                pscaStatus = "";

                for (var i = 1; i <= piscaTmp; i++)
                {
                    pscaStatus = pscaStatus + ">";
                }
                lblMsg.Text = Convert.ToString(optSecao.Checked ? Strings.String9 + " " + piscaFase : Strings.String8 + " " + piscaFase) + " " + pscaStatus;
            }
        }

        /// <summary>
        /// Sets the count text colour and clears the frame background for the first celQtde cells.
        /// </summary>
        private void ResetaCores()
        {
            for (var i = 0; i < lDados.celQtde; i++)
            {
                lblPeso[i].ForeColor = Color.FromArgb(0, 0, 192);
                fraPeso[i].BackColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Parses the span weight and stores it without decimals. If the text is not a number, it
        /// asks for a numeric value and focuses the field, and no routine is queued.
        /// </summary>
        private void BtnSpan_Click(object eventSender, EventArgs eventArgs)
        {
            try
            {
                lDados.pesoSpan = lDados.ValorSemCasasDecimais(Convert.ToDouble(txtSpan.Text));
            }
            catch (Exception)
            {
                MessageBox.Show("Por favor preencha o valor do peso de calibração com um valor numérico");
                txtSpan.Focus();
                return;
            }

            lDados.ExecutaRotinaLft = AjustarSpan; //No loop do timer em form continua_leitura, essa rotina será executada
            lDados.pBlnContinuarLeitura = true;
            lDados.SoPedirJumper();
        }

        /// <summary>
        /// Runs through ExecutaRotinaLft once the jumper step allows it. It asks the user to load
        /// the span weight. Cancelling calls CancelarAjusteDeCanto. The raw weight must be above
        /// the zero point, otherwise String79 is shown and nothing starts. If it passes, the
        /// buttons are locked and tmrSpan collects the readings.
        /// </summary>
        private void AjustarSpan()
        {
            var pesoEmKg = lDados.ValorComCasasFormatado(lDados.pesoSpan);

            var mensagem = "Aplique " + pesoEmKg + " kg na plataforma e pressione OK";

            if (MessageBox.Show(this, mensagem, "Calibração com peso", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
            {
                CancelarAjusteDeCanto();
                return;
            }

            if (lDados.pLngPesoReal <= lDados.pDblZero)
            {
                MessageBox.Show(Strings.String79, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            DesabilitaBtns();
            Cursor = Cursors.WaitCursor;
            Medidas = 0;
            pBar.Visible = true;
            tmrSpan.Enabled = true;
        }

        /// <summary>
        /// O botão zero apenas chama o ajuste de zero
        /// </summary>
        private void BtnZero_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            lDados.ExecutaRotinaLft = AjusteDeZero; //No loop do timer em form continua_leitura, essa rotina será executada
            lDados.pBlnContinuarLeitura = true;
            lDados.SoPedirJumper();
        }

        /// <summary>
        /// The tare and zero calibration values are cleared before the prompt, so they stay cleared
        /// even if the user cancels. On OK it locks the buttons and starts tmrZero with the
        /// measurement count reset.
        /// </summary>
        private void AjusteDeZero()
        {
            lDados.pDblTaraRedonda = 0;
            lDados.pIntTaraR = 0;
            lDados.pLngZeroCal = 0;

            var mensagem = "Esvazie a plataforma e pressione OK";

            if (MessageBox.Show(this, mensagem, Strings.String20, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) != DialogResult.OK)
            {
                CancelarAjusteDeCanto();
                return;
            }

            DesabilitaBtns();
            Medidas = 0;
            Cursor = Cursors.WaitCursor;
            tmrZero.Enabled = true;
        }

        /// <summary>
        /// Locks every action that could start another calibration or change settings while a
        /// measurement runs. Hiding ControlBox also removes the title-bar close button.
        /// </summary>
        public void DesabilitaBtns()
        {
            btnZero.Enabled = false;
            btnSpan.Enabled = false;
            btnAjustarCanto.Enabled = false;
            btnZerar.Enabled = false;
            btnTarar.Enabled = false;
            btnSalvarConfig.Enabled = false;
            btnCapDivisao.Enabled = false;
            btnDefault.Enabled = false;
            btnAddress.Enabled = false;
            btnNumeroDeSerie.Enabled = false;
            chkSequenciaU.Enabled = false;
            chkSequencia2.Enabled = false;
            btnMonitoramento.Enabled = false;
            ControlBox = false;
        }

        /// <summary>
        /// Undoes DesabilitaBtns. btnAddress is left to HabilitarBtnAddress, so its state follows
        /// that method's rules rather than being forced on.
        /// </summary>
        public void HabilitaBtns()
        {
            btnZero.Enabled = true;
            btnSpan.Enabled = true;
            btnAjustarCanto.Enabled = true;
            btnZerar.Enabled = true;
            btnTarar.Enabled = true;
            btnSalvarConfig.Enabled = true;
            btnCapDivisao.Enabled = true;
            btnDefault.Enabled = true;
            HabilitarBtnAddress();
            btnNumeroDeSerie.Enabled = true;
            chkSequenciaU.Enabled = true;
            chkSequencia2.Enabled = true;
            btnMonitoramento.Enabled = true;
            ControlBox = true;
        }

        /// <summary>
        /// Writes the per-section choice and the unscaled span weight to the "geral" row whose
        /// codigo matches pStrCodigo. Any exception is shown through ExibeErro rather than raised.
        /// </summary>
        public void SalvarPesoSpan()
        {
            var objError = new ExibeErro(lDados.pStrTitulo);
            try
            {
                objError.Acao = "Saving PesoSpan value";
                lDados.rscmdGeral.ClearCampoEValor();
                lDados.rscmdGeral.AddColValComoNum("PorSecao", optSecao.Checked.ToString());
                lDados.rscmdGeral.AddColValComoNum("PesoSpan", lDados.pesoSpan.ToString());
                lDados.rscmdGeral.ExecultarUpdate("geral", "codigo = " + lDados.pStrCodigo);
            }
            catch (Exception e)
            {
                objError.Exibir(e);
            }
        }

        /// <summary>
        /// Ticks without a valid weight are skipped, so they don't count toward the calibration
        /// time. Medidas times Interval is the elapsed time in milliseconds; it is compared against
        /// the normal or debug calibration time, which is also the progress bar's maximum.
        /// </summary>
        private void TmrSpan_Tick(object eventSender, EventArgs eventArgs)
        {
            if (!lDados.pBlnPesoOk)
                return;

            var tempoCalibracao = lDados.isDebug ? TEMPO_CALIBRACAO_DEBUG : TEMPO_CALIBRACAO;

            if (pBar.Maximum != tempoCalibracao)
                pBar.Maximum = tempoCalibracao;

            Medidas++;

            SpanM += lDados.pDblPesoVivoR;

            if (Medidas * tmrSpan.Interval > tempoCalibracao)
            {
                tmrSpan.Enabled = false;

                // The span factor is the span weight divided by the mean live reading. A factor
                // above 1 in magnitude is rejected with String21, and nothing is saved. Example:
                // span 5000 over a mean of 50000 gives 0.1 and is accepted; a mean of 4000 gives
                // 1.25 and is rejected.
                if (Math.Abs(lDados.pesoSpan / (SpanM / Medidas)) > 1)
                {
                    MessageBox.Show(Strings.String21, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    lDados.pDblSpank = lDados.pesoSpan / (SpanM / Medidas);
                    lDados.pDblSpankOriginal = lDados.pDblSpank;
                    SalvarPesoSpan();
                    lDados.RegistraCalibracao(TipoEvento.CalibracaoSpan);
                    lDados.GravarSealingBox();
                    lDados.tipoCalibracao = TipoCalibracao.peso;
                }

                // The accumulators are reset whether the factor was accepted or rejected, so the
                // next run starts from zero.
                SpanM = 0;
                Medidas = 0;
                pBar.Visible = false;
                lblSpank.Text = lDados.pDblSpank.ToString("0.000000000");
                HabilitaBtns();
                Cursor = Cursors.Default;
            }
            else
            {
                // The bar is updated only while the elapsed time is within the limit, so Value
                // never goes above Maximum.
                pBar.Value = Convert.ToInt32(Medidas * tmrSpan.Interval);
            }
        }
    }
}
