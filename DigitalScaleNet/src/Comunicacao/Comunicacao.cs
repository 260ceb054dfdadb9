/*
 * Abstract transport that serial, TCP and UDP classes implement with one surface: settings shaped
 * like a serial port's, open and close, blocking reads, writes, and a DataReceived event that
 * tells callers to read.
 */
using System;
using System.IO.Ports;

namespace DigitalScaleNet.Comunicacao
{
    abstract class Comunicacao
    {
        #region atributos/propiedades
        internal abstract int ReadTimeout { get; set; }
        internal abstract int BaudRate { get; set; }
        internal abstract Parity Parity { get; set; }
        internal abstract int DataBits { get; set; }
        internal abstract StopBits StopBits { get; set; }
        internal abstract bool RtsEnable { get; set; }
        internal abstract string PortName { get; set; }
        internal abstract bool IsOpen { get; }
        internal abstract int BytesToRead { get; }
        /// <summary>
        /// Only meaningful for network links; ComunicacaoSerial and ComunicacaoTcp throw
        /// NotImplementedException from these three.
        /// </summary>
        internal abstract int PortaLocal { get; set; }
        internal abstract int PortaRemota { get; set; }
        internal abstract string Ip { get; set; }
        #endregion

        #region metodos
        internal abstract void Open();
        internal abstract void Close();
        internal abstract event EventHandler<EventArgs> DataReceived;
        #endregion

        internal abstract void DiscardInBuffer();

        internal abstract string ReadTo(string newLine);
        internal abstract string ReadExisting();
        internal abstract int ReadByte();
        internal abstract void Write(byte[] buffer, int offset, int count);
        internal abstract void Write(string text);
    }
}
