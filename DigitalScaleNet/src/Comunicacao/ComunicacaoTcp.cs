/*
 * Implements the transport over a TCP socket. Open reads PortName as an address with an optional
 * ":port", waits up to 3 seconds for the connect, and then a pool task copies received bytes into
 * a queue capped at 1024 and raises DataReceived on another task. ReadByte and ReadTo poll that
 * queue against ReadTimeout, so reads block the caller, not the socket. Writes go directly to
 * Socket.Send. The serial settings are stored but never touch the socket; inBuffer is shared
 * between the receive task and reading callers, who lock it.
 */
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
    class ComunicacaoTcp : Comunicacao
    {
        private Socket socket;
        /// <summary>
        /// Turns true in the connect callback and false on Close, a zero-byte receive or a socket
        /// error; the receive loop runs only while it holds.
        /// </summary>
        private bool isConectado = false;
        private bool isConectando = false;
        /// <summary>
        /// Received bytes waiting to be read; once it passes 1024 the oldest bytes are dropped.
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
        /// A pending connection counts as open, so Open and Close treat it like a live one.
        /// </summary>
        internal override bool IsOpen => isConectado || isConectando;
        internal override int BytesToRead { get { lock (inBuffer) return inBuffer.Count; } }
        internal override int PortaLocal { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        internal override int PortaRemota { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        internal override string Ip { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        internal override event EventHandler<EventArgs> DataReceived;

        /// <summary>
        /// Does nothing while a connect is pending; otherwise Close must come first, because Open
        /// returns at once on an open link.
        /// </summary>
        internal void Reconectar()
        {
            if (isConectando)
                return;

            this.Close();
            this.Open();
        }

        /// <summary>
        /// Shutdown before Close stops both directions, so a Receive blocked in the listening task
        /// ends with an exception that its loop catches. If either call throws, the flags keep
        /// their values.
        /// </summary>
        internal override void Close()
        {
            if (isConectado || isConectando)
            {
                try
                {
                    this.socket.Shutdown(SocketShutdown.Both); // Interrompe envio/recepção imediatamente
                    this.socket.Close();
                    this.isConectando = false;
                    this.isConectado = false;
                }
                catch (Exception ex) { };
            }
        }


        /// <summary>
        /// Clears only the queue; bytes still in the socket arrive later as usual.
        /// </summary>
        internal override void DiscardInBuffer()
        {
            lock (this.inBuffer)
                this.inBuffer.Clear();
        }

        /// <summary>
        /// The early return keeps a second Open from replacing the live socket.
        /// </summary>
        internal override void Open()
        {
            if (isConectado || isConectando)
                return;

            //extraindo dados da porta
            IPAddress ipAddress;
            // Used when PortName has no ":port" part.
            int port = 8899;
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
                // Any parse error, such as a missing address or a non-numeric port, reaches the
                // caller as one Exception starting "Porta inválida".
                throw new Exception("Porta inválida :\n" + ex.Message);
            }

            // Example: PortName "COMaddr:9000" loses "COM", splits on ':' and yields that address
            // with port 9000; with no colon the port stays 8899.
            IPEndPoint ipEndPoint = new IPEndPoint(ipAddress, port);

            //montando um novo socket
            this.socket = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);                       
            
            // Aguarda a conclusão da conexão por no máximo 3 segundos (Timeout)
            ManualResetEvent connectDone = new ManualResetEvent(false);
            // The callback runs on another thread; it sets isConectado and starts listening before
            // it signals, so once the wait returns the outcome is known. A refused connect only
            // logs and signals, so Open returns without throwing and IsOpen stays false.
            try
            {
                // Tenta conexão assícrona ao ip e porta informados
                socket.BeginConnect(ipEndPoint, ar =>
                {
                    try
                    {
                        // Conclui a tentativa de conexão
                        socket.EndConnect(ar);
                        Console.WriteLine("Conexão estabelecida!");
                        this.isConectado = true;

                        //inicia a leitura de dados
                        this.startListening();                            
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Erro durante a conexão: " + ex.Message);
                    }
                    finally
                    {
                        // Sinaliza que a conexão foi concluída
                        connectDone.Set();
                    }
                }, null);

                // Aguarda até 3 segundos pela conexão
                if (!connectDone.WaitOne(3000))
                {
                    Console.WriteLine("Timeout ao tentar conectar.");
                    // Closing the socket ends the pending connect, whose callback then lands in
                    // its catch block.
                    socket.Close(); // Fecha o socket caso o tempo limite seja excedido
                    throw new Exception("Timeout ao tentar conectar.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Erro: " + ex.Message);
                // Every error here, the timeout included, is logged and then thrown on to the
                // caller.
                throw ex;
            }
            
        }

        /// <summary>
        /// One 1024-byte array is reused for every Receive, so each read is copied into its own
        /// array before the next Receive can overwrite it.
        /// </summary>
        private void startListening()
        {
            byte[] buff = new byte[1024];

            Task.Run(() =>
            {
                try
                {
                    while (isConectado) //Se tiver conectado
                    {
                        //Aguarda até que dados estejam disponíveis
                        int bytesRead = socket.Receive(buff);

                        // Processa os dados recebidos (se necessário)
                        if (bytesRead > 0)
                        {
                            //Se foi um protocolo então esse é o tamanho do array
                            byte[] buffer = new byte[bytesRead];
                            Array.Copy(buff, buffer, bytesRead);

                            //fias os bytes no buffer de recebimento
                            lock (this.inBuffer)
                            {
                                for(int i =0; i < bytesRead; i++)
                                {
                                    this.inBuffer.Enqueue(buffer[i]);
                                    // One byte is dropped per byte past 1024: a queue of 1000 that
                                    // gets 100 more drops the oldest 76 and ends at 1024.
                                    if (this.inBuffer.Count > 1024)
                                        this.inBuffer.Dequeue();
                                }
                            }

                            //sinaliza os eventos
                            EventArgs evt = new EventArgs();
                            // Raised on a separate task so a slow handler never stalls receiving;
                            // handlers run off the UI thread and may overlap or run out of order.
                            Task.Run(() =>
                            {
                                this.DataReceived?.Invoke(this, evt);
                            });
                        }
                        else
                        {
                            // A zero-byte receive means the peer closed; the loop ends on the next
                            // check.
                            this.isConectado = false;
                        }
                    }
                }
                catch (SocketException ex)
                {
                    Console.WriteLine($"Erro de socket: {ex.Message}");
                    this.isConectado = false;
                }
                catch (ObjectDisposedException)
                {
                    Console.WriteLine("O socket foi fechado.");
                    this.isConectado = false;
                }
                catch (Exception ex)
                {
                    return;
                }
            });
        }



        private void OnDataReceived(IAsyncResult ar)
        {
            try
            {        
                int bytesRead = this.socket.EndReceive(ar);
                var state = (Estado)ar.AsyncState;

                if (bytesRead > 0) //se tiver lido algum dado
                {
                    //Se foi um protocolo então esse é o tamanho do array
                    byte[] buffer = new byte[bytesRead];
                    Array.Copy(state.Buffer, buffer, bytesRead);
                  
                    //fias os bytes no buffer de recebimento
                    for (int i = 0; i < buffer.Length; i++)
                    {
                        this.inBuffer.Enqueue(buffer[i]);
                        if(this.inBuffer.Count > 1024)
                            this.inBuffer.Dequeue();
                    }

                    //sinaliza os eventos
                    EventArgs evt = new EventArgs();
                    Task.Run(() =>
                    {
                        this.DataReceived?.Invoke(this, evt);
                    });
                }
            }
            catch (SocketException ex)
            {
                Console.WriteLine($"Erro de socket: {ex.Message}");
            }
            catch (ObjectDisposedException)
            {
                Console.WriteLine("O socket foi fechado.");
            }
            catch (Exception ex)
            {
                // Exibe mensagens para outros tipos de exceções
                Console.WriteLine("OnDataReceived - Exception geral: " + ex.Message);
            }
            finally
            {
                this.startListening();
            }
        }


        /// <summary>
        /// Polls every 10 ms until a byte arrives or ReadTimeout ms pass. ReadTimeout starts at 0,
        /// so unless it is set the wait throws TimeoutException after the first 10 ms sleep.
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
                // Another reader can take the byte between the wait and the lock, so the count is
                // checked again under the lock.
                if (this.inBuffer.Count <= 0)
                    throw new Exception("Não há bytes para ler.");

                return this.inBuffer.Dequeue();
            }
        }


        /// <summary>
        /// Reads one byte at a time and turns each into one char, with no text decoding, until the
        /// text ends with value. Each byte gets its own timeout, so the whole read can take longer
        /// than ReadTimeout. Example: value "\n" and bytes '1','2','\n' give "12\n", then Replace
        /// returns "12", removing every copy of value in the text.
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
            // The text is encoded with Encoding.Default and then sent like a byte write.
            byte[] buffer = Encoding.Default.GetBytes(text);
            Send(buffer, 0, buffer.Length);
        }


        /// <summary>
        /// Envia o protocolo-bytes pelo socket
        /// </summary>
        /// <param name="buffer">protocolo formado</param>
        /// <param name="offset">posição inicial no buffer</param>
        /// <param name="count">quantidade de bytes</param>
        public void Send(byte[] buffer, int offset, int count)
        {
            // Synchronous send that blocks until the socket accepts the bytes; before the first
            // Open, socket is null.
            this.socket.Send(buffer, offset, count, SocketFlags.None);            
        }

        private void SendCallBack(IAsyncResult ar)
        {
            try
            {
                // Conclui o envio.
                int bytesSent = this.socket.EndSend(ar);
            }
            catch (Exception ex)
            {
            }
        }


    }
}
