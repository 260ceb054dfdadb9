/*
 * Unit tests for the static helpers in Funcoes and Ambiente: numeric and IP checks, string
 * reversal, hex display of bytes, picking a combo item by value, and the environment suffix
 * outside dev and staging.
 */
using System.Windows.Forms;
using Fncbase;
using Xunit;

namespace Tests
{
    public class FncbaseTests
    {
        [Fact]
        public void Funcoes_ConvertsAndChecksValues()
        {
            Assert.True(Funcoes.IsNumeric("12.5"));
            Assert.False(Funcoes.IsNumeric("abc"));
            Assert.False(Funcoes.IsNumeric(null));
            Assert.Equal("cba", Funcoes.StrReverse("abc"));
            Assert.Equal("", Funcoes.StrReverse(null));
            Assert.True(Funcoes.IsIp("127.0.0.1"));
            Assert.False(Funcoes.IsIp("não é ip"));
            // Each byte is shown as a space and two upper-case hex digits; a string is shown by
            // its character codes, so "AB" gives " 41 42".
            Assert.Equal(" 0A FF", Funcoes.exibirBytes(new byte[] { 0x0A, 0xFF }));
            Assert.Equal(" 41 42", Funcoes.exibirBytes("AB"));
        }

        [Fact]
        public void ColocarValorNoCombo_FallsBackToFirstItem()
        {
            using (var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList })
            {
                combo.Items.AddRange(new object[] { "9600", "19200" });
                Funcoes.ColocarValorNoCombo(combo, "19200");
                Assert.Equal(1, combo.SelectedIndex);
                // The value 5 matches no item, so the combo falls back to index 0.
                Funcoes.ColocarValorNoCombo(combo, 5);
                Assert.Equal(0, combo.SelectedIndex);
            }
        }

        [Fact]
        public void AmbienteSufixo_IsEmptyOutsideDevAndStaging()
        {
            Assert.Equal("", Ambiente.AmbienteSufixo());
        }
    }
}
