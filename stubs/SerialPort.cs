// Stands in for the parts of System.IO.Ports.SerialPort that Mono lacks, for CommHelper's port
// (SeldeRix.Auxiliar resolves SerialPort to this class), DigitalScaleNet's ComunicacaoSerial and its display port: Mono never raises DataReceived, its
// ReceivedBytesThreshold setter throws NotImplementedException, and its Open fails on a
// pseudo-terminal (socat) because it always sets the DTR line. Under Mono the port is opened,
// read and written through Mono's own MonoPosixHelper calls, and a thread raises DataReceived
// while bytes wait; under .NET every member is the framework's.
using System;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace SeldeRix.Auxiliar
{
    internal class SerialPort : System.IO.Ports.SerialPort
    {
        private static readonly bool mono = Type.GetType("Mono.Runtime") != null;
        private int fd = -1;
        // Changed by each Open and Close: a reader thread ends with the opening it serves, even when a reopen gets the same descriptor.
        private volatile int abertura;
        private int limiar = 1;
        private SerialDataReceivedEventHandler recebido;

        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern int open_serial(string portName);
        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern int close_serial(int fd);
        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern int read_serial(int fd, byte[] buffer, int offset, int count);
        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern int write_serial(int fd, byte[] buffer, int offset, int count, int timeout);
        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern bool set_attributes(int fd, int baudRate, Parity parity, int dataBits, StopBits stopBits, Handshake handshake);
        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern int get_bytes_in_buffer(int fd, int input);
        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern int poll_serial(int fd, out int error, int timeout);
        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern int discard_buffer(int fd, bool input);
        [DllImport("libc")]
        private static extern IntPtr strerror(int errnum);

        public SerialPort() { }
        public SerialPort(System.ComponentModel.IContainer container) : base(container) { }

        public new event SerialDataReceivedEventHandler DataReceived
        {
            add { if (mono) recebido += value; else base.DataReceived += value; }
            remove { if (mono) recebido -= value; else base.DataReceived -= value; }
        }

        public new int ReceivedBytesThreshold
        {
            get { return mono ? limiar : base.ReceivedBytesThreshold; }
            set { if (mono) limiar = value; else base.ReceivedBytesThreshold = value; }
        }

        public new bool IsOpen { get { return mono ? fd != -1 : base.IsOpen; } }

        // Under Mono a stream over the open descriptor (Mono.Posix's UnixStream), which the port keeps and closes itself.
        public new Stream BaseStream { get { return mono ? (Stream)Activator.CreateInstance(Type.GetType("Mono.Unix.UnixStream, Mono.Posix, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756", true), Aberto(), false) : base.BaseStream; } }

        public new int BytesToRead { get { return mono ? Verificar(get_bytes_in_buffer(Aberto(), 1)) : base.BytesToRead; } }

        public new void Open()
        {
            if (!mono) { base.Open(); return; }
            if (fd != -1) throw new InvalidOperationException("Port is already open");
            int novo = Verificar(open_serial(PortName));
            if (!set_attributes(novo, BaudRate, Parity, DataBits, StopBits, Handshake))
            {
                close_serial(novo);
                Verificar(-1);
            }
            fd = novo;
            int minha = ++abertura;
            object args = Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { SerialData.Chars }, null);
            Thread t = new Thread(() =>
            {
                while (abertura == minha)
                {
                    try
                    {
                        if (BytesToRead >= limiar) recebido?.Invoke(this, (SerialDataReceivedEventArgs)args);
                    }
                    catch (Exception) { }
                    Thread.Sleep(10);
                }
            });
            t.IsBackground = true;
            t.Start();
        }

        public new void Close()
        {
            if (!mono) { base.Close(); return; }
            if (fd == -1) return;
            int velho = fd;
            fd = -1;
            abertura++;
            close_serial(velho);
        }

        public new int ReadByte()
        {
            if (!mono) return base.ReadByte();
            byte[] b = new byte[1];
            // Waits up to ReadTimeout for a byte (no wait when the timeout is infinite).
            int erro;
            if (poll_serial(Aberto(), out erro, ReadTimeout < 0 ? 0 : ReadTimeout) <= 0) throw new TimeoutException();
            if (Verificar(read_serial(Aberto(), b, 0, 1)) == 0) throw new TimeoutException();
            return b[0];
        }

        public new string ReadTo(string value)
        {
            if (!mono) return base.ReadTo(value);
            string lido = "";
            while (!lido.EndsWith(value)) lido += (char)ReadByte();
            return lido.Substring(0, lido.Length - value.Length);
        }

        public new string ReadExisting()
        {
            if (!mono) return base.ReadExisting();
            string lido = "";
            for (int n = BytesToRead; n > 0; n--) lido += (char)ReadByte();
            return lido;
        }

        public new void DiscardInBuffer()
        {
            if (!mono) { base.DiscardInBuffer(); return; }
            discard_buffer(Aberto(), true);
        }

        public new void Write(string text)
        {
            if (!mono) { base.Write(text); return; }
            byte[] b = Encoding.GetBytes(text);
            Write(b, 0, b.Length);
        }

        public new void Write(byte[] buffer, int offset, int count)
        {
            if (!mono) { base.Write(buffer, offset, count); return; }
            Verificar(write_serial(Aberto(), buffer, offset, count, WriteTimeout));
        }

        private int Aberto()
        {
            if (fd == -1) throw new InvalidOperationException("Port is not open");
            return fd;
        }

        private int Verificar(int resultado)
        {
            if (resultado == -1) throw new IOException(PortName + ": " + Marshal.PtrToStringAnsi(strerror(Marshal.GetLastWin32Error())));
            return resultado;
        }
    }
}
