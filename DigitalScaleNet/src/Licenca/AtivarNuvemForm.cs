/*
 * Logs in to the cloud account and requests or reactivates this scale's license, enabling each
 * control as the previous step succeeds. The flow is: sign in, then the groups fill the combo,
 * then the chosen group fills the scale list, then a scale can be requested or reactivated. The
 * WeighnetRepo held in V.weighnet is created on the first login and reused after that. Once a
 * request is accepted, the form hands its id to tokenRepo.LerRealTime. Any later change to the
 * license comes back through OnSoftkeyUpdate, which this form subscribes to while it is open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DigitalScaleNet.Constantes;
using DigitalScaleNet.Modelo;
using DigitalScaleNet.Repositorio;
using Firebase.Auth;
using Google.Cloud.Firestore;

namespace DigitalScaleNet.Licenca
{
    /// <summary>
    /// Nuvem: entra na conta (e-mail e senha), lista os grupos e as balanças do parceiro e
    /// solicita ou reativa a licença desta balança nesta máquina. A licença só vale depois de
    /// ativada pelo servidor (o token assinado que o TokenRepo confere).
    /// </summary>
    internal class AtivarNuvemForm : Form
    {
        /// <summary>
        /// Scale data shared with the caller, including the TokenRepo that holds the checked
        /// license and the values copied into each request.
        /// </summary>
        private readonly DigitalScale lDados;
        /// <summary>
        /// Null until the first login click copies V.weighnet into it. The handlers for groups,
        /// scales, password reset and requests all depend on it.
        /// </summary>
        private WeighnetRepo weighnet;

        internal TextBox txtEmail;
        internal TextBox txtSenha;
        internal Button btnEntrar;
        internal LinkLabel lnkEsqueciSenha;
        internal ComboBox cmbGrupos;
        internal ListBox lstBalancas;
        internal Button btnSolicitar;
        internal Button btnReativar;
        internal Button btnFechar;
        internal Label lblLicenca;
        internal Label lblStatus;

        public AtivarNuvemForm(Icon icon, DigitalScale aDados)
        {
            lDados = aDados;
            Icon = icon;
            txtEmail = new TextBox { Location = new Point(80, 12), Size = new Size(300, 20) };
            txtSenha = new TextBox { Location = new Point(80, 38), Size = new Size(300, 20), UseSystemPasswordChar = true };
            btnEntrar = new Button { Text = "Entrar", Location = new Point(80, 64), Size = new Size(100, 26) };
            // Starts disabled and is enabled only after a login attempt, because the password
            // reset goes through the weighnet field that the attempt sets.
            lnkEsqueciSenha = new LinkLabel { Text = "Esqueci minha senha", Location = new Point(200, 69), Size = new Size(180, 20), Enabled = false };
            cmbGrupos = new ComboBox { Location = new Point(80, 104), Size = new Size(300, 21), DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false };
            lstBalancas = new ListBox { Location = new Point(80, 132), Size = new Size(300, 108), FormattingEnabled = true, Enabled = false };
            btnSolicitar = new Button { Text = "Solicitar licença", Location = new Point(80, 248), Size = new Size(145, 26), Enabled = false };
            btnReativar = new Button { Text = "Reativar licença", Location = new Point(235, 248), Size = new Size(145, 26), Enabled = false };
            lblLicenca = new Label { Location = new Point(12, 284), Size = new Size(368, 20) };
            lblStatus = new Label { Location = new Point(12, 306), Size = new Size(368, 34) };
            btnFechar = new Button { Text = "Fechar", Location = new Point(305, 344), Size = new Size(75, 26), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "E-mail", Location = new Point(12, 15), Size = new Size(66, 20) },
                new Label { Text = "Senha", Location = new Point(12, 41), Size = new Size(66, 20) },
                new Label { Text = "Grupo", Location = new Point(12, 107), Size = new Size(66, 20) },
                new Label { Text = "Balanças", Location = new Point(12, 132), Size = new Size(66, 20) },
                txtEmail, txtSenha, btnEntrar, lnkEsqueciSenha, cmbGrupos, lstBalancas,
                btnSolicitar, btnReativar, lblLicenca, lblStatus, btnFechar
            });
            AcceptButton = btnEntrar;
            CancelButton = btnFechar;
            ClientSize = new Size(392, 380);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Nuvem - " + lDados.pStrTitulo;

            btnEntrar.Click += BtnEntrar_Click;
            lnkEsqueciSenha.LinkClicked += LnkEsqueciSenha_LinkClicked;
            cmbGrupos.SelectedIndexChanged += CmbGrupos_SelectedIndexChanged;
            // Text shown for each scale: the name alone, or for example "Balança 1 - Doca" when
            // Obs is filled.
            lstBalancas.Format += (s, e) =>
            {
                Balanca b = (Balanca)e.ListItem;
                e.Value = string.IsNullOrEmpty(b.Obs) ? b.Nome : b.Nome + " - " + b.Obs;
            };
            // Reactivation needs an earlier request, so the button is enabled only when the
            // selected scale carries a ReqSoftkeyId.
            lstBalancas.SelectedIndexChanged += (s, e) => btnReativar.Enabled = !string.IsNullOrEmpty((lstBalancas.SelectedItem as Balanca)?.ReqSoftkeyId);
            btnSolicitar.Click += (s, e) => PedirLicenca(false);
            btnReativar.Click += (s, e) => PedirLicenca(true);
            // Subscribes only when a TokenRepo exists. The handler closed below removes it, so a
            // closed form is not called back.
            if (lDados.tokenRepo != null)
                lDados.tokenRepo.OnSoftkeyUpdate += TokenRepo_OnSoftkeyUpdate;
            FormClosed += (s, e) =>
            {
                if (lDados.tokenRepo != null)
                    lDados.tokenRepo.OnSoftkeyUpdate -= TokenRepo_OnSoftkeyUpdate;
            };
            // Shows the license state right away, before any update event arrives.
            MostrarLicenca();
        }

        /// <summary>
        /// Estado da licença desta balança como o TokenRepo o conferiu
        /// </summary>
        private void MostrarLicenca()
        {
            // Chooses one of three texts: no token yet, activated (noting when LaC is false), or
            // not activated with StatusAtivacao appended in parentheses when it is present.
            SoftkeyToken token = lDados.tokenRepo?.SoftkeyToken;
            if (token == null)
                lblLicenca.Text = "Licença: ainda não conferida (a balança não terminou de iniciar)";
            else if (token.La)
                lblLicenca.Text = token.LaC ? "Licença ativada" : "Licença ativada, configuração alterada: aguardando renovação";
            else
                lblLicenca.Text = "Licença não ativada nesta máquina" + (string.IsNullOrEmpty(token.StatusAtivacao) ? "" : " (" + token.StatusAtivacao.Trim() + ")");
        }

        /// <summary>
        /// The event may arrive off the UI thread, so the label update is queued on the form's
        /// thread with BeginInvoke. It is skipped while no window handle exists, since BeginInvoke
        /// needs one.
        /// </summary>
        private void TokenRepo_OnSoftkeyUpdate(object sender, EventArgs e)
        {
            if (IsHandleCreated)
                BeginInvoke((Action)MostrarLicenca);
        }

        /// <summary>
        /// Disables the button while the login runs. The button comes back after the attempt
        /// whether it succeeded or failed.
        /// </summary>
        private async void BtnEntrar_Click(object sender, EventArgs e)
        {
            btnEntrar.Enabled = false;
            lblStatus.Text = "Entrando...";
            if (V.weighnet == null)
            {
                V.weighnet = new WeighnetRepo();
                // Created and started once. Later clicks, and other screens that read V.weighnet,
                // reuse the same started instance.
                await V.weighnet.IniciarAsync(false);
            }
            weighnet = V.weighnet;
            // The e-mail is trimmed but the password is passed exactly as typed.
            bool logado = await weighnet.FazerLoginAsync(txtEmail.Text.Trim(), txtSenha.Text, true);
            btnEntrar.Enabled = true;
            lnkEsqueciSenha.Enabled = true;
            if (!logado)
            {
                lblStatus.Text = "Não foi possível fazer login";
                return;
            }
            // Prepared right after a successful login, before the group and scale reads that
            // follow.
            weighnet.InstanciarBanco();
            lblStatus.Text = "Conectado: " + weighnet.Usuario.Email;
            // Requesting is possible as soon as the user is logged in, even if reading the groups
            // fails below. With no scale selected, the request falls back to this scale's own id.
            btnSolicitar.Enabled = true;
            try
            {
                List<Grupo> grupos = await weighnet.GetGruposAsync(weighnet.Usuario.Claims?.Parceiro?.ParceiroId);
                grupos.Insert(0, new Grupo { Nome = "(todos)" });
                cmbGrupos.DataSource = grupos;
                cmbGrupos.Enabled = true;
            }
            catch (Exception er)
            {
                lblStatus.Text = "Não foi possível ler os grupos: " + er.Message;
            }
        }

        private async void CmbGrupos_SelectedIndexChanged(object sender, EventArgs e)
        {
            Grupo grupo = cmbGrupos.SelectedItem as Grupo;
            try
            {
                // Queries by partner id, this scale's weighnetIdSb, the WeighnetId from the
                // checked token and the chosen group's id. Any of these may be null when its
                // source is missing.
                lstBalancas.DataSource = await weighnet.GetBalancasAsync(weighnet.Usuario.Claims?.Parceiro?.ParceiroId, lDados.weighnetIdSb, lDados.tokenRepo?.SoftkeyToken?.WeighnetId, grupo?.GrupoId);
                lstBalancas.Enabled = true;
            }
            catch (Exception er)
            {
                lblStatus.Text = "Não foi possível ler as balanças: " + er.Message;
            }
        }

        /// <summary>
        /// Sends the reset to whatever e-mail is currently typed. Firebase errors show their
        /// Reason, and any other error shows its Message.
        /// </summary>
        private async void LnkEsqueciSenha_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                await weighnet.RessetarSenhaAsync(txtEmail.Text.Trim());
                lblStatus.Text = "Enviado o e-mail para trocar a senha de " + txtEmail.Text.Trim();
            }
            catch (FirebaseAuthException er)
            {
                lblStatus.Text = "Não foi possível enviar o e-mail: " + er.Reason;
            }
            catch (Exception er)
            {
                lblStatus.Text = "Não foi possível enviar o e-mail: " + er.Message;
            }
        }

        /// <summary>
        /// Nova requisição (ou a da balança escolhida, ao reativar) com os dados desta máquina e da
        /// balança; depois fica ouvindo a licença que o servidor gerar para ela.
        /// </summary>
        private async void PedirLicenca(bool reativar)
        {
            // With no scale selected, balanca is null: WeighnetId falls back to this scale's
            // weighnetIdSb, and Empresa and EstacaoDeTrabalho go empty. Reactivating reuses the
            // selected scale's ReqSoftkeyId, while a new request sends none.
            Balanca balanca = lstBalancas.SelectedItem as Balanca;
            Requisicao requisicao = new Requisicao()
            {
                WeighnetId = balanca?.WeighnetId ?? lDados.weighnetIdSb,
                ReqSoftkeyId = reativar ? balanca?.ReqSoftkeyId : null,
                Empresa = balanca?.Empresa,
                EstacaoDeTrabalho = balanca?.EstacaDeTrabalho,
                Parceiro = weighnet.Usuario.Claims?.Parceiro,
                Maquina = V.maquina ?? WeighnetRepo.LerMachineInfo(),
                DataDaMaquina = Timestamp.GetCurrentTimestamp(),
                Usuario = weighnet.Usuario,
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
            // Both calls return the request id, and null means the server did not accept the
            // request.
            string reqSoftkeyId = reativar ? await weighnet.ReativarLicencaAsync(requisicao) : await weighnet.SolicitarLicencaAsync(requisicao);
            if (reqSoftkeyId == null)
            {
                lblStatus.Text = reativar ? "A licença não foi reativada" : "A licença não foi solicitada";
                return;
            }
            lblStatus.Text = "Licença solicitada: aguardando a ativação";
            // Starts listening to this request id. The activation later arrives through
            // OnSoftkeyUpdate, which refreshes the license label.
            lDados.tokenRepo?.LerRealTime(reqSoftkeyId);
        }
    }
}
