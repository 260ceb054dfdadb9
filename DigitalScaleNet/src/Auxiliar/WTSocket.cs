/*
 * Wraps one TCP connection, opened either as a client by socketConnect or as a one-shot server by
 * socketListen, and reports what happens through events rather than return values. Both paths end
 * in a receive chain: ReadCallBack decodes each chunk with Encoding.Default into Dado, raises
 * DadoRecebido, then starts the next receive on the same socket. The callbacks run on other
 * threads and share oSocket, the flags and both buffers with the public methods. Errors are stored
 * in LastError and raised through SocketError. When the peer closes or a send fails, the socket is
 * closed and SocketClosed is raised unless lBlnMandouFechar is true.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Text;

namespace DigitalScaleNet.Auxiliar
{
	class WTSocket
	{

		Socket oSocket;
		Socket oSocketServer;
		string lStrDado;
		bool lBlnConectado;
		int lIntPorta;
		string lStrIpRemoto;
		bool lBlnIsListening;
		/// <summary>
		/// Public flag. While it is true, a drop seen in ReadCallBack or SendCallBack closes the
		/// socket without raising SocketClosed. socketConnect and socketListen reset it to false.
		/// </summary>
		public bool lBlnMandouFechar;
		string lStrErro;
		string lStrIp;
		bool lBlnIsConectando;

		public delegate void SocketClosedEventHandler();
		//Declara o event handler que indica o evento socketClosed
		public event SocketClosedEventHandler SocketClosed;
		public bool isConectando { get { return lBlnIsConectando; } }
		public delegate void DadoRecebidoEventHandler(WTSocket Sender);
		public event DadoRecebidoEventHandler DadoRecebido;
		public string LastError { get { return lStrErro; } }
		/// <summary>
		/// Returns the address saved by ListeningCallBack, so it is set only when a connection has
		/// been accepted.
		/// </summary>
		public string IpRemoto(string aStrErro) { return lStrIpRemoto; }
		public bool IsListening { get { return lBlnIsListening; } }
		public bool Conectado { get { return lBlnConectado; } }
		public string Dado
		{
			get  { return lStrDado;  }
		}

		/// <summary>
		/// Closing a connected socket makes its pending receive complete, and ReadCallBack then
		/// reports a drop. To close without getting SocketClosed, set lBlnMandouFechar first.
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
				catch (Exception ex)
				{
					lStrErro = "Close - Erro ao fechar o socketServer:" + ex.Message;

					if (SocketError != null)
						SocketError(lStrErro);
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
				catch (Exception e)
				{
				}
			}
		}

		/// <summary>
		/// Returns at once and leaves the result to SendCallBack. The caller's array is stored by
		/// reference as myWriteBuffer. If the socket is not connected, nothing is sent and no error
		/// is raised.
		/// </summary>
		public void Send(byte[] dado)
		{
			try
			{
				myWriteBuffer = dado;

				if (oSocket.Connected)
					oSocket.BeginSend(myWriteBuffer, 0, myWriteBuffer.Length, SocketFlags.None, new AsyncCallback(SendCallBack), oSocket);
			}
			catch (Exception ex)
			{
				lStrErro = "Send - Erro ao enviar dados.\n" + ex.Message;
				if (SocketError != null)
					SocketError(lStrErro);
			}
		}

		public void Send(string aStrDado)
		{
			// Uses the same encoding that ReadCallBack uses to decode.
			Send(Encoding.Default.GetBytes(aStrDado));
		}

		/// <summary>
		/// Does nothing while a connect is pending. Otherwise it reuses the address and port saved
		/// by socketConnect. Before any socketConnect, lStrIp is null, and IPAddress.Parse throws
		/// to the caller because the parse is outside the try.
		/// </summary>
		public void reconectar()
		{
			if (lBlnIsConectando)
				return;

			Close();
			socketConnect(lStrIp, lIntPorta);
		
		}



		/// <summary>
		/// Accepts only a literal IP address, and a bad one throws to the caller. The method
		/// returns before the connection completes, and Conectado becomes true only in
		/// connectCallBack.
		/// </summary>
		public void socketConnect(string aStrIp, int aIntPorta)
		{
			lStrIp = aStrIp;
			lIntPorta = aIntPorta;

			IPEndPoint ep = new IPEndPoint(IPAddress.Parse(aStrIp), aIntPorta);

			lBlnMandouFechar = false;

			if (lBlnConectado)
			{
				try
				{
					oSocket.Close();
				}
				catch (Exception e)
				{
				}
				lBlnConectado = false;
			}

			try
			{
				oSocket = new Socket(ep.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				// Set before BeginConnect, so a callback that completes very quickly clears the
				// flag after this line has set it.
				lBlnIsConectando = true;
				oSocket.BeginConnect(ep, new AsyncCallback(connectCallBack), oSocket);
			}
			catch (Exception ex)
			{
				lBlnIsConectando = false;
				lStrErro = "socketConnect.\n" + ex.Message;
				if (SocketError != null)
					SocketError(lStrErro);
			}
		}

		/// <summary>
		/// Each receive reads at most 1025 bytes. A long message can therefore arrive over several
		/// DadoRecebido events, and two short messages can arrive in one.
		/// </summary>
		byte[] myReadBuffer = new byte[1025];
		byte[] myWriteBuffer = new byte[1025];

		void connectCallBack(IAsyncResult ar)
		{
			// Cleared first, so that even a failed connect lets reconectar try again.
			lBlnIsConectando = false;

			try
			{
				oSocket.EndConnect(ar);
				// The first receive is started before Conectado is set. A failed connect raises
				// SocketError but not SocketClosed.
				oSocket.BeginReceive(myReadBuffer, 0, myReadBuffer.Length, SocketFlags.None, new AsyncCallback(ReadCallBack), oSocket);
				lBlnConectado = true;
			}
			catch (Exception ex)
			{
				lStrErro = "socketConnect.\n" + ex.Message;
				if (SocketError != null)
					SocketError(lStrErro);
			}
		}

		/// <summary>
		/// Binds to every local IPv4 address with a backlog of one. ListeningCallBack closes the
		/// listener after a single accept, so each further client needs another socketListen call.
		/// </summary>
		public void socketListen(int aIntPorta)
		{
			IPEndPoint ep = new IPEndPoint(IPAddress.Any, aIntPorta);
			IPEndPoint epReal = new IPEndPoint(IPAddress.Any, 0);

			lBlnMandouFechar = false;
			lIntPorta = aIntPorta;

			try
			{
				oSocketServer = new Socket(ep.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				oSocket = new Socket(epReal.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				oSocketServer.Bind(ep);
				oSocketServer.Listen(1);

				oSocketServer.BeginAccept(new AsyncCallback(ListeningCallBack), oSocket);
				lBlnIsListening = true;
			}
			catch (Exception ex)
			{
				lStrErro = "socketListen - Erro ao iniciar a escuta\n" + ex.Message;
				if (SocketError != null)
					SocketError(lStrErro);
			}
		}

		/// <summary>
		/// The accepted socket replaces oSocket and starts its receive chain before SocketConectado
		/// fires. If Close stops the listener, the pending accept ends here with an exception,
		/// which is reported through SocketError.
		/// </summary>
		void ListeningCallBack(IAsyncResult ar)
		{
			string stringIpRemoto = null;
			try
			{
				oSocket = oSocketServer.EndAccept(ar);
				oSocket.BeginReceive(myReadBuffer, 0, myReadBuffer.Length, SocketFlags.None, new AsyncCallback(ReadCallBack), oSocket);
				lBlnConectado = true;
				stringIpRemoto = ((IPEndPoint)oSocket.RemoteEndPoint).Address.ToString();
				lStrIpRemoto = stringIpRemoto;

				if (SocketConectado != null)
					SocketConectado();
			}
			catch (Exception ex)
			{                
                lStrErro = "ListeningCallBack - aceitando a conexão: " + ex.Message;
                if (SocketError != null)
					SocketError(lStrErro);
			}
            // Runs whether the accept succeeded or failed, so listening ends in both cases.
            try
            {
                oSocketServer.Close();
            }
            catch (Exception ex)
            {
                lStrErro = "ListeningCallBack - Fechando o socket server:" + ex.Message;
                if (SocketError != null)
                    SocketError(lStrErro);
            }
            lBlnIsListening = false;
		}

		/// <summary>
		/// Only a failed EndSend is acted on: the connection is marked down and closed. The error
		/// text goes into Dado, and LastError is set only if closing fails.
		/// </summary>
		void SendCallBack(IAsyncResult ar)
		{
			int nBytesEnviados = 0;

			try
			{
				nBytesEnviados = oSocket.EndSend(ar);
			}
			catch (Exception e)
			{
				lStrDado = e.Message;

				if (nBytesEnviados < 1)
				{
					lBlnConectado = false;

					try
					{
						oSocket.Close();
					}
					catch
					{
						lStrErro = "Send CallBack: " + e.Message;
						if (SocketError != null)
							SocketError(lStrErro);
					}

					if (lBlnMandouFechar == false)
					{
						// Método para retornar para o outro programa que a conexao TCP/IP foi cancelada
						if (SocketClosed != null)
							SocketClosed();
					}

				}
			}
		}

		void ReadCallBack(IAsyncResult ar)
		{
			// Taken from AsyncState, so the callback works on the socket that started this receive
			// even after oSocket has been replaced.
			Socket lSocket = (Socket)ar.AsyncState;
			int nBytesRecebidos = 0;

			try
			{
				nBytesRecebidos = lSocket.EndReceive(ar);
			}
			catch (Exception e)
			{
				lStrDado = e.Message;
			}

			// Zero bytes means the peer closed the connection; an exception also leaves the count
			// at 0 and is handled the same way. A receive left from a socket that a reconnect
			// replaced closes only that socket.
			if (nBytesRecebidos < 1)
			{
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
					if (SocketError != null)
						SocketError(lStrErro);
				}

				if (lBlnMandouFechar == false)
				{
					// Método para retornar para o outro programa que a conexao TCP/IP foi cancelada
					if (SocketClosed != null)
						SocketClosed();
				}

			}
			else
			{
				// Dado is overwritten by each chunk and also by error text from EndReceive or
				// EndSend. Handlers therefore read it inside DadoRecebido.
				lStrDado = Encoding.Default.GetString(myReadBuffer, 0, nBytesRecebidos);

				// The handler runs on the callback thread before the next receive starts, so a
				// slow handler delays further reads.
				if (DadoRecebido != null)
					DadoRecebido(this);

				try
				{
					lSocket.BeginReceive(myReadBuffer, 0, myReadBuffer.Length, SocketFlags.None, new AsyncCallback(ReadCallBack), lSocket);
				}
				catch (Exception ex)
				{
					lStrErro = "ReadCallBack - Erro ao tentar reiniciar BeginReceive\n" + ex.Message;
					if (SocketError != null)
						SocketError(lStrErro);
				}
			}
		}

        //Declara o event handler que indica o evento SocketConectado
        public delegate void SocketConectadoEventHandler();
        //Declara o event que indica quando o servidor aceitou a conexao TCP/IP
        public event SocketConectadoEventHandler SocketConectado;

        /// <summary>
        /// Raised with the text just stored in LastError, which starts with the name of the method
        /// that failed.
        /// </summary>
        public delegate void SocketErrorEventHandler(string aStrMsg);
        public event SocketErrorEventHandler SocketError;
	}
}
