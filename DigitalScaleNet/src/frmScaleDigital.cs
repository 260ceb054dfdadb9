/*
 * Drives a Windows Forms window that edits and saves a digital scale's settings, runs corner
 * adjustment and restores factory or imported parameters. All of this works on the shared
 * DigitalScale object lDados. The constructor subscribes to three events of the DigitalScaleNet
 * instance, and FormClosed removes the same three handlers. Addressing and corner adjustment do
 * not start directly: they store a method in lDados.ExecutaRotinaLft and then call SoPedirJumper.
 * Load fills the combo lists while lBlnPodeEvento is false, so the change handlers write to lDados
 * only after setup. When lDados.IsClm8 is set, saving and corner adjustment send CLM8 commands and
 * settings instead of writing the fields used for other devices.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DigitalScaleNet.Auxiliar;
using DigitalScaleNet.Constantes;
using DigitalScaleNet.Modbus;
using DigitalScaleNet.Modelo;
using Fncbase;
using Fennerix.Constantes;
using Fennerix.Localization;

namespace DigitalScaleNet
{
    internal partial class frmScaleDigital : Form
    {
        // Tempo de cada calibração em ms (o depurador usa o curto); também o peso de span de
        // fábrica. PESO_CONCENTRADO é o peso pedido no ajuste de canto, e também o intervalo do
        // pisca.
        private const int TEMPO_CALIBRACAO = 5000;
        private const int TEMPO_CALIBRACAO_DEBUG = 1000;
        private const int PESO_CONCENTRADO = 500;

        /// <summary>
        /// Scale model shared with the rest of the program; every button and handler here reads or
        /// writes it.
        /// </summary>
        private DigitalScale lDados;
        /// <summary>
        /// Gate for the combo change handlers. It is false while Load fills the lists, so the items
        /// added there are not written into lDados.
        /// </summary>
        private bool lBlnPodeEvento;
        private bool carregouConfigNormal;
        private bool carregouConfigClm8;
        private bool Progress;
        private readonly WTDigitar oWTDigitar = new WTDigitar();

        // Controles de cada célula (fraPeso0..15) e de cada seção, achados pelo nome em PreencheDados.
        private readonly GroupBox[] fraPeso = new GroupBox[16];
        private readonly Label[] lblPeso = new Label[16];
        private readonly Label[] lblSpanCellK = new Label[16];
        private readonly Label[] lblPesoSpan = new Label[16];
        private readonly Label[] lblDeriv = new Label[16];
        private readonly Label[] lblDerivG = new Label[16];
        private readonly Label[] lblFalha = new Label[16];
        private readonly Button[] btnSpamMaisCel = new Button[16];
        private readonly Button[] btnSpamMenosCel = new Button[16];
        private readonly Label[] lLblSecaoK = new Label[8];
        private readonly Button[] btnSpamMaisSecao = new Button[8];
        private readonly Button[] btnSpamMenosSecao = new Button[8];

        // Calibração e ajuste de canto
        private int fase;
        private int etapa;
        private double Medidas;
        private double SpanM;
        private double lIntSomaCellsTotal;
        private bool ultimaSecaoOk;
        /// <summary>
        /// AjustarCanto clears indices 0 through celQtde inclusive, one slot more than the cell
        /// count, so the 21 slots cover celQtde up to 20.
        /// </summary>
        private readonly double[] Cell = new double[21];
        private readonly double[,] matriz = new double[21, 22];
        /// <summary>
        /// Created fresh at the start of each corner adjustment and set to null on cancel.
        /// </summary>
        private MatrizNxN Matriz;
        private SpamManual spamManual;
        private string pscaStatus = "";
        private int piscaTmp;

        // Leituras mostradas por célula
        private readonly double[] lDblPesoSpan = new double[21];
        private readonly double[] lDblPesoSpanOld = new double[21];
        private readonly double[] lDblPesoZero = new double[21];
        private readonly double[] lDblPesoZeroReg = new double[21];

        // Variáveis estáticas dos tratadores de evento
        private bool tmrMostraPeso_Tick_blnStart = true;
        private readonly int[] tmrMostraPeso_Tick_dblCountMax = new int[21];
        private readonly int[] tmrMostraPeso_Tick_dblCountMin = new int[21];
        private double tmrMostraPeso_Tick_dblEstabTime;
        private int tmrMostraPeso_Tick_sIntCelMaxOld;
        private int tmrMostraPeso_Tick_sIntCelMinOld;
        private int tmrMostraPeso_Tick_sIntCelMin2Old;
        private double tmrZero_Tick_ZeroM;
        private double tmrZero_Tick_ZeroMTb;
        private bool btnZerarCelulas_Click_blnZerar = true;
        private int frmScaleDigital_MouseMove_intX;
        private int frmScaleDigital_MouseMove_inty;
        private int frmScaleDigital_MouseMove_intXOld;
        private int frmScaleDigital_MouseMove_intYOld;

        /// <summary>
        /// Kept so FormClosed can unsubscribe from the same instance the constructor subscribed to,
        /// and so BtnSalvarConfig_Click can record the calibration event.
        /// </summary>
        private readonly DigitalScaleNet lDigitalScaleNet;

        /// <summary>
        /// Subscribes this window to three events of the DigitalScaleNet instance; FormClosed
        /// removes them, so a closed window does not take the events of the next one.
        /// </summary>
        public frmScaleDigital(DigitalScaleNet digitalScaleNet, DigitalScale aDados)
        {
            InitializeComponent();
            lDados = aDados;
            lDigitalScaleNet = digitalScaleNet;
            // The sealing box read finished event refills the controls through PreencheDados.
            digitalScaleNet.LeituraDaSealingBoxFinalizada += leituraDaSealingBoxFinalizada;
            // ContinuarLeituraEvent restarts the weight display timer that BtnAddress_Click stops.
            digitalScaleNet.ContinuarLeituraEvent += continuarLeitura;
            digitalScaleNet.HabilitarBotoesEvent += habilitaBtnsEvent;
        }

        private void habilitaBtnsEvent(object sender, EventArgs args)
        {
            HabilitaBtns();
        }

        private void continuarLeitura(object sender, EventArgs args)
        {
            // Turns the periodic weight reading back on after an operation that paused it.
            tmrMostraPeso.Enabled = true;
        }

        private void leituraDaSealingBoxFinalizada()
        {
            PreencheDados();
        }

        private void BtnAddress_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // CLM8 devices are addressed on the device itself, so the function exits before
            // touching the timer or lDados.
            if (lDados.IsClm8)
            {
                MessageBox.Show("A função de endereçamento não está disponível para o CLM8. A configuração pode ser realizada diretamente no dispositivo.");
                return;
            }

            // The weight display is stopped and lblSoma shows dashes while addressing is pending.
            // EnderecarCelulas turns the timer back on when its dialog closes.
            tmrMostraPeso.Enabled = false;
            // EnderecarCelulas is stored as the routine to run once the jumper is handled, and
            // SoPedirJumper is then called to ask for the jumper.
            lDados.ExecutaRotinaLft = EnderecarCelulas;
            lDados.SoPedirJumper();
            lblSoma.Text = "------";
            lDados.pBlnContinuarLeitura = false;
        }

        private void EnderecarCelulas()
        {
            // Opens the addressing dialog modally with this window's icon. The timer restarts only
            // after the dialog closes.
            new frmAddress(lDados) { Icon = Icon }.ShowDialog();
            tmrMostraPeso.Enabled = true;
        }

        private void BtnCancela_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            CancelarAjusteDeCanto();
        }

        private void BtnCapDivisao_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // exibeErro.Acao is updated before each step, so an exception shown in the catch names
            // the step that was running.
            var exibeErro = new ExibeErro(lDados.pStrTitulo);
            try
            {
                exibeErro.Acao = "Ponto 1";
                lDados.incremento = Convert.ToInt32(cmbDivisao.Text);
                lDados.casasDecimais = Convert.ToInt32(cmbCasasDecimais.Text);
                // Capacity is converted to an integer without decimal places. It is checked
                // against the CLM8 limit before being stored, so a rejected value leaves
                // lDados.capacidade unchanged.
                int capacidade = lDados.ValorSemCasasDecimais(Convert.ToDouble(txtCapacidade.Text));
                if (capacidade > ModbusClm8.FSTEO_PADRAO)
                {
                    MessageBox.Show(this, "Valor de capacidade muito alto. Por favor digite um valor menor.", "Fennerix", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txtCapacidade.Focus();
                    return;
                }
                lDados.capacidade = capacidade;

                Cursor = Cursors.WaitCursor;
                DesabilitaBtns();
                // Only CLM8 devices adjust the division here, after increment, decimals and
                // capacity are already set.
                if (lDados.IsClm8)
                {
                    AdequarDivisao();
                }
                // The display mask has one zero per decimal place. With casasDecimais = 3 the mask
                // is "0.000", and with 0 it is "0".
                if (lDados.casasDecimais > 0)
                {
                    lDados.pStrMasc = "0." + new string('0', lDados.casasDecimais);
                }
                else
                {
                    lDados.pStrMasc = "0";
                }
                exibeErro.Acao = "Mostra célula";
                MostraCelula();
                exibeErro.Acao = "Salvar print";
                // A screenshot of the window is saved before the data changes, and its path is
                // kept in lDados for the calibration record.
                lDados.pStrArquivoPrintScreen = Funcs.SalvaPrintDaTela(this, lDados.pStrPastaProgramData, lDados.pStrNome, lDados.numeroDeSerie, "ConfigBal");
                exibeErro.Acao = "Inicializar variáveis";
                lDados.InicializarVariaveis();
                exibeErro.Acao = "Registrar caibração";
                lDados.RegistraCalibracao(TipoEvento.ConfiguracaoBalanca);
                exibeErro.Acao = "Gravar sealing box";
                lDados.tipoCalibracao = TipoCalibracao.capacidadeDivisao;
                // Buttons are re-enabled here only when saving to the sealing box fails. When it
                // succeeds, they stay disabled at this point.
                if (!lDados.GravarSealingBox()) { HabilitaBtns(); }
            }
            catch (Exception e)
            {
                exibeErro.Exibir(e);
                HabilitaBtns();
            }

            // Runs after both the success path and the catch, but not after the early return for
            // excessive capacity, which happens before the wait cursor is set.
            Cursor = Cursors.Default;
        }

        private void ParametrosDeFabrica()
        {
            // Restoring defaults needs confirmation, and Cancel leaves every value untouched.
            if (MessageBox.Show(Strings.String34 + "\n" + Strings.String117, Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Stop) == DialogResult.Cancel)
            {
                return;
            }

            DesabilitaBtns();
            Cursor = Cursors.WaitCursor;
            // Factory defaults are 0 decimals, increment 10, capacity 100000, no tare or zero
            // offsets, span cell weight 20000, section mode, and SpanK 0.010.
            lDados.casasDecimais = 0;
            lDados.incremento = 10;
            lDados.capacidade = 100000;
            lDados.pIntTaraR = 0;
            lDados.pLngZeroInicial = 0;
            lDados.pLngZeroManual = 0;
            lDados.pesoSpan = TEMPO_CALIBRACAO;
            lDados.pDblPesoSpanCell = 20000;
            lDados.pBlnPorSecao = true;
            lDados.pLngZeroCal = 0;
            lDados.pDblSpankOriginal = 0.010;
            lDados.pDblSpank = lDados.pDblSpankOriginal;
            lblSpank.Text = lDados.pDblSpank.ToString();
            // Only the first celQtde cells are reset. Each cell and section factor goes back to 1,
            // and the cell labels show 9 decimal places.
            for (var i = 0; i < lDados.celQtde; i++)
            {
                lDados.pDblSpanCellK[i] = 1;
                lblSpanCellK[i].Text = lDados.pDblSpanCellK[i].ToString("0.000000000");
                lDados.pDblSpanSecaoK[i] = 1;
            }

            MostraCelula();
            lDados.InicializarVariaveis();
            lDados.RegistraCalibracao(TipoEvento.ParemetrosDeFabrica);
            // Same rule as in BtnCapDivisao_Click: buttons come back on here only if writing the
            // sealing box fails.
            if (!lDados.GravarSealingBox()) { HabilitaBtns(); }
            Cursor = Cursors.Default;
        }

        private void BtnDefault_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            var frmRestaurarParametros = new frmRestaurarParametros
            {
                Icon = Icon
            };
            frmRestaurarParametros.ShowDialog();
            // The dialog sets tipoDeRestauracao. Any value other than the two handled cases does
            // nothing.
            switch (frmRestaurarParametros.tipoDeRestauracao)
            {
                case frmRestaurarParametros.tipoRestauracao.padraoFabrica:
                    ParametrosDeFabrica();
                    break;
                case frmRestaurarParametros.tipoRestauracao.importarParametros:
                    ImportarParametros();
                    break;
            }
        }



        private void BtnSalvarConfig_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                // The manual zero band is a percentage from 0 to 4 inclusive. Text that cannot be
                // parsed throws into the empty catch, so zeroManualF keeps its old value and the
                // rest of the save goes on.
                double zeroManualF = Convert.ToDouble(txtZeroManualF.Text);
                if (zeroManualF > 4 || zeroManualF < 0)
                {
                    MessageBox.Show("Por favor informe um valor de 0,00 a 4,00 % no campo '" + lblZeroManualF.Text + "'");
                    txtZeroManualF.Focus();
                    return;
                }
                lDados.zeroManualF = zeroManualF;
            }
            catch (Exception)
            {
            }
            try
            {
                if (lDados.IsClm8)
                {
                    // Stabilisation time is looked up by the selected index and multiplied by 10
                    // before going to the CLM8. For example, 0.5 becomes 5.
                    int tempoEst = (int)(tempoEstabilizacao[cmbEstabT.SelectedIndex] * 10);

                    // Initial zero is a percentage of the CLM8 mass setting, chosen by index, then
                    // rounded to the increment.
                    int zeroInicial = (int)((lDados.clm8.Settings.Mass * faixaZeroInicial[cmbZeroInicial.SelectedIndex]) / 100);
                    zeroInicial = (int)lDados.FncRoundFx(zeroInicial, lDados.incremento);

                    int estabF = cmbEstabF.SelectedIndex;
                    int filtro = cmbFiltro.SelectedIndex;
                    int filtDigi = cmbFiltroDigi.SelectedIndex;
                    // Cell filter and digital filter indices are combined into one CLM8 filter
                    // value.
                    int filter = Clm8Settigs.GetFilter(filtro, filtDigi);
                    int antiPico = cmbFiltroDigi2.SelectedIndex;
                    int autoZeroF = cmbAutoZeroF.SelectedIndex;
                    // The manual zero limit in scale units is capacity times the percentage. For
                    // example, capacity 100000 at 2% gives 2000, which is then rounded to the
                    // increment.
                    int zeroManual = (int)(lDados.capacidade * lDados.zeroManualF / 100);
                    zeroManual = (int)lDados.FncRoundFx(zeroManual, lDados.incremento);
                    // Each setting goes through AdicionarSeAlterado with a register number and a
                    // label, and the value it returns is stored back into Settings.
                    lDados.clm8.Settings.ZeroManual = lDados.clm8.AdicionarSeAlterado(lDados.clm8.Settings.ZeroManual, zeroManual, 6529, "Zero manual");
                    lDados.clm8.Settings.TipoEstabilidade = lDados.clm8.AdicionarSeAlterado(lDados.clm8.Settings.TipoEstabilidade, estabF, 6579, "Tipo estabilidade");
                    lDados.clm8.Settings.TempoEstabilidade = lDados.clm8.AdicionarSeAlterado(lDados.clm8.Settings.TempoEstabilidade, tempoEst, 6581, "Tempo de estabilidade");
                    lDados.clm8.Settings.Filter = lDados.clm8.AdicionarSeAlterado(lDados.clm8.Settings.Filter, filter, 6519, "Filtro");
                    lDados.clm8.Settings.AntiPico = lDados.clm8.AdicionarSeAlterado(lDados.clm8.Settings.AntiPico, antiPico, 6541, "Anti pico");
                    lDados.clm8.Settings.AutoZero = lDados.clm8.AdicionarSeAlterado(lDados.clm8.Settings.AutoZero, autoZeroF, 6531, "Auto zero");
                    lDados.clm8.Settings.ZeroInicial = lDados.clm8.AdicionarSeAlterado(lDados.clm8.Settings.ZeroInicial, zeroInicial, 6521, "Zero inicial");
                    // Marks the queued CLM8 changes as ready to be run.
                    lDados.clm8.PodeExecutar = true;
                }
                else
                {
                    // For devices other than CLM8, the values are parsed from the combo text
                    // rather than taken by index.
                    lDados.pDblEstabF = Convert.ToDouble(cmbEstabF.Text);
                    lDados.pDblEstabT = Convert.ToDouble(cmbEstabT.Text);

                    lDados.pDblAutoZeroF = Convert.ToDouble(cmbAutoZeroF.Text);
                    lDados.pDblAutoZeroT = Convert.ToDouble(cmbAutoZeroT.Text);
                    lDados.pBteZeroInicial = Convert.ToByte(cmbZeroInicial.Text);
                    lDados.pBteFiltro = Convert.ToByte(cmbFiltro.Text);
                    lDados.pBlnMemTaraZero = chkMemTaraZero.Checked;
                }

                lDados.portaBal = txtPortaBal.Text;
                // The display port is saved as a number by stripping "COM". For example, "COM3"
                // gives 3.
                lDados.pBtePortaDisplay = Convert.ToByte(txtPortaDisplay.Text.Replace("COM", ""));
                lDados.pBlnAtivarDisplay = chkAtivarDisplay.Checked;

            }
            catch (Exception e)
            {
                // A parse error shows a message, but execution continues, and the configuration is
                // still saved with the fields already assigned.
                lDados.ExibeErro(Strings.String26, e.Message);
            }
            Cursor = Cursors.WaitCursor;
            DesabilitaBtns();
            // Takes a screenshot first, because its path is passed to the calibration record after
            // SalvarConfiguracao.
            lDados.pStrArquivoPrintScreen = Funcs.SalvaPrintDaTela(this, lDados.pStrPastaProgramData, lDados.pStrNome, lDados.numeroDeSerie, "ConfigGeral");
            lDados.SalvarConfiguracao();
            lDigitalScaleNet.RegistraCalibracao(TipoEvento.ConfiguracaoGeral, lDados.pStrArquivoPrintScreen);
            HabilitaBtns();
            Cursor = Cursors.Default;
        }

        private void CamposBalTcp()
        {
            // A null isSbV2 is treated as false. Those scales get a narrower port box with
            // left-aligned text, and the SbV2 configuration button is hidden.
            if (!lDados.isSbV2.GetValueOrDefault())
            {
                txtPortaBal.Width = 121;
                txtPortaBal.TextAlign = HorizontalAlignment.Left;
                grpSerialBal.Width = 192;
            }
            btnConfigSbv2.Visible = lDados.isSbV2.GetValueOrDefault();
        }


        private void BtnSpanCell_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            string Titulo = Strings.String158;
            string texto = "";
            // Corner adjustment needs at least 2 cells. Section mode also needs an even count of 4
            // or more. For example, 6 cells pass in section mode, while 5 or 2 do not.
            if (lDados.celQtde < 2)
            {
                texto = "Para ajustar os cantos, a balança precisa ter mais de uma célula.";
                MessageBox.Show(this, texto, Titulo, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (optSecao.Checked && lDados.celQtde < 4)
            {
                texto = "Para ajustar os cantos por seção, a balança precisa ter quatro células ou mais.";
                MessageBox.Show(this, texto, Titulo, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (optSecao.Checked && (lDados.celQtde % 2) != 0)
            {
                texto = "Para ajustar os cantos por seção, o número de células precisa ser par.";
                MessageBox.Show(this, texto, Titulo, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // AjustarCanto is stored as the routine to run after the jumper step, with reading
            // kept on, unlike addressing.
            lDados.ExecutaRotinaLft = AjustarCanto;
            lDados.pBlnContinuarLeitura = true;
            lDados.SoPedirJumper();
        }

        private void AjustarCanto()
        {
            string Titulo = Strings.String158;
            int U;

            // fase 0 means a new adjustment. The setup runs once, and every later call goes
            // straight to the highlight and prompt for the current phase.
            if (fase == 0)
            {
                if (lDados.IsClm8)
                {
                    // The CLM8 receives a start command and then, after the operator confirms the
                    // platform is empty, a second command. Cancelling between them calls
                    // CancelarAjusteDeCanto, which sends the cancel command.
                    lDados.clm8.ExecutarComando(6700);

                    if (optSecao.Checked)
                    {
                        Titulo = "Ajuste de canto com o CLM8";
                        MessageBox.Show($"Para fazer o ajuste de canto por seção utilizando o CLM8, é nescessário " +
                            $"passar o caminhão duas vezes em todas as seções." +
                            $"\nNa primeira vez, é nescessário concentrar aproximadamente {PESO_CONCENTRADO} kg no" +
                            $" lado esquerdo do eixo traseiro e, na segunda vez, o peso deve ser concentrado no lado direto",
                            Titulo, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    string texto = $"Esvazie a plataforma e pressione OK";
                    if (MessageBox.Show(this, texto, Titulo, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
                    {
                        CancelarAjusteDeCanto();
                        return;

                    }
                    lDados.clm8.ExecutarComando(6701, 0);
                }
                btnCancela.Enabled = true;
                // All buttons are disabled except cancel and the adjust button itself, which stays
                // usable for the following phases.
                DesabilitaBtns();
                btnAjustarCanto.Enabled = true;
                Matriz = new MatrizNxN();
                for (var i = 0; i <= lDados.celQtde; i++)
                {
                    Cell[i] = 0;
                }
                ultimaSecaoOk = false;

                etapa = 0;
                fase = 1;
                btnAjustarCanto.Text = Convert.ToString(optSecao.Checked ? Strings.String12 + " " : Strings.String11) + " " + fase.ToString();
                lblMsg.Text = Convert.ToString(optSecao.Checked ? Strings.String32 + " " : Strings.String31) + " " + fase.ToString();
            }

            // FaseU maps the phase to the cell or section number shown to the operator.
            U = FaseU(fase);
            int seleciona;
            // In cell mode with the U sequence checked, the highlighted frame follows U. Otherwise
            // it follows the phase. For example, fase 1 highlights fraPeso[0].
            if (chkSequenciaU.Checked && !optSecao.Checked)
            {
                seleciona = U;
            }
            else
            {
                seleciona = fase;
            }
            var lngcor = Color.Yellow;
            fraPeso[seleciona - 1].BackColor = lngcor;
            // In section mode, the frame at index fase is highlighted too, so two frames are
            // yellow. For fase 1, these are frames 0 and 1.
            if (optSecao.Checked)
            {
                fraPeso[fase].BackColor = lngcor;
            }
            string obs = "";
            // With a CLM8 in section mode, the title shows the step as etapa + 1, and the prompt
            // asks for the concentrated weight on the side of the cell NumCellClm8 returns.
            if (lDados.IsClm8 && optSecao.Checked)
            {
                Titulo = $"Ajuste de canto com o CLM8 - Etapa {etapa + 1}";
                obs = $"\nObservação: mantenha aproximadamente {PESO_CONCENTRADO} kg concentrado no eixo traseiro no lado da célula {NumCellClm8()}.";
            }

            string txt = optSecao.Checked
                         ? $"{Strings.String32} {U} e pressione Ok.\n{obs}"
                         : $"{Strings.String31} {U}{obs} e pressione Ok.";
            if (MessageBox.Show(this, txt, Titulo, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
            {
                CancelarAjusteDeCanto();
                return;
            }

            // The span cell weight is scaled by the decimal places typed in the combo, or by the
            // stored value if the combo text does not parse. For example, 12.5 with 2 decimals
            // gives 1250.
            int casasDecimais;
            try
            {
                casasDecimais = Convert.ToInt32(cmbCasasDecimais.Text);
            }
            catch (Exception)
            {
                casasDecimais = lDados.casasDecimais;
            }
            lDados.pDblPesoSpanCell = Convert.ToDouble(txtSpanCell.Text) * Math.Pow(10, casasDecimais);
            if (lDados.IsClm8)
            {
                lDados.clm8.IniciouAjuste = false;
            }
            Medidas = 0;
            // Measurement counters reset before the timers start. tmrSpanCell then does the
            // reading, and tmrPisca handles the blinking highlight.
            lDados.pBlnPorSecao = optSecao.Checked;
            lIntSomaCellsTotal = 0;
            tmrSpanCell.Enabled = true;
            tmrPisca.Enabled = true;
            pBar.Value = 0;
            pBar.Visible = true;
            DesabilitaBtns();
        }

        private void CancelarAjusteDeCanto()
        {
            // The CLM8 is told to abort. Then every piece of adjustment state is cleared, and the
            // buttons come back.
            if (lDados.IsClm8)
            {
                lDados.clm8.ExecutarComando(6702);
            }
            Matriz = null;
            tmrPisca.Enabled = false;
            ResetaCores();
            btnAjustarCanto.Text = Strings.String158;
            lblMsg.Text = "";
            pBar.Visible = false;
            tmrSpanCell.Enabled = false;
            btnCancela.Enabled = false;
            Medidas = 0;
            fase = 0;
            etapa = 0;
            HabilitaBtns();
            Cursor = Cursors.Default;
        }

        private void BtnTarar_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // A numeric entry tares that value scaled to whole units. For example, "1.5" with 2
            // decimals tares 150. Any other entry calls PTarar(false, 0), and the text box is
            // cleared only on the numeric path.
            if (Simulate.IsNumeric(txtTara.Text))
            {
                lDados.PTarar(true, Convert.ToInt32(Convert.ToDouble(txtTara.Text) * Math.Pow(10, lDados.casasDecimais)));
                txtTara.Text = "";
            }
            else
            {
                lDados.PTarar(false, 0);
            }
        }

        private void BtnZerar_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // The button is disabled while Zerar runs, so a second click cannot start another
            // zeroing.
            btnZerar.Enabled = false;
            Cursor = Cursors.WaitCursor;
            lDados.Zerar();
            Cursor = Cursors.Default;
            btnZerar.Enabled = true;
        }

        private void ChkMemTaraZero_CheckStateChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
        }

        private void CmbAutoZeroF_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
        }

        private void CmbAutoZeroT_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
        }

        private void CmbDivisao_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
        }

        private void CmbEstabF_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            // Stability changes are written at once only after Load has finished and only for
            // devices other than CLM8. CLM8 values are sent when the configuration is saved.
            if (lBlnPodeEvento && lDados.tipoAd != DigitalScale.TipoAD.CLM8)
            {
                lDados.pDblEstabF = Convert.ToDouble(cmbEstabF.Text);

            }
        }

        private void CmbEstabT_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            if (lBlnPodeEvento && lDados.tipoAd != DigitalScale.TipoAD.CLM8)
            {
                lDados.pDblEstabT = Convert.ToDouble(cmbEstabT.Text);
            }
        }

        private void CmbZeroInicial_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
        }

        private void FrmScaleDigital_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clears the manual corner adjustment flag and removes the three handlers added in the
            // constructor, so events stop reaching a closed window.
            lDados.isAjustandoCantoManual = false;
            lDigitalScaleNet.LeituraDaSealingBoxFinalizada -= leituraDaSealingBoxFinalizada;
            lDigitalScaleNet.ContinuarLeituraEvent -= continuarLeitura;
            lDigitalScaleNet.HabilitarBotoesEvent -= habilitaBtnsEvent;
        }

        private void FrmScaleDigital_Load(System.Object eventSender, System.EventArgs eventArgs)
        {
            lBlnPodeEvento = false;
            cmbCasasDecimais.Items.AddRange(new object[] { "0", "1", "2", "3", "4" });
            cmbDivisao.Items.AddRange(new object[] { "1", "2", "5", "10", "20", "50", "100" });
            cmbAutoZeroF.Items.Add(((double)0).ToString("0.00"));
            cmbAutoZeroF.Items.Add((0.25).ToString("0.00"));
            cmbAutoZeroF.Items.Add((0.50).ToString("0.00"));
            for (int i = 0; i <= 8; i++)
            {
                cmbAutoZeroF.Items.Add((i + 1).ToString("0.00"));
            }
            cmbAutoZeroT.Items.Add(((double)0).ToString("0.00"));
            cmbAutoZeroT.Items.Add((0.25).ToString("0.00"));
            cmbAutoZeroT.Items.Add((0.50).ToString("0.00"));
            for (int i = 0; i <= 4; i++)
            {
                cmbAutoZeroT.Items.Add((i + 1).ToString("0.00"));
            }
            cmbEstabF.Items.Add((0.5).ToString("0.0"));
            for (int i = 0; i <= 4; i++)
            {
                cmbEstabF.Items.Add((i + 1).ToString("0.0"));
            }
            cmbEstabT.Items.Add((0.5).ToString("0.0"));
            for (int i = 0; i <= 4; i++)
            {
                cmbEstabT.Items.Add((i + 1).ToString("0.0"));
            }
            // Captions are set before PreencheDados, then lBlnPodeEvento is turned on, and then
            // the weight timer starts.
            CarregaTitulos();
            PreencheDados();
            tmrInicializar.Enabled = true;
            lBlnPodeEvento = true;
            lDados.pBlnAbrindoConfig = false;
            tmrMostraPeso.Enabled = true;
            HabilitarBtnAddress();
        }

        private void HabilitarBtnAddress()
        {
            // Addressing is enabled only for devices other than CLM8 that communicate over a
            // serial port.
            btnAddress.Enabled = lDados.tipoAd != DigitalScale.TipoAD.CLM8 && lDados.tipoComunicacaoAd == DigitalScale.TipoComunicacao.serial;
        }

        /// <summary>
        /// Sets every caption from the localized Strings resources. The few fixed texts, such as
        /// "SpanK" and "%", are not translated.
        /// </summary>
        private void CarregaTitulos()
        {
            this.grpDetalhe.Text = Strings.String130;
            this.lblSomaD.Text = Strings.String104;
            this.lblPesoVivoR.Text = Strings.String80 + "R";
            this.lblZeroD.Text = Strings.String125;
            this.lblDivReal.Text = Strings.String37;
            this.lblPesoVivoD.Text = Strings.String80;
            this.lblSpankD.Text = "SpanK";
            this.grpResultado.Text = Strings.String94;
            this.lblSobreCarga.Text = Strings.String103;
            this.lblOscilando.Text = Strings.String75;
            this.lblEstavel.Text = Strings.String44;
            this.lblInZero.Text = Strings.String125;
            this.lblBruto.Text = Strings.String18;
            this.lblLiquido.Text = Strings.String64;
            this.lblTaraTit.Text = Strings.String105;
            this.btnTarar.Text = Strings.String108;
            this.btnZerar.Text = Strings.String123;
            this.grpCanto.Text = Strings.String131;
            this.optSecao.Text = Strings.String85;
            this.optCelula.Text = Strings.String82;
            this.lblSpanCellTit.Text = Strings.String78;
            this.btnAjustarCanto.Text = Strings.String158;
            this.btnCancela.Text = Strings.String22;
            this.grpCalibracao.Text = Strings.String132;
            this.lblSpanTit.Text = Strings.String78;
            this.btnZero.Text = Strings.String20;
            this.btnSpan.Text = Strings.String19;
            this.grpGeral.Text = Strings.String133;
            this.lblFiltroCelula.Text = Strings.String52;
            this.lblFiltroDigital1.Text = Strings.String53 + " I";
            this.lblFiltroDigital2.Text = Strings.String53 + " II";
            this.lblEstabF.Text = Strings.String47;
            this.lblEstabT.Text = Strings.String23;
            this.lblZeroInicial.Text = Strings.String48;
            this.lblAutoZeroF.Text = Strings.String46;
            this.lblAutoZeroT.Text = Strings.String111;
            this.lblZeroInicialCap.Text = "%";
            this.chkMemTaraZero.Text = Strings.String128;
            this.grpSerialBal.Text = Strings.String129;
            this.lblPortaBal.Text = Strings.String86;
            this.chkAtivarDisplay.Text = Strings.String15;
            this.lblPortaDisplay.Text = Strings.String86;
            this.btnSalvarConfig.Text = Strings.String100;
            this.grpCapacidade.Text = Strings.String25;
            this.lblCapacidade.Text = Strings.String25;
            this.lblDivisaoTit.Text = Strings.String36;
            this.lblCelQtde.Text = Strings.String69;
            this.lblPonto.Text = Strings.String81;
            this.btnCapDivisao.Text = Strings.String100;
            this.grpCelulas.Text = Strings.String134;
            this.chkReterPico.Text = Strings.String135;
            this.btnZerarCelulas.Text = Strings.String124;
            this.btnNumeroDeSerie.Text = Strings.String136;
            this.btnAddress.Text = Strings.String39;
            this.btnDefault.Text = Strings.String92;
        }
    }
}
