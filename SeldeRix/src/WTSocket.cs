/*
 * Wraps TCP traffic in two modes. As a client (socketConnect) it holds one connection in oSocket;
 * as a server (socketListen) it accepts clients into stateList and sends each Send to all of them.
 * Network work uses Begin/End asynchronous calls whose callbacks run on thread-pool threads, so
 * the events fire there. The flags lBlnConectando, lBlnConectado, lBlnIsListening and
 * lBlnMandouFechar are shared by the public methods and callbacks and choose the paths of Send and
 * Close. Received chunks land in Dado and are announced through DadoRecebido; failures go to
 * LastError and SocketError.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace SeldeRix
{
    public class WTSocket
    {
        // CallBack delegate SocketConnected
        public delegate void SocketConectadoEventHandler();
        /// <summary>
        /// Raised after a client connection completes and its first receive is started, and in
        /// server mode after each accepted client.
        /// </summary>
        public event SocketConectadoEventHandler SocketConectado;

        // CallBack delegate SocketClosed
        public delegate void SocketClosedEventHandler();
        /// <summary>
        /// Raised when a read returns nothing or a send fails, unless Close was called first.
        /// </summary>
        public event SocketClosedEventHandler SocketClosed;

        // CallBack delegate FalhaDeConexao
        public delegate void FalhaDeConexaoEventHandler();
        /// <summary>
        /// Raised only when EndConnect throws; LastError is not updated and SocketError is not
        /// raised in that case.
        /// </summary>
        public event FalhaDeConexaoEventHandler FalhaDeConexao;

        // CallBack delegate DataReceived
        public delegate void DadoRecebidoEventHandler();
        /// <summary>
        /// Raised while lockDado is held; handlers read the new chunk from Dado.
        /// </summary>
        public event DadoRecebidoEventHandler DadoRecebido;

        // CallBack delegate SocketError
        public delegate void SocketErrorEventHandler(string aStrMsg);
        /// <summary>
        /// Carries the same text that LastError returns afterwards.
        /// </summary>
        public event SocketErrorEventHandler SocketError;

        // ReceiveStateObj para guardar o estado de envio e recepção.
        private class MyStateObject
        {
            /// <summary>
            /// 1025 bytes, so one ReadCallBack delivers at most 1025 bytes and a longer message
            /// arrives over several DadoRecebido events.
            /// </summary>
            public byte[] ReadBuffer { get; set; }
            /// <summary>
            /// Each send replaces this with the outgoing bytes, so its initial size does not limit
            /// what can be sent.
            /// </summary>
            public byte[] WriteBuffer { get; set; }
            public Socket socket { get; set; }
            public object isEnviar { get; set; }

            public MyStateObject(Socket oSocket)
            {
                this.socket = oSocket;
                this.ReadBuffer = new byte[1025];
                this.WriteBuffer = new byte[1025];
            }
        }

        /// <summary>
        /// Created, and so emptied, by each socketListen call and null before the first one;
        /// entries are removed only when a broadcast send to them fails.
        /// </summary>
        private List<MyStateObject> stateList;

        // O socket recebido na conexão
        private Socket oSocket;

        //O socket responsável por receber a conexão dos clientes.
        private Socket oSocketServer;

        // Armazena temporariamente o dado recebido.
        private string lStrDado;
        /// <summary>
        /// Serializes the update of lStrDado and the DadoRecebido call across all connections.
        /// </summary>
        private readonly object lockDado = new object();

        // Flag se esta conectado
        private bool lBlnConectado = false;   
        
        private int lIntPorta;

        private string lStrIpRemoto;
        private bool lBlnIsListening = false;
        /// <summary>
        /// Set by Close and cleared by socketConnect and socketListen; while it is set,
        /// SocketClosed is suppressed and the accept loop is not restarted.
        /// </summary>
        public bool lBlnMandouFechar = false;
        private string lStrErro;
        private bool lBlnConectando = false;
        public bool Conectando { 
            get {
                return lBlnConectando;
                } 
        }

        public string LastError {
            get {
                return lStrErro;
            }
        }

        /// <summary>
        /// Returns the address of the most recently accepted client, or null if no client has been
        /// accepted.
        /// </summary>
        public string IpRemoto(string aStrErro)
        {
            return lStrIpRemoto;
        }
        public bool IsListening {  get { 
                return lBlnIsListening; 
            } 
        }
        public bool Conectado { 
            get { 
                return lBlnConectado; 
            } 
        }
        public string Dado { 
            get { 
                return lStrDado;
            } 
        }
        public string Ip { 
            get; 
            private set; 
        }
        public int PortaTcp { 
            get; 
            private set; 
        }
        public void Close()
        {
            // Set first so the callbacks triggered by closing the sockets below do not raise
            // SocketClosed or restart the accept.
            lBlnMandouFechar = true;
            if (lBlnIsListening)
            {
                try
                {
                    // Closing the listener completes the pending BeginAccept; its callback then
                    // fails in EndAccept and reports through SocketError.
                    oSocketServer.Close();
                    lBlnIsListening = false;
                } catch (Exception e)
                {
                    lStrErro = "Close - Erro ao fechar o socketServer:" + e.Message;
                    SocketError?.Invoke(lStrErro);
                }
            }

            // tenta desconectar o socket.
            if ((!(lBlnConectado || lBlnConectando)) == false)
            {
                // Runs when connected or still connecting; any exception, such as a Shutdown on a
                // socket that never connected, is ignored, and both flags are cleared anyway.
                try
                {
                    oSocket.Shutdown(SocketShutdown.Both);
                    oSocket.Close();
                }
                catch (Exception) { }

                lBlnConectado = false;
                lBlnConectando = false;
            }
        }
        /// <summary>
        /// In server mode the text goes to every client on a new thread and the call returns at
        /// once. Otherwise BeginSend is started only if oSocket reports Connected, and a skipped
        /// send raises nothing.
        /// </summary>
        public void Send(string aStrDado)
        {
            var recobj = new MyStateObject(this.oSocket);
            
            if (lBlnIsListening)
            {
                System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(enviarParaClientes));
                t.Start(aStrDado);
                return;
            }

            try
            {
                // One byte per character through StringByteArray; a character it cannot convert
                // throws here and is reported through SocketError.
                recobj.WriteBuffer = StringByteArray(aStrDado);

                if (oSocket.Connected)
                {
                    oSocket.BeginSend(recobj.WriteBuffer, 0,
                    recobj.WriteBuffer.Length, SocketFlags.None,
                    new AsyncCallback(SendCallBack), recobj);
                }
            }
            catch (Exception e)
            {
                lStrErro = "Send - Erro ao enviar dados.\n" + e.Message;
                SocketError?.Invoke(lStrErro);
            }
        }

        public void Send(byte [] dado)
        {
            // Follows the same paths as the string overload, but sends the given array without
            // copying it.
            var recobj = new MyStateObject(this.oSocket);

            if (lBlnIsListening)
            {
                System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(enviarParaClientes));
                t.Start(dado);
                return;
            }

            try
            {
                recobj.WriteBuffer = dado;

                if (oSocket.Connected)
                {
                    oSocket.BeginSend(recobj.WriteBuffer, 0,
                    recobj.WriteBuffer.Length, SocketFlags.None,
                    new AsyncCallback(SendCallBack), recobj);
                }
            }
            catch (Exception e)
            {
                lStrErro = "Send - Erro ao enviar dados.\n" + e.Message;
                SocketError?.Invoke(lStrErro);
            }
        }

        /// <summary>
        /// Runs on its own thread and sends synchronously to each client while holding the
        /// stateList lock, so ListeningCallBack waits until the broadcast ends before it adds a new
        /// client.
        /// </summary>
        private void enviarParaClientes(object aStrDado)
        {

            int i = 0;
            lock (stateList)
            {
            while (i < stateList.Count)
            {
                MyStateObject state = stateList[i];
                try
                {
                    // A byte array is sent as is; anything else becomes text through ToString, and
                    // a conversion failure counts as a send failure and drops that client.
                    state.WriteBuffer = aStrDado as byte[] ?? StringByteArray(aStrDado.ToString());

                    state.socket.Send(state.WriteBuffer, 0, state.WriteBuffer.Length, SocketFlags.None);
                    // i advances only after a successful send; after a failure the client is
                    // removed and the next one slides into index i. Example: with clients A, B and
                    // C, if B fails it is removed at index 1, C moves to index 1 and is sent to
                    // next.
                    i++;
                }
                catch (Exception)
                {
                    try
                    {
                        state.socket.Shutdown(SocketShutdown.Both);
                        state.socket.Close();
                    }
                    catch (Exception) { }

                    stateList.RemoveAt(i);

                    // Conectado stays true while at least one client remains.
                    if (stateList.Count == 0)
                    {
                        lBlnConectado = false;
                    }
                }
            }
            }
        }

        /// <summary>
        /// Maps each character through Asc to one byte; Convert.ToByte throws OverflowException for
        /// any code outside 0–255. Example: "AB" gives 0x41 0x42.
        /// </summary>
        private byte[] StringByteArray(string aStrDado)
        {
            byte[] retorno = new byte[aStrDado.Length];

            for (int i = 0; i < aStrDado.Length; i++)
            {
                retorno[i] = Convert.ToByte(Microsoft.VisualBasic.Strings.Asc(aStrDado[i]));
            }

            return retorno;                
        }
        public void socketConnect(string ip, int porta)
        {
            // Stored before IPAddress.Parse runs; Parse throws FormatException for malformed text,
            // and that exception is not caught here and reaches the caller.
            this.Ip = ip;
            this.PortaTcp = porta;

            // Cria um novo EndPoint;
            IPEndPoint ep = new IPEndPoint(IPAddress.Parse(ip), porta);

            // Se já estiver conectando(BeginConnect), sai.
            if (lBlnConectando)
            {
                // A call made while an attempt is pending is ignored; the ConnectCallBack of that
                // attempt decides the outcome.
                return;
            }

            lBlnMandouFechar = false;
            // se estiver conectado, desconecta.
            if ((!(lBlnConectado || lBlnConectando)) == false)
            {
                // Reached only when already connected, because the connecting case returned above;
                // the old socket is closed and replaced below.
                try
                {
                    oSocket.Close();
                }
                catch (Exception) { }

                lBlnConectado = false;
            }


            try
            {
                // The address family comes from the parsed IP, so IPv4 and IPv6 addresses both
                // work.
                this.oSocket = new Socket(ep.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                // Set before BeginConnect, so a quick callback clears it after, not before.
                lBlnConectando = true;
                this.oSocket.BeginConnect(ep, new AsyncCallback(ConnectCallBack), this.oSocket);
            }
            catch (Exception e)
            {
                // Cleared here because no callback runs when BeginConnect throws.
                lBlnConectando = false;
                lStrErro = "socketConnect.\n" + e.Message;
                SocketError?.Invoke(lStrErro);
            }
        }

        public void ConnectCallBack(IAsyncResult ar)
        {
            // Cleared first so that a new socketConnect can start even when this attempt failed.
            lBlnConectando = false;
            try
            {
                oSocket.EndConnect(ar);
            }
            catch (Exception)
            {
                if (FalhaDeConexao != null) FalhaDeConexao();
                return;
            }

            // A fresh state object gives this connection its own read buffer for the receive loop.
            MyStateObject recobj = new MyStateObject(oSocket);

            try
            {
                this.oSocket.BeginReceive(recobj.ReadBuffer, 0,
                recobj.ReadBuffer.Length, SocketFlags.None,
                new AsyncCallback(ReadCallBack), recobj);
                // Set only after BeginReceive succeeds, so SocketConectado is raised only for a
                // connection that is already reading.
                lBlnConectado = true;
            }
            catch (Exception e)
            {
                lStrErro = "socketConnect.\n" + e.Message;
                SocketError?.Invoke(lStrErro);
            }

            if (lBlnConectado)
            {                
                SocketConectado?.Invoke();
            }
        }

        /// <summary>
        /// Start listening, only if it wasn't already.
        /// </summary>
        public void socketListen(int porta)
        {

            if (lBlnIsListening)
                return;

            // Each call replaces stateList, so clients from an earlier listen are no longer
            // included in broadcasts.
            PortaTcp = porta;

            stateList = new List<MyStateObject>();

            // Cria um novo EndPoint;
            IPEndPoint ep = new IPEndPoint(IPAddress.Any, porta);

            lBlnMandouFechar = false;
            this.lIntPorta = porta;


            try
            {
                this.oSocketServer = new Socket(ep.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                oSocketServer.Bind(ep);
                // Bound to every local address on porta, with a backlog of 100 pending
                // connections.
                oSocketServer.Listen(100);

                // The listening socket travels as the async state, so ListeningCallBack can call
                // BeginAccept on it again.
                oSocketServer.BeginAccept(new AsyncCallback(ListeningCallBack), this.oSocketServer);

                // Set only after every step above has succeeded; after a failure the flag stays
                // false and socketListen can be called again.
                this.lBlnIsListening = true;
            }
            catch (Exception e)
            {
                lStrErro = "socketListen - Erro ao iniciar a escuta\n" + e.Message;
                SocketError?.Invoke(lStrErro);
            }
        }

        /// <summary>
        /// Handles one accepted client: starts its receive loop, records its address, adds it to
        /// stateList and raises SocketConectado. It then calls BeginAccept again unless Close was
        /// called, so the listener keeps accepting one client after another.
        /// </summary>
        private void ListeningCallBack(IAsyncResult ar)
        {
            string localip = null;
            Socket newconn = null;

            try
            {
                newconn = (Socket) ar.AsyncState;

                Socket conn = newconn.EndAccept(ar);

                // Pega do estado do IP
                MyStateObject recobj = new MyStateObject(conn);

                // Começa a escutar por mensagens;
                conn.BeginReceive(recobj.ReadBuffer, 0,
                     recobj.ReadBuffer.Length,
                     SocketFlags.None, new AsyncCallback(ReadCallBack), recobj);

                // Set as soon as any client is accepted.
                lBlnConectado = true;

                System.Net.IPEndPoint endpointTemp;
                endpointTemp = (System.Net.IPEndPoint)conn.RemoteEndPoint;
                localip = endpointTemp.Address.ToString();

                // Atualiza o IP remoto.
                this.lStrIpRemoto = localip;
                // Added under the same lock that enviarParaClientes holds, so a broadcast never
                // sees the list change in the middle of its loop.
                lock (stateList) { stateList.Add(recobj); }
            }
            catch (Exception e)
            {
                lStrErro = "ListeningCallBack - aceitando a conexão: " + e.Message;
                SocketError?.Invoke(lStrErro);
            }

            // Checks the shared flag, which may already be true from an earlier client.
            if (lBlnConectado)
            {
                SocketConectado?.Invoke();
            }

            if (!lBlnMandouFechar)
            {
                // Começa uma nova escuta.
                try
                {
                    newconn.BeginAccept(
                    new AsyncCallback(ListeningCallBack),
                    newconn);
                }
                catch (Exception e)
                {
                    lStrErro = "ListeningCallBack - iniciando comunicação com o novo socket:" + e.Message;
                    SocketError?.Invoke(lStrErro);
                }
            }
        }

        /// <summary>
        /// Acts only when EndSend throws. bytesSent is still 0 then, so the client socket field is
        /// closed and SocketClosed is raised unless Close was called. The exception text goes into
        /// Dado, not LastError.
        /// </summary>
        private void SendCallBack(IAsyncResult ar)
        {
            int bytesSent = 0;
            try
            {
                bytesSent = ((MyStateObject)ar.AsyncState).socket.EndSend(ar);
            }
            catch (Exception e)
            {
                lStrDado = e.Message;

                if (bytesSent < 1)
                {
                    lBlnConectado = false;
                    try
                    {
                        oSocket.Close();
                    }
                    catch {
                        // SocketError is raised only when closing the socket itself fails.
                        lStrErro = "Send CallBack: " + e.Message;
                        SocketError?.Invoke(lStrErro);
                    }
                    
                    if (!lBlnMandouFechar)
                    {
                        SocketClosed?.Invoke();
                    }
                }
            }
        }

        /// <summary>
        /// Completes one receive. A count of 0, meaning the peer closed, or a failed EndReceive
        /// counts as a lost connection; otherwise the chunk is published and the next receive is
        /// started on the same buffer.
        /// </summary>
        private void ReadCallBack(IAsyncResult ar)
        {
            int bytesRead = 0;
            MyStateObject recobj = null;
            Socket lSocket = null;
            try
            {
                recobj = (MyStateObject)ar.AsyncState;
                lSocket = recobj.socket;
                bytesRead = lSocket.EndReceive(ar);
            }

            catch (Exception e)
            {
                lStrDado = e.Message;
            }

            // Se a conexão foi quebrada ou não recebeu dados:
            // Desconectado, log.
            if (bytesRead < 1)
            {
                // In server mode Conectado is cleared only when no client is left in stateList.
                if (lBlnIsListening)
                {
                    if (stateList.Count == 0)
                    {
                        lBlnConectado = false;
                    }
                } else
                {
                    lBlnConectado = false;
                }
                
                try
                {
                    // Closing ends this connection's receive loop, because the return below skips
                    // starting another receive.
                    lSocket.Close();
                }catch (Exception e)
                {
                    lStrErro = "ReadCallBack: " + e.Message;
                    SocketError?.Invoke(lStrErro);
                }

                if (!lBlnMandouFechar)
                {
                    SocketClosed?.Invoke();
                }
                
                return;
            }

            // Converte em string e enviar para o dataReceived
            // The chunks of all clients are handed over one at a time, so Dado stays stable while
            // the handler runs.
            lock (lockDado)
            {
            // Handlers must copy Dado during the event, because the next chunk from any connection
            // replaces it once the lock is released.
            lStrDado = ByteArrayToString(recobj.ReadBuffer, 0, bytesRead);
            DadoRecebido?.Invoke();
            }

            // Inicia a recepção de dados novamente.
            try
            {
                // Reusing the same buffer is fine because its bytes were already converted to text
                // above.
                lSocket.BeginReceive(recobj.ReadBuffer, 0,
                recobj.ReadBuffer.Length, SocketFlags.None,
                new AsyncCallback(ReadCallBack), recobj);
            }catch (Exception e)
            {
                lStrErro = "ReadCallBack - Erro ao tentar reiniciar BeginReceive\n" + e.Message;
                SocketError?.Invoke(lStrErro);
            }
        }
        /// <summary>
        /// Treats count as an end index; the only caller passes index 0, where that equals the byte
        /// count. Each byte becomes the character with the same code, e.g. 0x41 0x42 gives "AB".
        /// </summary>
        private string ByteArrayToString(byte[] aByte, int index, int count)
        {
            string Retorno = "";
            for (int i = index; i < count; i++)
            {
                Retorno += Convert.ToString((Char)aByte[i]);
            }
            return Retorno;
        }
    }
}
