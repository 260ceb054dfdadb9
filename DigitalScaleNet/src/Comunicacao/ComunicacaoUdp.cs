using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DigitalScaleNet.Comunicacao
{
    /// <summary>
    /// UDP transport behind the serial-style API. Incoming datagrams are flattened into a byte
    /// queue that ReadByte and ReadTo consume.
    /// </summary>
    class ComunicacaoUdp : Comunicacao
    {
        private UdpClient udpClient;
        private bool isConectado = false;
        /// <summary>
        /// Capped at 1024 bytes. When the cap is passed, the oldest byte is dropped.
        /// </summary>
        private readonly Queue<byte> inBuffer = new Queue<byte>();

        internal override int ReadTimeout { get; set; }
        internal override int BaudRate { get; set; }
        internal override Parity Parity { get; set; }
        internal override int DataBits { get; set; }
        internal override StopBits StopBits { get; set; }
        internal override bool RtsEnable { get; set; }
        internal override string PortName { get; set; }
        /// <summary>
        /// UDP has no handshake, so true here only means the local socket was created, not that the
        /// remote end answered.
        /// </summary>
        internal override bool IsOpen => isConectado;
        internal override int BytesToRead { get { lock (inBuffer) return inBuffer.Count; } }
        internal override int PortaLocal { get; set; }
        internal override int PortaRemota { get; set; }
        internal override string Ip { get; set; }

        internal override event EventHandler<EventArgs> DataReceived;

        internal override void Close()
        {
            fecharPorta();
        }

        internal override void DiscardInBuffer()
        {
            lock (this.inBuffer)
                this.inBuffer.Clear();
        }

        /// <summary>
        /// Calling Open again while open does nothing.
        /// </summary>
        internal override void Open()
        {
            if (isConectado)
                return;

            //extraindo dados da porta
            IPAddress ipAddress;           
            // Remote port used when PortName has no ":port" part.
            int port = 8899;
            // PortName is "ip[:port]", and any "COM" text is stripped first. Any parse failure is
            // rethrown with the "Porta inválida" message.
            try
            {
                //a porta deve ser o ip + porta : "192.168.10.1:8899"
                string[] dados = this.PortName.Replace("COM", "").Split(':');

                //A primeira posição é o ip
                ipAddress = IPAddress.Parse(dados[0]);
                //Se tiver uma segunda posição então tem a porta
                if (dados.Length > 1) port = Convert.ToInt32(dados[1]);
            }
            catch (Exception ex)
            {
                throw new Exception("Porta inválida :\n" + ex.Message);
            }

            // Send reads Ip and PortaRemota, so they must be set before any write.
            this.Ip = ipAddress.ToString();
            this.PortaRemota = port;

            IPEndPoint ipEndPoint = new IPEndPoint(ipAddress, port);

            //cria objeto udp
            udpClient = new UdpClient(PortaLocal);

            //marca como conectado
            isConectado = true;

            //lança o metodo de escutar os dados
            this.startListening();

        }

        /// <summary>
        /// Receive loop on a pool task. It ends when isConectado turns false or the socket throws,
        /// and the finally block then closes the client and clears the queue. The loop keeps to
        /// the client it was started for, so the end of a closed client's loop leaves a reopened
        /// one alone.
        /// </summary>
        private void startListening()
        {
            UdpClient cliente = this.udpClient;
            Task.Run(async () =>
            {

                try
                {
                    while (isConectado && cliente == this.udpClient) //Se tiver conectado
                    {
                        //Aguarda até que dados estejam disponíveis
                        UdpReceiveResult result = await cliente.ReceiveAsync();
                        int count = result.Buffer.Length;

                        // Processa os dados recebidos (se necessário)
                        if (count > 0)
                        {
                            //fias os bytes no buffer de recebimento
                            lock (this.inBuffer)
                            {
                                for (int i = 0; i < count; i++)
                                {
                                    this.inBuffer.Enqueue(result.Buffer[i]);
                                    // Keeps the queue at no more than 1024 bytes. Unread old bytes are
                                    // lost when data arrives faster than it is read.
                                    if (this.inBuffer.Count > 1024)
                                        this.inBuffer.Dequeue();
                                }
                            }

                            //sinaliza os eventos
                            EventArgs evt = new EventArgs();
                            // Handlers run on their own task so receiving is not blocked. Two
                            // notifications may therefore run concurrently or out of order.
                            Task.Run(() =>
                            {
                                this.DataReceived?.Invoke(this, evt);
                            });
                        }
                        else
                        {
                            isConectado = false;
                        }
                    }
                }
                catch (SocketException ex)
                {
                    Console.WriteLine($"Erro de socket: {ex.Message}");
                    if (cliente == this.udpClient) this.isConectado = false;
                }
                catch (ObjectDisposedException)
                {
                    Console.WriteLine("O socket foi fechado.");
                    if (cliente == this.udpClient) this.isConectado = false;
                }
                catch (Exception ex)
                {
                    return;
                }
                finally
                {
                    if (cliente == this.udpClient) this.fecharPorta();
                }
            });

           
        }

        /// <summary>
        /// The queue is cleared even when Close throws.
        /// </summary>
        private void fecharPorta()
        {
            try
            {
                this.udpClient.Close();
                this.isConectado = false;
            }
            catch (Exception ex) { };

            lock (this.inBuffer)
                this.inBuffer.Clear();
        }
              
        /// <summary>
        /// Polls every 10 ms for up to ReadTimeout ms, then throws TimeoutException. Each byte
        /// waits on its own timeout.
        /// </summary>
        internal override int ReadByte()
        {
            if (BytesToRead <= 0)
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                while (BytesToRead <= 0)
                {
                    if (stopwatch.ElapsedMilliseconds > ReadTimeout)
                        throw new TimeoutException("Timeout ao tentar ler.");
                    Thread.Sleep(10);
                }
            }

            lock (this.inBuffer)
            {
                if (this.inBuffer.Count <= 0)
                    throw new Exception("Não há bytes para ler.");

                return this.inBuffer.Dequeue();
            }
        }

        /// <summary>
        /// Appends each byte as a char until the text ends with value, then removes value from the
        /// result. A terminator that never arrives ends in TimeoutException.
        /// </summary>
        internal override string ReadTo(string value)
        {
            string lido = "";
            do
            {
                lido += Convert.ToString((char)this.ReadByte());
            } while (!lido.EndsWith(value));

            return lido.Replace(value, "");
        }

        /// <summary>
        /// Always returns an empty string. Data is consumed only through ReadByte and ReadTo.
        /// </summary>
        internal override string ReadExisting()
        {
            return "";
        }

        internal override void Write(byte[] buffer, int offset, int count)
        {
            this.Send(buffer, offset, count);
        }

        internal override void Write(string text)
        {
            // On .NET Framework, Encoding.Default is the system ANSI code page.
            byte[] buffer = Encoding.Default.GetBytes(text);
            Send(buffer, 0, buffer.Length);
        }


        /// <summary>
        /// Envia uma mensagem UDP para o ip e a porta remota configurados.
        /// </summary>
        /// <param name="buffer">Bytes a serem enviados.</param>
        /// <param name="offset">Posição inicial no buffer.</param>
        /// <param name="count">Quantidade de bytes.</param>
        public void Send(byte[] buffer, int offset, int count)
        {
            // Cria o endpoint remoto
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(this.Ip), this.PortaRemota);

            // Envia os dados
            this.udpClient.Client.SendTo(buffer, offset, count, SocketFlags.None, endPoint);          
        }
    }
}
