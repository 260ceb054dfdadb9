/*
 * Groups the settings for a serial port and for a TCP link (IP and port) in one object. The serial
 * settings are name, baud rate, parity, data and stop bits, RTS and read timeout. It also holds a
 * set of terminator strings.
 */
namespace DigitalScaleNet.Modelo
{
    using System.IO.Ports;

    class DadosConexao
    {
        public int ReadTimeout { get; set; }
        public int BaudRate { get; set; }
        public Parity Parity { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public bool RtsEnable { get; set; }
        public string PortName { get; set; }
        public string IP { get; set; }
        public int PortaTcp { get; set; }
        public string[] Terminacao { get; set; }

    }
}
