using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using FenneRix;
using FenneRix.Auxiliar;
using FenneRix.Constantes;
using SeldeRix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Configuração do usuário aberta pela janela de pesagem (botão Configuração do usuário), como
    /// o usuário a usa: cada diálogo é operado pelos seus botões quando aparece.
    /// </summary>
    public class ConfigUsuarioTests : IDisposable
    {
        private readonly string lStrPasta;

        public ConfigUsuarioTests()
        {
            lStrPasta = Path.Combine(Path.GetTempPath(), "cfgusr" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(lStrPasta);
            V.pastaProgramData = lStrPasta;
            V.oIni.SetDiretorioIni(lStrPasta + "Fennerix.ini");
            V.arquivoPrintScreen = null;
            Balancas.cnnSettings = null;
            Balancas.rscmdIndicadores = null;
            Balancas.AbrirIndicadores();
        }

        public void Dispose()
        {
            Balancas.FecharIndicadores();
            Balancas.cnnSettings.Close();
            Balancas.cnnSettings = null;
            Balancas.rscmdIndicadores = null;
        }

        private static void Esperar(int ms, Func<bool> ate = null)
        {
            var fim = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < fim && (ate == null || !ate()))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Executa acao no primeiro formulário aberto que atenda filtro, assim que ele aparecer (de
        /// dentro do laço modal que o mostra).
        /// </summary>
        private static void Quando(Func<Form, bool> filtro, Action<Form> acao)
        {
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && filtro(x));
                if (f != null)
                {
                    t.Stop();
                    t.Dispose();
                    acao(f);
                }
            };
            t.Start();
        }

        private static void Quando<T>(Action<T> acao) where T : Form
        {
            Quando(f => f is T, f => acao((T)f));
        }

        /// <summary>
        /// Responde à próxima caixa de mensagem e devolve o texto dela em texto[0].
        /// </summary>
        private static string[] ResponderCaixa(DialogResult resposta)
        {
            var texto = new string[1];
            Quando(f => f.GetType().Name == "MessageBoxForm", f =>
            {
                var campo = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                texto[0] = (string)campo.GetValue(f);
                f.DialogResult = resposta;
            });
            return texto;
        }

        private static T Controle<T>(Form f, string nome) where T : Control
        {
            return (T)f.Controls.Find(nome, true).Single();
        }

        /// <summary>
        /// Abre FrmConfiguracao pela janela, aplica configurar nele e clica Salvar.
        /// </summary>
        private static void Configurar(frmFenneRix janela, Action<FrmConfiguracao> configurar)
        {
            Quando<FrmConfiguracao>(f =>
            {
                configurar(f);
                f.btnSalvar.PerformClick();
            });
            janela.btnConfiguracao.PerformClick();
        }

        private static void ConfigurarSaida(FrmConfiguracao f, int n, bool regular, SerialConfig.TipoDeComunicacao tipo, int portaTcp, FormatoTransmissao.Indicadores indicador)
        {
            Controle<CheckBox>(f, "chkHabilitarSaida" + n).Checked = true;
            Controle<CheckBox>(f, "chkTransmitirRegular" + n).Checked = regular;
            var saida = Controle<SerialConfigControl>(f, "saida" + n);
            saida.TipoComunicacao = tipo;
            saida.Ip = "127.0.0.1";
            saida.PortaTcp = portaTcp;
            saida.Indicador = indicador;
        }

        private static int PortaLivre()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return porta;
        }

        private static string Ler(TcpClient cliente, Func<string, bool> completo)
        {
            var lido = new StringBuilder();
            var buffer = new byte[256];
            cliente.ReceiveTimeout = 5000;
            while (!completo(lido.ToString()))
            {
                int n = cliente.GetStream().Read(buffer, 0, buffer.Length);
                if (n == 0) break;
                lido.Append(Encoding.GetEncoding(28591).GetString(buffer, 0, n));
            }
            return lido.ToString();
        }

        [Fact]
        public void ConfiguracaoSalvaVoltaIgualAoReabrir()
        {
            frmFenneRix janela = Balancas.lOFrmFenneRix[0];
            Configurar(janela, f =>
            {
                ConfigurarSaida(f, 1, false, SerialConfig.TipoDeComunicacao.Serial, 23, FormatoTransmissao.Indicadores.Dutyweight);
                var s1 = Controle<SerialConfigControl>(f, "saida1");
                s1.Porta = "COM3";
                s1.BaudRate = 19200;
                s1.Paridade = Parity.Even;
                s1.DataBits = 7;
                s1.StopBits = StopBits.Two;
                ConfigurarSaida(f, 2, true, SerialConfig.TipoDeComunicacao.TCPClient, 4001, FormatoTransmissao.Indicadores.SartoriusQC);
                Controle<SerialConfigControl>(f, "saida2").Ip = "127.0.0.2";
                ConfigurarSaida(f, 3, false, SerialConfig.TipoDeComunicacao.TCPServer, PortaLivre(), FormatoTransmissao.Indicadores.WT27W07);
                Controle<CheckBox>(f, "chkHabilitarSaida3").Checked = false;
                f.chkHabilitaZero.Checked = false;
                f.chkHabilitaTara.Checked = true;
                f.chkHabilitaFechar.Checked = false;
                f.cmbIdioma.SelectedIndex = 2;
                Quando<frmArquivoTexto>(a =>
                {
                    a.chkCriarArquivoTexto.Checked = true;
                    a.cmbFormaDeAtualizacao.SelectedIndex = 1;
                    a.txtArquivo.Text = lStrPastaTeste() + "saida.txt";
                    a.txtPrefixo.Text = "P=";
                    a.txtSufixo.Text = ";kg";
                    a.btnOk.PerformClick();
                });
                f.btnArquivoTexto.PerformClick();
            });

            // A janela relê a linha: os botões seguem a configuração.
            Assert.False(janela.btnZerar.Enabled);
            Assert.True(janela.btnTarar.Enabled);
            Assert.False(janela.btnFechar.Enabled);
            Assert.Equal("es", V.oIni.ReadINI("Config", "Language", ""));
            Assert.NotEmpty(Directory.GetFiles(V.pastaProgramData + "Log/PrintScreen", "*ConfigUsuario*.png"));

            string[] lido = null;
            Quando<FrmConfiguracao>(f =>
            {
                lido = Enumerable.Range(1, 3).Select(n =>
                {
                    var s = Controle<SerialConfigControl>(f, "saida" + n);
                    return string.Join("|", Controle<CheckBox>(f, "chkHabilitarSaida" + n).Checked, Controle<CheckBox>(f, "chkTransmitirRegular" + n).Checked,
                        s.TipoComunicacao, s.Porta, s.BaudRate, s.Paridade, s.DataBits, s.StopBits, s.Ip, s.PortaTcp, s.Indicador);
                }).Concat(new[] { string.Join("|", f.chkHabilitaZero.Checked, f.chkHabilitaTara.Checked, f.chkHabilitaFechar.Checked) }).ToArray();
                Quando<frmArquivoTexto>(a =>
                {
                    lido = lido.Concat(new[] { string.Join("|", a.chkCriarArquivoTexto.Checked, a.cmbFormaDeAtualizacao.SelectedIndex, a.txtArquivo.Text, a.txtPrefixo.Text, a.txtSufixo.Text) }).ToArray();
                    a.btnOk.PerformClick();
                });
                f.btnArquivoTexto.PerformClick();
                f.btnVoltar.PerformClick();
            });
            janela.btnConfiguracao.PerformClick();

            Assert.Equal("True|False|Serial|COM3|19200|Even|7|Two|127.0.0.1|23|Dutyweight", lido[0]);
            Assert.Equal("True|True|TCPClient|COM1|9600|None|8|One|127.0.0.2|4001|SartoriusQC", lido[1].Replace("COM0", "COM1"));
            Assert.StartsWith("False|False|TCPServer|", lido[2]);
            Assert.EndsWith("|WT27W07", lido[2]);
            Assert.Equal("False|True|False", lido[3]);
            Assert.Equal("True|1|" + lStrPastaTeste() + "saida.txt|P=|;kg", lido[4]);
        }

        private static string lStrPastaTeste()
        {
            return V.pastaProgramData;
        }

        [Fact]
        public void SaidaServidorTcpEntregaOPesoNoFormatoDeCadaSaida()
        {
            frmFenneRix janela = Balancas.lOFrmFenneRix[0];
            int porta1 = PortaLivre(), porta3 = PortaLivre();
            Configurar(janela, f =>
            {
                ConfigurarSaida(f, 1, false, SerialConfig.TipoDeComunicacao.TCPServer, porta1, FormatoTransmissao.Indicadores.Dutyweight);
                ConfigurarSaida(f, 3, false, SerialConfig.TipoDeComunicacao.TCPServer, porta3, FormatoTransmissao.Indicadores.SartoriusQC);
            });

            using (var cliente1 = new TcpClient("127.0.0.1", porta1))
            using (var cliente3 = new TcpClient("127.0.0.1", porta3))
            {
                Esperar(500);
                // O peso chega à janela como o controle o entrega a cada leitura.
                janela.NovoPesoNasSaidas("ST", false, 1234.5, 1);

                var toledo = new FormatoTransmissao { IndicadorEntrada = FormatoTransmissao.Indicadores.Dutyweight };
                Assert.True(toledo.LerPeso(Ler(cliente1, s => s.EndsWith("\r"))));
                Assert.Equal(1234.5, toledo.Peso);
                Assert.True(toledo.Estavel);

                var sartorius = new FormatoTransmissao { IndicadorEntrada = FormatoTransmissao.Indicadores.SartoriusQC };
                Assert.True(sartorius.LerPeso(Ler(cliente3, s => s.EndsWith("\r\n"))));
                Assert.Equal(1234.5, sartorius.Peso);
                Assert.Equal("kg", sartorius.Unidade);
            }
        }

        [Fact]
        public void ArquivoTextoRecebePrefixoPesoSufixoEReescreveNoPesoEstavelSeguinte()
        {
            frmFenneRix janela = Balancas.lOFrmFenneRix[0];
            string arquivo = lStrPasta + "peso.txt";
            Configurar(janela, f =>
            {
                Quando<frmArquivoTexto>(a =>
                {
                    a.chkCriarArquivoTexto.Checked = true;
                    a.cmbFormaDeAtualizacao.SelectedIndex = 1;
                    a.txtArquivo.Text = arquivo;
                    a.txtPrefixo.Text = "P=";
                    a.txtSufixo.Text = ";kg";
                    a.btnOk.PerformClick();
                });
                f.btnArquivoTexto.PerformClick();
            });

            janela.NovoPesoNasSaidas("ST", false, 1000, 0);
            Assert.Equal("P=1000;kg", File.ReadAllText(arquivo));
            janela.NovoPesoNasSaidas("US", false, 1500, 0);
            Assert.Equal("P=1000;kg", File.ReadAllText(arquivo));
            janela.NovoPesoNasSaidas("ST", false, 1500, 0);
            Assert.Equal("P=1500;kg", File.ReadAllText(arquivo));
        }

        /// <summary>
        /// Indicadores pela configuração de uma janela: código repetido recusado, um novo e Voltar
        /// abrem duas janelas; removê-lo deixa uma.
        /// </summary>
        [Fact]
        public void IndicadoresAdicionarRecusaCodigoUsadoEVoltarReabreAsJanelas()
        {
            string[] caixa = null;
            Quando<FrmConfiguracao>(f =>
            {
                Quando<frmIndicadores>(i =>
                {
                    i.txtCodigo.Text = "0";
                    i.txtNome.Text = "Outra";
                    caixa = ResponderCaixa(DialogResult.OK);
                    i.btnAdicionar.PerformClick();
                    Assert.Equal(1, Balancas.rscmdIndicadores.RecordCount);

                    i.txtCodigo.Text = "5";
                    i.txtNome.Text = "Balança 5";
                    i.btnAdicionar.PerformClick();
                    Assert.Equal(2, Balancas.rscmdIndicadores.RecordCount);
                    i.btnVoltar.PerformClick();
                });
                f.btnIndicadores.PerformClick();
            });
            Balancas.lOFrmFenneRix[0].btnConfiguracao.PerformClick();

            Assert.Equal(Fennerix.Localization.Strings.String145, caixa[0]);
            Assert.Equal(2, Balancas.lOFrmFenneRix.Length);
            Assert.Equal("5", Balancas.lOFrmFenneRix[1].Codigo);
            Assert.True(File.Exists(V.arquivoPrintScreen));

            Quando<FrmConfiguracao>(f =>
            {
                Quando<frmIndicadores>(i =>
                {
                    i.dtgCadastro.CurrentCell = i.dtgCadastro.Rows[1].Cells[0];
                    ResponderCaixa(DialogResult.Yes);
                    i.btnRemover.PerformClick();
                    i.btnVoltar.PerformClick();
                });
                f.btnIndicadores.PerformClick();
            });
            Balancas.lOFrmFenneRix[1].btnConfiguracao.PerformClick();

            Assert.Single(Balancas.lOFrmFenneRix);
            Assert.Equal("0", Balancas.lOFrmFenneRix[0].Codigo);
        }
    }
}
