/*
 * Edits the alert settings of a DigitalScale object. On Load, the form copies its thresholds, SMTP
 * account, recipient and company into the controls. On save, it checks the three numeric
 * thresholds, writes every field back, takes a screenshot, records a calibration event, writes the
 * sealing box and sets DialogResult to OK. The test button sends a sample e-mail asynchronously
 * through one shared SendMail instance, whose SendCompleted event is attached once and reports the
 * result in a message box. Another button opens the reference-capture dialog on the same data
 * object.
 */
using DigitalScaleNet.Auxiliar;
using System;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Net.Mail;
using System.Windows.Forms;
using static DigitalScaleNet.Auxiliar.SendMail;
using Font = System.Drawing.Font;

namespace DigitalScaleNet
{
    public partial class frmEnvioDeAlerta : Form
    {
        /// <summary>
        /// aDados is kept in lDados and edited directly when the user saves; the icon comes from
        /// the caller.
        /// </summary>
        public frmEnvioDeAlerta(DigitalScale aDados, Icon aIcon)
        {
            InitializeComponent();
            lDados = aDados;
            this.Icon = aIcon;
            SubscribeToEvents();
        }
        /// <summary>
        /// Keeps SubscribeToEvents from attaching the handler twice; a second attach would show
        /// every send result twice.
        /// </summary>
        private bool EventsSubscribed;
        private DigitalScale lDados;
        private void SubscribeToEvents()
        {
            if (EventsSubscribed) return;

            EventsSubscribed = true;
            oEmail.SendCompleted += oEmail_SendCompleted;
        }
        /// <summary>
        /// Shared by every Test click, which overwrites its settings each time. As a field
        /// initializer it exists before the constructor body subscribes to it.
        /// </summary>
        SendMail oEmail = new SendMail();
        private void btnSalvar_Click(object sender, EventArgs e)
        {
            // Checks the thresholds in order. The first non-numeric one shows a warning, takes
            // focus and ends the save, so nothing is written unless all three pass.
            if (!Simulate.IsNumeric(txtDerivacaoMaxima.Text))
            {
                MessageBox.Show(Fennerix.Localization.Strings.PorFavorPreenchaOCampoDeDerivacaoMaxima, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtDerivacaoMaxima.Select();
                return;
            }
            if (!Simulate.IsNumeric(txtDerivacaoInstantania.Text))
            {
                MessageBox.Show(Fennerix.Localization.Strings.PorFavorPreenchaOCampoDeDerivacaoInstantanea, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtDerivacaoInstantania.Select();
                return;
            }
            if (!Simulate.IsNumeric(txtPesoMaxSecao.Text))
            {
                MessageBox.Show(Fennerix.Localization.Strings.PorFavorPreenchaOCampoPesoMaximo, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtPesoMaxSecao.Select();
                return;
            }
            lDados.pDblDerivacaoMaxima = Convert.ToDouble(txtDerivacaoMaxima.Text);
            lDados.pDblDerivacaoInstantania = Convert.ToDouble(txtDerivacaoInstantania.Text);
            lDados.pDblPesoMaxSecao = Convert.ToDouble(txtPesoMaxSecao.Text);
            lDados.pStrEmailUsuario = txtMailUsuario.Text;
            lDados.pStrEmailSenha = txtMailSenha.Text;
            lDados.pStrEmailServidorSmtp = txtMailSmtp.Text;
            lDados.pStrEmailPortaSmtp = txtPortaSmtp.Text;
            lDados.pBlnEmailSsl = chkEnableSsl.Checked;
            lDados.pBlnEnviarEmail = chkEnviarEmailDeAlerta.Checked;
            lDados.pStrEmailPara = txtEmailPara.Text;
            lDados.pBlnAlterouNumSerie = true;
            lDados.pStrEmpresa = txtEmpresa.Text;
            // Runs after every field is copied, so the screenshot and stored record hold the new
            // values. If salvarDados throws, DialogResult is never set to OK.
            salvarDados();
            this.DialogResult = DialogResult.OK;
        }
        private void salvarDados()
        {
            // The screenshot path is stored on lDados before the calibration event is registered
            // and the sealing box written.
            lDados.pStrArquivoPrintScreen = Funcs.SalvaPrintDaTela(this, lDados.pStrPastaProgramData, lDados.pStrNome, lDados.numeroDeSerie, "ConfigAlerta");

            lDados.RegistraCalibracao(Fennerix.Constantes.TipoEvento.ConfigEnvioAlerta);
            lDados.GravarSealingBox();
        }
        private void btnCancelar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void btnTestar_Click(object sender, EventArgs e)
        {
            Fncbase.ExibeErro lErro = new Fncbase.ExibeErro(lDados.pStrTitulo);
            btnTestar_Click_strEmailPara = txtEmailPara.Text;

            try
            {
                oEmail.AutenticarServidor = true;
                oEmail.ServidorSmtp = txtMailSmtp.Text;
                oEmail.Usuario = txtMailUsuario.Text;
                oEmail.Senha = txtMailSenha.Text;
                // A non-integer port throws here, before anything is sent, and goes to the catch,
                // where lErro shows it.
                oEmail.PortaSmtp = Convert.ToInt32(txtPortaSmtp.Text);
                oEmail.EnableSsl = chkEnableSsl.Checked;
                oEmail.From = txtMailUsuario.Text;
                oEmail.Para = btnTestar_Click_strEmailPara;
                oEmail.Assunto = Fennerix.Localization.Strings.TesteDeNotificacaoDePesagem + " - " + lDados.pStrEmpresa;
                oEmail.Corpo = Fennerix.Localization.Strings.TesteDeEnvioDeEmailAPartirDoSoftware_ + this.ProductName;
                oEmail.BodyHtml = true;
                // Acao is set only after the port conversion, so errors raised earlier carry no
                // action text.
                lErro.Acao = Fennerix.Localization.Strings.EnviandoEmail;
                // A false return shows oEmail.Erro at once. Otherwise the result arrives later
                // through SendCompleted, in oEmail_SendCompleted.
                if (!oEmail.EnviarAssincrono())
                {
                    MessageBox.Show(Fennerix.Localization.Strings.ErroAoEnviarEmail_ + oEmail.Erro);
                }
            }
            catch (Exception ex)
            {
                lErro.Exibir(ex);
            }
        }

        private string btnTestar_Click_strEmailPara;
        /// <summary>
        /// Reverses btnSalvar_Click's copy, except pBlnAlterouNumSerie and the screenshot path,
        /// which only saving sets.
        /// </summary>
        private void frmEnvioDeAlerta_Load(object sender, EventArgs e)
        {
            txtMailUsuario.Text = lDados.pStrEmailUsuario;
            txtMailSenha.Text = lDados.pStrEmailSenha;
            txtMailSmtp.Text = lDados.pStrEmailServidorSmtp;
            txtPortaSmtp.Text = lDados.pStrEmailPortaSmtp;
            chkEnableSsl.Checked = lDados.pBlnEmailSsl;
            chkEnviarEmailDeAlerta.Checked = lDados.pBlnEnviarEmail;
            txtDerivacaoMaxima.Text = lDados.pDblDerivacaoMaxima.ToString();
            txtDerivacaoInstantania.Text = lDados.pDblDerivacaoInstantania.ToString();
            txtPesoMaxSecao.Text = lDados.pDblPesoMaxSecao.ToString();
            txtEmailPara.Text = lDados.pStrEmailPara;
            txtEmpresa.Text = lDados.pStrEmpresa;
        }

        /// <summary>
        /// A non-empty Erro is a failure and is shown after a localized prefix; null or empty means
        /// the test e-mail was sent.
        /// </summary>
        private void oEmail_SendCompleted(string Erro)
        {
            if (!string.IsNullOrEmpty(Erro))
            {
                MessageBox.Show(Fennerix.Localization.Strings.FalhaAoEnviarEmail + Erro);
                return;
            }
            MessageBox.Show(Fennerix.Localization.Strings.EmailEnviadoComSucesso);
        }

        private void Label4_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The modal dialog works on the same lDados; this form's text boxes are not reloaded after
        /// it closes.
        /// </summary>
        private void btnPegarReferencias_Click(object sender, EventArgs e)
        {
            frmPegarReferencia lfrm = new frmPegarReferencia(lDados, Icon);
            lfrm.ShowDialog();
        }


    }
}
