using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;

namespace SeldeRix
{
    /// <summary>
    /// Componente sendo usado com o propósito de compartilhar as configurações da comunicação serial com a aplicação
    /// </summary>
    public partial class SerialConfigControl : UserControl
    {
        /// <summary>
        /// Lista de indicadores que dá opção ao usuário
        /// </summary>
        private List<Indicador> indicadores = new List<Indicador>(new Indicador[] {
            new Indicador(FormatoTransmissao.Indicadores.WT21, "WT21")
                                    });
        /// <summary>
        /// Guarda alterações nas configurações
        /// </summary>
        private SerialConfig serialConfig;
        private FlatStyle comboFlatStyle;
        private Color corLabel = Color.White;
        private BorderStyle painelBorderStyle;
        private Control grupoSerial;
        private Control grupoTcp;
        private bool usarGroupBox;
        /// <summary>
        /// Cor de fundo atribuida a este controle
        /// </summary>
        private readonly Color corFundo = Color.FromArgb(90, 90, 90);
        /// <summary>
        /// Default matches the BackColor the designer gives pnlSerial and pnlTcp (64, 64, 64).
        /// </summary>
        private Color corFundoGrp = Color.FromArgb(64, 64, 64);
        private Font fonteGeral = new Font("Calibri", 12);
        private bool isFonteAlterada = false;

        /// <summary>
        /// Obtém ou define essa fonte para todos os controles do compartilhados.
        /// </summary>
        public override Font Font { get; set; } = new Font("Calibri", 12);

        /// <summary>
        /// Obtém ou define <see cref="FlatStyle"/> de <see cref="ComboBox"/>
        /// </summary>
        [Localizable(true)]
        public FlatStyle ComboFlatStyle {
            get { return comboFlatStyle; }
            set {
                comboFlatStyle = value;
                // Walks only two levels, direct children and their children, which reaches the
                // combos inside pnlSerial, pnlTcp, grpSerial and grpTcp.
                foreach (Control c in this.Controls)
                {
                    if (c is ComboBox)
                        ((ComboBox)c).FlatStyle = comboFlatStyle;
                    else if (c.Controls.Count > 0)
                    {
                        foreach (Control cc in c.Controls)
                        {
                            if (cc is ComboBox)
                                ((ComboBox)cc).FlatStyle = comboFlatStyle;
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Atribui/obtém a cor de fundo do menu
        /// </summary>
        [Localizable(true)]
        public Color CorPainel {
            get { return corFundoGrp; }
            set {
                corFundoGrp = value;

                foreach (Control c in this.Controls)
                {
                    // Only direct Panel children are recoloured; grpSerial and grpTcp keep their
                    // own BackColor.
                    if (c is Panel)
                        ((Panel)(c)).BackColor = corFundoGrp;
                }
            }
        }
        /// <summary>
        /// Atribui/obtém a cor da letra da label do menu
        /// </summary>
        [Localizable(true)]
        public Color CorLabel {
            get { return corLabel; }
            set {
                corLabel = value;
                foreach (Control c in this.Controls)
                {
                    if (c is Label || c is GroupBox || c is Panel)
                        c.ForeColor = corLabel;

                    // Any child with children gets the colour, then only its Labels do; other
                    // nested controls keep their ForeColor.
                    if (c.Controls.Count > 0)
                    {
                        //Group Box ou Panel
                        c.ForeColor = corLabel;
                        foreach (Control cc in c.Controls)
                        {
                            if (cc is Label)
                                cc.ForeColor = corLabel;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Toma <see cref="FontGeral"/> a fonte de todos os controles
        /// </summary>
        [Localizable(true)]
        public Font FontGeral {
            get { return fonteGeral; }
            set {
                fonteGeral = value;
                AplicarFonte(fonteGeral);
            }
        }

        /// <summary>
        /// Sets the font two levels deep and marks the layout dirty, so the next OnPaint restacks
        /// each control under its label.
        /// </summary>
        private void AplicarFonte(Font fonteGeral)
        {
            foreach (Control c in this.Controls)
            {
                c.Font = fonteGeral;
                foreach (Control cc in c.Controls)
                {
                    cc.Font = fonteGeral;
                }
            }
            isFonteAlterada = true;
        }
        /// <summary>
        /// Posiciona o controle logo abaixo da sua label, se alteramos a fonte
        /// </summary>
        [Localizable(true)]
        private void AjustarPosicao(Control control, Control.ControlCollection controls)
        {
            //Label
            if (!(control is Label)) //txt, cmb, btn de qualquer container
            {
                //txtPortaCom => lblPortaCom
                string tipo = control.Name.Substring(0, 3);
                // Naming rule: the three-letter prefix becomes lbl, so cmbBaudRate gives
                // lblBaudRate and txtIP gives lblIP, which the case-insensitive key lookup matches
                // to lblIp. A name under three characters makes Substring throw.
                string nomeLabel = control.Name.Replace(tipo, "lbl");
                Control controlLabel = controls[nomeLabel];
                // Controls with no matching label stay where they are.
                if (controlLabel != null)
                    control.Top = controlLabel.Top + controlLabel.Height + 2;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Restacking runs once per font change, not on every paint.
            if (isFonteAlterada)
            {
                isFonteAlterada = false;

                foreach (Control c in this.Controls)
                {
                    AjustarPosicao(c, this.Controls);
                    foreach (Control cc in c.Controls)
                    {
                        AjustarPosicao(cc, c.Controls);
                    }
                }
            }
            // Runs on every paint and after the restacking, so it overrides the Top that
            // AjustarPosicao gave pnlSerial, pnlTcp, grpSerial and grpTcp, whose names map to
            // lblSerial and lblTcp.
            Reposicionar();
        }

        /// <summary>
        /// Obtém ou define o <see cref="BorderStyle"/> do painel
        /// </summary>
        [Localizable(true)]
        public BorderStyle PainelBorderStyle { 
            get { return painelBorderStyle; }
            set {
                painelBorderStyle = value;
                pnlSerial.BorderStyle = painelBorderStyle;
                pnlTcp.BorderStyle = painelBorderStyle;
            }
        }

        /// <summary>
        /// Obtém ou define se deve ser exibido como <see cref="GroupBox"/> ou <see cref="Panel"/>
        /// </summary>
        [Localizable(true)]
        public bool UsarGroupBox {
            get { return usarGroupBox; }
            set {
                usarGroupBox = value;
                ExibiGrupo(usarGroupBox);
            }
        }

        private void ExibiGrupo(bool usarGroupBox)
        {
            InicializarGrupo();
            // The current pair is hidden before it may be swapped, so the containers left empty
            // stay hidden.
            grupoSerial.Visible = false;
            grupoTcp.Visible = false;
            // A move is a no-op when the children already sit in the target, since the source is
            // then empty.
            if (usarGroupBox)
            {
                //de panel => para groupbox
                Transferir(pnlSerial, grpSerial);
                Transferir(pnlTcp, grpTcp);
                grupoSerial = grpSerial;
                grupoTcp = grpTcp;
            }
            else
            {
                //de groupbox => para panel
                Transferir(grpSerial, pnlSerial);
                Transferir(grpTcp, pnlTcp);
                grupoSerial = pnlSerial;
                grupoTcp = pnlTcp;
            }
            grupoSerial.Visible = true;
            grupoTcp.Visible = true;
            // The separate captions follow the panels, so they show in panel mode and hide when
            // the GroupBox titles are used.
            lblSerial.Visible = !usarGroupBox;
            lblTcp.Visible = !usarGroupBox;
        }

        private void InicializarGrupo()
        {
            // Only fills a missing container; ExibiGrupo is what switches an existing one.
            if (grupoSerial == null)
            {
                if (!usarGroupBox)
                {
                    grupoSerial = grpSerial;
                }
                else
                {
                    grupoSerial = pnlSerial;
                }
            }
            if (grupoTcp == null)
            {
                if (!usarGroupBox)
                {
                    grupoTcp = grpTcp;
                }
                else
                {
                    grupoTcp = pnlTcp;
                }
            }
        }

        private void Transferir(Control origem, Control destino)
        {
            // Children are copied out first because Clear empties the collection being read;
            // AddRange then keeps their order.
            Control[] controles = new Control[origem.Controls.Count];
            for (int i = 0; i < origem.Controls.Count; i++)
            {
                controles[i] = origem.Controls[i];
            }
            origem.Controls.Clear();
            destino.Controls.AddRange(controles);
        }

        /// <summary>
        /// Left empty and without the base call, so the base font-change handling does not run;
        /// fonts reach the children only through FontGeral.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
        }
    }
}
