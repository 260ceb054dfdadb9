using System;
using System.Drawing;
using System.Windows.Forms;
using DigitalScaleNet.Constantes;
using DigitalScaleNet.Modelo;
using DigitalScaleNet.Repositorio;
using Google.Cloud.Firestore;

namespace DigitalScaleNet.Licenca
{
    /// <summary>
    /// Pede a licença da nuvem para esta balança: entra com o usuário do parceiro, envia a
    /// requisição (dados da balança e da máquina) e passa a escutar a softkey que a atende.
    /// </summary>
    internal class AtivarNuvemForm : Form
    {
        private readonly DigitalScale lDados;
        internal TextBox txtEmail;
        internal TextBox txtSenha;
        internal Button btnAtivar;
        internal Button btnFechar;
        internal Label lblMsg;

        public AtivarNuvemForm(Icon aIcon, DigitalScale aDados)
        {
            lDados = aDados;
            var lblEmail = new Label { Text = "E-mail:", Location = new Point(12, 16), AutoSize = true };
            txtEmail = new TextBox { Location = new Point(80, 12), Size = new Size(232, 20) };
            var lblSenha = new Label { Text = "Senha:", Location = new Point(12, 46), AutoSize = true };
            txtSenha = new TextBox { Location = new Point(80, 42), Size = new Size(232, 20), UseSystemPasswordChar = true };
            lblMsg = new Label { Location = new Point(12, 72), Size = new Size(300, 36) };
            btnAtivar = new Button { Text = "Ativar", Location = new Point(156, 114), Size = new Size(75, 25) };
            btnFechar = new Button { Text = "Fechar", Location = new Point(237, 114), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            btnAtivar.Click += async (s, e) =>
            {
                btnAtivar.Enabled = false;
                lblMsg.Text = await SolicitarAsync();
                btnAtivar.Enabled = true;
            };
            Controls.AddRange(new Control[] { lblEmail, txtEmail, lblSenha, txtSenha, lblMsg, btnAtivar, btnFechar });
            AcceptButton = btnAtivar;
            CancelButton = btnFechar;
            ClientSize = new Size(324, 151);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Icon = aIcon;
            Text = "Ativar nuvem";
        }

        private async System.Threading.Tasks.Task<string> SolicitarAsync()
        {
            if (V.weighnet == null)
            {
                V.weighnet = new WeighnetRepo();
                await V.weighnet.IniciarAsync(false);
            }
            if (!await V.weighnet.FazerLoginAsync(txtEmail.Text.Trim(), txtSenha.Text, true))
                return "Não foi possível fazer login";
            if (!V.weighnet.InstanciarBanco())
                return "Não foi possível acessar a nuvem";
            var requisicao = new Requisicao()
            {
                SoftkeyId = lDados.weighnetIdSb,
                WeighnetId = lDados.weighnetIdSb,
                Parceiro = V.weighnet.Usuario?.Claims?.Parceiro,
                Maquina = V.maquina ?? WeighnetRepo.LerMachineInfo(),
                DataDaMaquina = Timestamp.GetCurrentTimestamp(),
                Usuario = V.weighnet.Usuario,
                VincularMaquina = true,
                CelQtde = lDados.celQtde,
                Capacidade = lDados.capacidade,
                CasasDecimais = lDados.casasDecimais,
                Incremento = lDados.incremento,
                NumeroDeSerie = lDados.numeroDeSerie,
                HashSb = lDados.hashSb,
                VersaoFennerix = lDados.versaoFennerix,
                TipoAd = lDados.tipoAd.ToString()
            };
            string reqSoftkeyId = await V.weighnet.SolicitarLicencaAsync(requisicao);
            if (reqSoftkeyId == null)
                return "Não foi possível solicitar a licença";
            lDados.tokenRepo?.LerRealTime(reqSoftkeyId);
            return "Licença solicitada, aguardando a liberação";
        }
    }
}
