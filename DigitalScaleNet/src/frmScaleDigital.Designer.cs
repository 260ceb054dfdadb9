namespace DigitalScaleNet
{
    partial class frmScaleDigital : System.Windows.Forms.Form
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmScaleDigital));
            this.components = new System.ComponentModel.Container();
            tmrInicializar = new System.Windows.Forms.Timer(components);
            ToolTip1 = new System.Windows.Forms.ToolTip(components);
            chkSequencia2 = new System.Windows.Forms.CheckBox();
            optCelula = new System.Windows.Forms.RadioButton();
            optSecao = new System.Windows.Forms.RadioButton();
            txtSpanCell = new System.Windows.Forms.TextBox();
            btnAjustarCanto = new System.Windows.Forms.Button();
            btnCancela = new System.Windows.Forms.Button();
            btnZero = new System.Windows.Forms.Button();
            btnSpan = new System.Windows.Forms.Button();
            txtSpan = new System.Windows.Forms.TextBox();
            txtTara = new System.Windows.Forms.TextBox();
            btnTarar = new System.Windows.Forms.Button();
            btnZerar = new System.Windows.Forms.Button();
            txtCelQtde = new System.Windows.Forms.TextBox();
            txtCapacidade = new System.Windows.Forms.TextBox();
            cmbDivisao = new System.Windows.Forms.ComboBox();
            btnCapDivisao = new System.Windows.Forms.Button();
            txtPortaDisplay = new System.Windows.Forms.TextBox();
            chkAtivarDisplay = new System.Windows.Forms.CheckBox();
            btnSalvarConfig = new System.Windows.Forms.Button();
            btnAddress = new System.Windows.Forms.Button();
            cmbFiltro = new System.Windows.Forms.ComboBox();
            cmbAutoZeroT = new System.Windows.Forms.ComboBox();
            cmbEstabT = new System.Windows.Forms.ComboBox();
            cmbEstabF = new System.Windows.Forms.ComboBox();
            cmbZeroInicial = new System.Windows.Forms.ComboBox();
            chkMemTaraZero = new System.Windows.Forms.CheckBox();
            btnDefault = new System.Windows.Forms.Button();
            pBar = new System.Windows.Forms.ProgressBar();
            lblMsg = new System.Windows.Forms.Label();
            _lblDeriv_10 = new System.Windows.Forms.Label();
            lblPesoSpan10 = new System.Windows.Forms.Label();
            lblSpanCellK10 = new System.Windows.Forms.Label();
            _lblDerivG_10 = new System.Windows.Forms.Label();
            lblPeso10 = new System.Windows.Forms.Label();
            _lblDeriv_8 = new System.Windows.Forms.Label();
            lblPesoSpan8 = new System.Windows.Forms.Label();
            lblSpanCellK8 = new System.Windows.Forms.Label();
            _lblDerivG_8 = new System.Windows.Forms.Label();
            lblPeso8 = new System.Windows.Forms.Label();
            _lblDeriv_6 = new System.Windows.Forms.Label();
            lblPesoSpan6 = new System.Windows.Forms.Label();
            lblSpanCellK6 = new System.Windows.Forms.Label();
            _lblDerivG_6 = new System.Windows.Forms.Label();
            lblPeso6 = new System.Windows.Forms.Label();
            _lblDeriv_4 = new System.Windows.Forms.Label();
            lblPesoSpan4 = new System.Windows.Forms.Label();
            lblSpanCellK4 = new System.Windows.Forms.Label();
            _lblDerivG_4 = new System.Windows.Forms.Label();
            lblPeso4 = new System.Windows.Forms.Label();
            _lblDeriv_2 = new System.Windows.Forms.Label();
            lblPesoSpan2 = new System.Windows.Forms.Label();
            lblSpanCellK2 = new System.Windows.Forms.Label();
            _lblDerivG_2 = new System.Windows.Forms.Label();
            lblPeso2 = new System.Windows.Forms.Label();
            Shape1 = new System.Windows.Forms.Label();
            Shape10 = new System.Windows.Forms.Label();
            Shape9 = new System.Windows.Forms.Label();
            Shape8 = new System.Windows.Forms.Label();
            Shape7 = new System.Windows.Forms.Label();
            lblSpanCellTit = new System.Windows.Forms.Label();
            lblSpanTit = new System.Windows.Forms.Label();
            lblSoma = new System.Windows.Forms.Label();
            lblTaraTit = new System.Windows.Forms.Label();
            lblBruto = new System.Windows.Forms.Label();
            lblLiquido = new System.Windows.Forms.Label();
            lblInZero = new System.Windows.Forms.Label();
            lblSobreCarga = new System.Windows.Forms.Label();
            lblOscilando = new System.Windows.Forms.Label();
            lblEstavel = new System.Windows.Forms.Label();
            _Label4_4 = new System.Windows.Forms.Label();
            lblTara = new System.Windows.Forms.Label();
            Label32 = new System.Windows.Forms.Label();
            lblVivoS = new System.Windows.Forms.Label();
            lblPesoVivoD = new System.Windows.Forms.Label();
            lblDivisao = new System.Windows.Forms.Label();
            lblDivReal = new System.Windows.Forms.Label();
            lblSomaR = new System.Windows.Forms.Label();
            lblSomaD = new System.Windows.Forms.Label();
            lblZero = new System.Windows.Forms.Label();
            lblZeroD = new System.Windows.Forms.Label();
            lblVivo = new System.Windows.Forms.Label();
            lblPesoVivoR = new System.Windows.Forms.Label();
            lblSpankD = new System.Windows.Forms.Label();
            lblSpank = new System.Windows.Forms.Label();
            Shape6 = new System.Windows.Forms.Label();
            lblCelQtde = new System.Windows.Forms.Label();
            lblCapacidade = new System.Windows.Forms.Label();
            lblDivisaoTit = new System.Windows.Forms.Label();
            lblPonto = new System.Windows.Forms.Label();
            lblPortaDisplay = new System.Windows.Forms.Label();
            lblFiltroDigital1 = new System.Windows.Forms.Label();
            lblFiltroCelula = new System.Windows.Forms.Label();
            lblAutoZeroF = new System.Windows.Forms.Label();
            lblAutoZeroT = new System.Windows.Forms.Label();
            lblAutoZeroFs = new System.Windows.Forms.Label();
            lblAutoZeroTs = new System.Windows.Forms.Label();
            lblEstabTs = new System.Windows.Forms.Label();
            lblEstabFs = new System.Windows.Forms.Label();
            lblEstabT = new System.Windows.Forms.Label();
            lblEstabF = new System.Windows.Forms.Label();
            lblZeroInicial = new System.Windows.Forms.Label();
            lblZeroInicialCap = new System.Windows.Forms.Label();
            _lblDeriv_0 = new System.Windows.Forms.Label();
            lblPesoSpan0 = new System.Windows.Forms.Label();
            lblSpanCellK0 = new System.Windows.Forms.Label();
            _lblDerivG_0 = new System.Windows.Forms.Label();
            lblPeso0 = new System.Windows.Forms.Label();
            lblMax = new System.Windows.Forms.Label();
            Label29 = new System.Windows.Forms.Label();
            Label31 = new System.Windows.Forms.Label();
            grpGeral = new System.Windows.Forms.Label();
            grpCapacidade = new System.Windows.Forms.Label();
            grpResultado = new System.Windows.Forms.Label();
            grpCanto = new System.Windows.Forms.Label();
            grpCalibracao = new System.Windows.Forms.Label();
            grpDetalhe = new System.Windows.Forms.Label();
            fraPeso0 = new System.Windows.Forms.GroupBox();
            lblFalha0 = new System.Windows.Forms.Label();
            btnSpamMaisCel0 = new System.Windows.Forms.Button();
            btnSpamMenosCel0 = new System.Windows.Forms.Button();
            fraPeso2 = new System.Windows.Forms.GroupBox();
            lblFalha2 = new System.Windows.Forms.Label();
            btnSpamMaisCel2 = new System.Windows.Forms.Button();
            btnSpamMenosCel2 = new System.Windows.Forms.Button();
            fraPeso4 = new System.Windows.Forms.GroupBox();
            lblFalha4 = new System.Windows.Forms.Label();
            btnSpamMenosCel4 = new System.Windows.Forms.Button();
            btnSpamMaisCel4 = new System.Windows.Forms.Button();
            fraPeso10 = new System.Windows.Forms.GroupBox();
            lblFalha10 = new System.Windows.Forms.Label();
            btnSpamMenosCel10 = new System.Windows.Forms.Button();
            btnSpamMaisCel10 = new System.Windows.Forms.Button();
            fraPeso8 = new System.Windows.Forms.GroupBox();
            lblFalha8 = new System.Windows.Forms.Label();
            btnSpamMenosCel8 = new System.Windows.Forms.Button();
            btnSpamMaisCel8 = new System.Windows.Forms.Button();
            fraPeso6 = new System.Windows.Forms.GroupBox();
            lblFalha6 = new System.Windows.Forms.Label();
            btnSpamMenosCel6 = new System.Windows.Forms.Button();
            btnSpamMaisCel6 = new System.Windows.Forms.Button();
            fraPeso12 = new System.Windows.Forms.GroupBox();
            lblFalha12 = new System.Windows.Forms.Label();
            btnSpamMenosCel12 = new System.Windows.Forms.Button();
            btnSpamMaisCel12 = new System.Windows.Forms.Button();
            lblSpanCellK12 = new System.Windows.Forms.Label();
            lblPesoSpan12 = new System.Windows.Forms.Label();
            lblPeso12 = new System.Windows.Forms.Label();
            _lblDerivG_12 = new System.Windows.Forms.Label();
            _lblDeriv_12 = new System.Windows.Forms.Label();
            fraPeso14 = new System.Windows.Forms.GroupBox();
            lblFalha14 = new System.Windows.Forms.Label();
            btnSpamMenosCel14 = new System.Windows.Forms.Button();
            btnSpamMaisCel14 = new System.Windows.Forms.Button();
            lblSpanCellK14 = new System.Windows.Forms.Label();
            lblPesoSpan14 = new System.Windows.Forms.Label();
            lblPeso14 = new System.Windows.Forms.Label();
            _lblDerivG_14 = new System.Windows.Forms.Label();
            _lblDeriv_14 = new System.Windows.Forms.Label();
            fraPeso15 = new System.Windows.Forms.GroupBox();
            lblFalha15 = new System.Windows.Forms.Label();
            btnSpamMenosCel15 = new System.Windows.Forms.Button();
            btnSpamMaisCel15 = new System.Windows.Forms.Button();
            lblSpanCellK15 = new System.Windows.Forms.Label();
            lblPesoSpan15 = new System.Windows.Forms.Label();
            lblPeso15 = new System.Windows.Forms.Label();
            _lblDerivG_15 = new System.Windows.Forms.Label();
            _lblDeriv_15 = new System.Windows.Forms.Label();
            fraPeso13 = new System.Windows.Forms.GroupBox();
            lblFalha13 = new System.Windows.Forms.Label();
            btnSpamMenosCel13 = new System.Windows.Forms.Button();
            btnSpamMaisCel13 = new System.Windows.Forms.Button();
            lblSpanCellK13 = new System.Windows.Forms.Label();
            lblPesoSpan13 = new System.Windows.Forms.Label();
            lblPeso13 = new System.Windows.Forms.Label();
            _lblDerivG_13 = new System.Windows.Forms.Label();
            _lblDeriv_13 = new System.Windows.Forms.Label();
            fraPeso11 = new System.Windows.Forms.GroupBox();
            lblFalha11 = new System.Windows.Forms.Label();
            btnSpamMenosCel11 = new System.Windows.Forms.Button();
            btnSpamMaisCel11 = new System.Windows.Forms.Button();
            lblSpanCellK11 = new System.Windows.Forms.Label();
            lblPesoSpan11 = new System.Windows.Forms.Label();
            lblPeso11 = new System.Windows.Forms.Label();
            _lblDerivG_11 = new System.Windows.Forms.Label();
            _lblDeriv_11 = new System.Windows.Forms.Label();
            fraPeso9 = new System.Windows.Forms.GroupBox();
            lblFalha9 = new System.Windows.Forms.Label();
            btnSpamMenosCel9 = new System.Windows.Forms.Button();
            btnSpamMaisCel9 = new System.Windows.Forms.Button();
            lblSpanCellK9 = new System.Windows.Forms.Label();
            lblPesoSpan9 = new System.Windows.Forms.Label();
            lblPeso9 = new System.Windows.Forms.Label();
            _lblDerivG_9 = new System.Windows.Forms.Label();
            _lblDeriv_9 = new System.Windows.Forms.Label();
            fraPeso7 = new System.Windows.Forms.GroupBox();
            lblFalha7 = new System.Windows.Forms.Label();
            btnSpamMenosCel7 = new System.Windows.Forms.Button();
            btnSpamMaisCel7 = new System.Windows.Forms.Button();
            lblSpanCellK7 = new System.Windows.Forms.Label();
            lblPesoSpan7 = new System.Windows.Forms.Label();
            lblPeso7 = new System.Windows.Forms.Label();
            _lblDerivG_7 = new System.Windows.Forms.Label();
            _lblDeriv_7 = new System.Windows.Forms.Label();
            fraPeso5 = new System.Windows.Forms.GroupBox();
            lblFalha5 = new System.Windows.Forms.Label();
            btnSpamMenosCel5 = new System.Windows.Forms.Button();
            btnSpamMaisCel5 = new System.Windows.Forms.Button();
            lblSpanCellK5 = new System.Windows.Forms.Label();
            lblPesoSpan5 = new System.Windows.Forms.Label();
            lblPeso5 = new System.Windows.Forms.Label();
            _lblDerivG_5 = new System.Windows.Forms.Label();
            _lblDeriv_5 = new System.Windows.Forms.Label();
            fraPeso3 = new System.Windows.Forms.GroupBox();
            lblFalha3 = new System.Windows.Forms.Label();
            btnSpamMenosCel3 = new System.Windows.Forms.Button();
            btnSpamMaisCel3 = new System.Windows.Forms.Button();
            lblSpanCellK3 = new System.Windows.Forms.Label();
            _lblDeriv_3 = new System.Windows.Forms.Label();
            lblPesoSpan3 = new System.Windows.Forms.Label();
            lblPeso3 = new System.Windows.Forms.Label();
            _lblDerivG_3 = new System.Windows.Forms.Label();
            fraPeso1 = new System.Windows.Forms.GroupBox();
            lblFalha1 = new System.Windows.Forms.Label();
            btnSpamMenosCel1 = new System.Windows.Forms.Button();
            btnSpamMaisCel1 = new System.Windows.Forms.Button();
            lblSpanCellK1 = new System.Windows.Forms.Label();
            _lblDeriv_1 = new System.Windows.Forms.Label();
            _lblDerivG_1 = new System.Windows.Forms.Label();
            lblPeso1 = new System.Windows.Forms.Label();
            lblPesoSpan1 = new System.Windows.Forms.Label();
            GroupBox17 = new System.Windows.Forms.GroupBox();
            lblMin = new System.Windows.Forms.Label();
            grpCelulas = new System.Windows.Forms.GroupBox();
            ContextMenuCelulas = new System.Windows.Forms.ContextMenuStrip(components);
            LimparContagemDeFalhasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            lblCiclos = new System.Windows.Forms.Label();
            lblFalhaGeral = new System.Windows.Forms.Label();
            lblAmostraPorsegundo = new System.Windows.Forms.Label();
            btnMonitoramento = new System.Windows.Forms.Button();
            btnSpamMaisSecao0 = new System.Windows.Forms.Button();
            optCelulaManual = new System.Windows.Forms.RadioButton();
            optSecaoManual = new System.Windows.Forms.RadioButton();
            chkAjusteDeCantoManual = new System.Windows.Forms.CheckBox();
            btnSpamMenosSecao3 = new System.Windows.Forms.Button();
            btnSpamMaisSecao3 = new System.Windows.Forms.Button();
            btnSpamMenosSecao7 = new System.Windows.Forms.Button();
            btnSpamMaisSecao7 = new System.Windows.Forms.Button();
            btnSpamMenosSecao6 = new System.Windows.Forms.Button();
            btnSpamMaisSecao6 = new System.Windows.Forms.Button();
            btnSpamMenosSecao5 = new System.Windows.Forms.Button();
            btnSpamMaisSecao5 = new System.Windows.Forms.Button();
            btnSpamMenosSecao4 = new System.Windows.Forms.Button();
            btnSpamMaisSecao4 = new System.Windows.Forms.Button();
            btnSpamMenosSecao2 = new System.Windows.Forms.Button();
            btnSpamMaisSecao2 = new System.Windows.Forms.Button();
            btnSpamMenosSecao1 = new System.Windows.Forms.Button();
            btnSpamMaisSecao1 = new System.Windows.Forms.Button();
            btnSpamMenosSecao0 = new System.Windows.Forms.Button();
            lblSecaoK6 = new System.Windows.Forms.Label();
            lblSecaoK7 = new System.Windows.Forms.Label();
            lblSecaoK1 = new System.Windows.Forms.Label();
            lblSecaoK2 = new System.Windows.Forms.Label();
            lblSecaoK3 = new System.Windows.Forms.Label();
            lblSecaoK5 = new System.Windows.Forms.Label();
            lblSecaoK4 = new System.Windows.Forms.Label();
            lblSecaoK0 = new System.Windows.Forms.Label();
            chkReterPico = new System.Windows.Forms.CheckBox();
            btnNumeroDeSerie = new System.Windows.Forms.Button();
            btnZerarCelulas = new System.Windows.Forms.Button();
            Label4 = new System.Windows.Forms.Label();
            Label37 = new System.Windows.Forms.Label();
            GroupBox2 = new System.Windows.Forms.GroupBox();
            ListBox1 = new System.Windows.Forms.ListBox();
            Label24 = new System.Windows.Forms.Label();
            cmbFiltroDigi = new System.Windows.Forms.ComboBox();
            cmbFiltroDigi2 = new System.Windows.Forms.ComboBox();
            lblFiltroDigital2 = new System.Windows.Forms.Label();
            GroupBox1 = new System.Windows.Forms.GroupBox();
            chkSequenciaU = new System.Windows.Forms.CheckBox();
            cmbAutoZeroF = new System.Windows.Forms.ComboBox();
            Shape5 = new System.Windows.Forms.Label();
            lblHold = new System.Windows.Forms.Label();
            grpSerialBal = new System.Windows.Forms.GroupBox();
            btnConfigSbv2 = new System.Windows.Forms.Button();
            txtPortaBal = new System.Windows.Forms.TextBox();
            lblPortaBal = new System.Windows.Forms.Label();
            lblSerialDisplayTiti = new System.Windows.Forms.Label();
            btnConfigurarAd = new System.Windows.Forms.Button();
            lblAcr = new System.Windows.Forms.Label();
            btnReiniciarClm8 = new System.Windows.Forms.Button();
            cmbCasasDecimais = new System.Windows.Forms.ComboBox();
            txtZeroManualF = new System.Windows.Forms.TextBox();
            lblZeroManualF = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            tmrPisca = new System.Windows.Forms.Timer(components);
            tmrSpanCell = new System.Windows.Forms.Timer(components);
            tmrSpan = new System.Windows.Forms.Timer(components);
            tmrZero = new System.Windows.Forms.Timer(components);
            tmrMostraPeso = new System.Windows.Forms.Timer(components);
            tmrError = new System.Windows.Forms.Timer(components);
            tmrAjusteSecaoManual = new System.Windows.Forms.Timer(components);
            fraPeso0.SuspendLayout();
            fraPeso2.SuspendLayout();
            fraPeso4.SuspendLayout();
            fraPeso10.SuspendLayout();
            fraPeso8.SuspendLayout();
            fraPeso6.SuspendLayout();
            fraPeso12.SuspendLayout();
            fraPeso14.SuspendLayout();
            fraPeso15.SuspendLayout();
            fraPeso13.SuspendLayout();
            fraPeso11.SuspendLayout();
            fraPeso9.SuspendLayout();
            fraPeso7.SuspendLayout();
            fraPeso5.SuspendLayout();
            fraPeso3.SuspendLayout();
            fraPeso1.SuspendLayout();
            GroupBox17.SuspendLayout();
            grpCelulas.SuspendLayout();
            ContextMenuCelulas.SuspendLayout();
            GroupBox2.SuspendLayout();
            GroupBox1.SuspendLayout();
            grpSerialBal.SuspendLayout();
            SuspendLayout();
            // 
            // tmrInicializar
            // 
            tmrInicializar.Interval = 200;
            tmrInicializar.Tick += new System.EventHandler(TmrInicializar_Tick);
            // 
            // chkSequencia2
            // 
            resources.ApplyResources(chkSequencia2, "chkSequencia2");
            chkSequencia2.Name = "chkSequencia2";
            ToolTip1.SetToolTip(chkSequencia2, resources.GetString("chkSequencia2.ToolTip"));
            chkSequencia2.UseVisualStyleBackColor = true;
            // 
            // optCelula
            // 
            resources.ApplyResources(optCelula, "optCelula");
            optCelula.BackColor = System.Drawing.Color.Transparent;
            optCelula.Checked = true;
            optCelula.Cursor = System.Windows.Forms.Cursors.Default;
            optCelula.ForeColor = System.Drawing.SystemColors.ControlText;
            optCelula.Name = "optCelula";
            optCelula.TabStop = true;
            optCelula.UseVisualStyleBackColor = false;
            // 
            // optSecao
            // 
            resources.ApplyResources(optSecao, "optSecao");
            optSecao.BackColor = System.Drawing.Color.Transparent;
            optSecao.Cursor = System.Windows.Forms.Cursors.Default;
            optSecao.ForeColor = System.Drawing.SystemColors.ControlText;
            optSecao.Name = "optSecao";
            optSecao.TabStop = true;
            optSecao.UseVisualStyleBackColor = false;
            // 
            // txtSpanCell
            // 
            txtSpanCell.AcceptsReturn = true;
            txtSpanCell.BackColor = System.Drawing.SystemColors.Window;
            txtSpanCell.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtSpanCell.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(txtSpanCell, "txtSpanCell");
            txtSpanCell.Name = "txtSpanCell";
            txtSpanCell.KeyPress += new System.Windows.Forms.KeyPressEventHandler(TxtKeyPress);
            txtSpanCell.Leave += new System.EventHandler(TxtSpanCell_Leave);
            // 
            // btnAjustarCanto
            // 
            btnAjustarCanto.BackColor = System.Drawing.SystemColors.Control;
            btnAjustarCanto.Cursor = System.Windows.Forms.Cursors.Default;
            btnAjustarCanto.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(btnAjustarCanto, "btnAjustarCanto");
            btnAjustarCanto.Name = "btnAjustarCanto";
            btnAjustarCanto.UseVisualStyleBackColor = false;
            btnAjustarCanto.Click += new System.EventHandler(BtnSpanCell_Click);
            // 
            // btnCancela
            // 
            btnCancela.BackColor = System.Drawing.SystemColors.Control;
            btnCancela.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(btnCancela, "btnCancela");
            btnCancela.ForeColor = System.Drawing.SystemColors.ControlText;
            btnCancela.Name = "btnCancela";
            btnCancela.UseVisualStyleBackColor = false;
            btnCancela.Click += new System.EventHandler(BtnCancela_Click);
            // 
            // btnZero
            // 
            btnZero.BackColor = System.Drawing.SystemColors.Control;
            btnZero.Cursor = System.Windows.Forms.Cursors.Default;
            btnZero.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(btnZero, "btnZero");
            btnZero.Name = "btnZero";
            btnZero.UseVisualStyleBackColor = false;
            btnZero.Click += new System.EventHandler(BtnZero_Click);
            // 
            // btnSpan
            // 
            btnSpan.BackColor = System.Drawing.SystemColors.Control;
            btnSpan.Cursor = System.Windows.Forms.Cursors.Default;
            btnSpan.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(btnSpan, "btnSpan");
            btnSpan.Name = "btnSpan";
            btnSpan.UseVisualStyleBackColor = false;
            btnSpan.Click += new System.EventHandler(BtnSpan_Click);
            // 
            // txtSpan
            // 
            txtSpan.AcceptsReturn = true;
            txtSpan.BackColor = System.Drawing.SystemColors.Window;
            txtSpan.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtSpan.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(txtSpan, "txtSpan");
            txtSpan.Name = "txtSpan";
            txtSpan.KeyPress += new System.Windows.Forms.KeyPressEventHandler(TxtKeyPress);
            txtSpan.Leave += new System.EventHandler(TxtSpan_Leave);
            // 
            // txtTara
            // 
            txtTara.AcceptsReturn = true;
            txtTara.BackColor = System.Drawing.SystemColors.Window;
            txtTara.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtTara.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(txtTara, "txtTara");
            txtTara.Name = "txtTara";
            txtTara.Enter += new System.EventHandler(TxtTara_Enter);
            txtTara.KeyPress += new System.Windows.Forms.KeyPressEventHandler(TxtTara_KeyPress);
            txtTara.Leave += new System.EventHandler(TxtTara_Leave);
            // 
            // btnTarar
            // 
            btnTarar.BackColor = System.Drawing.SystemColors.Control;
            btnTarar.Cursor = System.Windows.Forms.Cursors.Default;
            btnTarar.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(btnTarar, "btnTarar");
            btnTarar.Name = "btnTarar";
            btnTarar.UseVisualStyleBackColor = false;
            btnTarar.Click += new System.EventHandler(BtnTarar_Click);
            // 
            // btnZerar
            // 
            btnZerar.BackColor = System.Drawing.SystemColors.Control;
            btnZerar.Cursor = System.Windows.Forms.Cursors.Default;
            btnZerar.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(btnZerar, "btnZerar");
            btnZerar.Name = "btnZerar";
            btnZerar.UseVisualStyleBackColor = false;
            btnZerar.Click += new System.EventHandler(BtnZerar_Click);
            // 
            // txtCelQtde
            // 
            txtCelQtde.AcceptsReturn = true;
            txtCelQtde.BackColor = System.Drawing.SystemColors.Window;
            txtCelQtde.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtCelQtde.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(txtCelQtde, "txtCelQtde");
            txtCelQtde.Name = "txtCelQtde";
            txtCelQtde.KeyPress += new System.Windows.Forms.KeyPressEventHandler(TxtKeyPress);
            // 
            // txtCapacidade
            // 
            txtCapacidade.AcceptsReturn = true;
            txtCapacidade.BackColor = System.Drawing.SystemColors.Window;
            txtCapacidade.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtCapacidade.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(txtCapacidade, "txtCapacidade");
            txtCapacidade.Name = "txtCapacidade";
            txtCapacidade.KeyPress += new System.Windows.Forms.KeyPressEventHandler(TxtKeyPress);
            txtCapacidade.Leave += new System.EventHandler(TxtCapacidade_Leave);
            // 
            // cmbDivisao
            // 
            cmbDivisao.BackColor = System.Drawing.SystemColors.Window;
            cmbDivisao.Cursor = System.Windows.Forms.Cursors.Default;
            cmbDivisao.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbDivisao.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(cmbDivisao, "cmbDivisao");
            cmbDivisao.Name = "cmbDivisao";
            cmbDivisao.SelectedIndexChanged += new System.EventHandler(CmbDivisao_SelectedIndexChanged);
            cmbDivisao.SelectionChangeCommitted += new System.EventHandler(CmbDivisao_SelectionChangeCommitted);
            // 
            // btnCapDivisao
            // 
            btnCapDivisao.BackColor = System.Drawing.SystemColors.Control;
            btnCapDivisao.Cursor = System.Windows.Forms.Cursors.Default;
            btnCapDivisao.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(btnCapDivisao, "btnCapDivisao");
            btnCapDivisao.Name = "btnCapDivisao";
            btnCapDivisao.UseVisualStyleBackColor = false;
            btnCapDivisao.Click += new System.EventHandler(BtnCapDivisao_Click);
            // 
            // txtPortaDisplay
            // 
            txtPortaDisplay.AcceptsReturn = true;
            txtPortaDisplay.BackColor = System.Drawing.SystemColors.Window;
            txtPortaDisplay.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtPortaDisplay.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(txtPortaDisplay, "txtPortaDisplay");
            txtPortaDisplay.Name = "txtPortaDisplay";
            txtPortaDisplay.TextChanged += new System.EventHandler(TxtPortaDisplay_TextChanged);
            txtPortaDisplay.KeyPress += new System.Windows.Forms.KeyPressEventHandler(TxtKeyPress);
            // 
            // chkAtivarDisplay
            // 
            chkAtivarDisplay.BackColor = System.Drawing.Color.Transparent;
            chkAtivarDisplay.Cursor = System.Windows.Forms.Cursors.Default;
            chkAtivarDisplay.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(chkAtivarDisplay, "chkAtivarDisplay");
            chkAtivarDisplay.Name = "chkAtivarDisplay";
            chkAtivarDisplay.UseVisualStyleBackColor = false;
            // 
            // btnSalvarConfig
            // 
            btnSalvarConfig.BackColor = System.Drawing.SystemColors.Control;
            btnSalvarConfig.Cursor = System.Windows.Forms.Cursors.Default;
            btnSalvarConfig.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(btnSalvarConfig, "btnSalvarConfig");
            btnSalvarConfig.Name = "btnSalvarConfig";
            btnSalvarConfig.UseVisualStyleBackColor = false;
            btnSalvarConfig.Click += new System.EventHandler(BtnSalvarConfig_Click);
            // 
            // btnAddress
            // 
            btnAddress.BackColor = System.Drawing.SystemColors.Control;
            btnAddress.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(btnAddress, "btnAddress");
            btnAddress.ForeColor = System.Drawing.SystemColors.ControlText;
            btnAddress.Name = "btnAddress";
            btnAddress.UseVisualStyleBackColor = false;
            btnAddress.Click += new System.EventHandler(BtnAddress_Click);
            // 
            // cmbFiltro
            // 
            cmbFiltro.BackColor = System.Drawing.SystemColors.Window;
            cmbFiltro.Cursor = System.Windows.Forms.Cursors.Default;
            cmbFiltro.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbFiltro.ForeColor = System.Drawing.SystemColors.WindowText;
            cmbFiltro.Items.AddRange(new object[] { resources.GetString("cmbFiltro.Items"), resources.GetString("cmbFiltro.Items1"), resources.GetString("cmbFiltro.Items2"), resources.GetString("cmbFiltro.Items3"), resources.GetString("cmbFiltro.Items4"), resources.GetString("cmbFiltro.Items5"), resources.GetString("cmbFiltro.Items6"), resources.GetString("cmbFiltro.Items7"), resources.GetString("cmbFiltro.Items8"), resources.GetString("cmbFiltro.Items9"), resources.GetString("cmbFiltro.Items10") });
            resources.ApplyResources(cmbFiltro, "cmbFiltro");
            cmbFiltro.Name = "cmbFiltro";
            cmbFiltro.SelectedIndexChanged += new System.EventHandler(CmbFiltro_SelectedIndexChanged);
            // 
            // cmbAutoZeroT
            // 
            cmbAutoZeroT.BackColor = System.Drawing.SystemColors.Window;
            cmbAutoZeroT.Cursor = System.Windows.Forms.Cursors.Default;
            cmbAutoZeroT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbAutoZeroT.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(cmbAutoZeroT, "cmbAutoZeroT");
            cmbAutoZeroT.Name = "cmbAutoZeroT";
            cmbAutoZeroT.SelectedIndexChanged += new System.EventHandler(CmbAutoZeroT_SelectedIndexChanged);
            // 
            // cmbEstabT
            // 
            cmbEstabT.BackColor = System.Drawing.SystemColors.Window;
            cmbEstabT.Cursor = System.Windows.Forms.Cursors.Default;
            cmbEstabT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbEstabT.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(cmbEstabT, "cmbEstabT");
            cmbEstabT.Name = "cmbEstabT";
            cmbEstabT.SelectedIndexChanged += new System.EventHandler(CmbEstabT_SelectedIndexChanged);
            // 
            // cmbEstabF
            // 
            cmbEstabF.BackColor = System.Drawing.SystemColors.Window;
            cmbEstabF.Cursor = System.Windows.Forms.Cursors.Default;
            cmbEstabF.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbEstabF.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(cmbEstabF, "cmbEstabF");
            cmbEstabF.Name = "cmbEstabF";
            cmbEstabF.SelectedIndexChanged += new System.EventHandler(CmbEstabF_SelectedIndexChanged);
            // 
            // cmbZeroInicial
            // 
            cmbZeroInicial.BackColor = System.Drawing.SystemColors.Window;
            cmbZeroInicial.Cursor = System.Windows.Forms.Cursors.Default;
            cmbZeroInicial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbZeroInicial.ForeColor = System.Drawing.SystemColors.WindowText;
            cmbZeroInicial.Items.AddRange(new object[] { resources.GetString("cmbZeroInicial.Items"), resources.GetString("cmbZeroInicial.Items1"), resources.GetString("cmbZeroInicial.Items2"), resources.GetString("cmbZeroInicial.Items3") });
            resources.ApplyResources(cmbZeroInicial, "cmbZeroInicial");
            cmbZeroInicial.Name = "cmbZeroInicial";
            cmbZeroInicial.SelectedIndexChanged += new System.EventHandler(CmbZeroInicial_SelectedIndexChanged);
            // 
            // chkMemTaraZero
            // 
            chkMemTaraZero.BackColor = System.Drawing.Color.Transparent;
            chkMemTaraZero.Cursor = System.Windows.Forms.Cursors.Default;
            chkMemTaraZero.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(chkMemTaraZero, "chkMemTaraZero");
            chkMemTaraZero.Name = "chkMemTaraZero";
            chkMemTaraZero.UseVisualStyleBackColor = false;
            chkMemTaraZero.CheckStateChanged += new System.EventHandler(ChkMemTaraZero_CheckStateChanged);
            // 
            // btnDefault
            // 
            btnDefault.BackColor = System.Drawing.SystemColors.Control;
            btnDefault.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(btnDefault, "btnDefault");
            btnDefault.ForeColor = System.Drawing.SystemColors.ControlText;
            btnDefault.Name = "btnDefault";
            btnDefault.UseVisualStyleBackColor = false;
            btnDefault.Click += new System.EventHandler(BtnDefault_Click);
            // 
            // pBar
            // 
            resources.ApplyResources(pBar, "pBar");
            pBar.Maximum = TEMPO_CALIBRACAO;
            pBar.Name = "pBar";
            // 
            // lblMsg
            // 
            lblMsg.BackColor = System.Drawing.Color.Transparent;
            lblMsg.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblMsg, "lblMsg");
            lblMsg.ForeColor = System.Drawing.Color.FromArgb(128, 0, 0);
            lblMsg.Name = "lblMsg";
            // 
            // _lblDeriv_10
            // 
            _lblDeriv_10.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_10.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_10, "_lblDeriv_10");
            _lblDeriv_10.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_10.Name = "_lblDeriv_10";
            // 
            // lblPesoSpan10
            // 
            lblPesoSpan10.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan10.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan10, "lblPesoSpan10");
            lblPesoSpan10.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan10.Name = "lblPesoSpan10";
            // 
            // lblSpanCellK10
            // 
            lblSpanCellK10.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK10.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK10, "lblSpanCellK10");
            lblSpanCellK10.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK10.Name = "lblSpanCellK10";
            // 
            // _lblDerivG_10
            // 
            _lblDerivG_10.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_10.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_10, "_lblDerivG_10");
            _lblDerivG_10.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_10.Name = "_lblDerivG_10";
            // 
            // lblPeso10
            // 
            lblPeso10.BackColor = System.Drawing.Color.Transparent;
            lblPeso10.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso10, "lblPeso10");
            lblPeso10.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso10.Name = "lblPeso10";
            // 
            // _lblDeriv_8
            // 
            _lblDeriv_8.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_8.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_8, "_lblDeriv_8");
            _lblDeriv_8.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_8.Name = "_lblDeriv_8";
            // 
            // lblPesoSpan8
            // 
            lblPesoSpan8.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan8.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan8, "lblPesoSpan8");
            lblPesoSpan8.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan8.Name = "lblPesoSpan8";
            // 
            // lblSpanCellK8
            // 
            lblSpanCellK8.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK8.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK8, "lblSpanCellK8");
            lblSpanCellK8.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK8.Name = "lblSpanCellK8";
            // 
            // _lblDerivG_8
            // 
            _lblDerivG_8.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_8.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_8, "_lblDerivG_8");
            _lblDerivG_8.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_8.Name = "_lblDerivG_8";
            // 
            // lblPeso8
            // 
            lblPeso8.BackColor = System.Drawing.Color.Transparent;
            lblPeso8.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso8, "lblPeso8");
            lblPeso8.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso8.Name = "lblPeso8";
            // 
            // _lblDeriv_6
            // 
            _lblDeriv_6.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_6.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_6, "_lblDeriv_6");
            _lblDeriv_6.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_6.Name = "_lblDeriv_6";
            // 
            // lblPesoSpan6
            // 
            lblPesoSpan6.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan6.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan6, "lblPesoSpan6");
            lblPesoSpan6.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan6.Name = "lblPesoSpan6";
            // 
            // lblSpanCellK6
            // 
            lblSpanCellK6.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK6.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK6, "lblSpanCellK6");
            lblSpanCellK6.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK6.Name = "lblSpanCellK6";
            // 
            // _lblDerivG_6
            // 
            _lblDerivG_6.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_6.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_6, "_lblDerivG_6");
            _lblDerivG_6.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_6.Name = "_lblDerivG_6";
            // 
            // lblPeso6
            // 
            lblPeso6.BackColor = System.Drawing.Color.Transparent;
            lblPeso6.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso6, "lblPeso6");
            lblPeso6.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso6.Name = "lblPeso6";
            // 
            // _lblDeriv_4
            // 
            _lblDeriv_4.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_4.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_4, "_lblDeriv_4");
            _lblDeriv_4.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_4.Name = "_lblDeriv_4";
            // 
            // lblPesoSpan4
            // 
            lblPesoSpan4.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan4.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan4, "lblPesoSpan4");
            lblPesoSpan4.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan4.Name = "lblPesoSpan4";
            // 
            // lblSpanCellK4
            // 
            lblSpanCellK4.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK4.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK4, "lblSpanCellK4");
            lblSpanCellK4.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK4.Name = "lblSpanCellK4";
            // 
            // _lblDerivG_4
            // 
            _lblDerivG_4.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_4.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_4, "_lblDerivG_4");
            _lblDerivG_4.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_4.Name = "_lblDerivG_4";
            // 
            // lblPeso4
            // 
            lblPeso4.BackColor = System.Drawing.Color.Transparent;
            lblPeso4.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso4, "lblPeso4");
            lblPeso4.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso4.Name = "lblPeso4";
            // 
            // _lblDeriv_2
            // 
            _lblDeriv_2.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_2.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_2, "_lblDeriv_2");
            _lblDeriv_2.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_2.Name = "_lblDeriv_2";
            // 
            // lblPesoSpan2
            // 
            lblPesoSpan2.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan2.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan2, "lblPesoSpan2");
            lblPesoSpan2.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan2.Name = "lblPesoSpan2";
            // 
            // lblSpanCellK2
            // 
            lblSpanCellK2.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK2.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK2, "lblSpanCellK2");
            lblSpanCellK2.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK2.Name = "lblSpanCellK2";
            // 
            // _lblDerivG_2
            // 
            _lblDerivG_2.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_2.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_2, "_lblDerivG_2");
            _lblDerivG_2.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_2.Name = "_lblDerivG_2";
            // 
            // lblPeso2
            // 
            lblPeso2.BackColor = System.Drawing.Color.Transparent;
            lblPeso2.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso2, "lblPeso2");
            lblPeso2.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso2.Name = "lblPeso2";
            // 
            // Shape1
            // 
            Shape1.BackColor = System.Drawing.Color.Transparent;
            Shape1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(Shape1, "Shape1");
            Shape1.Name = "Shape1";
            // 
            // Shape10
            // 
            Shape10.BackColor = System.Drawing.Color.Transparent;
            Shape10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(Shape10, "Shape10");
            Shape10.Name = "Shape10";
            // 
            // Shape9
            // 
            Shape9.BackColor = System.Drawing.Color.Transparent;
            Shape9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(Shape9, "Shape9");
            Shape9.Name = "Shape9";
            // 
            // Shape8
            // 
            Shape8.BackColor = System.Drawing.Color.Transparent;
            Shape8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(Shape8, "Shape8");
            Shape8.Name = "Shape8";
            // 
            // Shape7
            // 
            Shape7.BackColor = System.Drawing.Color.Transparent;
            Shape7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(Shape7, "Shape7");
            Shape7.Name = "Shape7";
            // 
            // lblSpanCellTit
            // 
            resources.ApplyResources(lblSpanCellTit, "lblSpanCellTit");
            lblSpanCellTit.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellTit.Cursor = System.Windows.Forms.Cursors.Default;
            lblSpanCellTit.ForeColor = System.Drawing.SystemColors.ControlText;
            lblSpanCellTit.Name = "lblSpanCellTit";
            // 
            // lblSpanTit
            // 
            resources.ApplyResources(lblSpanTit, "lblSpanTit");
            lblSpanTit.BackColor = System.Drawing.Color.Transparent;
            lblSpanTit.Cursor = System.Windows.Forms.Cursors.Default;
            lblSpanTit.ForeColor = System.Drawing.SystemColors.ControlText;
            lblSpanTit.Name = "lblSpanTit";
            // 
            // lblSoma
            // 
            lblSoma.BackColor = System.Drawing.Color.Transparent;
            lblSoma.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSoma, "lblSoma");
            lblSoma.ForeColor = System.Drawing.Color.FromArgb(128, 0, 0);
            lblSoma.Name = "lblSoma";
            // 
            // lblTaraTit
            // 
            lblTaraTit.BackColor = System.Drawing.Color.Transparent;
            lblTaraTit.Cursor = System.Windows.Forms.Cursors.Default;
            lblTaraTit.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(lblTaraTit, "lblTaraTit");
            lblTaraTit.Name = "lblTaraTit";
            // 
            // lblBruto
            // 
            lblBruto.BackColor = System.Drawing.Color.Transparent;
            lblBruto.Cursor = System.Windows.Forms.Cursors.Default;
            lblBruto.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            resources.ApplyResources(lblBruto, "lblBruto");
            lblBruto.Name = "lblBruto";
            // 
            // lblLiquido
            // 
            lblLiquido.BackColor = System.Drawing.Color.Transparent;
            lblLiquido.Cursor = System.Windows.Forms.Cursors.Default;
            lblLiquido.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            resources.ApplyResources(lblLiquido, "lblLiquido");
            lblLiquido.Name = "lblLiquido";
            // 
            // lblInZero
            // 
            lblInZero.BackColor = System.Drawing.Color.Transparent;
            lblInZero.Cursor = System.Windows.Forms.Cursors.Default;
            lblInZero.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            resources.ApplyResources(lblInZero, "lblInZero");
            lblInZero.Name = "lblInZero";
            // 
            // lblSobreCarga
            // 
            lblSobreCarga.BackColor = System.Drawing.Color.Transparent;
            lblSobreCarga.Cursor = System.Windows.Forms.Cursors.Default;
            lblSobreCarga.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(lblSobreCarga, "lblSobreCarga");
            lblSobreCarga.Name = "lblSobreCarga";
            // 
            // lblOscilando
            // 
            lblOscilando.BackColor = System.Drawing.Color.Transparent;
            lblOscilando.Cursor = System.Windows.Forms.Cursors.Default;
            lblOscilando.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            resources.ApplyResources(lblOscilando, "lblOscilando");
            lblOscilando.Name = "lblOscilando";
            // 
            // lblEstavel
            // 
            lblEstavel.BackColor = System.Drawing.Color.Transparent;
            lblEstavel.Cursor = System.Windows.Forms.Cursors.Default;
            lblEstavel.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            resources.ApplyResources(lblEstavel, "lblEstavel");
            lblEstavel.Name = "lblEstavel";
            // 
            // _Label4_4
            // 
            _Label4_4.BackColor = System.Drawing.Color.Transparent;
            _Label4_4.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_Label4_4, "_Label4_4");
            _Label4_4.ForeColor = System.Drawing.Color.FromArgb(128, 0, 0);
            _Label4_4.Name = "_Label4_4";
            // 
            // lblTara
            // 
            lblTara.BackColor = System.Drawing.Color.Transparent;
            lblTara.Cursor = System.Windows.Forms.Cursors.Default;
            lblTara.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(lblTara, "lblTara");
            lblTara.Name = "lblTara";
            // 
            // Label32
            // 
            Label32.BackColor = System.Drawing.Color.Transparent;
            Label32.Cursor = System.Windows.Forms.Cursors.Default;
            Label32.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(Label32, "Label32");
            Label32.Name = "Label32";
            // 
            // lblVivoS
            // 
            lblVivoS.BackColor = System.Drawing.Color.Transparent;
            lblVivoS.Cursor = System.Windows.Forms.Cursors.Default;
            lblVivoS.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblVivoS, "lblVivoS");
            lblVivoS.Name = "lblVivoS";
            // 
            // lblPesoVivoD
            // 
            resources.ApplyResources(lblPesoVivoD, "lblPesoVivoD");
            lblPesoVivoD.BackColor = System.Drawing.Color.Transparent;
            lblPesoVivoD.Cursor = System.Windows.Forms.Cursors.Default;
            lblPesoVivoD.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoVivoD.Name = "lblPesoVivoD";
            // 
            // lblDivisao
            // 
            lblDivisao.BackColor = System.Drawing.Color.Transparent;
            lblDivisao.Cursor = System.Windows.Forms.Cursors.Default;
            lblDivisao.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblDivisao, "lblDivisao");
            lblDivisao.Name = "lblDivisao";
            // 
            // lblDivReal
            // 
            resources.ApplyResources(lblDivReal, "lblDivReal");
            lblDivReal.BackColor = System.Drawing.Color.Transparent;
            lblDivReal.Cursor = System.Windows.Forms.Cursors.Default;
            lblDivReal.ForeColor = System.Drawing.SystemColors.ControlText;
            lblDivReal.Name = "lblDivReal";
            // 
            // lblSomaR
            // 
            lblSomaR.BackColor = System.Drawing.Color.Transparent;
            lblSomaR.Cursor = System.Windows.Forms.Cursors.Default;
            lblSomaR.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblSomaR, "lblSomaR");
            lblSomaR.Name = "lblSomaR";
            // 
            // lblSomaD
            // 
            resources.ApplyResources(lblSomaD, "lblSomaD");
            lblSomaD.BackColor = System.Drawing.Color.Transparent;
            lblSomaD.Cursor = System.Windows.Forms.Cursors.Default;
            lblSomaD.ForeColor = System.Drawing.SystemColors.ControlText;
            lblSomaD.Name = "lblSomaD";
            // 
            // lblZero
            // 
            lblZero.BackColor = System.Drawing.Color.Transparent;
            lblZero.Cursor = System.Windows.Forms.Cursors.Default;
            lblZero.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblZero, "lblZero");
            lblZero.Name = "lblZero";
            // 
            // lblZeroD
            // 
            resources.ApplyResources(lblZeroD, "lblZeroD");
            lblZeroD.BackColor = System.Drawing.Color.Transparent;
            lblZeroD.Cursor = System.Windows.Forms.Cursors.Default;
            lblZeroD.ForeColor = System.Drawing.SystemColors.ControlText;
            lblZeroD.Name = "lblZeroD";
            // 
            // lblVivo
            // 
            lblVivo.BackColor = System.Drawing.Color.Transparent;
            lblVivo.Cursor = System.Windows.Forms.Cursors.Default;
            lblVivo.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblVivo, "lblVivo");
            lblVivo.Name = "lblVivo";
            // 
            // lblPesoVivoR
            // 
            resources.ApplyResources(lblPesoVivoR, "lblPesoVivoR");
            lblPesoVivoR.BackColor = System.Drawing.Color.Transparent;
            lblPesoVivoR.Cursor = System.Windows.Forms.Cursors.Default;
            lblPesoVivoR.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoVivoR.Name = "lblPesoVivoR";
            // 
            // lblSpankD
            // 
            resources.ApplyResources(lblSpankD, "lblSpankD");
            lblSpankD.BackColor = System.Drawing.Color.Transparent;
            lblSpankD.Cursor = System.Windows.Forms.Cursors.Default;
            lblSpankD.ForeColor = System.Drawing.SystemColors.ControlText;
            lblSpankD.Name = "lblSpankD";
            // 
            // lblSpank
            // 
            lblSpank.BackColor = System.Drawing.Color.Transparent;
            lblSpank.Cursor = System.Windows.Forms.Cursors.Default;
            lblSpank.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblSpank, "lblSpank");
            lblSpank.Name = "lblSpank";
            // 
            // Shape6
            // 
            Shape6.BackColor = System.Drawing.Color.Transparent;
            Shape6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(Shape6, "Shape6");
            Shape6.Name = "Shape6";
            // 
            // lblCelQtde
            // 
            lblCelQtde.BackColor = System.Drawing.Color.Transparent;
            lblCelQtde.Cursor = System.Windows.Forms.Cursors.Default;
            lblCelQtde.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblCelQtde, "lblCelQtde");
            lblCelQtde.Name = "lblCelQtde";
            // 
            // lblCapacidade
            // 
            lblCapacidade.BackColor = System.Drawing.Color.Transparent;
            lblCapacidade.Cursor = System.Windows.Forms.Cursors.Default;
            lblCapacidade.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblCapacidade, "lblCapacidade");
            lblCapacidade.Name = "lblCapacidade";
            // 
            // lblDivisaoTit
            // 
            lblDivisaoTit.BackColor = System.Drawing.Color.Transparent;
            lblDivisaoTit.Cursor = System.Windows.Forms.Cursors.Default;
            lblDivisaoTit.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblDivisaoTit, "lblDivisaoTit");
            lblDivisaoTit.Name = "lblDivisaoTit";
            // 
            // lblPonto
            // 
            resources.ApplyResources(lblPonto, "lblPonto");
            lblPonto.BackColor = System.Drawing.Color.Transparent;
            lblPonto.Cursor = System.Windows.Forms.Cursors.Default;
            lblPonto.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPonto.Name = "lblPonto";
            // 
            // lblPortaDisplay
            // 
            lblPortaDisplay.BackColor = System.Drawing.Color.Transparent;
            lblPortaDisplay.Cursor = System.Windows.Forms.Cursors.Default;
            lblPortaDisplay.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblPortaDisplay, "lblPortaDisplay");
            lblPortaDisplay.Name = "lblPortaDisplay";
            // 
            // lblFiltroDigital1
            // 
            resources.ApplyResources(lblFiltroDigital1, "lblFiltroDigital1");
            lblFiltroDigital1.BackColor = System.Drawing.Color.Transparent;
            lblFiltroDigital1.Cursor = System.Windows.Forms.Cursors.Default;
            lblFiltroDigital1.ForeColor = System.Drawing.SystemColors.ControlText;
            lblFiltroDigital1.Name = "lblFiltroDigital1";
            // 
            // lblFiltroCelula
            // 
            resources.ApplyResources(lblFiltroCelula, "lblFiltroCelula");
            lblFiltroCelula.BackColor = System.Drawing.Color.Transparent;
            lblFiltroCelula.Cursor = System.Windows.Forms.Cursors.Default;
            lblFiltroCelula.ForeColor = System.Drawing.SystemColors.ControlText;
            lblFiltroCelula.Name = "lblFiltroCelula";
            // 
            // lblAutoZeroF
            // 
            lblAutoZeroF.BackColor = System.Drawing.Color.Transparent;
            lblAutoZeroF.Cursor = System.Windows.Forms.Cursors.Default;
            lblAutoZeroF.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblAutoZeroF, "lblAutoZeroF");
            lblAutoZeroF.Name = "lblAutoZeroF";
            // 
            // lblAutoZeroT
            // 
            lblAutoZeroT.BackColor = System.Drawing.Color.Transparent;
            lblAutoZeroT.Cursor = System.Windows.Forms.Cursors.Default;
            lblAutoZeroT.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblAutoZeroT, "lblAutoZeroT");
            lblAutoZeroT.Name = "lblAutoZeroT";
            // 
            // lblAutoZeroFs
            // 
            lblAutoZeroFs.BackColor = System.Drawing.Color.Transparent;
            lblAutoZeroFs.Cursor = System.Windows.Forms.Cursors.Default;
            lblAutoZeroFs.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblAutoZeroFs, "lblAutoZeroFs");
            lblAutoZeroFs.Name = "lblAutoZeroFs";
            // 
            // lblAutoZeroTs
            // 
            lblAutoZeroTs.BackColor = System.Drawing.Color.Transparent;
            lblAutoZeroTs.Cursor = System.Windows.Forms.Cursors.Default;
            lblAutoZeroTs.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblAutoZeroTs, "lblAutoZeroTs");
            lblAutoZeroTs.Name = "lblAutoZeroTs";
            // 
            // lblEstabTs
            // 
            lblEstabTs.BackColor = System.Drawing.Color.Transparent;
            lblEstabTs.Cursor = System.Windows.Forms.Cursors.Default;
            lblEstabTs.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblEstabTs, "lblEstabTs");
            lblEstabTs.Name = "lblEstabTs";
            // 
            // lblEstabFs
            // 
            lblEstabFs.BackColor = System.Drawing.Color.Transparent;
            lblEstabFs.Cursor = System.Windows.Forms.Cursors.Default;
            lblEstabFs.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblEstabFs, "lblEstabFs");
            lblEstabFs.Name = "lblEstabFs";
            // 
            // lblEstabT
            // 
            resources.ApplyResources(lblEstabT, "lblEstabT");
            lblEstabT.BackColor = System.Drawing.Color.Transparent;
            lblEstabT.Cursor = System.Windows.Forms.Cursors.Default;
            lblEstabT.ForeColor = System.Drawing.SystemColors.ControlText;
            lblEstabT.Name = "lblEstabT";
            // 
            // lblEstabF
            // 
            resources.ApplyResources(lblEstabF, "lblEstabF");
            lblEstabF.BackColor = System.Drawing.Color.Transparent;
            lblEstabF.Cursor = System.Windows.Forms.Cursors.Default;
            lblEstabF.ForeColor = System.Drawing.SystemColors.ControlText;
            lblEstabF.Name = "lblEstabF";
            // 
            // lblZeroInicial
            // 
            lblZeroInicial.BackColor = System.Drawing.Color.Transparent;
            lblZeroInicial.Cursor = System.Windows.Forms.Cursors.Default;
            lblZeroInicial.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblZeroInicial, "lblZeroInicial");
            lblZeroInicial.Name = "lblZeroInicial";
            // 
            // lblZeroInicialCap
            // 
            lblZeroInicialCap.BackColor = System.Drawing.Color.Transparent;
            lblZeroInicialCap.Cursor = System.Windows.Forms.Cursors.Default;
            lblZeroInicialCap.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblZeroInicialCap, "lblZeroInicialCap");
            lblZeroInicialCap.Name = "lblZeroInicialCap";
            // 
            // _lblDeriv_0
            // 
            _lblDeriv_0.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_0.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_0, "_lblDeriv_0");
            _lblDeriv_0.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_0.Name = "_lblDeriv_0";
            // 
            // lblPesoSpan0
            // 
            lblPesoSpan0.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan0.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan0, "lblPesoSpan0");
            lblPesoSpan0.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan0.Name = "lblPesoSpan0";
            // 
            // lblSpanCellK0
            // 
            lblSpanCellK0.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK0.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK0, "lblSpanCellK0");
            lblSpanCellK0.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK0.Name = "lblSpanCellK0";
            // 
            // _lblDerivG_0
            // 
            _lblDerivG_0.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_0.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_0, "_lblDerivG_0");
            _lblDerivG_0.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_0.Name = "_lblDerivG_0";
            // 
            // lblPeso0
            // 
            lblPeso0.BackColor = System.Drawing.Color.Transparent;
            lblPeso0.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso0, "lblPeso0");
            lblPeso0.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso0.Name = "lblPeso0";
            // 
            // lblMax
            // 
            lblMax.BackColor = System.Drawing.Color.Transparent;
            lblMax.Cursor = System.Windows.Forms.Cursors.Default;
            lblMax.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblMax, "lblMax");
            lblMax.Name = "lblMax";
            // 
            // Label29
            // 
            Label29.BackColor = System.Drawing.Color.Transparent;
            Label29.Cursor = System.Windows.Forms.Cursors.Default;
            Label29.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(Label29, "Label29");
            Label29.Name = "Label29";
            // 
            // Label31
            // 
            Label31.BackColor = System.Drawing.Color.Transparent;
            Label31.Cursor = System.Windows.Forms.Cursors.Default;
            Label31.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(Label31, "Label31");
            Label31.Name = "Label31";
            // 
            // grpGeral
            // 
            grpGeral.BackColor = System.Drawing.Color.Transparent;
            grpGeral.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(grpGeral, "grpGeral");
            grpGeral.ForeColor = System.Drawing.Color.FromArgb(64, 0, 0);
            grpGeral.Name = "grpGeral";
            // 
            // grpCapacidade
            // 
            grpCapacidade.BackColor = System.Drawing.Color.Transparent;
            grpCapacidade.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(grpCapacidade, "grpCapacidade");
            grpCapacidade.ForeColor = System.Drawing.Color.FromArgb(64, 0, 0);
            grpCapacidade.Name = "grpCapacidade";
            // 
            // grpResultado
            // 
            grpResultado.BackColor = System.Drawing.Color.Transparent;
            grpResultado.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(grpResultado, "grpResultado");
            grpResultado.ForeColor = System.Drawing.Color.FromArgb(64, 0, 0);
            grpResultado.Name = "grpResultado";
            // 
            // grpCanto
            // 
            grpCanto.BackColor = System.Drawing.Color.Transparent;
            grpCanto.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(grpCanto, "grpCanto");
            grpCanto.ForeColor = System.Drawing.Color.FromArgb(64, 0, 0);
            grpCanto.Name = "grpCanto";
            // 
            // grpCalibracao
            // 
            grpCalibracao.BackColor = System.Drawing.Color.Transparent;
            grpCalibracao.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(grpCalibracao, "grpCalibracao");
            grpCalibracao.ForeColor = System.Drawing.Color.FromArgb(64, 0, 0);
            grpCalibracao.Name = "grpCalibracao";
            // 
            // grpDetalhe
            // 
            grpDetalhe.BackColor = System.Drawing.Color.Transparent;
            grpDetalhe.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(grpDetalhe, "grpDetalhe");
            grpDetalhe.ForeColor = System.Drawing.Color.FromArgb(64, 0, 0);
            grpDetalhe.Name = "grpDetalhe";
            // 
            // fraPeso0
            // 
            fraPeso0.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(fraPeso0, "fraPeso0");
            fraPeso0.Controls.Add(lblFalha0);
            fraPeso0.Controls.Add(btnSpamMaisCel0);
            fraPeso0.Controls.Add(lblSpanCellK0);
            fraPeso0.Controls.Add(btnSpamMenosCel0);
            fraPeso0.Controls.Add(_lblDeriv_0);
            fraPeso0.Controls.Add(_lblDerivG_0);
            fraPeso0.Controls.Add(lblPeso0);
            fraPeso0.Controls.Add(lblPesoSpan0);
            fraPeso0.ForeColor = System.Drawing.Color.Maroon;
            fraPeso0.Name = "fraPeso0";
            fraPeso0.TabStop = false;
            // 
            // lblFalha0
            // 
            resources.ApplyResources(lblFalha0, "lblFalha0");
            lblFalha0.ForeColor = System.Drawing.Color.Red;
            lblFalha0.Name = "lblFalha0";
            // 
            // btnSpamMaisCel0
            // 
            btnSpamMaisCel0.FlatAppearance.BorderSize = 0;
            btnSpamMaisCel0.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel0, "btnSpamMaisCel0");
            btnSpamMaisCel0.Name = "btnSpamMaisCel0";
            btnSpamMaisCel0.UseVisualStyleBackColor = true;
            // 
            // btnSpamMenosCel0
            // 
            btnSpamMenosCel0.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel0, "btnSpamMenosCel0");
            btnSpamMenosCel0.Name = "btnSpamMenosCel0";
            btnSpamMenosCel0.UseVisualStyleBackColor = true;
            // 
            // fraPeso2
            // 
            fraPeso2.Controls.Add(lblFalha2);
            fraPeso2.Controls.Add(btnSpamMaisCel2);
            fraPeso2.Controls.Add(btnSpamMenosCel2);
            fraPeso2.Controls.Add(lblSpanCellK2);
            fraPeso2.Controls.Add(_lblDeriv_2);
            fraPeso2.Controls.Add(lblPesoSpan2);
            fraPeso2.Controls.Add(lblPeso2);
            fraPeso2.Controls.Add(_lblDerivG_2);
            resources.ApplyResources(fraPeso2, "fraPeso2");
            fraPeso2.ForeColor = System.Drawing.Color.Gray;
            fraPeso2.Name = "fraPeso2";
            fraPeso2.TabStop = false;
            // 
            // lblFalha2
            // 
            resources.ApplyResources(lblFalha2, "lblFalha2");
            lblFalha2.ForeColor = System.Drawing.Color.Red;
            lblFalha2.Name = "lblFalha2";
            // 
            // btnSpamMaisCel2
            // 
            btnSpamMaisCel2.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel2, "btnSpamMaisCel2");
            btnSpamMaisCel2.Name = "btnSpamMaisCel2";
            btnSpamMaisCel2.UseVisualStyleBackColor = true;
            // 
            // btnSpamMenosCel2
            // 
            btnSpamMenosCel2.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel2, "btnSpamMenosCel2");
            btnSpamMenosCel2.Name = "btnSpamMenosCel2";
            btnSpamMenosCel2.UseVisualStyleBackColor = true;
            btnSpamMenosCel2.Click += new System.EventHandler(BtnSpamMenosCel_Click);
            // 
            // fraPeso4
            // 
            fraPeso4.BackColor = System.Drawing.Color.Transparent;
            fraPeso4.Controls.Add(lblFalha4);
            fraPeso4.Controls.Add(btnSpamMenosCel4);
            fraPeso4.Controls.Add(btnSpamMaisCel4);
            fraPeso4.Controls.Add(lblSpanCellK4);
            fraPeso4.Controls.Add(lblPesoSpan4);
            fraPeso4.Controls.Add(lblPeso4);
            fraPeso4.Controls.Add(_lblDerivG_4);
            fraPeso4.Controls.Add(_lblDeriv_4);
            resources.ApplyResources(fraPeso4, "fraPeso4");
            fraPeso4.ForeColor = System.Drawing.Color.Black;
            fraPeso4.Name = "fraPeso4";
            fraPeso4.TabStop = false;
            // 
            // lblFalha4
            // 
            resources.ApplyResources(lblFalha4, "lblFalha4");
            lblFalha4.ForeColor = System.Drawing.Color.Red;
            lblFalha4.Name = "lblFalha4";
            // 
            // btnSpamMenosCel4
            // 
            btnSpamMenosCel4.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel4, "btnSpamMenosCel4");
            btnSpamMenosCel4.Name = "btnSpamMenosCel4";
            btnSpamMenosCel4.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisCel4
            // 
            btnSpamMaisCel4.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel4, "btnSpamMaisCel4");
            btnSpamMaisCel4.Name = "btnSpamMaisCel4";
            btnSpamMaisCel4.UseVisualStyleBackColor = true;
            // 
            // fraPeso10
            // 
            fraPeso10.Controls.Add(lblFalha10);
            fraPeso10.Controls.Add(btnSpamMenosCel10);
            fraPeso10.Controls.Add(btnSpamMaisCel10);
            fraPeso10.Controls.Add(lblSpanCellK10);
            fraPeso10.Controls.Add(lblPesoSpan10);
            fraPeso10.Controls.Add(lblPeso10);
            fraPeso10.Controls.Add(_lblDerivG_10);
            fraPeso10.Controls.Add(_lblDeriv_10);
            resources.ApplyResources(fraPeso10, "fraPeso10");
            fraPeso10.ForeColor = System.Drawing.Color.Black;
            fraPeso10.Name = "fraPeso10";
            fraPeso10.TabStop = false;
            // 
            // lblFalha10
            // 
            resources.ApplyResources(lblFalha10, "lblFalha10");
            lblFalha10.ForeColor = System.Drawing.Color.Red;
            lblFalha10.Name = "lblFalha10";
            // 
            // btnSpamMenosCel10
            // 
            btnSpamMenosCel10.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel10, "btnSpamMenosCel10");
            btnSpamMenosCel10.Name = "btnSpamMenosCel10";
            btnSpamMenosCel10.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisCel10
            // 
            btnSpamMaisCel10.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel10, "btnSpamMaisCel10");
            btnSpamMaisCel10.Name = "btnSpamMaisCel10";
            btnSpamMaisCel10.UseVisualStyleBackColor = true;
            // 
            // fraPeso8
            // 
            fraPeso8.BackColor = System.Drawing.Color.Transparent;
            fraPeso8.Controls.Add(lblFalha8);
            fraPeso8.Controls.Add(btnSpamMenosCel8);
            fraPeso8.Controls.Add(btnSpamMaisCel8);
            fraPeso8.Controls.Add(lblSpanCellK8);
            fraPeso8.Controls.Add(lblPesoSpan8);
            fraPeso8.Controls.Add(lblPeso8);
            fraPeso8.Controls.Add(_lblDerivG_8);
            fraPeso8.Controls.Add(_lblDeriv_8);
            resources.ApplyResources(fraPeso8, "fraPeso8");
            fraPeso8.ForeColor = System.Drawing.Color.Black;
            fraPeso8.Name = "fraPeso8";
            fraPeso8.TabStop = false;
            // 
            // lblFalha8
            // 
            resources.ApplyResources(lblFalha8, "lblFalha8");
            lblFalha8.ForeColor = System.Drawing.Color.Red;
            lblFalha8.Name = "lblFalha8";
            // 
            // btnSpamMenosCel8
            // 
            btnSpamMenosCel8.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel8, "btnSpamMenosCel8");
            btnSpamMenosCel8.Name = "btnSpamMenosCel8";
            btnSpamMenosCel8.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisCel8
            // 
            btnSpamMaisCel8.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel8, "btnSpamMaisCel8");
            btnSpamMaisCel8.Name = "btnSpamMaisCel8";
            btnSpamMaisCel8.UseVisualStyleBackColor = true;
            // 
            // fraPeso6
            // 
            fraPeso6.Controls.Add(lblFalha6);
            fraPeso6.Controls.Add(btnSpamMenosCel6);
            fraPeso6.Controls.Add(lblSpanCellK6);
            fraPeso6.Controls.Add(btnSpamMaisCel6);
            fraPeso6.Controls.Add(lblPesoSpan6);
            fraPeso6.Controls.Add(lblPeso6);
            fraPeso6.Controls.Add(_lblDerivG_6);
            fraPeso6.Controls.Add(_lblDeriv_6);
            resources.ApplyResources(fraPeso6, "fraPeso6");
            fraPeso6.ForeColor = System.Drawing.Color.Black;
            fraPeso6.Name = "fraPeso6";
            fraPeso6.TabStop = false;
            // 
            // lblFalha6
            // 
            resources.ApplyResources(lblFalha6, "lblFalha6");
            lblFalha6.ForeColor = System.Drawing.Color.Red;
            lblFalha6.Name = "lblFalha6";
            // 
            // btnSpamMenosCel6
            // 
            btnSpamMenosCel6.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel6, "btnSpamMenosCel6");
            btnSpamMenosCel6.Name = "btnSpamMenosCel6";
            btnSpamMenosCel6.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisCel6
            // 
            btnSpamMaisCel6.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel6, "btnSpamMaisCel6");
            btnSpamMaisCel6.Name = "btnSpamMaisCel6";
            btnSpamMaisCel6.UseVisualStyleBackColor = true;
            // 
            // fraPeso12
            // 
            fraPeso12.Controls.Add(lblFalha12);
            fraPeso12.Controls.Add(btnSpamMenosCel12);
            fraPeso12.Controls.Add(btnSpamMaisCel12);
            fraPeso12.Controls.Add(lblSpanCellK12);
            fraPeso12.Controls.Add(lblPesoSpan12);
            fraPeso12.Controls.Add(lblPeso12);
            fraPeso12.Controls.Add(_lblDerivG_12);
            fraPeso12.Controls.Add(_lblDeriv_12);
            resources.ApplyResources(fraPeso12, "fraPeso12");
            fraPeso12.ForeColor = System.Drawing.Color.Black;
            fraPeso12.Name = "fraPeso12";
            fraPeso12.TabStop = false;
            // 
            // lblFalha12
            // 
            resources.ApplyResources(lblFalha12, "lblFalha12");
            lblFalha12.ForeColor = System.Drawing.Color.Red;
            lblFalha12.Name = "lblFalha12";
            // 
            // btnSpamMenosCel12
            // 
            btnSpamMenosCel12.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel12, "btnSpamMenosCel12");
            btnSpamMenosCel12.Name = "btnSpamMenosCel12";
            btnSpamMenosCel12.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisCel12
            // 
            btnSpamMaisCel12.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel12, "btnSpamMaisCel12");
            btnSpamMaisCel12.Name = "btnSpamMaisCel12";
            btnSpamMaisCel12.UseVisualStyleBackColor = true;
            // 
            // lblSpanCellK12
            // 
            lblSpanCellK12.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK12.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK12, "lblSpanCellK12");
            lblSpanCellK12.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK12.Name = "lblSpanCellK12";
            // 
            // lblPesoSpan12
            // 
            lblPesoSpan12.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan12.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan12, "lblPesoSpan12");
            lblPesoSpan12.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan12.Name = "lblPesoSpan12";
            // 
            // lblPeso12
            // 
            lblPeso12.BackColor = System.Drawing.Color.Transparent;
            lblPeso12.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso12, "lblPeso12");
            lblPeso12.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso12.Name = "lblPeso12";
            // 
            // _lblDerivG_12
            // 
            _lblDerivG_12.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_12.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_12, "_lblDerivG_12");
            _lblDerivG_12.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_12.Name = "_lblDerivG_12";
            // 
            // _lblDeriv_12
            // 
            _lblDeriv_12.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_12.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_12, "_lblDeriv_12");
            _lblDeriv_12.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_12.Name = "_lblDeriv_12";
            // 
            // fraPeso14
            // 
            fraPeso14.Controls.Add(lblFalha14);
            fraPeso14.Controls.Add(btnSpamMenosCel14);
            fraPeso14.Controls.Add(btnSpamMaisCel14);
            fraPeso14.Controls.Add(lblSpanCellK14);
            fraPeso14.Controls.Add(lblPesoSpan14);
            fraPeso14.Controls.Add(lblPeso14);
            fraPeso14.Controls.Add(_lblDerivG_14);
            fraPeso14.Controls.Add(_lblDeriv_14);
            resources.ApplyResources(fraPeso14, "fraPeso14");
            fraPeso14.ForeColor = System.Drawing.Color.Black;
            fraPeso14.Name = "fraPeso14";
            fraPeso14.TabStop = false;
            // 
            // lblFalha14
            // 
            resources.ApplyResources(lblFalha14, "lblFalha14");
            lblFalha14.ForeColor = System.Drawing.Color.Red;
            lblFalha14.Name = "lblFalha14";
            // 
            // btnSpamMenosCel14
            // 
            btnSpamMenosCel14.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel14, "btnSpamMenosCel14");
            btnSpamMenosCel14.Name = "btnSpamMenosCel14";
            btnSpamMenosCel14.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisCel14
            // 
            btnSpamMaisCel14.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel14, "btnSpamMaisCel14");
            btnSpamMaisCel14.Name = "btnSpamMaisCel14";
            btnSpamMaisCel14.UseVisualStyleBackColor = true;
            // 
            // lblSpanCellK14
            // 
            lblSpanCellK14.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK14.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK14, "lblSpanCellK14");
            lblSpanCellK14.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK14.Name = "lblSpanCellK14";
            // 
            // lblPesoSpan14
            // 
            lblPesoSpan14.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan14.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan14, "lblPesoSpan14");
            lblPesoSpan14.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan14.Name = "lblPesoSpan14";
            // 
            // lblPeso14
            // 
            lblPeso14.BackColor = System.Drawing.Color.Transparent;
            lblPeso14.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso14, "lblPeso14");
            lblPeso14.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso14.Name = "lblPeso14";
            // 
            // _lblDerivG_14
            // 
            _lblDerivG_14.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_14.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_14, "_lblDerivG_14");
            _lblDerivG_14.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_14.Name = "_lblDerivG_14";
            // 
            // _lblDeriv_14
            // 
            _lblDeriv_14.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_14.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_14, "_lblDeriv_14");
            _lblDeriv_14.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_14.Name = "_lblDeriv_14";
            // 
            // fraPeso15
            // 
            fraPeso15.Controls.Add(lblFalha15);
            fraPeso15.Controls.Add(btnSpamMenosCel15);
            fraPeso15.Controls.Add(btnSpamMaisCel15);
            fraPeso15.Controls.Add(lblSpanCellK15);
            fraPeso15.Controls.Add(lblPesoSpan15);
            fraPeso15.Controls.Add(lblPeso15);
            fraPeso15.Controls.Add(_lblDerivG_15);
            fraPeso15.Controls.Add(_lblDeriv_15);
            resources.ApplyResources(fraPeso15, "fraPeso15");
            fraPeso15.ForeColor = System.Drawing.Color.Black;
            fraPeso15.Name = "fraPeso15";
            fraPeso15.TabStop = false;
            // 
            // lblFalha15
            // 
            resources.ApplyResources(lblFalha15, "lblFalha15");
            lblFalha15.ForeColor = System.Drawing.Color.Red;
            lblFalha15.Name = "lblFalha15";
            // 
            // btnSpamMenosCel15
            // 
            btnSpamMenosCel15.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel15, "btnSpamMenosCel15");
            btnSpamMenosCel15.Name = "btnSpamMenosCel15";
            btnSpamMenosCel15.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisCel15
            // 
            btnSpamMaisCel15.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel15, "btnSpamMaisCel15");
            btnSpamMaisCel15.Name = "btnSpamMaisCel15";
            btnSpamMaisCel15.UseVisualStyleBackColor = true;
            // 
            // lblSpanCellK15
            // 
            lblSpanCellK15.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK15.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK15, "lblSpanCellK15");
            lblSpanCellK15.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK15.Name = "lblSpanCellK15";
            // 
            // lblPesoSpan15
            // 
            lblPesoSpan15.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan15.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan15, "lblPesoSpan15");
            lblPesoSpan15.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan15.Name = "lblPesoSpan15";
            // 
            // lblPeso15
            // 
            lblPeso15.BackColor = System.Drawing.Color.Transparent;
            lblPeso15.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso15, "lblPeso15");
            lblPeso15.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso15.Name = "lblPeso15";
            // 
            // _lblDerivG_15
            // 
            _lblDerivG_15.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_15.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_15, "_lblDerivG_15");
            _lblDerivG_15.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_15.Name = "_lblDerivG_15";
            // 
            // _lblDeriv_15
            // 
            _lblDeriv_15.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_15.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_15, "_lblDeriv_15");
            _lblDeriv_15.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_15.Name = "_lblDeriv_15";
            // 
            // fraPeso13
            // 
            fraPeso13.Controls.Add(lblFalha13);
            fraPeso13.Controls.Add(btnSpamMenosCel13);
            fraPeso13.Controls.Add(btnSpamMaisCel13);
            fraPeso13.Controls.Add(lblSpanCellK13);
            fraPeso13.Controls.Add(lblPesoSpan13);
            fraPeso13.Controls.Add(lblPeso13);
            fraPeso13.Controls.Add(_lblDerivG_13);
            fraPeso13.Controls.Add(_lblDeriv_13);
            resources.ApplyResources(fraPeso13, "fraPeso13");
            fraPeso13.ForeColor = System.Drawing.Color.Black;
            fraPeso13.Name = "fraPeso13";
            fraPeso13.TabStop = false;
            // 
            // lblFalha13
            // 
            resources.ApplyResources(lblFalha13, "lblFalha13");
            lblFalha13.ForeColor = System.Drawing.Color.Red;
            lblFalha13.Name = "lblFalha13";
            // 
            // btnSpamMenosCel13
            // 
            btnSpamMenosCel13.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel13, "btnSpamMenosCel13");
            btnSpamMenosCel13.Name = "btnSpamMenosCel13";
            btnSpamMenosCel13.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisCel13
            // 
            btnSpamMaisCel13.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel13, "btnSpamMaisCel13");
            btnSpamMaisCel13.Name = "btnSpamMaisCel13";
            btnSpamMaisCel13.UseVisualStyleBackColor = true;
            // 
            // lblSpanCellK13
            // 
            lblSpanCellK13.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK13.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK13, "lblSpanCellK13");
            lblSpanCellK13.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK13.Name = "lblSpanCellK13";
            // 
            // lblPesoSpan13
            // 
            lblPesoSpan13.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan13.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan13, "lblPesoSpan13");
            lblPesoSpan13.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan13.Name = "lblPesoSpan13";
            // 
            // lblPeso13
            // 
            lblPeso13.BackColor = System.Drawing.Color.Transparent;
            lblPeso13.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso13, "lblPeso13");
            lblPeso13.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso13.Name = "lblPeso13";
            // 
            // _lblDerivG_13
            // 
            _lblDerivG_13.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_13.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_13, "_lblDerivG_13");
            _lblDerivG_13.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_13.Name = "_lblDerivG_13";
            // 
            // _lblDeriv_13
            // 
            _lblDeriv_13.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_13.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_13, "_lblDeriv_13");
            _lblDeriv_13.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_13.Name = "_lblDeriv_13";
            // 
            // fraPeso11
            // 
            fraPeso11.Controls.Add(lblFalha11);
            fraPeso11.Controls.Add(btnSpamMenosCel11);
            fraPeso11.Controls.Add(btnSpamMaisCel11);
            fraPeso11.Controls.Add(lblSpanCellK11);
            fraPeso11.Controls.Add(lblPesoSpan11);
            fraPeso11.Controls.Add(lblPeso11);
            fraPeso11.Controls.Add(_lblDerivG_11);
            fraPeso11.Controls.Add(_lblDeriv_11);
            resources.ApplyResources(fraPeso11, "fraPeso11");
            fraPeso11.ForeColor = System.Drawing.Color.Black;
            fraPeso11.Name = "fraPeso11";
            fraPeso11.TabStop = false;
            // 
            // lblFalha11
            // 
            resources.ApplyResources(lblFalha11, "lblFalha11");
            lblFalha11.ForeColor = System.Drawing.Color.Red;
            lblFalha11.Name = "lblFalha11";
            // 
            // btnSpamMenosCel11
            // 
            btnSpamMenosCel11.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel11, "btnSpamMenosCel11");
            btnSpamMenosCel11.Name = "btnSpamMenosCel11";
            btnSpamMenosCel11.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisCel11
            // 
            btnSpamMaisCel11.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel11, "btnSpamMaisCel11");
            btnSpamMaisCel11.Name = "btnSpamMaisCel11";
            btnSpamMaisCel11.UseVisualStyleBackColor = true;
            // 
            // lblSpanCellK11
            // 
            lblSpanCellK11.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK11.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK11, "lblSpanCellK11");
            lblSpanCellK11.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK11.Name = "lblSpanCellK11";
            // 
            // lblPesoSpan11
            // 
            lblPesoSpan11.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan11.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan11, "lblPesoSpan11");
            lblPesoSpan11.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan11.Name = "lblPesoSpan11";
            // 
            // lblPeso11
            // 
            lblPeso11.BackColor = System.Drawing.Color.Transparent;
            lblPeso11.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso11, "lblPeso11");
            lblPeso11.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso11.Name = "lblPeso11";
            // 
            // _lblDerivG_11
            // 
            _lblDerivG_11.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_11.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_11, "_lblDerivG_11");
            _lblDerivG_11.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_11.Name = "_lblDerivG_11";
            // 
            // _lblDeriv_11
            // 
            _lblDeriv_11.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_11.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_11, "_lblDeriv_11");
            _lblDeriv_11.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_11.Name = "_lblDeriv_11";
            // 
            // fraPeso9
            // 
            fraPeso9.Controls.Add(lblFalha9);
            fraPeso9.Controls.Add(btnSpamMenosCel9);
            fraPeso9.Controls.Add(btnSpamMaisCel9);
            fraPeso9.Controls.Add(lblSpanCellK9);
            fraPeso9.Controls.Add(lblPesoSpan9);
            fraPeso9.Controls.Add(lblPeso9);
            fraPeso9.Controls.Add(_lblDerivG_9);
            fraPeso9.Controls.Add(_lblDeriv_9);
            resources.ApplyResources(fraPeso9, "fraPeso9");
            fraPeso9.ForeColor = System.Drawing.Color.Black;
            fraPeso9.Name = "fraPeso9";
            fraPeso9.TabStop = false;
            // 
            // lblFalha9
            // 
            resources.ApplyResources(lblFalha9, "lblFalha9");
            lblFalha9.ForeColor = System.Drawing.Color.Red;
            lblFalha9.Name = "lblFalha9";
            // 
            // btnSpamMenosCel9
            // 
            btnSpamMenosCel9.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel9, "btnSpamMenosCel9");
            btnSpamMenosCel9.Name = "btnSpamMenosCel9";
            btnSpamMenosCel9.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisCel9
            // 
            btnSpamMaisCel9.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel9, "btnSpamMaisCel9");
            btnSpamMaisCel9.Name = "btnSpamMaisCel9";
            btnSpamMaisCel9.UseVisualStyleBackColor = true;
            // 
            // lblSpanCellK9
            // 
            lblSpanCellK9.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK9.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK9, "lblSpanCellK9");
            lblSpanCellK9.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK9.Name = "lblSpanCellK9";
            // 
            // lblPesoSpan9
            // 
            lblPesoSpan9.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan9.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan9, "lblPesoSpan9");
            lblPesoSpan9.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan9.Name = "lblPesoSpan9";
            // 
            // lblPeso9
            // 
            lblPeso9.BackColor = System.Drawing.Color.Transparent;
            lblPeso9.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso9, "lblPeso9");
            lblPeso9.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso9.Name = "lblPeso9";
            // 
            // _lblDerivG_9
            // 
            _lblDerivG_9.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_9.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_9, "_lblDerivG_9");
            _lblDerivG_9.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_9.Name = "_lblDerivG_9";
            // 
            // _lblDeriv_9
            // 
            _lblDeriv_9.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_9.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_9, "_lblDeriv_9");
            _lblDeriv_9.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_9.Name = "_lblDeriv_9";
            // 
            // fraPeso7
            // 
            fraPeso7.Controls.Add(lblFalha7);
            fraPeso7.Controls.Add(btnSpamMenosCel7);
            fraPeso7.Controls.Add(btnSpamMaisCel7);
            fraPeso7.Controls.Add(lblSpanCellK7);
            fraPeso7.Controls.Add(lblPesoSpan7);
            fraPeso7.Controls.Add(lblPeso7);
            fraPeso7.Controls.Add(_lblDerivG_7);
            fraPeso7.Controls.Add(_lblDeriv_7);
            resources.ApplyResources(fraPeso7, "fraPeso7");
            fraPeso7.ForeColor = System.Drawing.Color.Black;
            fraPeso7.Name = "fraPeso7";
            fraPeso7.TabStop = false;
            // 
            // lblFalha7
            // 
            resources.ApplyResources(lblFalha7, "lblFalha7");
            lblFalha7.ForeColor = System.Drawing.Color.Red;
            lblFalha7.Name = "lblFalha7";
            // 
            // btnSpamMenosCel7
            // 
            btnSpamMenosCel7.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel7, "btnSpamMenosCel7");
            btnSpamMenosCel7.Name = "btnSpamMenosCel7";
            btnSpamMenosCel7.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisCel7
            // 
            btnSpamMaisCel7.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel7, "btnSpamMaisCel7");
            btnSpamMaisCel7.Name = "btnSpamMaisCel7";
            btnSpamMaisCel7.UseVisualStyleBackColor = true;
            // 
            // lblSpanCellK7
            // 
            lblSpanCellK7.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK7.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK7, "lblSpanCellK7");
            lblSpanCellK7.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK7.Name = "lblSpanCellK7";
            // 
            // lblPesoSpan7
            // 
            lblPesoSpan7.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan7.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan7, "lblPesoSpan7");
            lblPesoSpan7.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan7.Name = "lblPesoSpan7";
            // 
            // lblPeso7
            // 
            lblPeso7.BackColor = System.Drawing.Color.Transparent;
            lblPeso7.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso7, "lblPeso7");
            lblPeso7.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso7.Name = "lblPeso7";
            // 
            // _lblDerivG_7
            // 
            _lblDerivG_7.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_7.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_7, "_lblDerivG_7");
            _lblDerivG_7.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_7.Name = "_lblDerivG_7";
            // 
            // _lblDeriv_7
            // 
            _lblDeriv_7.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_7.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_7, "_lblDeriv_7");
            _lblDeriv_7.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_7.Name = "_lblDeriv_7";
            // 
            // fraPeso5
            // 
            fraPeso5.Controls.Add(lblFalha5);
            fraPeso5.Controls.Add(btnSpamMenosCel5);
            fraPeso5.Controls.Add(btnSpamMaisCel5);
            fraPeso5.Controls.Add(lblSpanCellK5);
            fraPeso5.Controls.Add(lblPesoSpan5);
            fraPeso5.Controls.Add(lblPeso5);
            fraPeso5.Controls.Add(_lblDerivG_5);
            fraPeso5.Controls.Add(_lblDeriv_5);
            resources.ApplyResources(fraPeso5, "fraPeso5");
            fraPeso5.ForeColor = System.Drawing.Color.Black;
            fraPeso5.Name = "fraPeso5";
            fraPeso5.TabStop = false;
            // 
            // lblFalha5
            // 
            resources.ApplyResources(lblFalha5, "lblFalha5");
            lblFalha5.ForeColor = System.Drawing.Color.Red;
            lblFalha5.Name = "lblFalha5";
            // 
            // btnSpamMenosCel5
            // 
            btnSpamMenosCel5.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel5, "btnSpamMenosCel5");
            btnSpamMenosCel5.Name = "btnSpamMenosCel5";
            btnSpamMenosCel5.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisCel5
            // 
            btnSpamMaisCel5.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel5, "btnSpamMaisCel5");
            btnSpamMaisCel5.Name = "btnSpamMaisCel5";
            btnSpamMaisCel5.UseVisualStyleBackColor = true;
            // 
            // lblSpanCellK5
            // 
            lblSpanCellK5.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK5.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK5, "lblSpanCellK5");
            lblSpanCellK5.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK5.Name = "lblSpanCellK5";
            // 
            // lblPesoSpan5
            // 
            lblPesoSpan5.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan5.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan5, "lblPesoSpan5");
            lblPesoSpan5.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan5.Name = "lblPesoSpan5";
            // 
            // lblPeso5
            // 
            lblPeso5.BackColor = System.Drawing.Color.Transparent;
            lblPeso5.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso5, "lblPeso5");
            lblPeso5.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso5.Name = "lblPeso5";
            // 
            // _lblDerivG_5
            // 
            _lblDerivG_5.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_5.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_5, "_lblDerivG_5");
            _lblDerivG_5.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_5.Name = "_lblDerivG_5";
            // 
            // _lblDeriv_5
            // 
            _lblDeriv_5.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_5.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_5, "_lblDeriv_5");
            _lblDeriv_5.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_5.Name = "_lblDeriv_5";
            // 
            // fraPeso3
            // 
            fraPeso3.Controls.Add(lblFalha3);
            fraPeso3.Controls.Add(btnSpamMenosCel3);
            fraPeso3.Controls.Add(btnSpamMaisCel3);
            fraPeso3.Controls.Add(lblSpanCellK3);
            fraPeso3.Controls.Add(_lblDeriv_3);
            fraPeso3.Controls.Add(lblPesoSpan3);
            fraPeso3.Controls.Add(lblPeso3);
            fraPeso3.Controls.Add(_lblDerivG_3);
            resources.ApplyResources(fraPeso3, "fraPeso3");
            fraPeso3.ForeColor = System.Drawing.Color.Silver;
            fraPeso3.Name = "fraPeso3";
            fraPeso3.TabStop = false;
            // 
            // lblFalha3
            // 
            resources.ApplyResources(lblFalha3, "lblFalha3");
            lblFalha3.ForeColor = System.Drawing.Color.Red;
            lblFalha3.Name = "lblFalha3";
            // 
            // btnSpamMenosCel3
            // 
            btnSpamMenosCel3.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel3, "btnSpamMenosCel3");
            btnSpamMenosCel3.Name = "btnSpamMenosCel3";
            btnSpamMenosCel3.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisCel3
            // 
            btnSpamMaisCel3.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel3, "btnSpamMaisCel3");
            btnSpamMaisCel3.Name = "btnSpamMaisCel3";
            btnSpamMaisCel3.UseVisualStyleBackColor = true;
            // 
            // lblSpanCellK3
            // 
            lblSpanCellK3.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK3.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK3, "lblSpanCellK3");
            lblSpanCellK3.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK3.Name = "lblSpanCellK3";
            // 
            // _lblDeriv_3
            // 
            _lblDeriv_3.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_3.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_3, "_lblDeriv_3");
            _lblDeriv_3.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_3.Name = "_lblDeriv_3";
            // 
            // lblPesoSpan3
            // 
            lblPesoSpan3.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan3.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan3, "lblPesoSpan3");
            lblPesoSpan3.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan3.Name = "lblPesoSpan3";
            // 
            // lblPeso3
            // 
            lblPeso3.BackColor = System.Drawing.Color.Transparent;
            lblPeso3.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso3, "lblPeso3");
            lblPeso3.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso3.Name = "lblPeso3";
            // 
            // _lblDerivG_3
            // 
            _lblDerivG_3.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_3.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_3, "_lblDerivG_3");
            _lblDerivG_3.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_3.Name = "_lblDerivG_3";
            // 
            // fraPeso1
            // 
            fraPeso1.BackColor = System.Drawing.Color.Transparent;
            fraPeso1.Controls.Add(lblFalha1);
            fraPeso1.Controls.Add(btnSpamMenosCel1);
            fraPeso1.Controls.Add(btnSpamMaisCel1);
            fraPeso1.Controls.Add(lblSpanCellK1);
            fraPeso1.Controls.Add(_lblDeriv_1);
            fraPeso1.Controls.Add(_lblDerivG_1);
            fraPeso1.Controls.Add(lblPeso1);
            fraPeso1.Controls.Add(lblPesoSpan1);
            resources.ApplyResources(fraPeso1, "fraPeso1");
            fraPeso1.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            fraPeso1.Name = "fraPeso1";
            fraPeso1.TabStop = false;
            // 
            // lblFalha1
            // 
            resources.ApplyResources(lblFalha1, "lblFalha1");
            lblFalha1.ForeColor = System.Drawing.Color.Red;
            lblFalha1.Name = "lblFalha1";
            // 
            // btnSpamMenosCel1
            // 
            btnSpamMenosCel1.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosCel1, "btnSpamMenosCel1");
            btnSpamMenosCel1.Name = "btnSpamMenosCel1";
            btnSpamMenosCel1.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisCel1
            // 
            btnSpamMaisCel1.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisCel1, "btnSpamMaisCel1");
            btnSpamMaisCel1.Name = "btnSpamMaisCel1";
            btnSpamMaisCel1.UseVisualStyleBackColor = true;
            // 
            // lblSpanCellK1
            // 
            lblSpanCellK1.BackColor = System.Drawing.Color.Transparent;
            lblSpanCellK1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSpanCellK1, "lblSpanCellK1");
            lblSpanCellK1.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSpanCellK1.Name = "lblSpanCellK1";
            // 
            // _lblDeriv_1
            // 
            _lblDeriv_1.BackColor = System.Drawing.Color.Transparent;
            _lblDeriv_1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDeriv_1, "_lblDeriv_1");
            _lblDeriv_1.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDeriv_1.Name = "_lblDeriv_1";
            // 
            // _lblDerivG_1
            // 
            _lblDerivG_1.BackColor = System.Drawing.Color.Transparent;
            _lblDerivG_1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_lblDerivG_1, "_lblDerivG_1");
            _lblDerivG_1.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            _lblDerivG_1.Name = "_lblDerivG_1";
            // 
            // lblPeso1
            // 
            lblPeso1.BackColor = System.Drawing.Color.Transparent;
            lblPeso1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPeso1, "lblPeso1");
            lblPeso1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            lblPeso1.Name = "lblPeso1";
            // 
            // lblPesoSpan1
            // 
            lblPesoSpan1.BackColor = System.Drawing.Color.Transparent;
            lblPesoSpan1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblPesoSpan1, "lblPesoSpan1");
            lblPesoSpan1.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPesoSpan1.Name = "lblPesoSpan1";
            // 
            // GroupBox17
            // 
            GroupBox17.Controls.Add(lblMax);
            GroupBox17.Controls.Add(Label29);
            GroupBox17.Controls.Add(lblMin);
            GroupBox17.Controls.Add(Label31);
            resources.ApplyResources(GroupBox17, "GroupBox17");
            GroupBox17.Name = "GroupBox17";
            GroupBox17.TabStop = false;
            // 
            // lblMin
            // 
            lblMin.BackColor = System.Drawing.Color.Transparent;
            lblMin.Cursor = System.Windows.Forms.Cursors.Default;
            lblMin.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblMin, "lblMin");
            lblMin.Name = "lblMin";
            // 
            // grpCelulas
            // 
            resources.ApplyResources(grpCelulas, "grpCelulas");
            grpCelulas.BackColor = System.Drawing.Color.Transparent;
            grpCelulas.ContextMenuStrip = ContextMenuCelulas;
            grpCelulas.Controls.Add(lblCiclos);
            grpCelulas.Controls.Add(lblFalhaGeral);
            grpCelulas.Controls.Add(lblAmostraPorsegundo);
            grpCelulas.Controls.Add(btnMonitoramento);
            grpCelulas.Controls.Add(btnSpamMaisSecao0);
            grpCelulas.Controls.Add(optCelulaManual);
            grpCelulas.Controls.Add(optSecaoManual);
            grpCelulas.Controls.Add(chkAjusteDeCantoManual);
            grpCelulas.Controls.Add(btnSpamMenosSecao3);
            grpCelulas.Controls.Add(btnSpamMaisSecao3);
            grpCelulas.Controls.Add(btnSpamMenosSecao7);
            grpCelulas.Controls.Add(btnSpamMaisSecao7);
            grpCelulas.Controls.Add(btnSpamMenosSecao6);
            grpCelulas.Controls.Add(btnSpamMaisSecao6);
            grpCelulas.Controls.Add(btnSpamMenosSecao5);
            grpCelulas.Controls.Add(btnSpamMaisSecao5);
            grpCelulas.Controls.Add(btnSpamMenosSecao4);
            grpCelulas.Controls.Add(btnSpamMaisSecao4);
            grpCelulas.Controls.Add(btnSpamMenosSecao2);
            grpCelulas.Controls.Add(btnSpamMaisSecao2);
            grpCelulas.Controls.Add(btnSpamMenosSecao1);
            grpCelulas.Controls.Add(btnSpamMaisSecao1);
            grpCelulas.Controls.Add(btnSpamMenosSecao0);
            grpCelulas.Controls.Add(lblSecaoK6);
            grpCelulas.Controls.Add(lblSecaoK7);
            grpCelulas.Controls.Add(lblSecaoK1);
            grpCelulas.Controls.Add(lblSecaoK2);
            grpCelulas.Controls.Add(lblSecaoK3);
            grpCelulas.Controls.Add(lblSecaoK5);
            grpCelulas.Controls.Add(lblSecaoK4);
            grpCelulas.Controls.Add(lblSecaoK0);
            grpCelulas.Controls.Add(chkReterPico);
            grpCelulas.Controls.Add(btnNumeroDeSerie);
            grpCelulas.Controls.Add(btnZerarCelulas);
            grpCelulas.Controls.Add(fraPeso15);
            grpCelulas.Controls.Add(GroupBox17);
            grpCelulas.Controls.Add(fraPeso14);
            grpCelulas.Controls.Add(fraPeso13);
            grpCelulas.Controls.Add(fraPeso12);
            grpCelulas.Controls.Add(fraPeso11);
            grpCelulas.Controls.Add(fraPeso10);
            grpCelulas.Controls.Add(fraPeso9);
            grpCelulas.Controls.Add(fraPeso8);
            grpCelulas.Controls.Add(fraPeso7);
            grpCelulas.Controls.Add(fraPeso6);
            grpCelulas.Controls.Add(fraPeso5);
            grpCelulas.Controls.Add(fraPeso4);
            grpCelulas.Controls.Add(fraPeso3);
            grpCelulas.Controls.Add(fraPeso2);
            grpCelulas.Controls.Add(fraPeso1);
            grpCelulas.Controls.Add(fraPeso0);
            grpCelulas.Controls.Add(btnDefault);
            grpCelulas.Controls.Add(btnAddress);
            grpCelulas.ForeColor = System.Drawing.Color.Blue;
            grpCelulas.Name = "grpCelulas";
            grpCelulas.TabStop = false;
            // 
            // ContextMenuCelulas
            // 
            ContextMenuCelulas.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { LimparContagemDeFalhasToolStripMenuItem });
            ContextMenuCelulas.Name = "ContextMenuStrip1";
            resources.ApplyResources(ContextMenuCelulas, "ContextMenuCelulas");
            // 
            // LimparContagemDeFalhasToolStripMenuItem
            // 
            LimparContagemDeFalhasToolStripMenuItem.Name = "LimparContagemDeFalhasToolStripMenuItem";
            resources.ApplyResources(LimparContagemDeFalhasToolStripMenuItem, "LimparContagemDeFalhasToolStripMenuItem");
            LimparContagemDeFalhasToolStripMenuItem.Click += new System.EventHandler(LimparContagemDeFalhasToolStripMenuItem_Click);
            // 
            // lblCiclos
            // 
            resources.ApplyResources(lblCiclos, "lblCiclos");
            lblCiclos.ForeColor = System.Drawing.Color.Black;
            lblCiclos.Name = "lblCiclos";
            // 
            // lblFalhaGeral
            // 
            resources.ApplyResources(lblFalhaGeral, "lblFalhaGeral");
            lblFalhaGeral.ForeColor = System.Drawing.Color.Red;
            lblFalhaGeral.Name = "lblFalhaGeral";
            // 
            // lblAmostraPorsegundo
            // 
            resources.ApplyResources(lblAmostraPorsegundo, "lblAmostraPorsegundo");
            lblAmostraPorsegundo.ForeColor = System.Drawing.Color.Black;
            lblAmostraPorsegundo.Name = "lblAmostraPorsegundo";
            // 
            // btnMonitoramento
            // 
            btnMonitoramento.BackColor = System.Drawing.SystemColors.Control;
            btnMonitoramento.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(btnMonitoramento, "btnMonitoramento");
            btnMonitoramento.ForeColor = System.Drawing.SystemColors.ControlText;
            btnMonitoramento.Name = "btnMonitoramento";
            btnMonitoramento.UseVisualStyleBackColor = false;
            btnMonitoramento.Click += new System.EventHandler(BtnMonitoramento_Click);
            // 
            // btnSpamMaisSecao0
            // 
            btnSpamMaisSecao0.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisSecao0, "btnSpamMaisSecao0");
            btnSpamMaisSecao0.Name = "btnSpamMaisSecao0";
            btnSpamMaisSecao0.UseVisualStyleBackColor = true;
            // 
            // optCelulaManual
            // 
            resources.ApplyResources(optCelulaManual, "optCelulaManual");
            optCelulaManual.BackColor = System.Drawing.Color.Transparent;
            optCelulaManual.Cursor = System.Windows.Forms.Cursors.Default;
            optCelulaManual.ForeColor = System.Drawing.SystemColors.ControlText;
            optCelulaManual.Name = "optCelulaManual";
            optCelulaManual.UseVisualStyleBackColor = false;
            optCelulaManual.CheckedChanged += new System.EventHandler(OptCelulaManual_CheckedChanged);
            // 
            // optSecaoManual
            // 
            resources.ApplyResources(optSecaoManual, "optSecaoManual");
            optSecaoManual.BackColor = System.Drawing.Color.Transparent;
            optSecaoManual.Cursor = System.Windows.Forms.Cursors.Default;
            optSecaoManual.ForeColor = System.Drawing.SystemColors.ControlText;
            optSecaoManual.Name = "optSecaoManual";
            optSecaoManual.UseVisualStyleBackColor = false;
            optSecaoManual.CheckedChanged += new System.EventHandler(OptSecaoManual_CheckedChanged);
            // 
            // chkAjusteDeCantoManual
            // 
            resources.ApplyResources(chkAjusteDeCantoManual, "chkAjusteDeCantoManual");
            chkAjusteDeCantoManual.ForeColor = System.Drawing.Color.Black;
            chkAjusteDeCantoManual.Name = "chkAjusteDeCantoManual";
            chkAjusteDeCantoManual.UseVisualStyleBackColor = true;
            chkAjusteDeCantoManual.CheckedChanged += new System.EventHandler(ChkAjusteDeCantoManual_CheckedChanged);
            // 
            // btnSpamMenosSecao3
            // 
            btnSpamMenosSecao3.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosSecao3, "btnSpamMenosSecao3");
            btnSpamMenosSecao3.Name = "btnSpamMenosSecao3";
            btnSpamMenosSecao3.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisSecao3
            // 
            btnSpamMaisSecao3.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisSecao3, "btnSpamMaisSecao3");
            btnSpamMaisSecao3.Name = "btnSpamMaisSecao3";
            btnSpamMaisSecao3.UseVisualStyleBackColor = true;
            // 
            // btnSpamMenosSecao7
            // 
            btnSpamMenosSecao7.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosSecao7, "btnSpamMenosSecao7");
            btnSpamMenosSecao7.Name = "btnSpamMenosSecao7";
            btnSpamMenosSecao7.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisSecao7
            // 
            btnSpamMaisSecao7.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisSecao7, "btnSpamMaisSecao7");
            btnSpamMaisSecao7.Name = "btnSpamMaisSecao7";
            btnSpamMaisSecao7.UseVisualStyleBackColor = true;
            // 
            // btnSpamMenosSecao6
            // 
            btnSpamMenosSecao6.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosSecao6, "btnSpamMenosSecao6");
            btnSpamMenosSecao6.Name = "btnSpamMenosSecao6";
            btnSpamMenosSecao6.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisSecao6
            // 
            btnSpamMaisSecao6.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisSecao6, "btnSpamMaisSecao6");
            btnSpamMaisSecao6.Name = "btnSpamMaisSecao6";
            btnSpamMaisSecao6.UseVisualStyleBackColor = true;
            // 
            // btnSpamMenosSecao5
            // 
            btnSpamMenosSecao5.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosSecao5, "btnSpamMenosSecao5");
            btnSpamMenosSecao5.Name = "btnSpamMenosSecao5";
            btnSpamMenosSecao5.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisSecao5
            // 
            btnSpamMaisSecao5.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisSecao5, "btnSpamMaisSecao5");
            btnSpamMaisSecao5.Name = "btnSpamMaisSecao5";
            btnSpamMaisSecao5.UseVisualStyleBackColor = true;
            // 
            // btnSpamMenosSecao4
            // 
            btnSpamMenosSecao4.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosSecao4, "btnSpamMenosSecao4");
            btnSpamMenosSecao4.Name = "btnSpamMenosSecao4";
            btnSpamMenosSecao4.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisSecao4
            // 
            btnSpamMaisSecao4.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisSecao4, "btnSpamMaisSecao4");
            btnSpamMaisSecao4.Name = "btnSpamMaisSecao4";
            btnSpamMaisSecao4.UseVisualStyleBackColor = true;
            // 
            // btnSpamMenosSecao2
            // 
            btnSpamMenosSecao2.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosSecao2, "btnSpamMenosSecao2");
            btnSpamMenosSecao2.Name = "btnSpamMenosSecao2";
            btnSpamMenosSecao2.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisSecao2
            // 
            btnSpamMaisSecao2.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisSecao2, "btnSpamMaisSecao2");
            btnSpamMaisSecao2.Name = "btnSpamMaisSecao2";
            btnSpamMaisSecao2.UseVisualStyleBackColor = true;
            // 
            // btnSpamMenosSecao1
            // 
            btnSpamMenosSecao1.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosSecao1, "btnSpamMenosSecao1");
            btnSpamMenosSecao1.Name = "btnSpamMenosSecao1";
            btnSpamMenosSecao1.UseVisualStyleBackColor = true;
            // 
            // btnSpamMaisSecao1
            // 
            btnSpamMaisSecao1.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMaisSecao1, "btnSpamMaisSecao1");
            btnSpamMaisSecao1.Name = "btnSpamMaisSecao1";
            btnSpamMaisSecao1.UseVisualStyleBackColor = true;
            // 
            // btnSpamMenosSecao0
            // 
            btnSpamMenosSecao0.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            resources.ApplyResources(btnSpamMenosSecao0, "btnSpamMenosSecao0");
            btnSpamMenosSecao0.Name = "btnSpamMenosSecao0";
            btnSpamMenosSecao0.UseVisualStyleBackColor = true;
            // 
            // lblSecaoK6
            // 
            lblSecaoK6.BackColor = System.Drawing.Color.Transparent;
            lblSecaoK6.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSecaoK6, "lblSecaoK6");
            lblSecaoK6.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSecaoK6.Name = "lblSecaoK6";
            // 
            // lblSecaoK7
            // 
            lblSecaoK7.BackColor = System.Drawing.Color.Transparent;
            lblSecaoK7.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSecaoK7, "lblSecaoK7");
            lblSecaoK7.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSecaoK7.Name = "lblSecaoK7";
            // 
            // lblSecaoK1
            // 
            lblSecaoK1.BackColor = System.Drawing.Color.Transparent;
            lblSecaoK1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSecaoK1, "lblSecaoK1");
            lblSecaoK1.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSecaoK1.Name = "lblSecaoK1";
            // 
            // lblSecaoK2
            // 
            lblSecaoK2.BackColor = System.Drawing.Color.Transparent;
            lblSecaoK2.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSecaoK2, "lblSecaoK2");
            lblSecaoK2.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSecaoK2.Name = "lblSecaoK2";
            // 
            // lblSecaoK3
            // 
            lblSecaoK3.BackColor = System.Drawing.Color.Transparent;
            lblSecaoK3.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSecaoK3, "lblSecaoK3");
            lblSecaoK3.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSecaoK3.Name = "lblSecaoK3";
            // 
            // lblSecaoK5
            // 
            lblSecaoK5.BackColor = System.Drawing.Color.Transparent;
            lblSecaoK5.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSecaoK5, "lblSecaoK5");
            lblSecaoK5.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSecaoK5.Name = "lblSecaoK5";
            // 
            // lblSecaoK4
            // 
            lblSecaoK4.BackColor = System.Drawing.Color.Transparent;
            lblSecaoK4.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSecaoK4, "lblSecaoK4");
            lblSecaoK4.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSecaoK4.Name = "lblSecaoK4";
            // 
            // lblSecaoK0
            // 
            lblSecaoK0.BackColor = System.Drawing.Color.Transparent;
            lblSecaoK0.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(lblSecaoK0, "lblSecaoK0");
            lblSecaoK0.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            lblSecaoK0.Name = "lblSecaoK0";
            // 
            // chkReterPico
            // 
            resources.ApplyResources(chkReterPico, "chkReterPico");
            chkReterPico.ForeColor = System.Drawing.Color.Black;
            chkReterPico.Name = "chkReterPico";
            chkReterPico.UseVisualStyleBackColor = true;
            // 
            // btnNumeroDeSerie
            // 
            btnNumeroDeSerie.BackColor = System.Drawing.SystemColors.Control;
            btnNumeroDeSerie.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(btnNumeroDeSerie, "btnNumeroDeSerie");
            btnNumeroDeSerie.ForeColor = System.Drawing.SystemColors.ControlText;
            btnNumeroDeSerie.Name = "btnNumeroDeSerie";
            btnNumeroDeSerie.UseVisualStyleBackColor = false;
            btnNumeroDeSerie.Click += new System.EventHandler(BtnNumeroDeSerie_Click);
            // 
            // btnZerarCelulas
            // 
            btnZerarCelulas.BackColor = System.Drawing.SystemColors.Control;
            btnZerarCelulas.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(btnZerarCelulas, "btnZerarCelulas");
            btnZerarCelulas.ForeColor = System.Drawing.SystemColors.ControlText;
            btnZerarCelulas.Name = "btnZerarCelulas";
            btnZerarCelulas.UseVisualStyleBackColor = false;
            btnZerarCelulas.Click += new System.EventHandler(BtnZerarCelulas_Click);
            // 
            // Label4
            // 
            Label4.BackColor = System.Drawing.Color.Transparent;
            Label4.Cursor = System.Windows.Forms.Cursors.Default;
            Label4.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(Label4, "Label4");
            Label4.Name = "Label4";
            // 
            // Label37
            // 
            Label37.BackColor = System.Drawing.Color.Transparent;
            Label37.Cursor = System.Windows.Forms.Cursors.Default;
            Label37.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(Label37, "Label37");
            Label37.Name = "Label37";
            // 
            // GroupBox2
            // 
            GroupBox2.BackColor = System.Drawing.Color.Transparent;
            GroupBox2.Controls.Add(txtPortaDisplay);
            GroupBox2.Controls.Add(lblPortaDisplay);
            GroupBox2.Controls.Add(chkAtivarDisplay);
            resources.ApplyResources(GroupBox2, "GroupBox2");
            GroupBox2.Name = "GroupBox2";
            GroupBox2.TabStop = false;
            // 
            // ListBox1
            // 
            ListBox1.FormattingEnabled = true;
            resources.ApplyResources(ListBox1, "ListBox1");
            ListBox1.Name = "ListBox1";
            // 
            // Label24
            // 
            resources.ApplyResources(Label24, "Label24");
            Label24.BackColor = System.Drawing.Color.Transparent;
            Label24.Cursor = System.Windows.Forms.Cursors.Default;
            Label24.ForeColor = System.Drawing.SystemColors.ControlText;
            Label24.Name = "Label24";
            // 
            // cmbFiltroDigi
            // 
            cmbFiltroDigi.BackColor = System.Drawing.SystemColors.Window;
            cmbFiltroDigi.Cursor = System.Windows.Forms.Cursors.Default;
            cmbFiltroDigi.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbFiltroDigi.ForeColor = System.Drawing.SystemColors.WindowText;
            cmbFiltroDigi.Items.AddRange(new object[] { resources.GetString("cmbFiltroDigi.Items"), resources.GetString("cmbFiltroDigi.Items1"), resources.GetString("cmbFiltroDigi.Items2"), resources.GetString("cmbFiltroDigi.Items3"), resources.GetString("cmbFiltroDigi.Items4"), resources.GetString("cmbFiltroDigi.Items5"), resources.GetString("cmbFiltroDigi.Items6"), resources.GetString("cmbFiltroDigi.Items7"), resources.GetString("cmbFiltroDigi.Items8"), resources.GetString("cmbFiltroDigi.Items9"), resources.GetString("cmbFiltroDigi.Items10") });
            resources.ApplyResources(cmbFiltroDigi, "cmbFiltroDigi");
            cmbFiltroDigi.Name = "cmbFiltroDigi";
            cmbFiltroDigi.SelectedIndexChanged += new System.EventHandler(CmbFiltroDigi_SelectedIndexChanged);
            // 
            // cmbFiltroDigi2
            // 
            cmbFiltroDigi2.BackColor = System.Drawing.SystemColors.Window;
            cmbFiltroDigi2.Cursor = System.Windows.Forms.Cursors.Default;
            cmbFiltroDigi2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbFiltroDigi2.ForeColor = System.Drawing.SystemColors.WindowText;
            cmbFiltroDigi2.Items.AddRange(new object[] { resources.GetString("cmbFiltroDigi2.Items"), resources.GetString("cmbFiltroDigi2.Items1"), resources.GetString("cmbFiltroDigi2.Items2"), resources.GetString("cmbFiltroDigi2.Items3"), resources.GetString("cmbFiltroDigi2.Items4"), resources.GetString("cmbFiltroDigi2.Items5"), resources.GetString("cmbFiltroDigi2.Items6"), resources.GetString("cmbFiltroDigi2.Items7"), resources.GetString("cmbFiltroDigi2.Items8"), resources.GetString("cmbFiltroDigi2.Items9"), resources.GetString("cmbFiltroDigi2.Items10") });
            resources.ApplyResources(cmbFiltroDigi2, "cmbFiltroDigi2");
            cmbFiltroDigi2.Name = "cmbFiltroDigi2";
            cmbFiltroDigi2.SelectedIndexChanged += new System.EventHandler(CmbFiltroDigi2_SelectedIndexChanged);
            // 
            // lblFiltroDigital2
            // 
            resources.ApplyResources(lblFiltroDigital2, "lblFiltroDigital2");
            lblFiltroDigital2.BackColor = System.Drawing.Color.Transparent;
            lblFiltroDigital2.Cursor = System.Windows.Forms.Cursors.Default;
            lblFiltroDigital2.ForeColor = System.Drawing.SystemColors.ControlText;
            lblFiltroDigital2.Name = "lblFiltroDigital2";
            // 
            // GroupBox1
            // 
            GroupBox1.Controls.Add(chkSequenciaU);
            resources.ApplyResources(GroupBox1, "GroupBox1");
            GroupBox1.Name = "GroupBox1";
            GroupBox1.TabStop = false;
            // 
            // chkSequenciaU
            // 
            resources.ApplyResources(chkSequenciaU, "chkSequenciaU");
            chkSequenciaU.Name = "chkSequenciaU";
            chkSequenciaU.UseVisualStyleBackColor = true;
            // 
            // cmbAutoZeroF
            // 
            cmbAutoZeroF.BackColor = System.Drawing.SystemColors.Window;
            cmbAutoZeroF.Cursor = System.Windows.Forms.Cursors.Default;
            cmbAutoZeroF.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbAutoZeroF.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(cmbAutoZeroF, "cmbAutoZeroF");
            cmbAutoZeroF.Name = "cmbAutoZeroF";
            cmbAutoZeroF.SelectedIndexChanged += new System.EventHandler(CmbAutoZeroF_SelectedIndexChanged);
            // 
            // Shape5
            // 
            Shape5.BackColor = System.Drawing.Color.Transparent;
            Shape5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(Shape5, "Shape5");
            Shape5.Name = "Shape5";
            // 
            // lblHold
            // 
            lblHold.BackColor = System.Drawing.Color.Transparent;
            lblHold.Cursor = System.Windows.Forms.Cursors.Default;
            lblHold.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
            resources.ApplyResources(lblHold, "lblHold");
            lblHold.Name = "lblHold";
            // 
            // grpSerialBal
            // 
            grpSerialBal.BackColor = System.Drawing.Color.Transparent;
            grpSerialBal.Controls.Add(btnConfigSbv2);
            grpSerialBal.Controls.Add(txtPortaBal);
            grpSerialBal.Controls.Add(lblPortaBal);
            resources.ApplyResources(grpSerialBal, "grpSerialBal");
            grpSerialBal.Name = "grpSerialBal";
            grpSerialBal.TabStop = false;
            // 
            // btnConfigSbv2
            // 
            btnConfigSbv2.BackColor = System.Drawing.SystemColors.Control;
            btnConfigSbv2.Cursor = System.Windows.Forms.Cursors.Default;
            btnConfigSbv2.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(btnConfigSbv2, "btnConfigSbv2");
            btnConfigSbv2.Name = "btnConfigSbv2";
            btnConfigSbv2.UseVisualStyleBackColor = false;
            btnConfigSbv2.Click += new System.EventHandler(btnConfigSbv2_Click);
            // 
            // txtPortaBal
            // 
            txtPortaBal.AcceptsReturn = true;
            txtPortaBal.BackColor = System.Drawing.SystemColors.Window;
            txtPortaBal.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtPortaBal.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(txtPortaBal, "txtPortaBal");
            txtPortaBal.Name = "txtPortaBal";
            // 
            // lblPortaBal
            // 
            resources.ApplyResources(lblPortaBal, "lblPortaBal");
            lblPortaBal.BackColor = System.Drawing.Color.Transparent;
            lblPortaBal.Cursor = System.Windows.Forms.Cursors.Default;
            lblPortaBal.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPortaBal.Name = "lblPortaBal";
            // 
            // lblSerialDisplayTiti
            // 
            lblSerialDisplayTiti.BackColor = System.Drawing.Color.Transparent;
            lblSerialDisplayTiti.Cursor = System.Windows.Forms.Cursors.Default;
            lblSerialDisplayTiti.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(lblSerialDisplayTiti, "lblSerialDisplayTiti");
            lblSerialDisplayTiti.Name = "lblSerialDisplayTiti";
            // 
            // btnConfigurarAd
            // 
            resources.ApplyResources(btnConfigurarAd, "btnConfigurarAd");
            btnConfigurarAd.Name = "btnConfigurarAd";
            btnConfigurarAd.UseVisualStyleBackColor = true;
            btnConfigurarAd.Click += new System.EventHandler(BtnConfigurarAd_Click);
            // 
            // lblAcr
            // 
            resources.ApplyResources(lblAcr, "lblAcr");
            lblAcr.BackColor = System.Drawing.Color.Transparent;
            lblAcr.Cursor = System.Windows.Forms.Cursors.Default;
            lblAcr.ForeColor = System.Drawing.SystemColors.ControlText;
            lblAcr.Name = "lblAcr";
            // 
            // btnReiniciarClm8
            // 
            btnReiniciarClm8.BackColor = System.Drawing.SystemColors.Control;
            btnReiniciarClm8.Cursor = System.Windows.Forms.Cursors.Default;
            btnReiniciarClm8.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(btnReiniciarClm8, "btnReiniciarClm8");
            btnReiniciarClm8.Name = "btnReiniciarClm8";
            btnReiniciarClm8.UseVisualStyleBackColor = false;
            btnReiniciarClm8.Click += new System.EventHandler(BtnReiniciarClm8_Click);
            // 
            // cmbCasasDecimais
            // 
            cmbCasasDecimais.BackColor = System.Drawing.SystemColors.Window;
            cmbCasasDecimais.Cursor = System.Windows.Forms.Cursors.Default;
            cmbCasasDecimais.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbCasasDecimais.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(cmbCasasDecimais, "cmbCasasDecimais");
            cmbCasasDecimais.Name = "cmbCasasDecimais";
            cmbCasasDecimais.SelectionChangeCommitted += new System.EventHandler(CmbCasasDecimais_SelectionChangeCommitted);
            // 
            // txtZeroManualF
            // 
            txtZeroManualF.AcceptsReturn = true;
            txtZeroManualF.BackColor = System.Drawing.SystemColors.Window;
            txtZeroManualF.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtZeroManualF.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(txtZeroManualF, "txtZeroManualF");
            txtZeroManualF.Name = "txtZeroManualF";
            txtZeroManualF.KeyPress += new System.Windows.Forms.KeyPressEventHandler(TxtZeroManualF_KeyPress);
            txtZeroManualF.Leave += new System.EventHandler(TxtZeroManualF_Leave);
            // 
            // lblZeroManualF
            // 
            resources.ApplyResources(lblZeroManualF, "lblZeroManualF");
            lblZeroManualF.BackColor = System.Drawing.Color.Transparent;
            lblZeroManualF.Cursor = System.Windows.Forms.Cursors.Default;
            lblZeroManualF.ForeColor = System.Drawing.SystemColors.ControlText;
            lblZeroManualF.Name = "lblZeroManualF";
            // 
            // label2
            // 
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.Cursor = System.Windows.Forms.Cursors.Default;
            label2.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // tmrPisca
            // 
            tmrPisca.Interval = PESO_CONCENTRADO;
            tmrPisca.Tick += new System.EventHandler(TmrPisca_Tick);
            // 
            // tmrSpanCell
            // 
            tmrSpanCell.Interval = 20;
            tmrSpanCell.Tick += new System.EventHandler(TmrSpanCell_Tick);
            // 
            // tmrSpan
            // 
            tmrSpan.Interval = 200;
            tmrSpan.Tick += new System.EventHandler(TmrSpan_Tick);
            // 
            // tmrZero
            // 
            tmrZero.Interval = 200;
            tmrZero.Tick += new System.EventHandler(TmrZero_Tick);
            // 
            // tmrMostraPeso
            // 
            tmrMostraPeso.Interval = 200;
            tmrMostraPeso.Tick += new System.EventHandler(TmrMostraPeso_Tick);
            // 
            // tmrError
            // 
            tmrError.Interval = PESO_CONCENTRADO;
            tmrError.Tick += new System.EventHandler(TmrError_Tick);
            // 
            // tmrAjusteSecaoManual
            // 
            tmrAjusteSecaoManual.Interval = 50;
            tmrAjusteSecaoManual.Tick += new System.EventHandler(TmrAjusteSecaoManual_Tick);
            // 
            // frmScaleDigital
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Control;
            Controls.Add(label2);
            Controls.Add(txtZeroManualF);
            Controls.Add(lblZeroManualF);
            Controls.Add(cmbCasasDecimais);
            Controls.Add(btnReiniciarClm8);
            Controls.Add(lblAcr);
            Controls.Add(chkSequencia2);
            Controls.Add(btnConfigurarAd);
            Controls.Add(grpSerialBal);
            Controls.Add(lblHold);
            Controls.Add(optCelula);
            Controls.Add(GroupBox1);
            Controls.Add(btnCancela);
            Controls.Add(btnSalvarConfig);
            Controls.Add(cmbFiltroDigi2);
            Controls.Add(lblFiltroDigital2);
            Controls.Add(cmbFiltroDigi);
            Controls.Add(Label24);
            Controls.Add(ListBox1);
            Controls.Add(GroupBox2);
            Controls.Add(lblTara);
            Controls.Add(Label37);
            Controls.Add(Label4);
            Controls.Add(grpCelulas);
            Controls.Add(optSecao);
            Controls.Add(txtSpanCell);
            Controls.Add(btnAjustarCanto);
            Controls.Add(btnZero);
            Controls.Add(btnSpan);
            Controls.Add(txtSpan);
            Controls.Add(txtTara);
            Controls.Add(btnTarar);
            Controls.Add(btnZerar);
            Controls.Add(txtCelQtde);
            Controls.Add(txtCapacidade);
            Controls.Add(cmbDivisao);
            Controls.Add(btnCapDivisao);
            Controls.Add(cmbFiltro);
            Controls.Add(cmbAutoZeroF);
            Controls.Add(cmbAutoZeroT);
            Controls.Add(cmbEstabT);
            Controls.Add(cmbEstabF);
            Controls.Add(cmbZeroInicial);
            Controls.Add(chkMemTaraZero);
            Controls.Add(pBar);
            Controls.Add(lblMsg);
            Controls.Add(lblSpanCellTit);
            Controls.Add(lblSpanTit);
            Controls.Add(lblSoma);
            Controls.Add(lblTaraTit);
            Controls.Add(lblBruto);
            Controls.Add(lblLiquido);
            Controls.Add(lblInZero);
            Controls.Add(lblSobreCarga);
            Controls.Add(lblOscilando);
            Controls.Add(lblEstavel);
            Controls.Add(_Label4_4);
            Controls.Add(Label32);
            Controls.Add(lblVivoS);
            Controls.Add(lblPesoVivoD);
            Controls.Add(lblDivisao);
            Controls.Add(lblDivReal);
            Controls.Add(lblSomaR);
            Controls.Add(lblSomaD);
            Controls.Add(lblZero);
            Controls.Add(lblZeroD);
            Controls.Add(lblVivo);
            Controls.Add(lblPesoVivoR);
            Controls.Add(lblSpankD);
            Controls.Add(lblSpank);
            Controls.Add(lblCelQtde);
            Controls.Add(lblCapacidade);
            Controls.Add(lblDivisaoTit);
            Controls.Add(lblPonto);
            Controls.Add(lblFiltroDigital1);
            Controls.Add(lblFiltroCelula);
            Controls.Add(lblAutoZeroF);
            Controls.Add(lblAutoZeroT);
            Controls.Add(lblAutoZeroFs);
            Controls.Add(lblAutoZeroTs);
            Controls.Add(lblEstabTs);
            Controls.Add(lblEstabFs);
            Controls.Add(lblEstabT);
            Controls.Add(lblEstabF);
            Controls.Add(lblZeroInicial);
            Controls.Add(lblZeroInicialCap);
            Controls.Add(grpGeral);
            Controls.Add(Shape7);
            Controls.Add(grpDetalhe);
            Controls.Add(Shape8);
            Controls.Add(grpResultado);
            Controls.Add(Shape1);
            Controls.Add(Shape10);
            Controls.Add(grpCanto);
            Controls.Add(Shape9);
            Controls.Add(grpCalibracao);
            Controls.Add(lblSerialDisplayTiti);
            Controls.Add(Shape5);
            Controls.Add(Shape6);
            Controls.Add(grpCapacidade);
            Cursor = System.Windows.Forms.Cursors.Default;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmScaleDigital";
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(FrmScaleDigital_FormClosed);
            Load += new System.EventHandler(FrmScaleDigital_Load);
            MouseMove += new System.Windows.Forms.MouseEventHandler(FrmScaleDigital_MouseMove);
            Resize += new System.EventHandler(FrmScaleDigital_Resize);
            fraPeso0.ResumeLayout(false);
            fraPeso0.PerformLayout();
            fraPeso2.ResumeLayout(false);
            fraPeso2.PerformLayout();
            fraPeso4.ResumeLayout(false);
            fraPeso4.PerformLayout();
            fraPeso10.ResumeLayout(false);
            fraPeso10.PerformLayout();
            fraPeso8.ResumeLayout(false);
            fraPeso8.PerformLayout();
            fraPeso6.ResumeLayout(false);
            fraPeso6.PerformLayout();
            fraPeso12.ResumeLayout(false);
            fraPeso12.PerformLayout();
            fraPeso14.ResumeLayout(false);
            fraPeso14.PerformLayout();
            fraPeso15.ResumeLayout(false);
            fraPeso15.PerformLayout();
            fraPeso13.ResumeLayout(false);
            fraPeso13.PerformLayout();
            fraPeso11.ResumeLayout(false);
            fraPeso11.PerformLayout();
            fraPeso9.ResumeLayout(false);
            fraPeso9.PerformLayout();
            fraPeso7.ResumeLayout(false);
            fraPeso7.PerformLayout();
            fraPeso5.ResumeLayout(false);
            fraPeso5.PerformLayout();
            fraPeso3.ResumeLayout(false);
            fraPeso3.PerformLayout();
            fraPeso1.ResumeLayout(false);
            fraPeso1.PerformLayout();
            GroupBox17.ResumeLayout(false);
            grpCelulas.ResumeLayout(false);
            grpCelulas.PerformLayout();
            ContextMenuCelulas.ResumeLayout(false);
            GroupBox2.ResumeLayout(false);
            GroupBox2.PerformLayout();
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            grpSerialBal.ResumeLayout(false);
            grpSerialBal.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        private System.ComponentModel.IContainer components;

        internal System.Windows.Forms.ContextMenuStrip ContextMenuCelulas;
        internal System.Windows.Forms.GroupBox GroupBox1;
        internal System.Windows.Forms.GroupBox GroupBox17;
        internal System.Windows.Forms.GroupBox GroupBox2;
        internal System.Windows.Forms.Label Label24;
        internal System.Windows.Forms.Label Label29;
        internal System.Windows.Forms.Label Label31;
        internal System.Windows.Forms.Label Label32;
        internal System.Windows.Forms.Label Label37;
        internal System.Windows.Forms.Label Label4;
        internal System.Windows.Forms.ToolStripMenuItem LimparContagemDeFalhasToolStripMenuItem;
        internal System.Windows.Forms.ListBox ListBox1;
        internal System.Windows.Forms.Label Shape1;
        internal System.Windows.Forms.Label Shape10;
        internal System.Windows.Forms.Label Shape5;
        internal System.Windows.Forms.Label Shape6;
        internal System.Windows.Forms.Label Shape7;
        internal System.Windows.Forms.Label Shape8;
        internal System.Windows.Forms.Label Shape9;
        internal System.Windows.Forms.ToolTip ToolTip1;
        internal System.Windows.Forms.Label _Label4_4;
        internal System.Windows.Forms.Label _lblDerivG_0;
        internal System.Windows.Forms.Label _lblDerivG_1;
        internal System.Windows.Forms.Label _lblDerivG_10;
        internal System.Windows.Forms.Label _lblDerivG_11;
        internal System.Windows.Forms.Label _lblDerivG_12;
        internal System.Windows.Forms.Label _lblDerivG_13;
        internal System.Windows.Forms.Label _lblDerivG_14;
        internal System.Windows.Forms.Label _lblDerivG_15;
        internal System.Windows.Forms.Label _lblDerivG_2;
        internal System.Windows.Forms.Label _lblDerivG_3;
        internal System.Windows.Forms.Label _lblDerivG_4;
        internal System.Windows.Forms.Label _lblDerivG_5;
        internal System.Windows.Forms.Label _lblDerivG_6;
        internal System.Windows.Forms.Label _lblDerivG_7;
        internal System.Windows.Forms.Label _lblDerivG_8;
        internal System.Windows.Forms.Label _lblDerivG_9;
        internal System.Windows.Forms.Label _lblDeriv_0;
        internal System.Windows.Forms.Label _lblDeriv_1;
        internal System.Windows.Forms.Label _lblDeriv_10;
        internal System.Windows.Forms.Label _lblDeriv_11;
        internal System.Windows.Forms.Label _lblDeriv_12;
        internal System.Windows.Forms.Label _lblDeriv_13;
        internal System.Windows.Forms.Label _lblDeriv_14;
        internal System.Windows.Forms.Label _lblDeriv_15;
        internal System.Windows.Forms.Label _lblDeriv_2;
        internal System.Windows.Forms.Label _lblDeriv_3;
        internal System.Windows.Forms.Label _lblDeriv_4;
        internal System.Windows.Forms.Label _lblDeriv_5;
        internal System.Windows.Forms.Label _lblDeriv_6;
        internal System.Windows.Forms.Label _lblDeriv_7;
        internal System.Windows.Forms.Label _lblDeriv_8;
        internal System.Windows.Forms.Label _lblDeriv_9;
        internal System.Windows.Forms.Button btnAddress;
        internal System.Windows.Forms.Button btnAjustarCanto;
        internal System.Windows.Forms.Button btnCancela;
        internal System.Windows.Forms.Button btnCapDivisao;
        internal System.Windows.Forms.Button btnConfigSbv2;
        internal System.Windows.Forms.Button btnConfigurarAd;
        internal System.Windows.Forms.Button btnDefault;
        internal System.Windows.Forms.Button btnMonitoramento;
        internal System.Windows.Forms.Button btnNumeroDeSerie;
        internal System.Windows.Forms.Button btnReiniciarClm8;
        internal System.Windows.Forms.Button btnSalvarConfig;
        internal System.Windows.Forms.Button btnSpamMaisCel0;
        internal System.Windows.Forms.Button btnSpamMaisCel1;
        internal System.Windows.Forms.Button btnSpamMaisCel10;
        internal System.Windows.Forms.Button btnSpamMaisCel11;
        internal System.Windows.Forms.Button btnSpamMaisCel12;
        internal System.Windows.Forms.Button btnSpamMaisCel13;
        internal System.Windows.Forms.Button btnSpamMaisCel14;
        internal System.Windows.Forms.Button btnSpamMaisCel15;
        internal System.Windows.Forms.Button btnSpamMaisCel2;
        internal System.Windows.Forms.Button btnSpamMaisCel3;
        internal System.Windows.Forms.Button btnSpamMaisCel4;
        internal System.Windows.Forms.Button btnSpamMaisCel5;
        internal System.Windows.Forms.Button btnSpamMaisCel6;
        internal System.Windows.Forms.Button btnSpamMaisCel7;
        internal System.Windows.Forms.Button btnSpamMaisCel8;
        internal System.Windows.Forms.Button btnSpamMaisCel9;
        internal System.Windows.Forms.Button btnSpamMaisSecao0;
        internal System.Windows.Forms.Button btnSpamMaisSecao1;
        internal System.Windows.Forms.Button btnSpamMaisSecao2;
        internal System.Windows.Forms.Button btnSpamMaisSecao3;
        internal System.Windows.Forms.Button btnSpamMaisSecao4;
        internal System.Windows.Forms.Button btnSpamMaisSecao5;
        internal System.Windows.Forms.Button btnSpamMaisSecao6;
        internal System.Windows.Forms.Button btnSpamMaisSecao7;
        internal System.Windows.Forms.Button btnSpamMenosCel0;
        internal System.Windows.Forms.Button btnSpamMenosCel1;
        internal System.Windows.Forms.Button btnSpamMenosCel10;
        internal System.Windows.Forms.Button btnSpamMenosCel11;
        internal System.Windows.Forms.Button btnSpamMenosCel12;
        internal System.Windows.Forms.Button btnSpamMenosCel13;
        internal System.Windows.Forms.Button btnSpamMenosCel14;
        internal System.Windows.Forms.Button btnSpamMenosCel15;
        internal System.Windows.Forms.Button btnSpamMenosCel2;
        internal System.Windows.Forms.Button btnSpamMenosCel3;
        internal System.Windows.Forms.Button btnSpamMenosCel4;
        internal System.Windows.Forms.Button btnSpamMenosCel5;
        internal System.Windows.Forms.Button btnSpamMenosCel6;
        internal System.Windows.Forms.Button btnSpamMenosCel7;
        internal System.Windows.Forms.Button btnSpamMenosCel8;
        internal System.Windows.Forms.Button btnSpamMenosCel9;
        internal System.Windows.Forms.Button btnSpamMenosSecao0;
        internal System.Windows.Forms.Button btnSpamMenosSecao1;
        internal System.Windows.Forms.Button btnSpamMenosSecao2;
        internal System.Windows.Forms.Button btnSpamMenosSecao3;
        internal System.Windows.Forms.Button btnSpamMenosSecao4;
        internal System.Windows.Forms.Button btnSpamMenosSecao5;
        internal System.Windows.Forms.Button btnSpamMenosSecao6;
        internal System.Windows.Forms.Button btnSpamMenosSecao7;
        internal System.Windows.Forms.Button btnSpan;
        internal System.Windows.Forms.Button btnTarar;
        internal System.Windows.Forms.Button btnZerar;
        internal System.Windows.Forms.Button btnZerarCelulas;
        internal System.Windows.Forms.Button btnZero;
        internal System.Windows.Forms.CheckBox chkAjusteDeCantoManual;
        internal System.Windows.Forms.CheckBox chkAtivarDisplay;
        internal System.Windows.Forms.CheckBox chkMemTaraZero;
        internal System.Windows.Forms.CheckBox chkReterPico;
        internal System.Windows.Forms.CheckBox chkSequencia2;
        internal System.Windows.Forms.CheckBox chkSequenciaU;
        internal System.Windows.Forms.ComboBox cmbAutoZeroF;
        internal System.Windows.Forms.ComboBox cmbAutoZeroT;
        internal System.Windows.Forms.ComboBox cmbCasasDecimais;
        internal System.Windows.Forms.ComboBox cmbDivisao;
        internal System.Windows.Forms.ComboBox cmbEstabF;
        internal System.Windows.Forms.ComboBox cmbEstabT;
        internal System.Windows.Forms.ComboBox cmbFiltro;
        internal System.Windows.Forms.ComboBox cmbFiltroDigi;
        internal System.Windows.Forms.ComboBox cmbFiltroDigi2;
        internal System.Windows.Forms.ComboBox cmbZeroInicial;
        internal System.Windows.Forms.GroupBox fraPeso0;
        internal System.Windows.Forms.GroupBox fraPeso1;
        internal System.Windows.Forms.GroupBox fraPeso10;
        internal System.Windows.Forms.GroupBox fraPeso11;
        internal System.Windows.Forms.GroupBox fraPeso12;
        internal System.Windows.Forms.GroupBox fraPeso13;
        internal System.Windows.Forms.GroupBox fraPeso14;
        internal System.Windows.Forms.GroupBox fraPeso15;
        internal System.Windows.Forms.GroupBox fraPeso2;
        internal System.Windows.Forms.GroupBox fraPeso3;
        internal System.Windows.Forms.GroupBox fraPeso4;
        internal System.Windows.Forms.GroupBox fraPeso5;
        internal System.Windows.Forms.GroupBox fraPeso6;
        internal System.Windows.Forms.GroupBox fraPeso7;
        internal System.Windows.Forms.GroupBox fraPeso8;
        internal System.Windows.Forms.GroupBox fraPeso9;
        internal System.Windows.Forms.Label grpCalibracao;
        internal System.Windows.Forms.Label grpCanto;
        internal System.Windows.Forms.Label grpCapacidade;
        internal System.Windows.Forms.GroupBox grpCelulas;
        internal System.Windows.Forms.Label grpDetalhe;
        internal System.Windows.Forms.Label grpGeral;
        internal System.Windows.Forms.Label grpResultado;
        internal System.Windows.Forms.GroupBox grpSerialBal;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.Label lblAcr;
        internal System.Windows.Forms.Label lblAmostraPorsegundo;
        internal System.Windows.Forms.Label lblAutoZeroF;
        internal System.Windows.Forms.Label lblAutoZeroFs;
        internal System.Windows.Forms.Label lblAutoZeroT;
        internal System.Windows.Forms.Label lblAutoZeroTs;
        internal System.Windows.Forms.Label lblBruto;
        internal System.Windows.Forms.Label lblCapacidade;
        internal System.Windows.Forms.Label lblCelQtde;
        internal System.Windows.Forms.Label lblCiclos;
        internal System.Windows.Forms.Label lblDivReal;
        internal System.Windows.Forms.Label lblDivisao;
        internal System.Windows.Forms.Label lblDivisaoTit;
        internal System.Windows.Forms.Label lblEstabF;
        internal System.Windows.Forms.Label lblEstabFs;
        internal System.Windows.Forms.Label lblEstabT;
        internal System.Windows.Forms.Label lblEstabTs;
        internal System.Windows.Forms.Label lblEstavel;
        internal System.Windows.Forms.Label lblFalha0;
        internal System.Windows.Forms.Label lblFalha1;
        internal System.Windows.Forms.Label lblFalha10;
        internal System.Windows.Forms.Label lblFalha11;
        internal System.Windows.Forms.Label lblFalha12;
        internal System.Windows.Forms.Label lblFalha13;
        internal System.Windows.Forms.Label lblFalha14;
        internal System.Windows.Forms.Label lblFalha15;
        internal System.Windows.Forms.Label lblFalha2;
        internal System.Windows.Forms.Label lblFalha3;
        internal System.Windows.Forms.Label lblFalha4;
        internal System.Windows.Forms.Label lblFalha5;
        internal System.Windows.Forms.Label lblFalha6;
        internal System.Windows.Forms.Label lblFalha7;
        internal System.Windows.Forms.Label lblFalha8;
        internal System.Windows.Forms.Label lblFalha9;
        internal System.Windows.Forms.Label lblFalhaGeral;
        internal System.Windows.Forms.Label lblFiltroCelula;
        internal System.Windows.Forms.Label lblFiltroDigital1;
        internal System.Windows.Forms.Label lblFiltroDigital2;
        internal System.Windows.Forms.Label lblHold;
        internal System.Windows.Forms.Label lblInZero;
        internal System.Windows.Forms.Label lblLiquido;
        internal System.Windows.Forms.Label lblMax;
        internal System.Windows.Forms.Label lblMin;
        internal System.Windows.Forms.Label lblMsg;
        internal System.Windows.Forms.Label lblOscilando;
        internal System.Windows.Forms.Label lblPeso0;
        internal System.Windows.Forms.Label lblPeso1;
        internal System.Windows.Forms.Label lblPeso10;
        internal System.Windows.Forms.Label lblPeso11;
        internal System.Windows.Forms.Label lblPeso12;
        internal System.Windows.Forms.Label lblPeso13;
        internal System.Windows.Forms.Label lblPeso14;
        internal System.Windows.Forms.Label lblPeso15;
        internal System.Windows.Forms.Label lblPeso2;
        internal System.Windows.Forms.Label lblPeso3;
        internal System.Windows.Forms.Label lblPeso4;
        internal System.Windows.Forms.Label lblPeso5;
        internal System.Windows.Forms.Label lblPeso6;
        internal System.Windows.Forms.Label lblPeso7;
        internal System.Windows.Forms.Label lblPeso8;
        internal System.Windows.Forms.Label lblPeso9;
        internal System.Windows.Forms.Label lblPesoSpan0;
        internal System.Windows.Forms.Label lblPesoSpan1;
        internal System.Windows.Forms.Label lblPesoSpan10;
        internal System.Windows.Forms.Label lblPesoSpan11;
        internal System.Windows.Forms.Label lblPesoSpan12;
        internal System.Windows.Forms.Label lblPesoSpan13;
        internal System.Windows.Forms.Label lblPesoSpan14;
        internal System.Windows.Forms.Label lblPesoSpan15;
        internal System.Windows.Forms.Label lblPesoSpan2;
        internal System.Windows.Forms.Label lblPesoSpan3;
        internal System.Windows.Forms.Label lblPesoSpan4;
        internal System.Windows.Forms.Label lblPesoSpan5;
        internal System.Windows.Forms.Label lblPesoSpan6;
        internal System.Windows.Forms.Label lblPesoSpan7;
        internal System.Windows.Forms.Label lblPesoSpan8;
        internal System.Windows.Forms.Label lblPesoSpan9;
        internal System.Windows.Forms.Label lblPesoVivoD;
        internal System.Windows.Forms.Label lblPesoVivoR;
        internal System.Windows.Forms.Label lblPonto;
        internal System.Windows.Forms.Label lblPortaBal;
        internal System.Windows.Forms.Label lblPortaDisplay;
        internal System.Windows.Forms.Label lblSecaoK0;
        internal System.Windows.Forms.Label lblSecaoK1;
        internal System.Windows.Forms.Label lblSecaoK2;
        internal System.Windows.Forms.Label lblSecaoK3;
        internal System.Windows.Forms.Label lblSecaoK4;
        internal System.Windows.Forms.Label lblSecaoK5;
        internal System.Windows.Forms.Label lblSecaoK6;
        internal System.Windows.Forms.Label lblSecaoK7;
        internal System.Windows.Forms.Label lblSerialDisplayTiti;
        internal System.Windows.Forms.Label lblSobreCarga;
        internal System.Windows.Forms.Label lblSoma;
        internal System.Windows.Forms.Label lblSomaD;
        internal System.Windows.Forms.Label lblSomaR;
        internal System.Windows.Forms.Label lblSpanCellK0;
        internal System.Windows.Forms.Label lblSpanCellK1;
        internal System.Windows.Forms.Label lblSpanCellK10;
        internal System.Windows.Forms.Label lblSpanCellK11;
        internal System.Windows.Forms.Label lblSpanCellK12;
        internal System.Windows.Forms.Label lblSpanCellK13;
        internal System.Windows.Forms.Label lblSpanCellK14;
        internal System.Windows.Forms.Label lblSpanCellK15;
        internal System.Windows.Forms.Label lblSpanCellK2;
        internal System.Windows.Forms.Label lblSpanCellK3;
        internal System.Windows.Forms.Label lblSpanCellK4;
        internal System.Windows.Forms.Label lblSpanCellK5;
        internal System.Windows.Forms.Label lblSpanCellK6;
        internal System.Windows.Forms.Label lblSpanCellK7;
        internal System.Windows.Forms.Label lblSpanCellK8;
        internal System.Windows.Forms.Label lblSpanCellK9;
        internal System.Windows.Forms.Label lblSpanCellTit;
        internal System.Windows.Forms.Label lblSpanTit;
        internal System.Windows.Forms.Label lblSpank;
        internal System.Windows.Forms.Label lblSpankD;
        internal System.Windows.Forms.Label lblTara;
        internal System.Windows.Forms.Label lblTaraTit;
        internal System.Windows.Forms.Label lblVivo;
        internal System.Windows.Forms.Label lblVivoS;
        internal System.Windows.Forms.Label lblZero;
        internal System.Windows.Forms.Label lblZeroD;
        internal System.Windows.Forms.Label lblZeroInicial;
        internal System.Windows.Forms.Label lblZeroInicialCap;
        internal System.Windows.Forms.Label lblZeroManualF;
        internal System.Windows.Forms.RadioButton optCelula;
        internal System.Windows.Forms.RadioButton optCelulaManual;
        internal System.Windows.Forms.RadioButton optSecao;
        internal System.Windows.Forms.RadioButton optSecaoManual;
        internal System.Windows.Forms.ProgressBar pBar;
        internal System.Windows.Forms.Timer tmrAjusteSecaoManual;
        internal System.Windows.Forms.Timer tmrError;
        internal System.Windows.Forms.Timer tmrInicializar;
        internal System.Windows.Forms.Timer tmrMostraPeso;
        internal System.Windows.Forms.Timer tmrPisca;
        internal System.Windows.Forms.Timer tmrSpan;
        internal System.Windows.Forms.Timer tmrSpanCell;
        internal System.Windows.Forms.Timer tmrZero;
        internal System.Windows.Forms.TextBox txtCapacidade;
        internal System.Windows.Forms.TextBox txtCelQtde;
        internal System.Windows.Forms.TextBox txtPortaBal;
        internal System.Windows.Forms.TextBox txtPortaDisplay;
        internal System.Windows.Forms.TextBox txtSpan;
        internal System.Windows.Forms.TextBox txtSpanCell;
        internal System.Windows.Forms.TextBox txtTara;
        internal System.Windows.Forms.TextBox txtZeroManualF;
    }
}
