/*
 * Writes a Label's Text or Visible only when the new value differs, so repeated calls with an
 * unchanged value set nothing.
 */
using System.Windows.Forms;
namespace DigitalScaleNet.Auxiliar
{
    static class AtualizarForm
    {
        internal static void SetText(this Label label, string texto)
        {
            if (!label.Text.Equals(texto)) label.Text = texto;
        }
        internal static void SetVisible(Label label, bool visible)
        {
            if (!label.Visible.Equals(visible)) label.Visible = visible;
        }       
    }
}
