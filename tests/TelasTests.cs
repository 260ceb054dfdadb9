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
    }
}
