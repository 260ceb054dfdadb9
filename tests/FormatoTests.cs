/*
 * Tests of FormatoTransmissao and of ReadWeight. FormatoTransmissao parses weight frames of many
 * indicator families through LerPeso and writes the current reading back out through pacote,
 * pacote2 and formatoWT21. ReadWeight ties one input indicator to two outputs over TCP. The parse
 * tests build a parser for one input family, feed it a frame, and check weight, decimal places,
 * stability, gross/net and overload. The round-trip tests read a frame in one family and feed the
 * produced packet to a parser of the output family. A refused frame must leave the earlier values
 * in place, and the last test runs a full loopback TCP exchange under 20 s timeouts.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Reflection;
using SeldeRix;
using Xunit;
using I = SeldeRix.FormatoTransmissao.Indicadores;

namespace Tests
{
    public class FormatoTests
    {
        /// <summary>
        /// Only the input family is set here; the tests that write output also set IndicadorSaida
        /// on the returned object.
        /// </summary>
        private static FormatoTransmissao Entrada(I indicador)
        {
            return new FormatoTransmissao { IndicadorEntrada = indicador };
        }

        // A known frame of each family gives its weight, sign, decimals, stability and gross/net.
        [Theory]
        [InlineData(I.WT1000_W01, "ST,GS,+0001234kg\r\n", 1234, 0, true, true)]
        [InlineData(I.WT21_W02, "US,NT,-012.345kg\r\n", -12.345, 3, false, false)]
        [InlineData(I.WT75125200DADC_W06, "3.2100-=", -12.3, 1, true, true)]
        [InlineData(I.WT27, "   -1234\r\n", -1234, 0, true, true)]
        [InlineData(I.Dutyweight, "\u0002,1 001234000500\r", 12.34, 2, true, false)]
        [InlineData(I.Dutyweight_2, "\u0002,: 001234000500\r\u001c", -12.34, 2, false, true)]
        [InlineData(I.SartoriusQC, "N     -     12.5 kg \r\n", -12.5, 1, true, false)]
        [InlineData(I.SartoriusQC, "+     1234    \r\n", 1234, 0, false, true)]
        [InlineData(I.SaturnoSB_140, "PB: -0012,50 kg\r\n", -12.5, 2, true, true)]
        public void QuadroConhecido(I indicador, string quadro, double peso, int ponto, bool estavel, bool bruto)
        {
            var f = Entrada(indicador);
            Assert.True(f.LerPeso(quadro));
            // Weights are doubles such as -12.345, so they are compared to six decimal places
            // rather than exactly.
            Assert.Equal(peso, f.Peso, 6);
            Assert.Equal(ponto, f.Ponto);
            Assert.Equal(estavel, f.Estavel);
            Assert.Equal(bruto, f.Bruto);
            // None of these frames carries an overload state, so SobreCarga must stay 0.
            Assert.Equal(0, f.SobreCarga);
        }

        [Fact]
        public void ToledoLeTaraBrutoELiquido()
        {
            var f = Entrada(I.Toledo_9091);
            Assert.True(f.LerPeso("\u0002,1 001234000500\r"));
            Assert.Equal(12.34, f.PesoLiquido, 6);
            Assert.Equal(5.0, f.PesoTara, 6);
            // Gross is net plus tare: 12.34 + 5.0 = 17.34.
            Assert.Equal(17.34, f.PesoBruto, 6);
            Assert.Equal("kg", f.Unidade);
        }

        // pacote() of a weight in each output format reads back as the same values.
        [Theory]
        [InlineData(I.W10, "US,NT,-012.345kg\r\n", true)]
        [InlineData(I.WT75125200DADC_W06, "ST,GS,-012.345kg\r\n", false)]
        [InlineData(I.WT27W07, "ST,GS,-0001234kg\r\n", false)]
        [InlineData(I.Dutyweight, "US,NT,-012.345kg\r\n", true)]
        [InlineData(I.Dutyweight_2, "US,NT,-012.345kg\r\n", true)]
        [InlineData(I.SartoriusQC, "US,NT,-012.345kg\r\n", true)]
        [InlineData(I.SartoriusQC, "ST,GS,+0001234kg\r\n", true)]
        [InlineData(I.UranoUR10000_C, "ST,GS,-012.345kg\r\n", false)]
        public void PacoteVoltaAosMesmosValores(I saida, string quadro, bool comEstado)
        {
            // Every case reads its input frame as WT1000_W01 and writes it in the output family
            // under test.
            var origem = Entrada(I.WT1000_W01);
            origem.IndicadorSaida = saida;
            Assert.True(origem.LerPeso(quadro));

            var destino = Entrada(saida);
            // The packet is read back by a parser whose input family is the source's output
            // family, which closes the round trip.
            Assert.True(destino.LerPeso(origem.pacote()));
            Assert.Equal(origem.Peso, destino.Peso, 6);
            Assert.Equal(origem.Ponto, destino.Ponto);
            // For the cases marked false, the output format's stability and gross/net are not
            // compared, so only weight and decimals must match.
            if (comEstado)
            {
                Assert.Equal(origem.Estavel, destino.Estavel);
                Assert.Equal(origem.Bruto, destino.Bruto);
            }
        }

        [Fact]
        public void SaidasUsamCadaUmaOSeuFormato()
        {
            var f = Entrada(I.WT1000_W01);
            f.IndicadorSaida = I.Toledo_9091;
            f.IndicadorSaida2 = I.WT75125200DADC_W06;
            Assert.True(f.LerPeso("ST,GS,+0001234kg\r\n"));
            // The same reading goes out in two families: pacote follows IndicadorSaida and pacote2
            // follows IndicadorSaida2. Below, formatoWT21 writes it in WT21 form, which here
            // equals the input frame.
            Assert.Equal("\u0002*0 001234000000\r", f.pacote());
            Assert.Equal("=4321000", f.pacote2());
            Assert.Equal("ST,GS,+0001234kg\r\n", f.formatoWT21());
        }

        // A truncated frame, a bad checksum or a frame with no digits is refused and the last
        // values stay.
        [Theory]
        [InlineData(I.WT1000_W01, "ST,GS,+0001234kg\r\n", "ST,GS,+00012\r\n")]
        [InlineData(I.WT1000_W01, "ST,GS,+0001234kg\r\n", "ST,GS,+00a1234kg\r\n")]
        [InlineData(I.WT75125200DADC_W06, "4.32100=", "4.321=")]
        [InlineData(I.WT27, "    1234\r\n", "  12\r\n")]
        [InlineData(I.Dutyweight, "\u0002,1 001234000500\r", "\u0002,1 001234\r")]
        [InlineData(I.Dutyweight_2, "\u0002,1 001234000500\r%", "\u0002,1 001234000500\r&")]
        [InlineData(I.Dutyweight_2, "\u0002,1 001234000500\r%", "\u0002,1 0012340005\r%")]
        [InlineData(I.SartoriusQC, "+     1234 kg \r\n", "+    12\r\n")]
        [InlineData(I.EPM_SP6000, "+001234\r\n", "kg\r\n")]
        [InlineData(I.EPM_SP6000, "+001234\r\n", "+00")]
        public void QuadroInvalidoERecusado(I indicador, string bom, string ruim)
        {
            var f = Entrada(indicador);
            Assert.True(f.LerPeso(bom));
            // The good weight is kept so the test can prove that the refused frame does not
            // overwrite it.
            double peso = f.Peso;
            Assert.False(f.LerPeso(ruim));
            Assert.Equal(peso, f.Peso);
            // A refused frame must not be taken as overload either.
            Assert.Equal(0, f.SobreCarga);
        }

        // Families with an overload state report it, and write it back out.
        [Theory]
        [InlineData(I.WT1000_W01, "OL,GS,+         \r\n")]
        [InlineData(I.Dutyweight, "\u0002*4 000000000000\r")]
        [InlineData(I.SartoriusQC, "Stat        H       \r\n")]
        public void SobreCargaInformada(I indicador, string quadro)
        {
            var f = Entrada(indicador);
            // The output family equals the input family, so pacote writes the overload state in
            // that same family's format for the read-back check.
            f.IndicadorSaida = indicador;
            Assert.True(f.LerPeso(quadro));
            Assert.Equal(1, f.SobreCarga);
            // The overload frames must also be reported as not stable.
            Assert.False(f.Estavel);

            var destino = Entrada(indicador);
            Assert.True(destino.LerPeso(f.pacote()));
            Assert.Equal(1, destino.SobreCarga);
        }

        // W31 takes the values of the CLM8 Modbus reading of the weight block.
        [Fact]
        public void W31LeOBlocoDePesoDoClm8()
        {
            // The CLM8 types are reached by reflection. The instance is made with nonPublic set to
            // true and placed in the non-public Clm8 property.
            Assembly sr = typeof(FormatoTransmissao).Assembly;
            Type tipoClm8 = sr.GetType("SeldeRix.Modbus.ModbusClm8");
            object clm8 = Activator.CreateInstance(tipoClm8, true);
            var f = Entrada(I.W31);
            typeof(FormatoTransmissao).GetProperty("Clm8", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, clm8);
            // W31 takes its values from the CLM8 object, so an empty frame is passed; with no
            // reply processed yet, LerPeso returns false.
            Assert.False(f.LerPeso(""));

            // Builds a 21-byte reply with the given 16-bit status in bytes 3 and 4. The last two
            // bytes are then filled with the CRC of the first 19.
            Func<int, byte[]> resposta = status =>
            {
                // status, 12345, 12000, unused, unit kg and division code 12 (two decimals)
                byte[] b = { 1, 3, 16, (byte)(status >> 8), (byte)status, 0, 0, 0x30, 0x39, 0, 0, 0x2E, 0xE0, 0, 0, 0, 0, 0, 12, 0, 0 };
                byte[] crc = (byte[])sr.GetType("SeldeRix.Modbus.ModbusGeral").GetMethod("CRC_16").Invoke(null, new object[] { b, 19 });
                b[19] = crc[0];
                b[20] = crc[1];
                return b;
            };
            MethodInfo processa = tipoClm8.GetMethod("ProcessaClm8", BindingFlags.NonPublic | BindingFlags.Instance);
            // ProcessaClm8 takes the reply as a string with one char per byte, so each byte is
            // widened to a char with no text encoding.
            Func<byte[], object> processar = b => processa.Invoke(clm8, new object[] { new string(b.Select(x => (char)x).ToArray()) });

            // A Modbus exception reply (illegal data address) is five bytes long: the weight block read after it is whole.
            byte[] excecao = { 1, 0x83, 2, 0, 0 };
            byte[] crcExcecao = (byte[])sr.GetType("SeldeRix.Modbus.ModbusGeral").GetMethod("CRC_16").Invoke(null, new object[] { excecao, 3 });
            excecao[3] = crcExcecao[0];
            excecao[4] = crcExcecao[1];
            Assert.True((bool)processar(excecao));
            Assert.True((bool)processar(resposta(0x0800)));
            Assert.True(f.LerPeso(""));
            Assert.True(f.Bruto);
            // The weight 12345 with two decimals gives 123.45, and the net 12000 gives 120.00. The
            // tare is the difference between them, 3.45.
            Assert.Equal(123.45, f.Peso, 6);
            Assert.Equal(120.0, f.PesoLiquido, 6);
            Assert.Equal(3.45, f.PesoTara, 6);
            Assert.Equal(2, f.Ponto);
            Assert.Equal(0, f.SobreCarga);

            // The same block with a different status word must make the next read report overload.
            Assert.True((bool)processar(resposta(0x0804)));
            Assert.True(f.LerPeso(""));
            Assert.Equal(1, f.SobreCarga);
        }
        /// <summary>
        /// Binding to port 0 lets the system pick a free loopback port. The listener is then
        /// stopped so that a server under test can take that port.
        /// </summary>
        private static int PortaLivre()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return porta;
        }

        /// <summary>
        /// Reads byte by byte until the text ends with CR LF, and returns the line with its
        /// terminator; the caller's ReadTimeout bounds the wait.
        /// </summary>
        private static string LerLinha(NetworkStream s)
        {
            var lido = new StringBuilder();
            while (!lido.ToString().EndsWith("\r\n")) lido.Append((char)s.ReadByte());
            return lido.ToString();
        }

        // ReadWeight reads 9091 frames with checksum from a TCP indicator and relays the weight to
        // its two outputs, each in its own format.
        [Fact]
        public void ReadWeightLeQuadrosTcpERetransmiteNasDuasSaidas()
        {
            // The test plays the indicator: a listener on a free loopback port that ReadWeight
            // reaches as a client.
            var indicador = new TcpListener(IPAddress.Loopback, 0);
            indicador.Start();
            var entrada = new SerialConfig((int)I.Dutyweight_2, ((IPEndPoint)indicador.LocalEndpoint).Port, "127.0.0.1");
            // Both outputs are TCP servers on ports found by PortaLivre; the test connects to them
            // as clients after Comunicar has run.
            var saida1 = new SerialConfig((int)I.SartoriusQC, PortaLivre(), "127.0.0.1") { TipoComunicacao = SerialConfig.TipoDeComunicacao.TCPServer };
            var saida2 = new SerialConfig((int)I.WT21_W02, PortaLivre(), "127.0.0.1") { TipoComunicacao = SerialConfig.TipoDeComunicacao.TCPServer };
            var rw = new ReadWeight();
            try
            {
                Assert.True(rw.Comunicar(entrada, saida1, saida2));
                var aceitar = indicador.AcceptTcpClientAsync();
                // Comunicar must have connected to the indicator within 20 s.
                Assert.True(aceitar.Wait(20000));
                using (TcpClient balanca = aceitar.Result)
                using (TcpClient cliente1 = new TcpClient("127.0.0.1", saida1.PortaTcp))
                using (TcpClient cliente2 = new TcpClient("127.0.0.1", saida2.PortaTcp))
                {
                    // Two identical frames, each with its checksum character, are written in one
                    // go.
                    byte[] quadros = Encoding.ASCII.GetBytes("\u0002,1 001234000500\r%\u0002,1 001234000500\r%");
                    balanca.GetStream().Write(quadros, 0, quadros.Length);
                    var relogio = Stopwatch.StartNew();
                    bool leu = false;
                    while (!(leu = rw.LePeso()) && relogio.ElapsedMilliseconds < 20000) Thread.Sleep(20);
                    Assert.True(leu);
                    // These are the same 9091 values as in the parse test: 12.34 net, 5 tare,
                    // 17.34 gross, with Bruto false.
                    Assert.Equal(12.34, rw.Peso, 6);
                    Assert.Equal(5.0, rw.Tara, 6);
                    Assert.Equal(17.34, rw.PesoBruto, 6);
                    Assert.False(rw.Bruto);

                    while (!(rw.SaidaConectada && rw.Saida2Conectada) && relogio.ElapsedMilliseconds < 20000) Thread.Sleep(20);
                    // Transmitting starts only after both outputs report a connected client; the
                    // read timeouts keep LerLinha from waiting past 20 s.
                    cliente1.GetStream().ReadTimeout = 20000;
                    cliente2.GetStream().ReadTimeout = 20000;
                    rw.TransmitirPeso();
                    rw.TransmitirPeso2();
                    // Each output writes in its own family: SartoriusQC text for the first and
                    // WT21 text for the second.
                    Assert.Equal("N     +    12.34 kg \r\n", LerLinha(cliente1.GetStream()));
                    Assert.Equal("ST,NT,+0012.34kg\r\n", LerLinha(cliente2.GetStream()));
                }
            }
            finally
            {
                // This runs even when an assertion fails, so the connections and the listener are
                // always released.
                rw.Close();
                indicador.Stop();
            }
        }
    }
}
