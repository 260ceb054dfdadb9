/*
 * TCP server that accepts any number of clients on one port, broadcasts strings to all of them and
 * reports through events. socketListen binds on every interface and starts an asynchronous accept.
 * Each accepted socket gets its own MySocket with buffers, joins mySockets and starts a receive
 * loop, and ListeningCallBack re-arms the accept. Callbacks run on thread-pool threads, so every
 * change to mySockets happens under a lock on it, and received text is published through Dado
 * under lockDado. Close stops listening and closes every client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;


namespace FenneRix
{
    public class WTSocket
    {

        #region Delegates
       

        public delegate void DadoRecebidoEventHandler();

        public delegate void SocketClosedEventHandler();

        public delegate void SocketConectadoEventHandler();

        public delegate void SocketErrorEventHandler(string aStrMsg);
        #endregion
        #region Events
       
        public event DadoRecebidoEventHandler DadoRecebido;

        public event SocketClosedEventHandler SocketClosed;

        public event SocketConectadoEventHandler SocketConectado;

        public event SocketErrorEventHandler SocketError;
        #endregion




        private Socket oSocketServer;
        /// <summary>
        /// Each receive fills at most 1025 bytes, so a longer message reaches DadoRecebido in
        /// several chunks; Send replaces WriteBuffer, so sends are not limited by this size.
        /// </summary>
        private const int BUFFER_SIZE = 1025;
        private String lStrDado;
        private bool lBlnConectado;
        private int lIntPorta;
        private String lStrIpRemoto;
        private bool lBlnIsListening;
        /// <summary>
        /// While true, a client dropping does not raise SocketClosed; socketListen resets it to
        /// false.
        /// </summary>
        public bool lBlnMandouFechar;
        private String lStrErro;

        private List<MySocket> mySockets;
        /// <summary>
        /// Separate from the mySockets lock, so a slow DadoRecebido handler does not hold up Send,
        /// Close or new connections.
        /// </summary>
        private readonly object lockDado = new object();
        /// <summary>
        /// Pairs a client socket with its own buffers so receives on different clients never share
        /// memory.
        /// </summary>
        private class MySocket
        {

            public MySocket()
            {
                this.ReadBuffer = new byte[BUFFER_SIZE];
                this.WriteBuffer = new byte[BUFFER_SIZE];

            }

            public Socket socket { get; set; }

            public byte[] ReadBuffer { get; set; }

            public byte[] WriteBuffer { get; set; }


        }

        #region Construtor
        public WTSocket()
        {
            mySockets = new List<MySocket>();
        }
        #endregion

        #region Propriedades
        public String LastError
        {
            get
            {
                return lStrErro;
            }
        }

        /// <summary>
        /// Returns the address of the most recently accepted client; with several clients only the
        /// last one is kept.
        /// </summary>
        public String IpRemoto(String aStrErro)
        {
            return lStrIpRemoto;
        }
        public bool IsListening
        {
            get
            {
                return lBlnIsListening;
            }
        }
        public bool Conectado
        { get { return lBlnConectado; } }

        public String Dado
        {
            get { return lStrDado; }
        }
        #endregion

        #region Metodos
        public void Close()
        {



            // The listener is closed first so no new client can join while the existing ones are
            // being shut down.
            if (lBlnIsListening)
            {

                try
                {
                    oSocketServer.Close();
                    lBlnIsListening = false;
                }
                catch (Exception err)
                {
                    lStrErro = "Close - Erro ao fechar o socketServer:" + err.Message;
                    if (SocketError != null)
                    {
                        SocketError(lStrErro);
                    }
                }

            }

            if (lBlnConectado)
            {
                lock (mySockets)
                {
                // Each client is shut down both ways and closed; a failure on one is swallowed so
                // the rest are still closed, and the list is emptied afterwards.
                for (int i = 0; i < mySockets.Count; i++)
                {
                    try
                    {


                        MySocket mySocket = mySockets[i];
                        mySocket.socket.Shutdown(SocketShutdown.Both);
                        mySocket.socket.Close();

                    }
                    catch (Exception)
                    {

                    }
                }

                lBlnConectado = false;
                mySockets.Clear();
                }
            }
        }

        /// <summary>
        /// Encodes the string with Encoding.Default and queues it to every connected client.
        /// Sockets that report not connected are skipped, and an error on one client is reported
        /// through SocketError without stopping the others. BeginSend returns before the data is
        /// sent; completion is handled in SendCallBack.
        /// </summary>
        public void Send(string aStrDado)
        {
            lock (mySockets)
            {
            for (int i = 0; i < mySockets.Count; i++)
            {

                try
                {
                    MySocket mySocket = mySockets[i];


                    mySocket.WriteBuffer = Encoding.Default.GetBytes(aStrDado);


                    if (mySocket.socket.Connected)
                    {
                        mySocket.socket.BeginSend(mySocket.WriteBuffer, 0, mySocket.WriteBuffer.Length, SocketFlags.None, SendCallBack, mySocket);
                    }



                }
                catch (Exception err)
                {
                    lStrErro = "Send - Erro ao enviar dados.\n" + err.Message;
                    if (SocketError != null)
                    {
                        SocketError(lStrErro);
                    }
                }
            }
            }
        }

        /// <summary>
        /// Any earlier listener is closed first, so calling again moves to a new port. The backlog
        /// passed to Listen is 1, so extra pending connections may be refused while the accept is
        /// being re-armed. A bind failure, such as a port in use, is reported through SocketError
        /// and IsListening stays false.
        /// </summary>
        public void socketListen(int aIntPorta)
        {
            IPEndPoint serverAdd = new IPEndPoint(IPAddress.Any, aIntPorta);



            IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Any, 0);
            lBlnMandouFechar = false;
            lIntPorta = aIntPorta;
            try
            {
                if (oSocketServer != null)
                {
                    oSocketServer.Close();
                    lBlnIsListening = false;
                }
                oSocketServer = new Socket(serverAdd.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                oSocketServer.Bind(serverAdd);

                oSocketServer.Listen(1);

                oSocketServer.BeginAccept(ListeningCallBack, oSocketServer);

                lBlnIsListening = true;
            }
            catch (Exception err)
            {
                lStrErro = "socketListen - Erro ao iniciar a escuta\n" + err.Message;
                if (SocketError != null)
                {
                    SocketError(lStrErro);
                }
            }

        }
        #endregion

        #region EventosSocket


        /// <summary>
        /// Completes one accept: the client's receive loop starts before it is added to mySockets,
        /// and SocketConectado fires after Conectado and the remote address are set. The second try
        /// re-arms the accept even when the first part failed. Once Close has closed the listener
        /// both parts fail; the first is reported through SocketError and the second is only kept
        /// in LastError.
        /// </summary>
        private void ListeningCallBack(IAsyncResult ar)
        {

            String lStrRemoteEP = null;
            try
            {

                MySocket currentMySocket = new MySocket();



                Socket workingSocket = oSocketServer.EndAccept(ar);
                currentMySocket.socket = workingSocket;
                workingSocket.BeginReceive(currentMySocket.ReadBuffer
                   , 0, currentMySocket.ReadBuffer.Length
                   , SocketFlags.None, ReadCallBack, currentMySocket);
                lock (mySockets) { mySockets.Add(currentMySocket); }
                lBlnConectado = true;
                lStrRemoteEP = ((IPEndPoint)workingSocket.RemoteEndPoint).Address.ToString();
                lStrIpRemoto = lStrRemoteEP;



                if (SocketConectado != null)
                {
                    SocketConectado();

                }


            }
            catch (Exception err)
            {
                lStrErro = "ListeningCallBack - aceitando a conexão: " + err.Message;
                if (SocketError != null)
                {
                    SocketError(lStrErro);
                }

            }

            try
            {
                oSocketServer.BeginAccept(ListeningCallBack, oSocketServer);
                lBlnIsListening = true;
            }
            catch (Exception err)
            {
                lStrErro = "ListeningCallBack - reiniciando esculta: " + err.Message;

            }



        }



        /// <summary>
        /// Only a failed EndSend leads to cleanup. The client is closed and removed from mySockets,
        /// Conectado drops when it was the last one, and SocketClosed fires unless lBlnMandouFechar
        /// is set. A successful send needs no further step.
        /// </summary>
        private void SendCallBack(IAsyncResult ar)
        {
            MySocket mySocket = (MySocket)ar.AsyncState;

            if (mySocket == null)
            {
                return;
            }
            Socket socket = mySocket.socket;
            int dataSent = 0;
            try
            {
                dataSent = socket.EndSend(ar);
            }
            catch (Exception err)
            {
                lStrDado = err.Message;

                if (dataSent < 1)
                {
                    try
                    {
                        socket.Close();
                    }
                    catch
                        {
                            // SocketError is raised here only when closing the socket itself
                            // throws.
                            lStrErro = "Send CallBack: " + err.Message;
                            if (SocketError != null)
                            {
                                SocketError(lStrErro);
                            }
                        }
                    
                    lock (mySockets)
                    {
                    mySockets.Remove(mySocket);
                    if (mySockets.Count == 0)
                    {
                        lBlnConectado = false;
                    }
                    }

                    if (!lBlnMandouFechar)
                    {
                        if (SocketClosed != null)
                        {
                            SocketClosed();
                        }
                    }

                }


            }




        }
        /// <summary>
        /// A zero-byte read means the client closed the connection; an exception from EndReceive is
        /// treated the same way, since dataRead then stays 0.
        /// </summary>
        private void ReadCallBack(IAsyncResult ar)
        {

            MySocket mySocket = (MySocket)ar.AsyncState;
            if (mySocket == null)
            {
                return;
            }
            Socket socket = mySocket.socket;

            int dataRead = 0;
            try
            {
                dataRead = socket.EndReceive(ar);
            }
            catch (Exception err)
            {
                lStrDado = err.Message;
            }

            if (dataRead < 1)
            {
                try
                {
                    socket.Close();
                }
                catch (Exception err)
                {
                    lStrErro = "ReadCallBack: " + err.Message;
                    if (SocketError != null)
                    {
                        SocketError(lStrErro);
                    }
                }

                // Removal under the lock keeps Send and Close from walking the list mid-change;
                // Conectado turns false only when the last client leaves.
                lock (mySockets)
                {
                mySockets.Remove(mySocket);
                if (mySockets.Count == 0)
                {
                    lBlnConectado = false;
                }
                }

                if (!lBlnMandouFechar)
                {
                    if (SocketClosed != null)
                    {
                        SocketClosed();

                        return;
                    }
                }

            }
            else
            {
                lock (lockDado)
                {
                // Only the dataRead bytes are decoded with the same Encoding.Default as Send, so
                // older bytes further along the buffer are ignored; a 5-byte read decodes
                // ReadBuffer[0] to [4].
                lStrDado = Encoding.Default.GetString(mySocket.ReadBuffer, 0, dataRead);



                if (DadoRecebido != null)
                {
                    // Dado stays stable while the handler runs, because chunks from all
                    // clients are handed over one at a time.
                    DadoRecebido();

                }
                }






                // The next receive starts only after the handler returns, so a slow handler delays
                // further reads from this client but keeps its chunks in order.
                try
                {
                    socket.BeginReceive(mySocket.ReadBuffer, 0, mySocket.ReadBuffer.Length
                                        , SocketFlags.None, ReadCallBack, mySocket);
                }
                catch (Exception err)
                {
                    lStrErro = "ReadCallBack - Erro ao tentar reiniciar BeginReceive\n" + err.Message;
                    if (SocketError != null)
                    {
                        SocketError(lStrErro);
                    }

                }



            }
        }
        #endregion



        /// <summary>
        /// Drops clients whose socket reports not connected; the index only advances when nothing
        /// was removed, because RemoveAt shifts the next entry into position i.
        /// </summary>
        private void removerDesconectados()
        {

            int i = 0;

            lock (mySockets)
            {
            while (i < mySockets.Count)
            {
                if (!mySockets[i].socket.Connected)
                {

                    mySockets.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
            }

        }
    }
}
