/*
 * Fills a list with the Wi-Fi networks reported by nmcli and returns the one the user picks in the
 * Rede property. The list is read when the form loads and again on Atualizar. OK or a double click
 * accepts only if a row is selected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace DigitalScaleNet.Tela.SealingBoxV2
{
    /// <summary>
    /// One row of the list. All three values are kept as the text nmcli printed.
    /// </summary>
    public class Rede
    {
        public string Ssid { get; set; }
        public string Sinal { get; set; }
        public string Seguranca { get; set; }
    }

    /// <summary>
    /// Lista as redes Wi-Fi que o sistema enxerga para escolher a da Sealing Box. A varredura é
    /// do sistema: aqui, a lista do nmcli; sem ele, a lista fica vazia.
    /// </summary>
    public class ListaDeRedesForm : Form
    {
        /// <summary>
        /// The chosen network. It is set only when the dialog closes with OK, and stays null
        /// otherwise.
        /// </summary>
        public Rede Rede { get; private set; }

        internal ListView lvwRedes;
        internal Button btnAtualizar;
        internal Button btnOk;
        internal Button btnCancela;

        public ListaDeRedesForm(Icon icon)
        {
            Icon = icon;
            lvwRedes = new ListView { Location = new Point(12, 12), Size = new Size(360, 200), View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            lvwRedes.Columns.Add("Rede", 200);
            lvwRedes.Columns.Add("Sinal", 60);
            lvwRedes.Columns.Add("Segurança", 90);
            btnAtualizar = new Button { Text = "Atualizar", Location = new Point(12, 222), Size = new Size(75, 25) };
            btnOk = new Button { Text = "OK", Location = new Point(216, 222), Size = new Size(75, 25) };
            btnCancela = new Button { Text = "Cancelar", Location = new Point(297, 222), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            btnAtualizar.Click += (s, e) => ListarRedes();
            btnOk.Click += (s, e) => Escolher();
            lvwRedes.DoubleClick += (s, e) => Escolher();
            Controls.AddRange(new Control[] { lvwRedes, btnAtualizar, btnOk, btnCancela });
            AcceptButton = btnOk;
            CancelButton = btnCancela;
            ClientSize = new Size(384, 259);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Redes Wi-Fi";
            Load += (s, e) => ListarRedes();
        }

        /// <summary>
        /// With nothing selected this returns without closing, so the dialog stays open.
        /// </summary>
        private void Escolher()
        {
            if (lvwRedes.SelectedItems.Count == 0)
            {
                return;
            }
            // Each row keeps its Rede object in Tag, so the selection maps back to its data
            // without parsing the row text again.
            Rede = (Rede)lvwRedes.SelectedItems[0].Tag;
            DialogResult = DialogResult.OK;
        }

        private void ListarRedes()
        {
            // Clears the list first, so refreshing replaces the rows instead of adding to them.
            lvwRedes.Items.Clear();
            foreach (var rede in LerRedes())
            {
                lvwRedes.Items.Add(new ListViewItem(new[] { rede.Ssid, rede.Sinal, rede.Seguranca }) { Tag = rede });
            }
        }

        internal static List<Rede> LerRedes()
        {
            var redes = new List<Rede>();
            try
            {
                // Asks nmcli for terse output with only SSID, signal and security, one network per
                // line with fields separated by colons.
                var info = new ProcessStartInfo("nmcli", "-t -f SSID,SIGNAL,SECURITY dev wifi list") { UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true };
                using (var p = Process.Start(info))
                {
                    string linha;
                    while ((linha = p.StandardOutput.ReadLine()) != null)
                    {
                        var campos = linha.Split(':');
                        // Lines with an empty SSID are skipped, so networks without a name are not
                        // listed.
                        if (campos[0] != "")
                        {
                            // For example, "Casa:72:WPA2" becomes Ssid "Casa", Sinal "72" and
                            // Seguranca "WPA2". A missing field becomes "".
                            redes.Add(new Rede { Ssid = campos[0], Sinal = campos.Length > 1 ? campos[1] : "", Seguranca = campos.Length > 2 ? campos[2] : "" });
                        }
                    }
                    p.WaitForExit();
                }
            }
            catch (Exception)
            {
                // Sem nmcli no sistema: nenhuma rede listada.
            }
            return redes;
        }
    }
}
