/*
 * Implements the transport over a serial port: every setting and call passes straight to the one
 * wrapped port, and that port's DataReceived is raised again with this object as sender.
 */
using System;
using System.IO.Ports;
// Under Mono the port is the stand-in that raises DataReceived and opens a pseudo-terminal (stubs/SerialPort.cs).
using SerialPort = SeldeRix.Auxiliar.SerialPort;

namespace DigitalScaleNet.Comunicacao
{
    class ComunicacaoSerial : Comunicacao
    {
        /// <summary>
        /// Created once in the constructor; opening, closing and reopening all reuse this same port
        /// object.
        /// </summary>
        private SerialPort serialPort;

        internal override event EventHandler<EventArgs> DataReceived;

        public ComunicacaoSerial()
        {
            // Only the write timeout is set here; baud rate, parity and the rest come from the
            // caller through the overriding properties, so they must be set before Open.
            serialPort = new SerialPort
            {
                // Define o tempo esperado para escrita em 50ms
                WriteTimeout = 50,
            };
                // Subscribed once for the life of the instance, so callers subscribe to
                // DataReceived on the Comunicacao without ever seeing the port type.
                serialPort.DataReceived += onDataReceived;
        }

        internal override int ReadTimeout { get => this.serialPort.ReadTimeout; set => this.serialPort.ReadTimeout = value; }
        internal override int BaudRate { get => this.serialPort.BaudRate; set => this.serialPort.BaudRate = value; }
        internal override Parity Parity { get => this.serialPort.Parity; set => this.serialPort.Parity = value; }
        internal override int DataBits { get => this.serialPort.DataBits; set => this.serialPort.DataBits = value; }
        internal override StopBits StopBits { get => this.serialPort.StopBits; set => this.serialPort.StopBits = value; }
        internal override bool RtsEnable { get => this.serialPort.RtsEnable; set => this.serialPort.RtsEnable = value; }
        internal override string PortName { get => this.serialPort.PortName; set => this.serialPort.PortName = value; }
        internal override bool IsOpen => this.serialPort.IsOpen;
        internal override int BytesToRead => this.serialPort.BytesToRead;
        /// <summary>
        /// The network-only properties throw, so code must not touch them through a serial link.
        /// </summary>
        internal override int PortaLocal { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        internal override int PortaRemota { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        internal override string Ip { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        internal override void Close()
        {
            this.serialPort.Close();
        }

        internal override void Open()
        {
            this.serialPort.Open();
        }

        internal override void DiscardInBuffer()
        { 
            this.serialPort.DiscardInBuffer();
        }

        internal override int ReadByte()
        {
            return this.serialPort.ReadByte();
        }

        internal override string ReadTo(string newLine)
        {
            return this.serialPort.ReadTo(newLine);
        }

        internal override string ReadExisting()
        {
            return this.serialPort.ReadExisting();
        }

        internal override void Write(byte[] buffer, int offset, int count)
        {
           this.serialPort.Write(buffer, offset, count);
        }

        internal override void Write(string text)
        {
            this.serialPort.Write(text);
        }

        private void onDataReceived(object sender, EventArgs e)
        {
            // The sender becomes this object and the arguments pass unchanged; with no subscribers
            // nothing is raised.
            this.DataReceived?.Invoke(this, e);
        }

        /// <summary>
        /// These three overrides only call the base, so equality stays by reference, as Comunicacao
        /// overrides none of them.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
