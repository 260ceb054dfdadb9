// Stands in for the SMTP server (a host) that the alert e-mails go to: a small SMTP receiver on
// 127.0.0.1 that accepts every message (no authentication, no relaying) and keeps it, in memory and,
// when a folder is given, as an .eml file there. Tests start it in-process on a free port; by hand:
//   mcs -out:smtpsink.exe stubs/SmtpSink.cs && mono smtpsink.exe 2525 /tmp/emails
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Stubs
{
    /// <summary>
    /// Unlike a usual SMTP server, the EHLO reply is one 250 line that offers no extensions such as
    /// AUTH or STARTTLS, and AUTH or STARTTLS gets 502, so a client's user name, password and SSL
    /// choice are never checked here.
    /// </summary>
    public class SmtpSink : IDisposable
    {
        public class Mensagem
        {
            public string De;
            public List<string> Para = new List<string>();
            public string Dados;

            /// <summary>The Subject header, unfolded, its encoded words (RFC 2047) decoded.</summary>
            public string Assunto
            {
                get
                {
                    var m = Regex.Match(Dados, @"^Subject:[ \t]*(.*(?:\r?\n[ \t].*)*)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
                    if (!m.Success) return null;
                    string valor = Regex.Replace(m.Groups[1].Value, @"\r?\n", "");
                    valor = Regex.Replace(valor, @"\?=\s+=\?", "?==?");
                    return Regex.Replace(valor, @"=\?([^?]+)\?([BbQq])\?([^?]*)\?=", p =>
                    {
                        Encoding enc = Encoding.GetEncoding(p.Groups[1].Value);
                        if (p.Groups[2].Value.ToUpper() == "B") return enc.GetString(Convert.FromBase64String(p.Groups[3].Value));
                        var bytes = new List<byte>();
                        string q = p.Groups[3].Value.Replace('_', ' ');
                        for (int i = 0; i < q.Length; i++)
                        {
                            if (q[i] == '=' && i + 2 < q.Length) { bytes.Add(Convert.ToByte(q.Substring(i + 1, 2), 16)); i += 2; }
                            else bytes.Add((byte)q[i]);
                        }
                        return enc.GetString(bytes.ToArray());
                    }).Trim();
                }
            }
        }

        readonly TcpListener oListener;
        readonly Thread oThread;
        readonly string lStrPasta;
        readonly List<Mensagem> Mensagens = new List<Mensagem>();

        public int Porta { get { return ((IPEndPoint)oListener.LocalEndpoint).Port; } }

        /// <summary>Listens on 127.0.0.1:aIntPorta (0: a free port).</summary>
        public SmtpSink(int aIntPorta = 0, string aStrPasta = null)
        {
            lStrPasta = aStrPasta;
            oListener = new TcpListener(IPAddress.Loopback, aIntPorta);
            oListener.Start();
            oThread = new Thread(Aceitar) { IsBackground = true };
            oThread.Start();
        }

        void Aceitar()
        {
            try
            {
                while (true)
                {
                    using (TcpClient cliente = oListener.AcceptTcpClient())
                    {
                        try { Atender(cliente.GetStream()); }
                        catch (IOException) { }
                    }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        void Atender(NetworkStream stream)
        {
            var leitor = new StreamReader(stream, Encoding.ASCII);
            var escritor = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
            escritor.WriteLine("220 localhost SMTP sink");
            Mensagem atual = new Mensagem();
            string linha;
            while ((linha = leitor.ReadLine()) != null)
            {
                string cmd = linha.Length >= 4 ? linha.Substring(0, 4).ToUpper() : linha.ToUpper();
                if (cmd == "EHLO" || cmd == "HELO") escritor.WriteLine("250 localhost");
                else if (cmd == "MAIL") { atual = new Mensagem { De = Endereco(linha) }; escritor.WriteLine("250 OK"); }
                else if (cmd == "RCPT") { atual.Para.Add(Endereco(linha)); escritor.WriteLine("250 OK"); }
                else if (cmd == "DATA")
                {
                    escritor.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                    var dados = new StringBuilder();
                    // A line holding only a dot ends the data and a leading dot is dropped from
                    // other lines; the message is kept at once, with no size limit.
                    while ((linha = leitor.ReadLine()) != null && linha != ".")
                    {
                        dados.Append(linha.StartsWith(".") ? linha.Substring(1) : linha).Append("\r\n");
                    }
                    atual.Dados = dados.ToString();
                    Guardar(atual);
                    atual = new Mensagem();
                    escritor.WriteLine("250 OK");
                }
                else if (cmd == "RSET") { atual = new Mensagem(); escritor.WriteLine("250 OK"); }
                else if (cmd == "NOOP") escritor.WriteLine("250 OK");
                else if (cmd == "QUIT") { escritor.WriteLine("221 Bye"); return; }
                else escritor.WriteLine("502 Command not implemented");
            }
        }

        static string Endereco(string aStrLinha)
        {
            int ini = aStrLinha.IndexOf('<'), fim = aStrLinha.LastIndexOf('>');
            return ini >= 0 && fim > ini ? aStrLinha.Substring(ini + 1, fim - ini - 1) : aStrLinha.Substring(aStrLinha.IndexOf(':') + 1).Trim();
        }

        void Guardar(Mensagem aMensagem)
        {
            int n;
            lock (Mensagens)
            {
                Mensagens.Add(aMensagem);
                n = Mensagens.Count;
            }
            if (lStrPasta != null)
            {
                File.WriteAllText(Path.Combine(lStrPasta, DateTime.Now.ToString("yyyyMMdd_HHmmss_") + n + ".eml"), aMensagem.Dados);
            }
            Console.WriteLine("{0} -> {1}: {2}", aMensagem.De, string.Join(", ", aMensagem.Para), aMensagem.Assunto);
        }

        /// <summary>The messages received so far (a copy).</summary>
        public List<Mensagem> Recebidas()
        {
            lock (Mensagens) return new List<Mensagem>(Mensagens);
        }

        public void Dispose()
        {
            oListener.Stop();
            oThread.Join(2000);
        }

        public static void Main(string[] args)
        {
            string pasta = args.Length > 1 ? args[1] : null;
            if (pasta != null) Directory.CreateDirectory(pasta);
            using (var sink = new SmtpSink(args.Length > 0 ? int.Parse(args[0]) : 2525, pasta))
            {
                Console.WriteLine("SMTP sink on 127.0.0.1:" + sink.Porta);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
