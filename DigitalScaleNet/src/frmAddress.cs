/*
 * Addresses one load cell per click. Each click builds a single text command from the current and
 * new address, opens the scale's serial or UDP port, sends the command and reads back whatever
 * answer arrives. When the cell answers, the new address moves up by one, ready for the next cell.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using DigitalScaleNet.Comunicacao;

namespace DigitalScaleNet
{
    /// <summary>
    /// Endereça as células uma a uma: com só a célula a endereçar ligada, manda pela porta da
    /// balança (fechada enquanto esta tela está aberta) a senha, o novo endereço e a gravação.
    /// A cada célula endereçada o próximo endereço avança.
    /// </summary>
    internal class frmAddress : Form
    {
        private readonly DigitalScale lDados;
        internal NumericUpDown nudAtual;
        internal NumericUpDown nudNovo;
        internal Button btnEnderecar;
        internal Button btnFechar;
        internal Label lblMsg;

        public frmAddress(DigitalScale aDados)
        {
            lDados = aDados;
            var lblAtual = new Label { Text = "Endereço atual:", Location = new Point(12, 16), AutoSize = true };
            // The current address can be 0 to 31 and starts at 1.
            nudAtual = new NumericUpDown { Location = new Point(150, 12), Size = new Size(60, 20), Minimum = 0, Maximum = 31, Value = 1 };
            var lblNovo = new Label { Text = "Novo endereço:", Location = new Point(12, 46), AutoSize = true };
            // The highest new address is the configured number of cells, but never less than 1, so
            // the control stays valid when celQtde is 0.
            nudNovo = new NumericUpDown { Location = new Point(150, 42), Size = new Size(60, 20), Minimum = 1, Maximum = Math.Max(1, lDados.celQtde), Value = 1 };
            lblMsg = new Label { Location = new Point(12, 74), Size = new Size(300, 36), Text = "Ligue só a célula a endereçar." };
            btnEnderecar = new Button { Text = "Endereçar", Location = new Point(156, 116), Size = new Size(75, 25) };
            btnFechar = new Button { Text = "Fechar", Location = new Point(237, 116), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            btnEnderecar.Click += (s, e) => Enderecar();
            Controls.AddRange(new Control[] { lblAtual, nudAtual, lblNovo, nudNovo, lblMsg, btnEnderecar, btnFechar });
            CancelButton = btnFechar;
            ClientSize = new Size(324, 153);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Endereçamento das células";
        }

        private void Enderecar()
        {
            // For current 1 and new 3 this builds "S01;…;ADR03;TDD1;". Both addresses are always
            // written with two digits.
            string cmd = "S" + ((int)nudAtual.Value).ToString("00") + ";SPW\"AED\";ADR" + ((int)nudNovo.Value).ToString("00") + ";TDD1;";
            // The port type follows the scale's configured communication. Only serial gets line
            // settings below.
            Comunicacao.Comunicacao porta = lDados.tipoComunicacaoBal == DigitalScale.TipoComunicacao.serial ? (Comunicacao.Comunicacao)new ComunicacaoSerial() : new ComunicacaoUdp();
            try
            {
                Cursor = Cursors.WaitCursor;
                if (lDados.tipoComunicacaoBal == DigitalScale.TipoComunicacao.serial)
                {
                    // Serial is fixed at 9600 baud, 8 data bits, even parity and one stop bit,
                    // whatever the scale normally uses.
                    porta.BaudRate = 9600;
                    porta.Parity = Parity.Even;
                    porta.DataBits = 8;
                    porta.StopBits = StopBits.One;
                    porta.PortName = DigitalScaleNet.NomeDaPorta(lDados.portaBal);
                }
                else
                {
                    porta.PortName = $"{lDados.ipBal}:{lDados.portaTcpBal}";
                }
                porta.Open();
                // Discards earlier bytes so the answer read below holds only the reply to this
                // command.
                porta.DiscardInBuffer();
                porta.Write(cmd);
                // Waits half a second for the cell to answer before reading.
                System.Threading.Thread.Sleep(500);
                // Byte by byte: the UDP and TCP ports give nothing to ReadExisting.
                string resposta = "";
                while (porta.BytesToRead > 0)
                {
                    resposta += (char)porta.ReadByte();
                }
                lblMsg.Text = "Célula " + nudNovo.Value + ": " + (resposta.Trim() == "" ? "sem resposta" : resposta.Trim());
                // Moves on only when the cell answered and the maximum has not been reached. For
                // example, with 4 cells, after addressing cell 4 the value stays at 4.
                if (resposta.Trim() != "" && nudNovo.Value < nudNovo.Maximum)
                {
                    nudNovo.Value++;
                }
            }
            catch (Exception ex)
            {
                lblMsg.Text = ex.Message;
            }
            finally
            {
                // Closes the port even after an error, so the scale screen can reopen it.
                if (porta.IsOpen)
                {
                    porta.Close();
                }
                Cursor = Cursors.Default;
            }
        }
    }
}
