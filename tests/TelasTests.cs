using System;
using System.Windows.Forms;
using DigitalScaleNet;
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
                int valor = -1;
                bool visivel = false;
                jumper.Shown += (s, e) =>
                {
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
                frm.ShowDialog();
                Assert.Equal(frmRestaurarParametros.tipoRestauracao.nenhum, frm.tipoDeRestauracao);
            }
        }
    }
}
