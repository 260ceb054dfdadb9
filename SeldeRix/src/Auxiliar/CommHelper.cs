/*
 * Connects to a device over a serial port, a TCP client socket or a TCP server socket, and raises
 * DadoRecebido with the text it receives. Received characters go through analisePacote, which
 * reports when a packet is complete; when serialConfig.IsClm8 is set, received text also goes to
 * serialConfig.Clm8. Two 200 ms timers run the loop: tmrStatus reconnects a socket that has been
 * neither connected nor listening for over 10 s, and tmrCmda sends the next request after each
 * reply and handles silence. Receive handlers pass lBlnMandaCmda to tmrCmda_Tick. serialConfig
 * must be assigned before data arrives or a timer ticks, because these handlers read it without a
 * null check.
 */
using System;
using System.IO.Ports;
using System.Threading.Tasks;
using System.Timers;
using Microsoft.VisualBasic;
using SeldeRix.Constantes;
using SeldeRix.Modbus;
using SeldeRix.modelo;

namespace SeldeRix.Auxiliar;

internal class CommHelper
{
    internal SerialConfig serialConfig;

    /// <summary>
    /// Counts tmrStatus ticks with no connection; at 200 ms the 51st tick (51 × 200 = 10,200 &gt;
    /// 10,000) triggers a reconnect.
    /// </summary>
    private int connectionTimeout;

    /// <summary>
    /// The previous value of oWTSocket.Conectado, kept to detect a TCP client going from
    /// disconnected to connected.
    /// </summary>
    private bool sckStatusOld;

    /// <summary>
    /// Request text set by HabilitarTmrCdma; empty means no request is sent, except for W31, which
    /// sends Clm8.Cmd instead.
    /// </summary>
    private string lStrCmda;

    /// <summary>
    /// tmrCmda ticks since the last send; reset whenever a send is scheduled.
    /// </summary>
    private int intTm;

    /// <summary>
    /// Counts reply timeouts; a reconnect happens only once it passes 3.
    /// </summary>
    private int intTry;

    /// <summary>
    /// Last complete packet from analisePacote; the CLM8 serial path does not update it.
    /// </summary>
    internal string lStrDadoE;

    /// <summary>
    /// Set by the receive handlers when a reply arrives and cleared by tmrCmda_Tick once it
    /// schedules the next request.
    /// </summary>
    private bool lBlnMandaCmda;

    internal SerialPort cmmBalE = new SerialPort();

    internal WTSocket oWTSocket = new WTSocket();

    internal Timer tmrStatus = new Timer();

    internal Timer tmrCmda = new Timer();

    private AnalisePacote analisePacote = new AnalisePacote();

    /// <summary>
    /// Starts true so the first tmrCmda tick sends a request before any reply has arrived.
    /// </summary>
    private bool forcarCmda = true;

    public delegate void DadoRecebidoEventHandler(object sender, ReadWeightEventArgs e);

    public event DadoRecebidoEventHandler DadoRecebido;

    /// <summary>
    /// Only wires the handlers; neither timer is started here, and serialConfig is not set.
    /// </summary>
    public CommHelper()
    {
        tmrStatus.Interval = 200.0;
        tmrStatus.Elapsed += tmrStatus_Tick;
        tmrCmda.Interval = 200.0;
        tmrCmda.Elapsed += tmrCmda_Tick;
        cmmBalE.DataReceived += cmmBal_DataReceived;
        oWTSocket.DadoRecebido += oWTSocket_DadoRecebido;
        oWTSocket.SocketClosed += oWTSocket_SocketClosed;
        oWTSocket.SocketConectado += oWTSocketE_SocketConectado;
        oWTSocket.FalhaDeConexao += oWTSocket_FalhaDeConexao;
        oWTSocket.SocketError += oWTSocket_SocketError;
    }

    private void tmrStatus_Tick(object sender, EventArgs e)
    {
        // A listening server counts as healthy even with no client attached.
        if (!oWTSocket.Conectado && !oWTSocket.IsListening)
        {
            connectionTimeout++;
            if (connectionTimeout * tmrStatus.Interval > 10000.0)
            {
                connectionTimeout = 0;
                oWTSocket.Close();
                conectar();
            }
        }
        else
        {
            connectionTimeout = 0;
        }
    }

    /// <summary>
    /// Does nothing for Serial, so the reconnect paths only affect sockets.
    /// </summary>
    private void conectar()
    {
        switch (serialConfig.TipoComunicacao)
        {
            case SerialConfig.TipoDeComunicacao.TCPClient:
                oWTSocket.socketConnect(serialConfig.Ip, serialConfig.PortaTcp);
                break;
            case SerialConfig.TipoDeComunicacao.TCPServer:
                oWTSocket.socketListen(serialConfig.PortaTcp);
                break;
            case SerialConfig.TipoDeComunicacao.Serial:
                break;
        }
    }

    private void cmmBal_DataReceived(object sender, SerialDataReceivedEventArgs e)
    {
        // Each byte is cast straight to a char, so the byte value becomes the character code
        // (0–255); any exception is caught, and the rest of that read is lost.
        SerialPort serialPort = (SerialPort)sender;
        try
        {
            // Everything buffered is drained into one string and raised as a single event, with no
            // packet framing.
            if (serialConfig.IsClm8)
            {
                string text = "";
                while (serialPort.BytesToRead > 0)
                {
                    string text2 = Convert.ToString((char)serialPort.ReadByte());
                    text += text2;
                }
                if (text != "")
                {
                    serialConfig.Clm8.ProcessaClm8(text);
                    lBlnMandaCmda = true;
                    this.DadoRecebido?.Invoke(this, new ReadWeightEventArgs(text));
                }
                return;
            }
            // Characters go to analisePacote one at a time, and an event is raised each time
            // DadoCompleto returns true, so one read can raise several events.
            while (serialPort.BytesToRead > 0)
            {
                string lStrDado = Convert.ToString((char)serialPort.ReadByte());
                if (analisePacote.DadoCompleto(lStrDado))
                {
                    lStrDadoE = analisePacote.Dado;
                    lBlnMandaCmda = true;
                    this.DadoRecebido?.Invoke(this, new ReadWeightEventArgs(analisePacote.Dado));
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Unlike the serial handler, this has no try/catch, so an exception here reaches whatever
    /// raised the socket event.
    /// </summary>
    private void oWTSocket_DadoRecebido()
    {
        if (serialConfig.IsClm8)
        {
            string lDadoClm = oWTSocket.Dado;
            if (lDadoClm != "")
            {
                serialConfig.Clm8.ProcessaClm8(lDadoClm);
                lBlnMandaCmda = true;
                this.DadoRecebido?.Invoke(this, new ReadWeightEventArgs(lDadoClm));
            }
        }
        // This check also runs when IsClm8 is true, so a CLM8 chunk can also raise a second event
        // if it completes a packet.
        // One character at a time, as the serial port gives them, so each reading of a chunk that
        // holds several is raised.
        foreach (char lChrDado in oWTSocket.Dado)
        {
            if (analisePacote.DadoCompleto(lChrDado.ToString()))
            {
                lBlnMandaCmda = true;
                lStrDadoE = analisePacote.Dado;
                this.DadoRecebido?.Invoke(this, new ReadWeightEventArgs(analisePacote.Dado));
            }
        }
    }

    /// <summary>
    /// Closes the socket only if it still reports an open state, then reconnects right away.
    /// </summary>
    private void oWTSocket_SocketClosed()
    {
        if (oWTSocket.Conectado || oWTSocket.IsListening)
        {
            oWTSocket.Close();
        }
        conectar();
    }

    private void oWTSocketE_SocketConectado()
    {
    }

    private void oWTSocket_FalhaDeConexao()
    {
    }

    private void oWTSocket_SocketError(string aStrMsg)
    {
    }

    /// <summary>
    /// On each tick, one of three branches runs: schedule a send, handle a reply timeout, or count
    /// an idle tick.
    /// </summary>
    private void tmrCmda_Tick(object sender, EventArgs e)
    {
        if (serialConfig.TipoComunicacao == SerialConfig.TipoDeComunicacao.TCPClient)
        {
            // When a TCP client has just connected, a request is forced so polling starts without
            // waiting for a reply.
            if (oWTSocket.Conectado && !sckStatusOld)
            {
                forcarCmda = true;
            }
            sckStatusOld = oWTSocket.Conectado;
        }
        if (lBlnMandaCmda || forcarCmda)
        {
            // The send runs on the thread pool after 100 ms, and the flags below are reset at once
            // on the timer thread rather than after the send completes.
            Task.Run(delegate
            {
                Task.Delay(100).Wait();
                if (serialConfig.Indicador == FormatoTransmissao.Indicadores.W31)
                {
                    serialConfig.Clm8.ReiniciarBuffer();
                    EnviarDados(serialConfig.Clm8.Cmd);
                }
                else if (!string.IsNullOrEmpty(lStrCmda))
                {
                    EnviarDados(lStrCmda);
                }
            });
            // intTry is cleared only when a real reply arrived; forced sends keep the count of
            // failed attempts.
            if (lBlnMandaCmda)
            {
                intTry = 0;
            }
            forcarCmda = false;
            lBlnMandaCmda = false;
            intTm = 0;
        }
        else if (intTm * tmrCmda.Interval > 2000.0)
        {
            // Trace: 12 idle ticks after a send (11 × 200 = 2,200 > 2,000) reach this point; the
            // next tick then sends a forced request. Timeouts one to four only increment intTry,
            // and the fifth, about 12 s of silence, falls through to reset and reconnect.
            forcarCmda = true;
            if (intTry <= 3)
            {
                intTry++;
                return;
            }
            if (serialConfig.IsClm8)
            {
                serialConfig.Clm8.InfoOk = false;
            }
            intTm = 0;
            intTry = 0;
            // A listening server is never restarted here; in isModoDemanda an open client
            // connection is kept.
            if (!oWTSocket.IsListening && (!serialConfig.isModoDemanda || !oWTSocket.Conectado))
            {
                if (oWTSocket.Conectado)
                {
                    oWTSocket.Close();
                }
                conectar();
            }
        }
        else
        {
            intTm++;
        }
    }

    /// <summary>
    /// Sends only if the serial port is open or the socket is connected, and otherwise drops the
    /// data. TCPClient and TCPServer are handled the same way, and exceptions are caught.
    /// </summary>
    internal void EnviarDados(string aStrDado)
    {
        try
        {
            switch (serialConfig.TipoComunicacao)
            {
                case SerialConfig.TipoDeComunicacao.Serial:
                    if (cmmBalE.IsOpen)
                    {
                        EscrevaNaSerial(cmmBalE, aStrDado);
                    }
                    break;
                case SerialConfig.TipoDeComunicacao.TCPClient:
                    if (oWTSocket.Conectado)
                    {
                        oWTSocket.Send(aStrDado);
                    }
                    break;
                case SerialConfig.TipoDeComunicacao.TCPServer:
                    if (oWTSocket.Conectado)
                    {
                        oWTSocket.Send(aStrDado);
                    }
                    break;
            }
        }
        catch (Exception)
        {
        }
    }

    internal void EnviarDados(byte[] data)
    {
        try
        {
            switch (serialConfig.TipoComunicacao)
            {
                case SerialConfig.TipoDeComunicacao.Serial:
                    if (cmmBalE.IsOpen)
                    {
                        EscrevaNaSerial(cmmBalE, data);
                    }
                    break;
                case SerialConfig.TipoDeComunicacao.TCPClient:
                    if (oWTSocket.Conectado)
                    {
                        oWTSocket.Send(data);
                    }
                    break;
                case SerialConfig.TipoDeComunicacao.TCPServer:
                    if (oWTSocket.Conectado)
                    {
                        oWTSocket.Send(data);
                    }
                    break;
            }
        }
        catch (Exception)
        {
        }
    }

    private void EscrevaNaSerial(SerialPort aSerial, byte[] dado)
    {
        try
        {
            aSerial.Write(dado, 0, dado.Length);
        }
        catch (Exception)
        {
        }
    }

    private void EscrevaNaSerial(SerialPort aSerial, string aStrDado)
    {
        try
        {
            // Writes aStrDado.Length bytes, so the extra last byte of ByteArray's result is never
            // sent; for example, "MSV?;" gives a 6-byte array, of which 5 bytes are written.
            aSerial.Write(ByteArray(aStrDado), 0, aStrDado.Length);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Maps each character to one byte through Strings.Asc. Convert.ToByte throws for a code
    /// outside 0–255, and the caller's catch then skips the whole write.
    /// </summary>
    private byte[] ByteArray(string aStrDado)
    {
        byte[] array = new byte[aStrDado.Length + 1];
        for (int i = 0; i < aStrDado.Length; i++)
        {
            array[i] = Convert.ToByte(Microsoft.VisualBasic.Strings.Asc(aStrDado[i]));
        }
        return array;
    }

    /// <summary>
    /// W31 keeps lStrCmda as it is, since tmrCmda_Tick sends Clm8.Cmd for it. Other indicators get
    /// no request, and their timer runs only over TCP, where its timeout branch still reconnects.
    /// </summary>
    internal void HabilitarTmrCdma()
    {
        if (serialConfig.Indicador == FormatoTransmissao.Indicadores.W31)
        {
            tmrCmda.Enabled = true;
            return;
        }
        if (serialConfig.Indicador == FormatoTransmissao.Indicadores.WT27)
        {
            lStrCmda = "MSV?;";
            tmrCmda.Enabled = true;
            return;
        }
        if (serialConfig.Indicador == FormatoTransmissao.Indicadores.BGE_OPWEB || serialConfig.Indicador == FormatoTransmissao.Indicadores.WT27G_OP_ETH)
        {
            lStrCmda = "CMDA";
            tmrCmda.Enabled = true;
            return;
        }
        lStrCmda = "";
        if (serialConfig.TipoComunicacao == SerialConfig.TipoDeComunicacao.TCPClient || serialConfig.TipoComunicacao == SerialConfig.TipoDeComunicacao.TCPServer)
        {
            tmrCmda.Enabled = true;
        }
        else
        {
            tmrCmda.Enabled = false;
        }
    }

    /// <summary>
    /// analisePacote uses this terminator to decide when DadoCompleto reports a finished packet.
    /// </summary>
    internal void SetTerminador(string terminador)
    {
        analisePacote.Terminador = terminador;
    }
}
