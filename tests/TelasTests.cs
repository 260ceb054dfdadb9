/*
 * Runs several screens as modal dialogs. Each test hooks the form's Shown event to act on the open
 * form (clicking buttons, reading or clearing text boxes) and then close it. The values it reads
 * go into locals, because ShowDialog blocks until the form closes, and the assertions run after it
 * returns. File dialogs are answered by a timer that polls the open forms, since the click that
 * opens one does not return until it is closed.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DigitalScaleNet;
using DigitalScaleNet.Tela.Monitoramento;
using Xunit;

namespace Tests
{
    public class TelasTests
    {
        [Fact]
        public void JumperMostraProgressoEFechaComOResultadoDeFechar()
        {
            using (var jumper = new frmJumper())
            {
                // These start at values the test would reject, so the assertions fail if the Shown
                // handler never ran.
                int valor = -1;
                bool visivel = false;
                jumper.Shown += (s, e) =>
                {
                    // With 3 of 10 the bar is expected to hold Value 3 and be visible.
                    // Fechar(DialogResult.OK) must make ShowDialog return OK.
                    jumper.MostrarProgresso1(3, 10);
                    valor = jumper.pbProgresso.Value;
                    visivel = jumper.pbProgresso.Visible;
                    jumper.Fechar(DialogResult.OK);
                };
                Assert.Equal(DialogResult.OK, jumper.ShowDialog());
                Assert.Equal(3, valor);
                Assert.True(visivel);
            }
        }

        [Fact]
        public void RestaurarParametrosDevolveOTipoEscolhido()
        {
            using (var frm = new frmRestaurarParametros())
            {
                frm.Shown += (s, e) => frm.btnImportarParametros.PerformClick();
                Assert.Equal(DialogResult.OK, frm.ShowDialog());
                Assert.Equal(frmRestaurarParametros.tipoRestauracao.importarParametros, frm.tipoDeRestauracao);
            }
            using (var frm = new frmRestaurarParametros())
            {
                frm.Shown += (s, e) => frm.btnCancela.PerformClick();
                // Only the chosen type is checked here, nenhum after cancelling, not the dialog
                // result.
                frm.ShowDialog();
                Assert.Equal(frmRestaurarParametros.tipoRestauracao.nenhum, frm.tipoDeRestauracao);
            }
        }

        [Fact]
        public void MonitoramentoDevolveATelaEscolhida()
        {
            using (var frm = new frmMonitoramento(new DigitalScale(), null))
            {
                frm.Shown += (s, e) => frm.btnNuvem.PerformClick();
                Assert.Equal(DialogResult.OK, frm.ShowDialog());
                Assert.Equal(frmMonitoramento.formEscolhido.Nuvem, frm.formSelecionado);
            }
        }

        [Fact]
        public void NumeroDeSerieExportaEImportaOArquivoXmlcustom()
        {
            // A unique temporary name keeps runs from colliding, and the finally block deletes the
            // file.
            var arquivo = Path.Combine(Path.GetTempPath(), "telas" + Guid.NewGuid().ToString("N") + ".xmlcustom");
            var dados = new DigitalScale { numeroDeSerie = "SN123", pIntAno = 2021, pStrModelo = "Modelo X", pStrPortaria = "123/2020" };
            string numero = null, ano = null, modelo = null, portaria = null;
            try
            {
                using (var frm = new frmNumeroDeSerie(dados))
                {
                    frm.Shown += (s, e) =>
                    {
                        // The helper has to be armed before the click, because the click opens a
                        // modal dialog that blocks until the timer answers it. It is armed again
                        // before the import because each helper stops after one dialog.
                        ResponderDialogoDeArquivo(arquivo);
                        frm.btnExportar.PerformClick();
                        // Clearing these two boxes before importing makes the assertions show that
                        // the import filled them from the file rather than leaving the old text in
                        // place.
                        frm.txtModelo.Text = "";
                        frm.txtPortaria.Text = "";
                        ResponderDialogoDeArquivo(arquivo);
                        frm.btnImportar.PerformClick();
                        numero = frm.txtNumeroDeSerie.Text;
                        ano = frm.txtAno.Text;
                        modelo = frm.txtModelo.Text;
                        portaria = frm.txtPortaria.Text;
                        frm.Close();
                    };
                    frm.ShowDialog();
                }
                Assert.True(File.Exists(arquivo));
                Assert.Equal("SN123", numero);
                Assert.Equal("2021", ano);
                Assert.Equal("Modelo X", modelo);
                Assert.Equal("123/2020", portaria);
            }
            finally
            {
                File.Delete(arquivo);
            }
        }

        [Fact]
        public void ScaleDigitalAbreComOsValoresDaBalanca()
        {
            // With celQtde = 4, the frame fraPeso4 is expected to be hidden.
            var dados = new DigitalScale { capacidade = 30000, incremento = 10, celQtde = 4, portaBal = "3", pesoSpan = 5000 };
            string capacidade = null, celulas = null, porta = null, span = null;
            // This starts as true so that a handler which never ran cannot pass the False
            // assertion.
            bool celula5Visivel = true;
            using (var balanca = new global::DigitalScaleNet.DigitalScaleNet(dados))
            using (var frm = new frmScaleDigital(balanca, dados))
            {
                frm.Shown += (s, e) =>
                {
                    capacidade = frm.txtCapacidade.Text;
                    celulas = frm.txtCelQtde.Text;
                    porta = frm.txtPortaBal.Text;
                    span = frm.txtSpan.Text;
                    celula5Visivel = frm.fraPeso4.Visible;
                    frm.Close();
                };
                frm.ShowDialog();
            }
            Assert.Equal("30000", capacidade);
            Assert.Equal("4", celulas);
            Assert.Equal("3", porta);
            Assert.Equal("5000", span);
            Assert.False(celula5Visivel);
        }

        // Fills in the file name of the next file dialog and confirms it.
        private static void ResponderDialogoDeArquivo(string arquivo)
        {
            // This is a Windows Forms timer, so its ticks run on the UI thread inside the dialog's
            // own message loop.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialogo = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
                if (dialogo == null)
                {
                    return;
                }
                // The timer stops before acting so that the same dialog is not answered twice.
                timer.Stop();
                // The file name goes into the editable combo box, an exact ComboBox in DropDown
                // style. The button may be Save or Open, so one helper serves both export and
                // import.
                dialogo.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = arquivo;
                dialogo.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            };
            timer.Start();
        }
    }
}
