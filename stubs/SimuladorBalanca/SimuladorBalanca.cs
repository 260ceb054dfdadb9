// Stand-in for the scale hardware that the DigitalScaleNet control talks to: the sealing box at
// bus address 00 and the digitisers behind it (PDCC, HBM, DHS, DSC, iQube2, Keli SDS, and MPRP_D and
// CLM8 over Modbus), over UDP, TCP (one listener per cell) or a pseudo-terminal made by socat. The
// device is not rebuilt: it answers the requests the control's code sends (DigitalScaleNet.cs
// TransmitirComando/Processa, SealingBox/Ler.cs, Helper/KeliSdsHelper.cs, Modbus/) from the state it
// holds: the counts a test or the command line sets, the cells that stop answering, the jumper, the
// sealing-box parameters it was last sent (8 characters per SCC position) and the Modbus registers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SimuladorBalanca
{
    /// <summary>Same numbering as DigitalScale.TipoAD, which the sealing box stores.</summary>
    public enum TipoAD { PDCC_M, PDCC, DHS, DSC, HBM, iQube2, CLM8, SDS, MPRP_D, Zemic }

    public class Simulador : IDisposable
    {
        public TipoAD TipoAd = TipoAD.PDCC;
        /// <summary>Counts of each cell, by address 1..16.</summary>
        public readonly int[] Counts = new int[17];
        /// <summary>A cell set here stops answering.</summary>
        public readonly bool[] Calada = new bool[17];
        /// <summary>"0": operation position (reading), "1": calibration position (writing).</summary>
        public string Jumper = "0";
        public string Idn = "CYBERIA,SBV1,SIM0001,P21";
        /// <summary>A Sealing Box V2's settings, answered when Idn names SBV2: IP, mask and gateway as 4 raw bytes,
        /// the TCP port as 2 (high byte first), the Wi-Fi name and password as text, authentication and encryption as numbers.</summary>
        public readonly Dictionary<string, string> Sbv2 = new Dictionary<string, string>
        {
            ["SIP"] = "\x7F\x00\x00\x01", ["PRT"] = "\x13\x8D", ["MSK"] = "\xFF\x00\x00\x00", ["GTW"] = "\x7F\x00\x00\x01",
            ["SID"] = "Rede 1", ["PWW"] = "senha 1", ["AUT"] = "3", ["ENC"] = "3",
        };
        public readonly int[] Filtro = new int[17];
        /// <summary>Sealing-box memory: SCC position (101, 102...) to its 8 characters.</summary>
        public readonly Dictionary<int, string> Memoria = new Dictionary<int, string>();
        /// <summary>Modbus holding registers by slave address.</summary>
        public readonly Dictionary<int, Dictionary<int, ushort>> Registradores = new Dictionary<int, Dictionary<int, ushort>>();
        /// <summary>Lines the display port received (the weight frames), newest last.</summary>
        public readonly List<string> QuadrosDoDisplay = new List<string>();
        /// <summary>Sends the display's keys (Z zero, T tare) to the program, once a display port is open.</summary>
        public Action<byte[]> TeclaDoDisplay;
        /// <summary>Milliseconds before each reply: the time a device takes to answer on its line.</summary>
        public int Atraso = 20;
        /// <summary>When set, every request and reply is written here.</summary>
        public TextWriter Log;

        const string NULO = "\xFF\xFF\xFF\xFF\xFF\xFF\xFF\xFF";
        readonly object trava = new object();
        readonly List<Action> fechar = new List<Action>();
        volatile bool aberto = true;

        class Canal
        {
            public List<byte> Buffer = new List<byte>();
            public int Endereco;        // selected with "Sxx;"; fixed for a cell's TCP socket
            public bool Fixo;
            public Action<byte[]> Responder;
            public Queue<byte[]> Saida = new Queue<byte[]>();
        }

        #region Transportes
        /// <summary>The sealing box over UDP on 127.0.0.1; returns the port.</summary>
        public int AbrirUdp(int porta = 0)
        {
            var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, porta));
            IPEndPoint remoto = null;
            var canal = new Canal { Responder = b => { if (remoto != null) udp.Send(b, b.Length, remoto); } };
            Iniciar(() =>
            {
                while (aberto)
                {
                    var de = new IPEndPoint(IPAddress.Any, 0);
                    byte[] dados = udp.Receive(ref de);
                    remoto = de;
                    Receber(canal, dados, dados.Length);
                }
            });
            fechar.Add(udp.Close);
            porta = ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            Sbv2["PRT"] = ((char)(porta / 256)).ToString() + (char)(porta % 256);
            return porta;
        }

        /// <summary>One TCP listener per cell, on consecutive addresses from ipBase (127.0.0.1, 127.0.0.2...),
        /// as DigitalScaleNet.AbrirSockets dials them; returns the port.</summary>
        public int AbrirTcp(int celulas, string ipBase = "127.0.0.1", int porta = 0)
        {
            var partes = ipBase.Split('.');
            for (int i = 0; i < celulas; i++)
            {
                var ip = IPAddress.Parse(partes[0] + "." + partes[1] + "." + partes[2] + "." + (Convert.ToInt32(partes[3]) + i));
                var ouvinte = new TcpListener(ip, porta);
                ouvinte.Start();
                porta = ((IPEndPoint)ouvinte.LocalEndpoint).Port;
                int endereco = i + 1;
                fechar.Add(ouvinte.Stop);
                Iniciar(() =>
                {
                    while (aberto)
                    {
                        var cliente = ouvinte.AcceptTcpClient();
                        var fluxo = cliente.GetStream();
                        fechar.Add(cliente.Close);
                        var canal = new Canal { Endereco = endereco, Fixo = true, Responder = b => fluxo.Write(b, 0, b.Length) };
                        Iniciar(() => Ler(fluxo, canal));
                    }
                });
            }
            return porta;
        }

        /// <summary>The sealing box (or, with display, the display) on a pseudo-terminal pair made by socat:
        /// the program opens caminho, the stand-in the other end.</summary>
        public void AbrirSerial(string caminho, bool display = false)
        {
            string nosso = caminho + ".sim";
            var socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + caminho + " pty,raw,echo=0,link=" + nosso) { UseShellExecute = false });
            fechar.Add(() => { try { socat.Kill(); socat.WaitForExit(); } catch (Exception) { } });
            for (int t = 0; t < 50 && !(File.Exists(nosso) && File.Exists(caminho)); t++)
            {
                Thread.Sleep(50);
            }
            var fluxo = new FileStream(nosso, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            fechar.Add(fluxo.Close);
            var canal = new Canal { Responder = b => { fluxo.Write(b, 0, b.Length); fluxo.Flush(); } };
            if (display)
            {
                TeclaDoDisplay = canal.Responder;
                var linha = new StringBuilder();
                Iniciar(() =>
                {
                    int b;
                    while (aberto && (b = fluxo.ReadByte()) >= 0)
                    {
                        // A frame ends at its line end, or (W06, no line end) where the next "=" begins.
                        if ((b == '\n' || b == '\r' || b == '=') && linha.Length > 0)
                        {
                            lock (trava) { QuadrosDoDisplay.Add(linha.ToString()); }
                            linha.Clear();
                        }
                        if (b != '\r' && b != '\n')
                        {
                            linha.Append((char)b);
                        }
                    }
                });
                return;
            }
            Iniciar(() => Ler(fluxo, canal));
        }

        void Ler(Stream fluxo, Canal canal)
        {
            var b = new byte[1024];
            int n;
            while (aberto && (n = fluxo.Read(b, 0, b.Length)) > 0)
            {
                Receber(canal, b, n);
            }
        }

        void Iniciar(Action corpo)
        {
            new Thread(() => { try { corpo(); } catch (Exception) { } }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            aberto = false;
            foreach (var f in fechar.ToArray())
            {
                try { f(); } catch (Exception) { }
            }
        }
        #endregion

        #region Barramento
        void Receber(Canal canal, byte[] dados, int n)
        {
            lock (trava)
            {
                for (int i = 0; i < n; i++)
                {
                    canal.Buffer.Add(dados[i]);
                }
                Log?.WriteLine("<- " + canal.Endereco + " " + Legivel(dados.Take(n)));
                while (canal.Buffer.Count > 0 && Consumir(canal))
                {
                }
            }
            // A device answers after its line time, not at once.
            while (canal.Saida.Count > 0)
            {
                Thread.Sleep(Atraso);
                canal.Responder(canal.Saida.Dequeue());
            }
        }

        static string Texto(List<byte> buf, int n)
        {
            var sb = new StringBuilder(n);
            for (int i = 0; i < n; i++) sb.Append((char)buf[i]);
            return sb.ToString();
        }

        static int Indice(List<byte> buf, string fim)
        {
            for (int i = 0; i + fim.Length <= buf.Count; i++)
            {
                int j = 0;
                while (j < fim.Length && buf[i + j] == fim[j]) j++;
                if (j == fim.Length) return i;
            }
            return -1;
        }

        /// <summary>Takes one whole request from the buffer and answers it; false while it is incomplete.</summary>
        bool Consumir(Canal c)
        {
            var buf = c.Buffer;
            // "Sxx;" selects the device on the bus: 00 the sealing box, 01.. the cells (HBM addressing).
            if (!c.Fixo && buf.Count >= 4 && buf[0] == 'S' && char.IsDigit((char)buf[1]) && char.IsDigit((char)buf[2]) && buf[3] == ';')
            {
                c.Endereco = (buf[1] - '0') * 10 + (buf[2] - '0');
                buf.RemoveRange(0, 4);
                return true;
            }
            if (!c.Fixo && c.Endereco == 0)
            {
                return SealingBox(c);
            }
            switch (TipoAd)
            {
                case TipoAD.DHS:
                    return Linha(c, "\r", cmd =>
                    {
                        int adr = c.Endereco;
                        if (!c.Fixo && cmd.Length >= 2 && char.IsDigit(cmd[0]) && char.IsDigit(cmd[1]))
                        {
                            adr = Convert.ToInt32(cmd.Substring(0, 2));
                            cmd = cmd.Substring(2);
                        }
                        if (cmd == "g?") return Celula(adr, (Counts[adr] < 0 ? "-" : "") + Math.Abs(Counts[adr]).ToString("00000000") + "\r");
                        return Celula(adr, "0\r");
                    });
                case TipoAD.DSC:
                    if (buf[0] != 5) { buf.RemoveAt(0); return true; }
                    if (buf.Count < 2) return false;
                    {
                        // Addresses 7 and 13 are not used: 8 stands for 7 and 14 for 12.
                        int cod = buf[1] - '0';
                        buf.RemoveRange(0, 2);
                        int adr = c.Fixo ? c.Endereco : cod < 7 ? cod : cod < 13 ? cod - 1 : cod - 2;
                        Responder(c, Celula(adr, Counts[adr].ToString(CultureInfo.InvariantCulture) + "\f"));
                        return true;
                    }
                case TipoAD.iQube2:
                    // The control ends its iQube2 requests with Environment.NewLine: "\n" under Mono.
                    return Linha(c, "\n", cmd =>
                    {
                        cmd = cmd.TrimEnd('\r');
                        if (cmd.StartsWith("LC") && cmd.EndsWith(".COUNTS"))
                        {
                            int adr = Convert.ToInt32(cmd.Substring(2, cmd.Length - 9));
                            return Celula(adr, cmd + "=" + Counts[adr].ToString(CultureInfo.InvariantCulture) + "\r\n");
                        }
                        return cmd + "=OK\r\n";
                    });
                case TipoAD.SDS:
                    return Keli(c);
                case TipoAD.MPRP_D:
                case TipoAD.CLM8:
                    return Modbus(c);
                default:
                    // PDCC, HBM: AED commands ending in ';'.
                    return Linha(c, ";", cmd =>
                    {
                        int adr = c.Endereco;
                        if (cmd == "MSV?") return Celula(adr, Counts[adr].ToString("+0000000;-0000000", CultureInfo.InvariantCulture) + ",00\r\n");
                        if (cmd == "ASF?") return Celula(adr, Filtro[adr] + "\r\n");
                        if (cmd.StartsWith("ASF")) { Filtro[adr] = Convert.ToInt32(cmd.Substring(3)); return Celula(adr, "0\r\n"); }
                        if (cmd == "SPW\"AED\"" || cmd == "TDD1") return Celula(adr, "0\r\n");
                        return Celula(adr, "?\r\n");
                    });
            }
        }

        /// <summary>A cell that stops answering gives no reply.</summary>
        string Celula(int adr, string resposta)
        {
            return adr >= 0 && adr < Calada.Length && Calada[adr] ? null : resposta;
        }

        bool Linha(Canal c, string fim, Func<string, string> atender)
        {
            int i = Indice(c.Buffer, fim);
            if (i < 0) return false;
            string cmd = Texto(c.Buffer, i);
            c.Buffer.RemoveRange(0, i + fim.Length);
            Responder(c, atender(cmd));
            return true;
        }

        void Responder(Canal c, string resposta)
        {
            if (resposta != null) Responder(c, resposta.Select(ch => (byte)ch).ToArray());
        }

        void Responder(Canal c, byte[] resposta)
        {
            if (resposta == null) return;
            Log?.WriteLine("-> " + c.Endereco + " " + Legivel(resposta));
            c.Saida.Enqueue(resposta);
        }

        static string Legivel(IEnumerable<byte> dados)
        {
            return string.Concat(dados.Select(b => b >= 32 && b < 127 ? ((char)b).ToString() : "<" + b.ToString("X2") + ">"));
        }
        #endregion

        #region Sealing box
        bool SealingBox(Canal c)
        {
            var buf = c.Buffer;
            // "SCChh,ll,xxxxxxxx;" writes one position; its 8 characters may hold ';' or ','.
            if (buf.Count >= 9 && Texto(buf, 3) == "SCC" && buf[8] == ',')
            {
                if (buf.Count < 18) return false;
                string t = Texto(buf, 18);
                buf.RemoveRange(0, 18);
                Memoria[Convert.ToInt32(t.Substring(3, 2) + t.Substring(6, 2))] = t.Substring(9, 8);
                Responder(c, "0\r\n");
                return true;
            }
            return Linha(c, ";", cmd =>
            {
                string u = cmd.ToUpperInvariant();
                if (u.StartsWith("IGN")) return null;
                if (u == "IDN?") return Idn + "\r\n";
                if (u == "JMP?") return Jumper + "\r\n";
                // SBV2 settings: "SIP?" reads, "SIP" + value writes (text between quotes).
                string nome = cmd.Length >= 3 ? cmd.Substring(0, 3).ToUpperInvariant() : "";
                if (Idn.Contains("SBV2") && Sbv2.ContainsKey(nome))
                {
                    if (cmd.Length == 4 && cmd[3] == '?') return Sbv2[nome] + "\r\n";
                    Sbv2[nome] = cmd.Substring(3).Trim('"');
                    return "0\r\n";
                }
                if (u.StartsWith("SCC") && u.EndsWith("?") && u.Length == 9)
                {
                    string v;
                    return (Memoria.TryGetValue(Convert.ToInt32(u.Substring(3, 2) + u.Substring(6, 2)), out v) ? v : NULO) + "\r\n";
                }
                return "?\r\n";
            });
        }

        /// <summary>The SCC position after p: rows 1..32 of each hundred, without 20.</summary>
        public static int ProximaPosicao(int p)
        {
            do
            {
                p++;
                if (p % 100 > 32) p = p - p % 100 + 100;
            } while (p % 100 == 0 || p % 100 == 20);
            return p;
        }

        /// <summary>Stores a packed parameter block as the control writes it: 8 characters per position from 101.</summary>
        public void CarregarParametros(string empacotado)
        {
            lock (trava)
            {
                Memoria.Clear();
                int p = 101;
                for (int i = 0; i < empacotado.Length; i += 8, p = ProximaPosicao(p))
                {
                    Memoria[p] = empacotado.Substring(i, Math.Min(8, empacotado.Length - i)).PadRight(8);
                }
            }
        }

        /// <summary>The memory read back as one packed block.</summary>
        public string Parametros()
        {
            lock (trava)
            {
                var sb = new StringBuilder();
                string v;
                for (int p = 101; Memoria.TryGetValue(p, out v); p = ProximaPosicao(p)) sb.Append(v);
                return sb.ToString();
            }
        }

        /// <summary>A version-8 parameter block (the 38 fields of DigitalScale.SealingBoxParamV3, decimal text,
        /// '@' escaped as "@0" and '|' as "@@", each field ended by '|', then one more '|'), with the checksum
        /// fields (31, 35) as given.</summary>
        public static string ParametrosV8(TipoAD tipo, int celQtde, int capacidade, int divisao, int casas, double spank,
            int zeroCal, bool ethernet, string ipDoAd, int portaTcpDoAd, string checksum = "CS")
        {
            Func<double, string> n = v => v.ToString(CultureInfo.InvariantCulture);
            var um = string.Join(",", Enumerable.Repeat("1", celQtde));
            var campos = new string[38];
            for (int i = 0; i < campos.Length; i++) campos[i] = "";
            campos[0] = "V8";
            campos[1] = n(celQtde);
            campos[2] = n(zeroCal);
            campos[3] = n(spank);
            campos[4] = um;
            campos[5] = string.Join(",", Enumerable.Repeat(n(zeroCal / celQtde), celQtde));
            campos[6] = string.Join(",", Enumerable.Repeat("1", (celQtde + 1) / 2));
            campos[7] = n(capacidade);
            campos[8] = n(divisao);
            campos[9] = n(casas);
            campos[10] = "SIM0001";
            campos[11] = "2026";
            campos[12] = n((int)tipo);
            campos[26] = "10";
            campos[27] = "5";
            campos[28] = "27000";
            campos[29] = string.Join(",", Enumerable.Repeat("0", celQtde));
            campos[31] = checksum;
            campos[32] = ethernet ? "1" : "0";
            campos[33] = ipDoAd ?? "";
            campos[34] = n(portaTcpDoAd);
            campos[35] = checksum;
            campos[36] = "0";
            var sb = new StringBuilder();
            foreach (var campo in campos)
            {
                sb.Append(campo.Replace("@", "@0").Replace("|", "@@")).Append('|');
            }
            return sb.Append('|').ToString();
        }
        #endregion

        #region Keli SDS e Modbus
        bool Keli(Canal c)
        {
            var buf = c.Buffer;
            if (buf[0] != 0xFF) { buf.RemoveAt(0); return true; }
            if (buf.Count < 7) return false;
            int adr = buf[4], cmd = buf[5];
            byte cs = (byte)(buf[3] + buf[4] + buf[5]);
            bool ok = buf[1] == 0xFF && buf[2] == 0xFF && buf[6] == cs;
            buf.RemoveRange(0, ok ? 7 : 1);
            if (!ok || cmd != 0x30 || adr >= Calada.Length || Calada[adr]) return true;
            // FF FF FF, length nibble 7 (10 bytes), address, counts as Int32 low byte first, sum of bytes 3..8.
            var r = new byte[10];
            r[0] = r[1] = r[2] = 0xFF;
            r[3] = 0xB7;
            r[4] = (byte)adr;
            BitConverter.GetBytes(Counts[adr]).CopyTo(r, 5);
            for (int i = 3; i < 9; i++) r[9] += r[i];
            Responder(c, r);
            return true;
        }

        ushort Registrador(int escravo, int reg)
        {
            // MPRP_D keeps each cell's counts at registers 2-3 of its own address; CLM8 (slave 1)
            // shows four cells' counts at registers 50-57 after command 25 (cells 1-4), 26, 33 or 34.
            if (TipoAd == TipoAD.MPRP_D && (reg == 2 || reg == 3) && escravo < Counts.Length)
                return (ushort)(reg == 2 ? Counts[escravo] >> 16 : Counts[escravo] & 0xFFFF);
            if (TipoAd == TipoAD.CLM8 && reg >= 50 && reg < 58 && celulasClm8 > 0)
            {
                int cel = celulasClm8 + (reg - 50) / 2;
                return (ushort)((reg - 50) % 2 == 0 ? Counts[cel] >> 16 : Counts[cel] & 0xFFFF);
            }
            Dictionary<int, ushort> regs;
            ushort v;
            return Registradores.TryGetValue(escravo, out regs) && regs.TryGetValue(reg, out v) ? v : (ushort)0;
        }

        public void EscreverRegistrador(int escravo, int reg, ushort valor)
        {
            lock (trava)
            {
                Dictionary<int, ushort> regs;
                if (!Registradores.TryGetValue(escravo, out regs)) Registradores[escravo] = regs = new Dictionary<int, ushort>();
                regs[reg] = valor;
            }
        }

        bool Modbus(Canal c)
        {
            var buf = c.Buffer;
            if (buf.Count < 8) return false;
            int fn = buf[1];
            int tam = fn == 0x10 ? 9 + buf[6] : 8;
            if (buf.Count < tam) return false;
            var q = buf.GetRange(0, tam).ToArray();
            var crc = Crc16(q, tam - 2);
            if (crc[0] != q[tam - 2] || crc[1] != q[tam - 1]) { buf.RemoveAt(0); return true; }
            buf.RemoveRange(0, tam);
            int escravo = q[0], reg = q[2] << 8 | q[3], qtd = q[4] << 8 | q[5];
            if (escravo < Calada.Length && Calada[escravo]) return true;
            byte[] r;
            if (fn == 3 || fn == 4)
            {
                r = new byte[5 + 2 * qtd];
                r[0] = (byte)escravo; r[1] = (byte)fn; r[2] = (byte)(2 * qtd);
                for (int i = 0; i < qtd; i++)
                {
                    ushort v = Registrador(escravo, reg + i);
                    r[3 + 2 * i] = (byte)(v >> 8);
                    r[4 + 2 * i] = (byte)v;
                }
            }
            else
            {
                if (fn == 6) EscreverRegistrador(escravo, reg, (ushort)qtd);
                else if (fn == 0x10) for (int i = 0; i < qtd; i++) EscreverRegistrador(escravo, reg + i, (ushort)(q[7 + 2 * i] << 8 | q[8 + 2 * i]));
                if (TipoAd == TipoAD.CLM8 && fn == 0x10 && reg == 5) ComandoClm8(escravo, q[7] << 8 | q[8]);
                r = new byte[8];
                Array.Copy(q, r, 6);
            }
            var rc = Crc16(r, r.Length - 2);
            r[r.Length - 2] = rc[0];
            r[r.Length - 1] = rc[1];
            Responder(c, r);
            return true;
        }

        /// <summary>CLM8 parameters by their read command (6502 full scale, 6512 capacity...); the write
        /// command, one less, stores the value left at registers 50-51 (R1W1).</summary>
        public readonly Dictionary<int, int> ParametrosClm8 = new Dictionary<int, int>();
        int celulasClm8;
        /// <summary>How many restarts (command 9999) the CLM8 was sent.</summary>
        public int Reinicios;

        /// <summary>A command written to register 5 (CMDR): done at once, its code left at register 63 (Exc).</summary>
        void ComandoClm8(int escravo, int cmdr)
        {
            Dictionary<int, ushort> regs;
            Registradores.TryGetValue(escravo, out regs);
            if (cmdr == 9999) Reinicios++;
            celulasClm8 = cmdr == 25 ? 1 : cmdr == 26 ? 5 : cmdr == 33 ? 9 : cmdr == 34 ? 13 : 0;
            int valor;
            if (cmdr >= 6500 && cmdr % 2 == 0)
            {
                ParametrosClm8.TryGetValue(cmdr, out valor);
                EscreverRegistrador(escravo, 50, (ushort)(valor >> 16));
                EscreverRegistrador(escravo, 51, (ushort)valor);
            }
            else if (cmdr >= 6500)
            {
                ParametrosClm8[cmdr + 1] = Registrador(escravo, 50) << 16 | Registrador(escravo, 51);
            }
            EscreverRegistrador(escravo, 61, 0);
            EscreverRegistrador(escravo, 63, (ushort)cmdr);
        }

        public static byte[] Crc16(byte[] b, int n)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < n; i++)
            {
                crc ^= b[i];
                for (int j = 0; j < 8; j++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
            return new[] { (byte)(crc & 0xFF), (byte)(crc >> 8) };
        }
        #endregion
    }

    /// <summary>
    /// mono SimuladorBalanca.exe [--log 1] [--tipo PDCC] [--celulas 4] [--counts 1000,1000,...] [--capacidade 60000]
    ///   [--divisao 10] [--casas 0] [--spank 0.5] [--zero 0] [--udp 5000] [--tcp 127.0.0.1:5005] [--serial /tmp/balanca] [--idn SBV2]
    /// then on stdin: "counts ADR N", "calar ADR", "falar ADR", "jumper 0|1", "reg ESCRAVO REG VALOR", "sair".
    /// </summary>
    static class Programa
    {
        static void Main(string[] args)
        {
            var op = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2) op[args[i].TrimStart('-')] = args[i + 1];
            Func<string, string, string> v = (k, d) => op.ContainsKey(k) ? op[k] : d;
            var sim = new Simulador { TipoAd = (TipoAD)Enum.Parse(typeof(TipoAD), v("tipo", "PDCC")), Log = op.ContainsKey("log") ? Console.Out : null };
            sim.Idn = sim.Idn.Replace("SBV1", v("idn", "SBV1"));
            int celulas = Convert.ToInt32(v("celulas", "4"));
            var counts = v("counts", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < counts.Length; i++) sim.Counts[i + 1] = Convert.ToInt32(counts[i]);
            string[] tcp = op.ContainsKey("tcp") ? op["tcp"].Split(':') : null;
            sim.CarregarParametros(Simulador.ParametrosV8(sim.TipoAd, celulas, Convert.ToInt32(v("capacidade", "60000")),
                Convert.ToInt32(v("divisao", "10")), Convert.ToInt32(v("casas", "0")), double.Parse(v("spank", "0.5"), CultureInfo.InvariantCulture),
                Convert.ToInt32(v("zero", "0")), tcp != null, tcp?[0], tcp != null ? Convert.ToInt32(tcp[1]) : 5005));
            if (op.ContainsKey("udp")) Console.WriteLine("sealing box: UDP 127.0.0.1:" + sim.AbrirUdp(Convert.ToInt32(op["udp"])));
            if (op.ContainsKey("serial")) { sim.AbrirSerial(op["serial"]); Console.WriteLine("sealing box: " + op["serial"]); }
            if (tcp != null) Console.WriteLine("cells: TCP " + tcp[0] + ".. port " + sim.AbrirTcp(celulas, tcp[0], Convert.ToInt32(tcp[1])));
            string linha;
            while ((linha = Console.ReadLine()) != null && linha != "sair")
            {
                var p = linha.Split(' ');
                try
                {
                    switch (p[0])
                    {
                        case "counts": sim.Counts[Convert.ToInt32(p[1])] = Convert.ToInt32(p[2]); break;
                        case "calar": sim.Calada[Convert.ToInt32(p[1])] = true; break;
                        case "falar": sim.Calada[Convert.ToInt32(p[1])] = false; break;
                        case "jumper": sim.Jumper = p[1]; break;
                        case "reg": sim.EscreverRegistrador(Convert.ToInt32(p[1]), Convert.ToInt32(p[2]), Convert.ToUInt16(p[3])); break;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            sim.Dispose();
        }
    }
}
