/*
 * Draws a picture-based button from up to four images (normal, hover, pressed and disabled) by
 * swapping the image of the inner PictureBox on mouse enter, down, up and leave, and when the
 * enabled state changes. On load, any unset image falls back to another one, so only the normal
 * image is needed. The control keeps its size equal to the PictureBox, which auto-sizes to its
 * image. Clicks on the picture are raised again as this control's own Click and ButtonClick
 * events.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace WTButtonNet
{
    [System.ComponentModel.DefaultEvent("Click")]
    public partial class WTButtonNet : UserControl
    {
        // This is our constructor.
        public WTButtonNet()
        {
            InitializeComponent();
        }

        // This is the delegate for our event handler.
        public delegate void ClickEventHandler();

        // This is the delegate for our button click event handler.
        public delegate void ButtonClickEventHandler(System.Object Sender, EventArgs e);

        // This is our click event handler and event itself.
        public event ClickEventHandler Click;

        // This is our click event handler and event itself.
        public event ButtonClickEventHandler ButtonClick;


        /// <summary>
        /// While true, mouse leave and mouse up keep whatever image is currently shown.
        /// </summary>
        private bool blnFora = false;
        private Image pctNormal;
        private Image pctOver;
        private Image pctDown;
        private Image pctDisabled;

        //Essa parte está alterada para o mouse sobre a imagem.
        private void pctNormal_MouseEnter(System.Object sender, System.EventArgs e)
        {
            //Troca imagem
            button.Image = pctOver;
        }

        private void pctOver_MouseLeave(System.Object sender, System.EventArgs e)
        {
            if (blnFora == true)
            {
                return;
            }

            trataMouseLeave();
        }

        //Muda a visualizacao ao clicar
        private void pctOver_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
		{
            // Focus is requested and pending messages are processed so Focused reflects the
            // outcome; if focus was refused, the pressed image is not shown.
            this.Focus();
            Application.DoEvents();

            if (this.Focused == false)
            {
                return;
            } 

            //Troca imagem
            button.Image = pctDown;
		}

        //Retorna para a visualizacao over
        private void pctOver_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (blnFora == false)
            {
                //Troca Imagem
                button.Image = pctNormal;
            }
        }

        //Retorna para a visualizacao padrão
        private void trataMouseLeave()
        {
            // When disabled, leaving keeps the disabled image instead of restoring the normal one.
            if (this.Enabled == false)
            {
                return;
            }

            //Troca imagem
            button.Image = pctNormal;
        }

        public Image NormalPicture
        {
            get { return pctNormal; }
            set
            {
                pctNormal = value;
                // The new picture shows at once, or the disabled image if the control is disabled,
                // and the control then resizes to the picture box.
                setarImagem();
                setarTamanho();
            }
        }

        public Image OverPicure
        {
            get { return pctOver; }
            set { pctOver = value; }
        }

        public Image DownPicture
        {
            get { return pctDown; }
            set { pctDown = value; }
        }

        public Image DisabledPicture
        {
            get { return pctDisabled; }
            set { pctDisabled = value; }
        }

        private void WTButtonNet_Load(object sender, EventArgs e)
        {
            // Fallbacks chain: with only NormalPicture set, all four states show that image; with
            // nothing set, the designer's default image is used.
            if (pctNormal == null) pctNormal = button.Image;
            if (pctOver == null) pctOver = pctNormal;
            if (pctDown == null) pctDown = pctOver;
            if (pctDisabled == null) pctDisabled = pctNormal;
            setarTamanho();
            this.BackColor = Color.Transparent;
        }

        private void setarTamanho()
        {
            // Because the picture box auto-sizes to its image, a 94x94 image gives a 94x94
            // control, and SizeChanged snaps any other size back.
            this.Height = button.Height;
            this.Width = button.Width;
        }

        private void WTButtonNet_SizeChanged(object sender, EventArgs e)
        {
            setarTamanho();
        }

        private void tmrClick_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so each tick raises the events only once.
            tmrClick.Enabled = false;

            // Click always fires before ButtonClick, and an event with no subscribers is skipped.
            if (Click != null) Click();
            if (ButtonClick != null) ButtonClick(this, new EventArgs());
        }

        private void WTButtonNet_EnabledChanged(object sender, EventArgs e)
        {
            setarImagem();
        }

        private void setarImagem()
        {
            if (this.Enabled == true)
            {
                button.Image = pctNormal;
                button.Focus();
            }
            else
            {
                button.Image = pctDisabled;
            }
        }

        private void WTButtonNet_Leave(object sender, EventArgs e)
        {
            trataMouseLeave();
        }

        private void button_Click(object sender, EventArgs e)
        {
            if (Click != null) Click();
            if (ButtonClick != null) ButtonClick(this, new EventArgs());
        }
    }
}
