/*
 * Checks that a click on the control's inner PictureBox, the non-public field "button", raises
 * both the parameterless Click event and ButtonClick exactly once. Reflection reads the field and
 * calls the protected Control.OnClick.
 */
using System;
using System.Reflection;
using Xunit;

namespace Tests
{
    public class WTButtonNetTests
    {
        [Fact]
        public void ClickingTheImageRaisesClickAndButtonClick()
        {
            using (var botao = new WTButtonNet.WTButtonNet())
            {
                int clicks = 0, buttonClicks = 0;
                botao.Click += () => clicks++;
                botao.ButtonClick += (s, e) => buttonClicks++;
                var imagem = (System.Windows.Forms.PictureBox)typeof(WTButtonNet.WTButtonNet)
                    .GetField("button", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(botao);
                typeof(System.Windows.Forms.Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(imagem, new object[] { EventArgs.Empty });
                Assert.Equal(1, clicks);
                Assert.Equal(1, buttonClicks);
            }
        }
    }
}
