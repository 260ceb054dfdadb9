#region Imports

using DigitalScaleNet.Constantes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace DigitalScaleNet.Tela.SealingBoxV2
{
    public partial class SealingBoxV2Form : Form
    {
        #region Fields

        private DigitalScale lDados;
        /// <summary>
        /// Stays false while Load fills the fields, so the handlers ignore those programmatic
        /// changes.
        /// </summary>
        private bool podeEvento;
        /// <summary>
        /// Rebuilt on every OK, then handed to sbv2 when something changed.
        /// </summary>
        private List<Modelo.ComandoSb> comandos = new List<Modelo.ComandoSb>();
        /// <summary>
        /// Indexed by the security combo: open gives None (0), WEP gives WEP (1), and WPA and WPA2
        /// give AES (3). It must follow the item order set in Load.
        /// </summary>
        private int[] criptosPredefinidos = new int[] { 0, 1, 3, 3 };
        /// <summary>
        /// Indexed by the communication type, so it must keep the order Serial, Ethernet, Wi-Fi.
        /// </summary>
        private string[] observacoes = new string[]
        {
            "",
            Fennerix.Localization.Strings.ObsParaFuncionarViaRedeCabeadaASealingBoxPrecisaEstarComAOPCS14Instalada,
            Fennerix.Localization.Strings.ObsParaFuncionarViaRedeWIFIASealingBoxPrecisaEstarComAOPCS15Instalada
        };

        #endregion

        #region Constructor

        public SealingBoxV2Form(DigitalScale aDados, Icon aIcon)
        {
            InitializeComponent();
            lDados = aDados;
            this.Icon = aIcon;
        }

        #endregion

        #region Private Methods

        private void SealingBoxV2Form_Load(object sender, EventArgs e)
        {
            formatarTela(DigitalScale.TipoComunicacao.serial);
            cmbTipoComunicacao.Items.AddRange(new string[] { "Serial", "Ethernet", "WI-FI" });
            cmbTipoSeguranca.Items.AddRange(new string[] { Fennerix.Localization.Strings.SemAutenticaçãoAberta, "WEP", "WPA", "WPA2" });
            cmbTipoCriptografia.Items.AddRange(new string[] { Fennerix.Localization.Strings.Nenhuma, "WEP", "TKIP", "AES", "TKIPAES" });
            Fncbase.Funcoes.ColocarValorNoCombo(cmbTipoComunicacao, (int)lDados.tipoComunicacaoBal);
            Fncbase.Funcoes.ColocarValorNoCombo(cmbTipoSeguranca, lDados.sbv2.Setting.TipoAutenticacao);
            Fncbase.Funcoes.ColocarValorNoCombo(cmbTipoCriptografia, lDados.sbv2.Setting.TipoCriptografia);
            // Encryption is only set from the security choice through criptosPredefinidos.
            cmbTipoCriptografia.Enabled = false;
            txtNomeDaRede.Text = lDados.sbv2.Setting.NomeDaRede;
            txtSenha.Text = lDados.sbv2.Setting.Senha;
            txtPortaBal.Text = lDados.portaBal;
            txtPortaTcp.Text = lDados.sbv2.Setting.PortaTcp.ToString();
            txtIp.Text = lDados.sbv2.Setting.Ip;
            txtGatewayPadrao.Text = lDados.sbv2.Setting.GatewayPadrao;
            txtMascara.Text = lDados.sbv2.Setting.MascaraDeRede;
            chkOcultar.Checked = true;
            txtSenha.UseSystemPasswordChar = chkOcultar.Checked;
            // Applied again with the stored type, because the combo handler was still suppressed
            // while the value was set.
            formatarTela(lDados.tipoComunicacaoBal);
            podeEvento = true;
        }

        private void cmbTipoSeguranca_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!podeEvento) return;
            cmbTipoCriptografia.SelectedIndex = criptosPredefinidos[cmbTipoSeguranca.SelectedIndex];
        }

        private void cmbTipoComunicacao_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!podeEvento) return;
            formatarTela((DigitalScale.TipoComunicacao)cmbTipoComunicacao.SelectedIndex);
        }

        private void formatarTela(DigitalScale.TipoComunicacao tipoComunicacao)
        {
            // Serial is put on Wi-Fi's spot, so whichever of the two is shown starts at the same
            // place.
            grpSerial.Location = grpWifi.Location;
            grpSerial.Width = grpWifi.Width;
            grpEthernet.Width = grpSerial.Width;
            // Each outer box is sized to the Wi-Fi group plus a 16 px margin, and the form adds 32
            // px. The buttons are right-aligned to grpSbv2 with 6 px between them.
            grpComunicacao.Width = grpWifi.Left + grpWifi.Width + 16;
            grpSbv2.Width = grpComunicacao.Left + grpComunicacao.Width + 16;
            this.Width = grpSbv2.Left + grpSbv2.Width + 32;
            btnCancela.Left = grpSbv2.Left + grpSbv2.Width - btnCancela.Width;
            btnOk.Left = btnCancela.Left - btnOk.Width - 6;

            // The order of this list is the vertical order on screen. The first item is only the
            // anchor and is never moved.
            var allControls = new System.Collections.Generic.List<Control>();
            allControls.Add(grpSerial);
            allControls.Add(grpWifi);
            allControls.Add(grpEthernet);
            allControls.Add(lblObs);

            var isSerial = tipoComunicacao == DigitalScale.TipoComunicacao.serial;
            grpSerial.Visible = isSerial;
            grpEthernet.Visible = !isSerial;
            grpWifi.Visible = tipoComunicacao == DigitalScale.TipoComunicacao.wifi;
            lblObs.Visible = !isSerial;
            lblObs.Text = observacoes[(int)tipoComunicacao];

            Control ultimo = null;
            // Stacks the visible groups top to bottom. Each visible control goes 20 px below the
            // last visible one, or takes its Top if that one is hidden. For Ethernet, Serial and
            // Wi-Fi are hidden, so Ethernet takes Serial's Top and the note goes below Ethernet.
            foreach (var control in allControls)
            {
                if (ultimo == null)
                {
                    ultimo = control;
                }
                else
                {
                    if (control.Visible)
                    {
                        if (ultimo.Visible)
                        {
                            control.Top = posicaoAbaixoDe(ultimo);
                        }
                        else
                        {
                            // The hidden predecessor's slot is reused, so no gap is left where it
                            // was.
                            control.Top = ultimo.Top;
                        }
                        control.Left = ultimo.Left;
                        ultimo = control;
                    }
                }
            }
        }

        private int posicaoAbaixoDe(Control control)
        {
            // 20 px gap. For example, Top 10 and Height 100 give 130.
            return control.Top + control.Height + 20;
        }

        private void chkOcultar_CheckedChanged(object sender, EventArgs e)
        {
            if (!podeEvento) return;
            txtSenha.UseSystemPasswordChar = chkOcultar.Checked;
        }

        private void btnProcurar_Click(object sender, EventArgs e)
        {
            var frm = new ListaDeRedesForm(this.Icon);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Only the network name is replaced; password and security stay as typed.
                txtNomeDaRede.Text = $"{frm.Rede.Ssid}";
            }
        }

        private void btnCancela_Click(object sender, EventArgs e)
        {
            // btnCancela has DialogResult Cancel, so the dialog returns Cancel.
            this.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            salvarConfiguracao();
        }

        private void salvarConfiguracao()
        {
            // Inicializo a coleção de comandos que vou mandar para a Sealing Box
            comandos.Clear();

            // Pego a variável 'sbv2' que traz todas as configurações da Sealing Box.
            // Todos os objetos é passado por referencia, então alterando um dado em 'sbv2' o mesmo será alterado nas páginas anteriores
            var sbv2 = lDados.sbv2;
            var settingAnterior = sbv2.Setting.Copia();

            // Recebo o tipo de comunicacao que o usuário selecionou
            var opcao = (DigitalScale.TipoComunicacao)cmbTipoComunicacao.SelectedIndex;

            // Se o tipo de comunicação for 'serial'
            if (opcao == DigitalScale.TipoComunicacao.serial)
            {
                // Verifico se o campo foi preechido corretamente
                if (!Fncbase.Funcoes.IsNumeric(txtPortaBal.Text))
                {
                    // Exibo a mensagem e encerro a função
                    exibirMsgValidacao(Fennerix.Localization.Strings.PorFavorPreenchaOCampoLblPortaBalTextComUmValorNumérico);
                    return;
                }
                // The port is kept only when it is numeric and serial is chosen.
                lDados.portaBal = txtPortaBal.Text;
            }

            // Se o tipo de comunicação for 'wifi'
            if (opcao == DigitalScale.TipoComunicacao.wifi)
            {
                // The same 40-character limit applies to the network name and the password.
                const int tamanhoMaximo = 40;
                // Verifico se o campo foi preechido corretamente
                if (txtNomeDaRede.Text == "")
                {
                    // Exibo a mensagem e encerro a função
                    exibirMsgValidacao(Fennerix.Localization.Strings.PorfavorPreenchaOCampo + " " + lblNomeDaRede.Text);
                    return;
                }
                // Verifico se o campo foi preechido corretamente
                if (txtNomeDaRede.Text.Length > tamanhoMaximo)
                {
                    // Exibo a mensagem e encerro a função
                    exibirMsgValidacao($"{Fennerix.Localization.Strings.OCampoNomeDaRedeUltrapassouOLimiteDeCaracteres} ({tamanhoMaximo})");
                    return;
                }
                // Verifico se o campo foi preechido corretamente
                if (txtSenha.Text == "" && cmbTipoSeguranca.SelectedIndex != 0)
                {
                    // Exibo a mensagem e encerro a função
                    exibirMsgValidacao(Fennerix.Localization.Strings.PorfavorPreenchaOCampo + " " + lblSenha.Text);
                    return;
                }
                // Verifico se o campo foi preechido corretamente
                if (txtSenha.Text.Length > tamanhoMaximo)
                {
                    // Exibo a mensagem e encerro a função
                    exibirMsgValidacao($"{Fennerix.Localization.Strings.OCampoSenhaUltrapassouOLimiteDeCaracteres} {tamanhoMaximo}");
                    return;
                }

                // Adiciona o comando somente se algum dado tenha sido alterado
                // The quotes go only into the command; the settings keep the text as typed.
                adicionarStringSeAlterado(sbv2.Setting.NomeDaRede, $"\"{txtNomeDaRede.Text}\"", ComandosSb.SID);
                adicionarStringSeAlterado(sbv2.Setting.Senha, $"\"{txtSenha.Text}\"", ComandosSb.PWW);
                sbv2.Setting.NomeDaRede = txtNomeDaRede.Text;
                sbv2.Setting.Senha = txtSenha.Text;
                // The combo index itself is stored and sent, so the item order in Load defines the
                // values.
                sbv2.Setting.TipoAutenticacao = adicionarIntSeAlterado(sbv2.Setting.TipoAutenticacao, cmbTipoSeguranca.SelectedIndex, ComandosSb.AUT);
                sbv2.Setting.TipoCriptografia = adicionarIntSeAlterado(sbv2.Setting.TipoCriptografia, cmbTipoCriptografia.SelectedIndex, ComandosSb.ENC);
            }

            // Se o tipo de comunicação for 'Ethernet' ou 'WI-FI' (Ethernet inclui 'WI-FI'na comunicao)
            if (opcao != DigitalScale.TipoComunicacao.serial)
            {
                // Verifico se o campo foi preechido corretamente
                int? porta = null;
                // Text that is not numeric or is beyond int range leaves porta null and fails the
                // check below.
                try { porta = int.Parse(txtPortaTcp.Text); } catch { }
                if (porta == null || porta == 23 || porta == 80 || porta > 65535)
                {
                    // Exibo a mensagem e encerro a função
                    exibirMsgValidacao("Por favor preencha o campo " + lblPortaTcp.Text + " com um valor numérico entre 0 e 65535 (Os valores 23 e 80 não são permitidos).");
                    txtPortaTcp.Focus();
                    txtPortaTcp.SelectAll();
                    return;
                }
                // Verifico se o campo foi preechido corretamente
                if (!Fncbase.Funcoes.IsIp(txtIp.Text))
                {
                    // Exibo a mensagem e encerro a função
                    exibirMsgValidacao("Por favor preencha o campo " + lblIp.Text + " com um ip válido.");
                    txtIp.Focus();
                    txtIp.SelectAll();
                    return;
                }
                // Verifico se o campo foi preechido corretamente
                if (!Fncbase.Funcoes.IsIp(txtGatewayPadrao.Text))
                {
                    // Exibo a mensagem e encerro a função
                    exibirMsgValidacao("Por favor preencha o campo " + lblGatewayPadrao.Text + " com um ip válido.");
                    txtGatewayPadrao.Focus();
                    txtGatewayPadrao.SelectAll();
                    return;
                }
                // Verifico se o campo foi preechido corretamente
                if (!Fncbase.Funcoes.IsIp(txtMascara.Text))
                {
                    // Exibo a mensagem e encerro a função
                    exibirMsgValidacao("Por favor preencha o campo " + lblMascara.Text + " com um ip válido.");
                    txtMascara.Focus();
                    txtMascara.SelectAll();
                    return;
                }
                // Adiciona o comando somente se algum dado tenha sido alterado
                sbv2.Setting.PortaTcp = sbv2.portaBytesToInt(adicionarStringSeAlterado(sbv2.portaIntToBytes(sbv2.Setting.PortaTcp), sbv2.portaIntToBytes((int)porta), ComandosSb.PRT));
                sbv2.Setting.Ip = sbv2.ipBytesToString(adicionarStringSeAlterado(sbv2.ipStringToBytes(sbv2.Setting.Ip), sbv2.ipStringToBytes(txtIp.Text), ComandosSb.SIP));
                sbv2.Setting.MascaraDeRede = sbv2.ipBytesToString(adicionarStringSeAlterado(sbv2.ipStringToBytes(sbv2.Setting.MascaraDeRede), sbv2.ipStringToBytes(txtMascara.Text), ComandosSb.MSK));
                sbv2.Setting.GatewayPadrao = sbv2.ipBytesToString(adicionarStringSeAlterado(sbv2.ipStringToBytes(sbv2.Setting.GatewayPadrao), sbv2.ipStringToBytes(txtGatewayPadrao.Text), ComandosSb.GTW));
            }

            // Se existir algum comando para mandar para a sealing
            if (comandos.Count > 0)
            {
                // Se o tipo de comunicação for 'Ethernet' ou 'WI-FI' (Ethernet inclui 'WI-FI'na comunicao)
                if (opcao != DigitalScale.TipoComunicacao.serial)
                {
                    var msg = $"Ao salvar as configurações, elas serão salvas na Sealing Box e o Fennerix vai passar conectar com a Sealing Box através do IP: {txtIp.Text} na porta {txtPortaTcp.Text}";
                    // Cancel puts the settings back and leaves the dialog open.
                    if (MessageBox.Show(this, msg, "Configurando a Sealing Box", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
                    {
                        sbv2.Setting = settingAnterior;
                        return;
                    }
                }
                // Commands are queued in the order they were added. Only the first one is handed
                // over here, marked by index 0.
                lDados.pBlnPesoOk = false;
                lDados.pBlnComand = true;
                sbv2.Comandos = comandos; // Os comandos que o usuário alterou
                sbv2.LendoEscrevendoParametros = true;
                sbv2.IndiceComando = 0; // Primeiro comando da coleção
                lDados.pStrCmd = sbv2.Comandos[sbv2.IndiceComando].ComandoFormatado;
                lDados.pMudaPorta = DigitalScale.MudarPorta.SealingBox;
                // The new type goes to the temporary field; tipoComunicacaoBal is not changed on
                // this path.
                lDados.tipoComunicacaoBalTemp = opcao;
                lDados.SalvarPortaBal(opcao, lDados.portaBal, lDados.sbv2.Setting.Ip, lDados.sbv2.Setting.PortaTcp);
            }
            // Se não mas o tipo da comunicação do bal tenha sido alterada
            else if (lDados.tipoComunicacaoBal != opcao)
            {
                // The note depends on the previous type: leaving serial means SW1 goes to 'OP',
                // any other case means 'USB'.
                var mensagem = (int)lDados.tipoComunicacaoBal == (int)DigitalScale.TipoComunicacao.serial
                    ? "Configuração salva! Para aplicar as alterações é necessário desligar a Sealing Box, colocar a chave SW1 na posição 'OP' e ligar novamente."
                    : "Configuração salva! Para aplicar as alterações é necessário desligar a Sealing Box, colocar a chave SW1 na posição 'USB' e ligar novamente.";
                lDados.tipoComunicacaoBal = opcao;
                lDados.SalvarPortaBal(opcao, lDados.portaBal, lDados.sbv2.Setting.Ip, lDados.sbv2.Setting.PortaTcp);
                MessageBox.Show(this, mensagem, "FenneRix", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
            }

            // Also reached when nothing changed, so OK always closes the dialog unless a check
            // fails.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Compara o dado da variável 'anterior' com o dado da variável 'atual'
        /// Se o dado tenha sido alterado, a função adiciona o comando a variável 'comandos'
        /// </summary>
        /// <param name="anterior">Primeiro valor a ser comparado</param>
        /// <param name="atual">Segundo valor a ser comparado</param>
        /// <param name="comandName">Nome do comando a ser adicionado na variavel 'comandos'</param>
        private string adicionarStringSeAlterado(string anterior, string atual, Modelo.CmdInfo comandName)
        {
            // Quotes are stripped only for the comparison.
            var strAnterior = anterior.Replace("\"", "");
            var strAtual = atual.Replace("\"", "");
            // Se a variávekl anterior for diferente da variável atual
            if (strAnterior != strAtual)
            {
                // Adicionar o compando para invocar a função Sealing
                comandos.Add(new Modelo.ComandoSb { Comando = comandName, Parametro = atual });
            }
            // atual is returned whether or not it changed, so the caller always takes the new
            // value.
            return atual;
        }

        /// <summary>
        /// Compara o dado da variável 'anterior' com o dado da variável 'atual'
        /// Se o dado tenha sido alterado, a função adiciona o comando a variável 'comandos'
        /// </summary>
        /// <param name="anterior">Primeiro valor a ser comparado</param>
        /// <param name="atual">Segundo valor a ser comparado</param>
        /// <param name="comandName">Nome do comando a ser adicionado na variavel 'comandos'</param>
        private int adicionarIntSeAlterado(int anterior, int atual, Modelo.CmdInfo comandName)
        {
            // Se a variávekl anterior for diferente da variável atual
            if (anterior != atual)
            {
                // Adicionar o compando para invocar a função Sealing
                comandos.Add(new Modelo.ComandoSb { Comando = comandName, Parametro = atual.ToString() });
            }
            // atual is returned whether or not it changed.
            return atual;
        }

        private void exibirMsgValidacao(string msg)
        {
            MessageBox.Show(msg, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        #endregion
    }
}
