namespace DigitalScaleNet {
  partial class FrmHistorico {

    private System.ComponentModel.IContainer components;

    [System.Diagnostics.DebuggerNonUserCode]
    protected override void Dispose(bool disposing) {
      try {
        if (disposing && components != null) {
          components.Dispose();
        }
      }
      finally {
        base.Dispose(disposing);
      }
    }

    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmHistorico));
      this.frmPeriodo = new System.Windows.Forms.GroupBox();
      this.dtpDataF = new System.Windows.Forms.DateTimePicker();
      this.dtpDataI = new System.Windows.Forms.DateTimePicker();
      this.Label6 = new System.Windows.Forms.Label();
      this.GroupBox1 = new System.Windows.Forms.GroupBox();
      this.grpAlertas = new System.Windows.Forms.GroupBox();
      this.chkAlertas = new System.Windows.Forms.CheckBox();
      this.chkVidaUtilCelula = new System.Windows.Forms.CheckBox();
      this.chkDerivvacaoInstantanea = new System.Windows.Forms.CheckBox();
      this.chkFalhaSealingBox = new System.Windows.Forms.CheckBox();
      this.chkSobreCargaSecao = new System.Windows.Forms.CheckBox();
      this.chkSobreCargaCelula = new System.Windows.Forms.CheckBox();
      this.chkFalhaCelula = new System.Windows.Forms.CheckBox();
      this.chkSobreCargaGeral = new System.Windows.Forms.CheckBox();
      this.grpConfiguracao = new System.Windows.Forms.GroupBox();
      this.CheckBox1 = new System.Windows.Forms.CheckBox();
      this.chkConfigEnvioAlerta = new System.Windows.Forms.CheckBox();
      this.chkReferenciaMonitoramento = new System.Windows.Forms.CheckBox();
      this.chkConfiguracao = new System.Windows.Forms.CheckBox();
      this.chkIdentificacaoBalanca = new System.Windows.Forms.CheckBox();
      this.chkImportacaoDadosCalibracao = new System.Windows.Forms.CheckBox();
      this.chkEnderecamentoCelulas = new System.Windows.Forms.CheckBox();
      this.chkConfigGeral = new System.Windows.Forms.CheckBox();
      this.chkConfigUsuario = new System.Windows.Forms.CheckBox();
      this.chkCadastroDeIndicadores = new System.Windows.Forms.CheckBox();
      this.chkConfigBalanca = new System.Windows.Forms.CheckBox();
      this.grpCalibracao = new System.Windows.Forms.GroupBox();
      this.chkCalibracaoDeSpan = new System.Windows.Forms.CheckBox();
      this.chkCalibracaoDeSecao = new System.Windows.Forms.CheckBox();
      this.chkCalibracao = new System.Windows.Forms.CheckBox();
      this.chkCalibracaoDeCelula = new System.Windows.Forms.CheckBox();
      this.chkCalibracaoDeZero = new System.Windows.Forms.CheckBox();
      this.btnMostrarRelatorio = new System.Windows.Forms.Button();
      this.btnVoltar = new System.Windows.Forms.Button();
      this.GroupBox2 = new System.Windows.Forms.GroupBox();
      this.cmbIndicador = new System.Windows.Forms.ComboBox();
      this.grpCelula = new System.Windows.Forms.GroupBox();
      this.cmbCelula = new System.Windows.Forms.ComboBox();
      this.frmPeriodo.SuspendLayout();
      this.GroupBox1.SuspendLayout();
      this.grpAlertas.SuspendLayout();
      this.grpConfiguracao.SuspendLayout();
      this.grpCalibracao.SuspendLayout();
      this.GroupBox2.SuspendLayout();
      this.grpCelula.SuspendLayout();
      this.SuspendLayout();
      // 
      // frmPeriodo
      // 
      this.frmPeriodo.AccessibleDescription = null;
      this.frmPeriodo.AccessibleName = null;
      resources.ApplyResources(this.frmPeriodo, "frmPeriodo");
      this.frmPeriodo.BackColor = System.Drawing.SystemColors.Control;
      this.frmPeriodo.BackgroundImage = null;
      this.frmPeriodo.Controls.Add(this.dtpDataF);
      this.frmPeriodo.Controls.Add(this.dtpDataI);
      this.frmPeriodo.Controls.Add(this.Label6);
      this.frmPeriodo.ForeColor = System.Drawing.SystemColors.ControlText;
      this.frmPeriodo.Name = "frmPeriodo";
      this.frmPeriodo.TabStop = false;
      // 
      // dtpDataF
      // 
      this.dtpDataF.AccessibleDescription = null;
      this.dtpDataF.AccessibleName = null;
      resources.ApplyResources(this.dtpDataF, "dtpDataF");
      this.dtpDataF.BackgroundImage = null;
      this.dtpDataF.CalendarFont = null;
      this.dtpDataF.Checked = false;
      this.dtpDataF.CustomFormat = null;
      this.dtpDataF.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dtpDataF.Name = "dtpDataF";
      // 
      // dtpDataI
      // 
      this.dtpDataI.AccessibleDescription = null;
      this.dtpDataI.AccessibleName = null;
      resources.ApplyResources(this.dtpDataI, "dtpDataI");
      this.dtpDataI.BackgroundImage = null;
      this.dtpDataI.CalendarFont = null;
      this.dtpDataI.Checked = false;
      this.dtpDataI.CustomFormat = null;
      this.dtpDataI.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dtpDataI.Name = "dtpDataI";
      // 
      // Label6
      // 
      this.Label6.AccessibleDescription = null;
      this.Label6.AccessibleName = null;
      resources.ApplyResources(this.Label6, "Label6");
      this.Label6.BackColor = System.Drawing.SystemColors.Control;
      this.Label6.Cursor = System.Windows.Forms.Cursors.Default;
      this.Label6.ForeColor = System.Drawing.SystemColors.ControlText;
      this.Label6.Name = "Label6";
      // 
      // GroupBox1
      // 
      this.GroupBox1.AccessibleDescription = null;
      this.GroupBox1.AccessibleName = null;
      resources.ApplyResources(this.GroupBox1, "GroupBox1");
      this.GroupBox1.BackgroundImage = null;
      this.GroupBox1.Controls.Add(this.grpAlertas);
      this.GroupBox1.Controls.Add(this.grpConfiguracao);
      this.GroupBox1.Controls.Add(this.grpCalibracao);
      this.GroupBox1.Name = "GroupBox1";
      this.GroupBox1.TabStop = false;
      // 
      // grpAlertas
      // 
      this.grpAlertas.AccessibleDescription = null;
      this.grpAlertas.AccessibleName = null;
      resources.ApplyResources(this.grpAlertas, "grpAlertas");
      this.grpAlertas.BackgroundImage = null;
      this.grpAlertas.Controls.Add(this.chkAlertas);
      this.grpAlertas.Controls.Add(this.chkVidaUtilCelula);
      this.grpAlertas.Controls.Add(this.chkDerivvacaoInstantanea);
      this.grpAlertas.Controls.Add(this.chkFalhaSealingBox);
      this.grpAlertas.Controls.Add(this.chkSobreCargaSecao);
      this.grpAlertas.Controls.Add(this.chkSobreCargaCelula);
      this.grpAlertas.Controls.Add(this.chkFalhaCelula);
      this.grpAlertas.Controls.Add(this.chkSobreCargaGeral);
      this.grpAlertas.Font = null;
      this.grpAlertas.Name = "grpAlertas";
      this.grpAlertas.TabStop = false;
      // 
      // chkAlertas
      // 
      this.chkAlertas.AccessibleDescription = null;
      this.chkAlertas.AccessibleName = null;
      resources.ApplyResources(this.chkAlertas, "chkAlertas");
      this.chkAlertas.BackgroundImage = null;
      this.chkAlertas.ForeColor = System.Drawing.Color.MediumBlue;
      this.chkAlertas.Name = "chkAlertas";
      this.chkAlertas.Tag = "-1";
      this.chkAlertas.UseVisualStyleBackColor = true;
      // 
      // chkVidaUtilCelula
      // 
      this.chkVidaUtilCelula.AccessibleDescription = null;
      this.chkVidaUtilCelula.AccessibleName = null;
      resources.ApplyResources(this.chkVidaUtilCelula, "chkVidaUtilCelula");
      this.chkVidaUtilCelula.BackgroundImage = null;
      this.chkVidaUtilCelula.Name = "chkVidaUtilCelula";
      this.chkVidaUtilCelula.Tag = "13";
      this.chkVidaUtilCelula.UseVisualStyleBackColor = true;
      // 
      // chkDerivvacaoInstantanea
      // 
      this.chkDerivvacaoInstantanea.AccessibleDescription = null;
      this.chkDerivvacaoInstantanea.AccessibleName = null;
      resources.ApplyResources(this.chkDerivvacaoInstantanea, "chkDerivvacaoInstantanea");
      this.chkDerivvacaoInstantanea.BackgroundImage = null;
      this.chkDerivvacaoInstantanea.Name = "chkDerivvacaoInstantanea";
      this.chkDerivvacaoInstantanea.Tag = "14";
      this.chkDerivvacaoInstantanea.UseVisualStyleBackColor = true;
      // 
      // chkFalhaSealingBox
      // 
      this.chkFalhaSealingBox.AccessibleDescription = null;
      this.chkFalhaSealingBox.AccessibleName = null;
      resources.ApplyResources(this.chkFalhaSealingBox, "chkFalhaSealingBox");
      this.chkFalhaSealingBox.BackgroundImage = null;
      this.chkFalhaSealingBox.Name = "chkFalhaSealingBox";
      this.chkFalhaSealingBox.Tag = "18";
      this.chkFalhaSealingBox.UseVisualStyleBackColor = true;
      // 
      // chkSobreCargaSecao
      // 
      this.chkSobreCargaSecao.AccessibleDescription = null;
      this.chkSobreCargaSecao.AccessibleName = null;
      resources.ApplyResources(this.chkSobreCargaSecao, "chkSobreCargaSecao");
      this.chkSobreCargaSecao.BackgroundImage = null;
      this.chkSobreCargaSecao.Name = "chkSobreCargaSecao";
      this.chkSobreCargaSecao.Tag = "11";
      this.chkSobreCargaSecao.UseVisualStyleBackColor = true;
      // 
      // chkSobreCargaCelula
      // 
      this.chkSobreCargaCelula.AccessibleDescription = null;
      this.chkSobreCargaCelula.AccessibleName = null;
      resources.ApplyResources(this.chkSobreCargaCelula, "chkSobreCargaCelula");
      this.chkSobreCargaCelula.BackgroundImage = null;
      this.chkSobreCargaCelula.Name = "chkSobreCargaCelula";
      this.chkSobreCargaCelula.Tag = "12";
      this.chkSobreCargaCelula.UseVisualStyleBackColor = true;
      // 
      // chkFalhaCelula
      // 
      this.chkFalhaCelula.AccessibleDescription = null;
      this.chkFalhaCelula.AccessibleName = null;
      resources.ApplyResources(this.chkFalhaCelula, "chkFalhaCelula");
      this.chkFalhaCelula.BackgroundImage = null;
      this.chkFalhaCelula.Name = "chkFalhaCelula";
      this.chkFalhaCelula.Tag = "17";
      this.chkFalhaCelula.UseVisualStyleBackColor = true;
      // 
      // chkSobreCargaGeral
      // 
      this.chkSobreCargaGeral.AccessibleDescription = null;
      this.chkSobreCargaGeral.AccessibleName = null;
      resources.ApplyResources(this.chkSobreCargaGeral, "chkSobreCargaGeral");
      this.chkSobreCargaGeral.BackgroundImage = null;
      this.chkSobreCargaGeral.Name = "chkSobreCargaGeral";
      this.chkSobreCargaGeral.Tag = "10";
      this.chkSobreCargaGeral.UseVisualStyleBackColor = true;
      // 
      // grpConfiguracao
      // 
      this.grpConfiguracao.AccessibleDescription = null;
      this.grpConfiguracao.AccessibleName = null;
      resources.ApplyResources(this.grpConfiguracao, "grpConfiguracao");
      this.grpConfiguracao.BackgroundImage = null;
      this.grpConfiguracao.Controls.Add(this.CheckBox1);
      this.grpConfiguracao.Controls.Add(this.chkConfigEnvioAlerta);
      this.grpConfiguracao.Controls.Add(this.chkReferenciaMonitoramento);
      this.grpConfiguracao.Controls.Add(this.chkConfiguracao);
      this.grpConfiguracao.Controls.Add(this.chkIdentificacaoBalanca);
      this.grpConfiguracao.Controls.Add(this.chkImportacaoDadosCalibracao);
      this.grpConfiguracao.Controls.Add(this.chkEnderecamentoCelulas);
      this.grpConfiguracao.Controls.Add(this.chkConfigGeral);
      this.grpConfiguracao.Controls.Add(this.chkConfigUsuario);
      this.grpConfiguracao.Controls.Add(this.chkCadastroDeIndicadores);
      this.grpConfiguracao.Controls.Add(this.chkConfigBalanca);
      this.grpConfiguracao.Font = null;
      this.grpConfiguracao.Name = "grpConfiguracao";
      this.grpConfiguracao.TabStop = false;
      // 
      // CheckBox1
      // 
      this.CheckBox1.AccessibleDescription = null;
      this.CheckBox1.AccessibleName = null;
      resources.ApplyResources(this.CheckBox1, "CheckBox1");
      this.CheckBox1.BackgroundImage = null;
      this.CheckBox1.Name = "CheckBox1";
      this.CheckBox1.Tag = "23";
      this.CheckBox1.UseVisualStyleBackColor = true;
      // 
      // chkConfigEnvioAlerta
      // 
      this.chkConfigEnvioAlerta.AccessibleDescription = null;
      this.chkConfigEnvioAlerta.AccessibleName = null;
      resources.ApplyResources(this.chkConfigEnvioAlerta, "chkConfigEnvioAlerta");
      this.chkConfigEnvioAlerta.BackgroundImage = null;
      this.chkConfigEnvioAlerta.Name = "chkConfigEnvioAlerta";
      this.chkConfigEnvioAlerta.Tag = "16";
      this.chkConfigEnvioAlerta.UseVisualStyleBackColor = true;
      // 
      // chkReferenciaMonitoramento
      // 
      this.chkReferenciaMonitoramento.AccessibleDescription = null;
      this.chkReferenciaMonitoramento.AccessibleName = null;
      resources.ApplyResources(this.chkReferenciaMonitoramento, "chkReferenciaMonitoramento");
      this.chkReferenciaMonitoramento.BackgroundImage = null;
      this.chkReferenciaMonitoramento.Name = "chkReferenciaMonitoramento";
      this.chkReferenciaMonitoramento.Tag = "21";
      this.chkReferenciaMonitoramento.UseVisualStyleBackColor = true;
      // 
      // chkConfiguracao
      // 
      this.chkConfiguracao.AccessibleDescription = null;
      this.chkConfiguracao.AccessibleName = null;
      resources.ApplyResources(this.chkConfiguracao, "chkConfiguracao");
      this.chkConfiguracao.BackgroundImage = null;
      this.chkConfiguracao.ForeColor = System.Drawing.Color.MediumBlue;
      this.chkConfiguracao.Name = "chkConfiguracao";
      this.chkConfiguracao.Tag = "-1";
      this.chkConfiguracao.UseVisualStyleBackColor = true;
      // 
      // chkIdentificacaoBalanca
      // 
      this.chkIdentificacaoBalanca.AccessibleDescription = null;
      this.chkIdentificacaoBalanca.AccessibleName = null;
      resources.ApplyResources(this.chkIdentificacaoBalanca, "chkIdentificacaoBalanca");
      this.chkIdentificacaoBalanca.BackgroundImage = null;
      this.chkIdentificacaoBalanca.Name = "chkIdentificacaoBalanca";
      this.chkIdentificacaoBalanca.Tag = "8";
      this.chkIdentificacaoBalanca.UseVisualStyleBackColor = true;
      // 
      // chkImportacaoDadosCalibracao
      // 
      this.chkImportacaoDadosCalibracao.AccessibleDescription = null;
      this.chkImportacaoDadosCalibracao.AccessibleName = null;
      resources.ApplyResources(this.chkImportacaoDadosCalibracao, "chkImportacaoDadosCalibracao");
      this.chkImportacaoDadosCalibracao.BackgroundImage = null;
      this.chkImportacaoDadosCalibracao.Name = "chkImportacaoDadosCalibracao";
      this.chkImportacaoDadosCalibracao.Tag = "9";
      this.chkImportacaoDadosCalibracao.UseVisualStyleBackColor = true;
      // 
      // chkEnderecamentoCelulas
      // 
      this.chkEnderecamentoCelulas.AccessibleDescription = null;
      this.chkEnderecamentoCelulas.AccessibleName = null;
      resources.ApplyResources(this.chkEnderecamentoCelulas, "chkEnderecamentoCelulas");
      this.chkEnderecamentoCelulas.BackgroundImage = null;
      this.chkEnderecamentoCelulas.Name = "chkEnderecamentoCelulas";
      this.chkEnderecamentoCelulas.Tag = "7";
      this.chkEnderecamentoCelulas.UseVisualStyleBackColor = true;
      // 
      // chkConfigGeral
      // 
      this.chkConfigGeral.AccessibleDescription = null;
      this.chkConfigGeral.AccessibleName = null;
      resources.ApplyResources(this.chkConfigGeral, "chkConfigGeral");
      this.chkConfigGeral.BackgroundImage = null;
      this.chkConfigGeral.Name = "chkConfigGeral";
      this.chkConfigGeral.Tag = "6";
      this.chkConfigGeral.UseVisualStyleBackColor = true;
      // 
      // chkConfigUsuario
      // 
      this.chkConfigUsuario.AccessibleDescription = null;
      this.chkConfigUsuario.AccessibleName = null;
      resources.ApplyResources(this.chkConfigUsuario, "chkConfigUsuario");
      this.chkConfigUsuario.BackgroundImage = null;
      this.chkConfigUsuario.Name = "chkConfigUsuario";
      this.chkConfigUsuario.Tag = "19";
      this.chkConfigUsuario.UseVisualStyleBackColor = true;
      // 
      // chkCadastroDeIndicadores
      // 
      this.chkCadastroDeIndicadores.AccessibleDescription = null;
      this.chkCadastroDeIndicadores.AccessibleName = null;
      resources.ApplyResources(this.chkCadastroDeIndicadores, "chkCadastroDeIndicadores");
      this.chkCadastroDeIndicadores.BackgroundImage = null;
      this.chkCadastroDeIndicadores.Name = "chkCadastroDeIndicadores";
      this.chkCadastroDeIndicadores.Tag = "20";
      this.chkCadastroDeIndicadores.UseVisualStyleBackColor = true;
      // 
      // chkConfigBalanca
      // 
      this.chkConfigBalanca.AccessibleDescription = null;
      this.chkConfigBalanca.AccessibleName = null;
      resources.ApplyResources(this.chkConfigBalanca, "chkConfigBalanca");
      this.chkConfigBalanca.BackgroundImage = null;
      this.chkConfigBalanca.Name = "chkConfigBalanca";
      this.chkConfigBalanca.Tag = "5";
      this.chkConfigBalanca.UseVisualStyleBackColor = true;
      // 
      // grpCalibracao
      // 
      this.grpCalibracao.AccessibleDescription = null;
      this.grpCalibracao.AccessibleName = null;
      resources.ApplyResources(this.grpCalibracao, "grpCalibracao");
      this.grpCalibracao.BackgroundImage = null;
      this.grpCalibracao.Controls.Add(this.chkCalibracaoDeSpan);
      this.grpCalibracao.Controls.Add(this.chkCalibracaoDeSecao);
      this.grpCalibracao.Controls.Add(this.chkCalibracao);
      this.grpCalibracao.Controls.Add(this.chkCalibracaoDeCelula);
      this.grpCalibracao.Controls.Add(this.chkCalibracaoDeZero);
      this.grpCalibracao.Font = null;
      this.grpCalibracao.Name = "grpCalibracao";
      this.grpCalibracao.TabStop = false;
      // 
      // chkCalibracaoDeSpan
      // 
      this.chkCalibracaoDeSpan.AccessibleDescription = null;
      this.chkCalibracaoDeSpan.AccessibleName = null;
      resources.ApplyResources(this.chkCalibracaoDeSpan, "chkCalibracaoDeSpan");
      this.chkCalibracaoDeSpan.BackgroundImage = null;
      this.chkCalibracaoDeSpan.Name = "chkCalibracaoDeSpan";
      this.chkCalibracaoDeSpan.Tag = "2";
      this.chkCalibracaoDeSpan.UseVisualStyleBackColor = true;
      // 
      // chkCalibracaoDeSecao
      // 
      this.chkCalibracaoDeSecao.AccessibleDescription = null;
      this.chkCalibracaoDeSecao.AccessibleName = null;
      resources.ApplyResources(this.chkCalibracaoDeSecao, "chkCalibracaoDeSecao");
      this.chkCalibracaoDeSecao.BackgroundImage = null;
      this.chkCalibracaoDeSecao.Name = "chkCalibracaoDeSecao";
      this.chkCalibracaoDeSecao.Tag = "3";
      this.chkCalibracaoDeSecao.UseVisualStyleBackColor = true;
      // 
      // chkCalibracao
      // 
      this.chkCalibracao.AccessibleDescription = null;
      this.chkCalibracao.AccessibleName = null;
      resources.ApplyResources(this.chkCalibracao, "chkCalibracao");
      this.chkCalibracao.BackgroundImage = null;
      this.chkCalibracao.ForeColor = System.Drawing.Color.MediumBlue;
      this.chkCalibracao.Name = "chkCalibracao";
      this.chkCalibracao.Tag = "-1";
      this.chkCalibracao.UseVisualStyleBackColor = true;
      // 
      // chkCalibracaoDeCelula
      // 
      this.chkCalibracaoDeCelula.AccessibleDescription = null;
      this.chkCalibracaoDeCelula.AccessibleName = null;
      resources.ApplyResources(this.chkCalibracaoDeCelula, "chkCalibracaoDeCelula");
      this.chkCalibracaoDeCelula.BackgroundImage = null;
      this.chkCalibracaoDeCelula.Name = "chkCalibracaoDeCelula";
      this.chkCalibracaoDeCelula.Tag = "4";
      this.chkCalibracaoDeCelula.UseVisualStyleBackColor = true;
      // 
      // chkCalibracaoDeZero
      // 
      this.chkCalibracaoDeZero.AccessibleDescription = null;
      this.chkCalibracaoDeZero.AccessibleName = null;
      resources.ApplyResources(this.chkCalibracaoDeZero, "chkCalibracaoDeZero");
      this.chkCalibracaoDeZero.BackgroundImage = null;
      this.chkCalibracaoDeZero.Name = "chkCalibracaoDeZero";
      this.chkCalibracaoDeZero.Tag = "1";
      this.chkCalibracaoDeZero.UseVisualStyleBackColor = true;
      // 
      // btnMostrarRelatorio
      // 
      this.btnMostrarRelatorio.AccessibleDescription = null;
      this.btnMostrarRelatorio.AccessibleName = null;
      resources.ApplyResources(this.btnMostrarRelatorio, "btnMostrarRelatorio");
      this.btnMostrarRelatorio.BackgroundImage = null;
      this.btnMostrarRelatorio.Font = null;
      this.btnMostrarRelatorio.Name = "btnMostrarRelatorio";
      this.btnMostrarRelatorio.UseVisualStyleBackColor = true;
      // 
      // btnVoltar
      // 
      this.btnVoltar.AccessibleDescription = null;
      this.btnVoltar.AccessibleName = null;
      resources.ApplyResources(this.btnVoltar, "btnVoltar");
      this.btnVoltar.BackgroundImage = null;
      this.btnVoltar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnVoltar.Font = null;
      this.btnVoltar.Name = "btnVoltar";
      this.btnVoltar.UseVisualStyleBackColor = true;
      // 
      // GroupBox2
      // 
      this.GroupBox2.AccessibleDescription = null;
      this.GroupBox2.AccessibleName = null;
      resources.ApplyResources(this.GroupBox2, "GroupBox2");
      this.GroupBox2.BackgroundImage = null;
      this.GroupBox2.Controls.Add(this.cmbIndicador);
      this.GroupBox2.Name = "GroupBox2";
      this.GroupBox2.TabStop = false;
      // 
      // cmbIndicador
      // 
      this.cmbIndicador.AccessibleDescription = null;
      this.cmbIndicador.AccessibleName = null;
      resources.ApplyResources(this.cmbIndicador, "cmbIndicador");
      this.cmbIndicador.BackgroundImage = null;
      this.cmbIndicador.FormattingEnabled = true;
      this.cmbIndicador.Name = "cmbIndicador";
      // 
      // grpCelula
      // 
      this.grpCelula.AccessibleDescription = null;
      this.grpCelula.AccessibleName = null;
      resources.ApplyResources(this.grpCelula, "grpCelula");
      this.grpCelula.BackgroundImage = null;
      this.grpCelula.Controls.Add(this.cmbCelula);
      this.grpCelula.Name = "grpCelula";
      this.grpCelula.TabStop = false;
      // 
      // cmbCelula
      // 
      this.cmbCelula.AccessibleDescription = null;
      this.cmbCelula.AccessibleName = null;
      resources.ApplyResources(this.cmbCelula, "cmbCelula");
      this.cmbCelula.BackgroundImage = null;
      this.cmbCelula.FormattingEnabled = true;
      this.cmbCelula.Name = "cmbCelula";
      // 
      // FrmHistorico
      // 
      this.AcceptButton = this.btnMostrarRelatorio;
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundImage = null;
      this.CancelButton = this.btnVoltar;
      this.Controls.Add(this.grpCelula);
      this.Controls.Add(this.GroupBox2);
      this.Controls.Add(this.btnVoltar);
      this.Controls.Add(this.btnMostrarRelatorio);
      this.Controls.Add(this.GroupBox1);
      this.Controls.Add(this.frmPeriodo);
      this.Font = null;
      this.Icon = null;
      this.Name = "frmHistorico";
      this.frmPeriodo.ResumeLayout(false);
      this.GroupBox1.ResumeLayout(false);
      this.grpAlertas.ResumeLayout(false);
      this.grpAlertas.PerformLayout();
      this.grpConfiguracao.ResumeLayout(false);
      this.grpConfiguracao.PerformLayout();
      this.grpCalibracao.ResumeLayout(false);
      this.grpCalibracao.PerformLayout();
      this.GroupBox2.ResumeLayout(false);
      this.grpCelula.ResumeLayout(false);
      this.ResumeLayout(false);
      this.Load += new System.EventHandler(this.frmRelatorios_Load);
      this.btnMostrarRelatorio.Click += new System.EventHandler(this.btnMostrarRelatorio_Click);
    }

    public System.Windows.Forms.GroupBox frmPeriodo;
    internal System.Windows.Forms.DateTimePicker dtpDataF;
    internal System.Windows.Forms.DateTimePicker dtpDataI;
    public System.Windows.Forms.Label Label6;
    internal System.Windows.Forms.GroupBox GroupBox1;
    internal System.Windows.Forms.CheckBox chkCalibracao;
    internal System.Windows.Forms.GroupBox grpCalibracao;
    internal System.Windows.Forms.CheckBox chkCalibracaoDeSpan;
    internal System.Windows.Forms.CheckBox chkCalibracaoDeSecao;
    internal System.Windows.Forms.CheckBox chkCalibracaoDeCelula;
    internal System.Windows.Forms.CheckBox chkCalibracaoDeZero;
    internal System.Windows.Forms.CheckBox chkConfiguracao;
    internal System.Windows.Forms.GroupBox grpConfiguracao;
    internal System.Windows.Forms.CheckBox chkReferenciaMonitoramento;
    internal System.Windows.Forms.CheckBox chkIdentificacaoBalanca;
    internal System.Windows.Forms.CheckBox chkImportacaoDadosCalibracao;
    internal System.Windows.Forms.CheckBox chkEnderecamentoCelulas;
    internal System.Windows.Forms.CheckBox chkConfigGeral;
    internal System.Windows.Forms.CheckBox chkConfigUsuario;
    internal System.Windows.Forms.CheckBox chkCadastroDeIndicadores;
    internal System.Windows.Forms.CheckBox chkConfigBalanca;
    internal System.Windows.Forms.CheckBox chkAlertas;
    internal System.Windows.Forms.GroupBox grpAlertas;
    internal System.Windows.Forms.CheckBox chkVidaUtilCelula;
    internal System.Windows.Forms.CheckBox chkDerivvacaoInstantanea;
    internal System.Windows.Forms.CheckBox chkFalhaSealingBox;
    internal System.Windows.Forms.CheckBox chkSobreCargaSecao;
    internal System.Windows.Forms.CheckBox chkSobreCargaCelula;
    internal System.Windows.Forms.CheckBox chkFalhaCelula;
    internal System.Windows.Forms.CheckBox chkSobreCargaGeral;
    internal System.Windows.Forms.CheckBox chkConfigEnvioAlerta;
    internal System.Windows.Forms.Button btnMostrarRelatorio;
    internal System.Windows.Forms.Button btnVoltar;
    internal System.Windows.Forms.GroupBox GroupBox2;
    internal System.Windows.Forms.ComboBox cmbIndicador;
    internal System.Windows.Forms.GroupBox grpCelula;
    internal System.Windows.Forms.ComboBox cmbCelula;
    internal System.Windows.Forms.CheckBox CheckBox1;
  }
}
