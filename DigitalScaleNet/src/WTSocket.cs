/*
 * Wraps one TCP connection that is either opened as a client (socketConnect) or accepted as a
 * single server connection (socketListen). Both paths use the Begin/End asynchronous socket calls,
 * so the callbacks and the events they raise run outside the caller's thread. Received bytes are
 * decoded with Encoding.Default into Dado before DadoRecebido fires. One receive then starts again
 * on the same myReadBuffer. The connected and connecting flags, oSocket and the last error text
 * are shared between the public methods and those callbacks.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
namespace DigitalScaleNet
{
    class WTSocket
    {
        private Socket oSocket;
        private Socket oSocketServer;
        private string lStrDado;
        private bool lBlnConectado;
        private int lIntPorta;
        private string lStrIpRemoto;
        private bool lBlnIsListening;
        /// <summary>
        /// When true, the read and send callbacks close the socket without raising SocketClosed.
        /// socketConnect and socketListen reset it to false.
        /// </summary>
        public bool lBlnMandouFechar = false;
        private string lStrErro;
        private string lStrIp;
        private bool lBlnIsConectando;
        public event DadoRecebidoEventHandler DadoRecebido;
        public delegate void DadoRecebidoEventHandler(WTSocket Sender);

        public event SocketClosedEventHandler SocketClosed;
        public delegate void SocketClosedEventHandler();

        public event SocketConectadoEventHandler SocketConectado;
        public delegate void SocketConectadoEventHandler();

        public event SocketErrorEventHandler SocketError;
        public delegate void SocketErrorEventHandler(string aStrMsg);
        /// <summary>
        /// One receive reads at most 1025 bytes, so a longer message arrives across several
        /// DadoRecebido events.
        /// </summary>
        private byte[] myReadBuffer = new byte[1025];
        private byte[] myWriteBuffer = new byte[1025];

        public bool isConectando
        {
            get { return lBlnIsConectando; }
        }
        public string LastError
        {
            get { return lStrErro; }
        }
        /// <summary>
        /// Returns the address stored when socketListen accepts a peer; client connections do not
        /// set it.
        /// </summary>
        public string IpRemoto(string aStrErro)
        {
            return lStrIpRemoto;
        }
        public bool IsListening
        {
            get { return lBlnIsListening; }
        }
        public bool Conectado
        {
            get { return lBlnConectado; }
        }
        public string Dado
        {
            get { return lStrDado; }
        }
        /// <summary>
        /// Stops the listener first, then shuts down and closes the connection. A failure on the
        /// connection side is swallowed without an event, and the flag stays true in that case.
        /// </summary>
        public void Close()
        {
            if (lBlnIsListening)
            {
                try
                {
                    oSocketServer.Close();
                    lBlnIsListening = false;
                }
                catch (Exception e)
                {
                    lStrErro = "Close - Erro ao fechar o socketServer:" + e.Message;
                    if (this.SocketError != null)
                    {
                        SocketError(lStrErro);
                    }
                }
            }
            if (lBlnConectado)
            {
                try
                {
                    oSocket.Shutdown(SocketShutdown.Both);
                    oSocket.Close();
                    lBlnConectado = false;
                }
                catch (Exception)
                {
                }
            }
        }
        public void Send(byte[] dado)
        {
            try
            {
                // The caller's array is sent as it is. It should not be changed until SendCallBack
                // has run.
                myWriteBuffer = dado;
                // When the socket is not connected, nothing is sent and no error is reported. If
                // oSocket is still null, the exception is caught and reported through SocketError.
                if (oSocket.Connected)
                {
                    oSocket.BeginSend(myWriteBuffer, 0, myWriteBuffer.Length, SocketFlags.None, new AsyncCallback(SendCallBack), oSocket);
                }
            }
            catch (Exception e)
            {
                lStrErro = "Send - Erro ao enviar dados.\n" + e.Message;
                if (this.SocketError != null)
                {
                    SocketError(lStrErro);
                }
            }
        }
        public void Send(string aStrDado)
        { 
            Send(Encoding.Default.GetBytes(aStrDado));
        }
        /// <summary>
        /// Ignores the call while a connect is pending, so repeated calls cannot stack attempts. It
        /// reuses the ip and port from the last socketConnect.
        /// </summary>
        public void reconectar()
        {
            if (lBlnIsConectando)
            {
                return;
            }
            Close();
            socketConnect(lStrIp, lIntPorta);
        }
        public void socketConnect(string aStrIp, int aIntPorta)
        {
            lStrIp = aStrIp;
            lIntPorta = aIntPorta;
            // Parsing runs before any try, so a null or malformed address throws to the caller
            // instead of raising SocketError.
            IPEndPoint hostEndPoint = new IPEndPoint(IPAddress.Parse(aStrIp), aIntPorta);
            lBlnMandouFechar = false;

            // Closes the previous connection so it is not left open when oSocket is replaced
            // below.
            if (lBlnConectado)
            {
                try
                {
                    oSocket.Close();
                }
                catch (Exception)
                {
                }
                lBlnConectado = false;
            }
            try
            {
                oSocket = new Socket(hostEndPoint.Address.AddressFamily,SocketType.Stream,ProtocolType.Tcp);
                // Set before BeginConnect, so a callback that completes very quickly clears the
                // flag after this line has set it.
                lBlnIsConectando = true;
                oSocket.BeginConnect(hostEndPoint, new AsyncCallback(connectCallBack), oSocket);
            }

            catch (Exception e)
            {
                lBlnIsConectando = false;
                lStrErro = "socketConnect.\n" + e.Message;
                if (this.SocketError != null)
                {
                    SocketError(lStrErro);
                }
            }
        }
        /// <summary>
        /// The flag is cleared before EndConnect, so it is also cleared when the connect fails. The
        /// receive loop starts before Conectado becomes true. No SocketConectado event is raised on
        /// this client path.
        /// </summary>
        private void connectCallBack(IAsyncResult ar)
    {
        this.lBlnIsConectando = false;
        try
        {
            oSocket.EndConnect(ar);
            oSocket.BeginReceive(myReadBuffer, 0, myReadBuffer.Length, SocketFlags.None, new AsyncCallback(ReadCallBack), oSocket);
            lBlnConectado = true;
        }
        catch (Exception e)
        {
            lStrErro = "socketConnect.\n" + e.Message;
            if (this.SocketError != null)
            {
                SocketError(lStrErro);
            }
        }    
    }

public void socketListen(int aIntPorta)
{
    IPEndPoint hostEndPoint = new IPEndPoint(IPAddress.Any, aIntPorta);
    IPEndPoint tempEndPoint = new IPEndPoint(IPAddress.Any, 0);
    lBlnMandouFechar = false;
    lIntPorta = aIntPorta;
    try
    {
        oSocketServer = new Socket(hostEndPoint.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        oSocket = new Socket(tempEndPoint.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        oSocketServer.Bind(hostEndPoint);
        // A backlog of 1 and one BeginAccept mean only one peer is accepted per call.
        oSocketServer.Listen(1);
        // The socket created above is only a placeholder. ListeningCallBack replaces oSocket with
        // the accepted one.
        oSocketServer.BeginAccept(new AsyncCallback(ListeningCallBack), oSocket);
        lBlnIsListening = true;
    }
    catch (Exception e)
    {
        lStrErro = "socketListen - Erro ao iniciar a escuta\n" + e.Message;
        if (this.SocketError != null)
        {
            SocketError(lStrErro);
        }
    }

}
    private void ListeningCallBack(IAsyncResult ar)
    {
        string remoteIP = null;

        try
        {
            oSocket = oSocketServer.EndAccept(ar);
            oSocket.BeginReceive(myReadBuffer, 0, myReadBuffer.Length, SocketFlags.None, new AsyncCallback(ReadCallBack), oSocket);
            lBlnConectado = true;
            remoteIP = ((IPEndPoint)oSocket.RemoteEndPoint).Address.ToString();
            lStrIpRemoto = remoteIP;
            if (this.SocketConectado != null)
            {
                SocketConectado();
            }
        }
        catch (Exception e)
        {
            lStrErro = "ListeningCallBack - aceitando a conexão: " + e.Message;
            if (this.SocketError != null)
            {
                SocketError(lStrErro);
            }
        }
        // The listener is closed whether or not the accept succeeded. To accept another peer, call
        // socketListen again.
        try
        {
            oSocketServer.Close();
        }
        catch (Exception e)
        {
            lStrErro = "ListeningCallBack - Fechando o socket server:" + e.Message;
            if (this.SocketError != null)
            {
                SocketError(lStrErro);
            }
        }
        lBlnIsListening = false;
    }

    /// <summary>
    /// Does work only when EndSend throws. j is still 0 then, so every send failure is treated as a
    /// lost connection. The message is kept in Dado, and SocketError fires only if closing also
    /// fails.
    /// </summary>
    private void SendCallBack(IAsyncResult ar)
    {
        int j = 0;
        try
        {
            j = oSocket.EndSend(ar);
        }
        catch (Exception e)
        {
            lStrDado = e.Message;
            if (j < 1)
            {
                lBlnConectado = false;
                try
                {
                    oSocket.Close();
                }
                catch
                {
                    lStrErro = "Send CallBack: " + e.Message;
                    if (this.SocketError != null)
                    {
                        SocketError(lStrErro);
                    }
                }
                if (!lBlnMandouFechar && this.SocketClosed != null)
                {
                    SocketClosed();
                }
            }
        }

    }
    private void ReadCallBack(IAsyncResult ar)
    {
        Socket lSocket = (Socket)ar.AsyncState;
        int j = 0;
        try
        {
            // A zero byte count means the peer closed the connection. An exception also leaves j
            // at 0, so both cases take the disconnect path.
            j = lSocket.EndReceive(ar);
        }
        catch (Exception e)
        {
            lStrDado = e.Message;
        }
        if (j < 1)
        {
            // The callback belongs to a socket that oSocket no longer points to, for example after
            // a reconnect. It is closed quietly so that it cannot change the state of the current
            // connection.
            if (lSocket != oSocket)
            {
                try { lSocket.Close(); } catch (Exception) { }
                return;
            }
            lBlnConectado = false;
            try
            {
                oSocket.Close();
            }
            catch (Exception e)
            {
                lStrErro = "ReadCallBack: " + e.Message;
                if (this.SocketError != null)
                {
                    SocketError(lStrErro);
                }
            }
            // SocketClosed is raised only when lBlnMandouFechar is false and a handler is
            // attached.
            if (!(lBlnMandouFechar | SocketClosed == null))
            {
                SocketClosed();
            }
            return;
        }
        // Only the j bytes just received are decoded. The rest of the buffer still holds older
        // data.
        lStrDado = Encoding.Default.GetString(myReadBuffer, 0, j);
        if (this.DadoRecebido != null)
        {
            // The handler runs before the next BeginReceive, so receive events never overlap for
            // this socket.
            DadoRecebido(this);
        }
        try
        {
            // Receiving starts again on the same socket that delivered this data, which keeps the
            // read loop going until a zero-byte or failed receive.
            lSocket.BeginReceive(myReadBuffer, 0, myReadBuffer.Length, SocketFlags.None, new AsyncCallback(ReadCallBack), lSocket);
        }
        catch (Exception e)
        {
            lStrErro = "ReadCallBack - Erro ao tentar reiniciar BeginReceive\n" + e.Message;
            if (this.SocketError != null)
            {
                SocketError(lStrErro);
            }
        }
    }
    }
}
