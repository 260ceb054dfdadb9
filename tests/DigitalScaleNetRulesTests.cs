using System;
using DigitalScaleNet.Auxiliar;
using DigitalScaleNet.SealingBox;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rules the scale jobs rest on, in the classes of DigitalScaleNet.
    /// </summary>
    public class DigitalScaleNetRulesTests
    {
        [Fact]
        public void FiltroDigitalMediaMovelSegueODegrau()
        {
            // Moving average of 10 samples (filtroDigi2 = 1): after the queue is full of zeros,
            // a step to 1000 is half way after 5 samples and complete after 10.
            var filtro = new FiltroDigital();
            for (int i = 0; i < 30; i++)
                Assert.Equal(0, filtro.ValorFiltrado(0, 0, 1));
            int[] saida = new int[12];
            for (int i = 0; i < saida.Length; i++)
                saida[i] = filtro.ValorFiltrado(1000, 0, 1);
            Assert.Equal(100, saida[0]);
            Assert.Equal(500, saida[4]);
            Assert.Equal(1000, saida[9]);
            Assert.Equal(1000, saida[11]);
        }

        [Fact]
        public void FiltroDigitalIirSobeSemPassarDoDegrau()
        {
            // IIR level 1: unit gain, so a step settles on its value, rising without overshoot.
            var filtro = new FiltroDigital();
            for (int i = 0; i < 10; i++)
                filtro.ValorFiltrado(0, 1, 0);
            int anterior = 0;
            for (int i = 0; i < 40; i++)
            {
                int valor = filtro.ValorFiltrado(1000, 1, 0);
                Assert.InRange(valor, anterior, 1000);
                anterior = valor;
            }
            Assert.Equal(1000, anterior);
        }

        [Fact]
        public void FiltroDigitalIirFicaNoPesoAlemDaJanela()
        {
            // IIR level 1: once settled on a step, the output stays on it past the end of the
            // 256-reading window.
            var filtro = new FiltroDigital();
            for (int i = 0; i < 10; i++)
                filtro.ValorFiltrado(0, 1, 0);
            for (int i = 0; i < 40; i++)
                filtro.ValorFiltrado(1000, 1, 0);
            for (int i = 0; i < 600; i++)
                Assert.Equal(1000, filtro.ValorFiltrado(1000, 1, 0));
        }

        [Fact]
        public void MatrizNxNResolveSistema3x3()
        {
            // 2x + y - z = 8; -3x - y + 2z = -11; -2x + y + 2z = -3  =>  x = 2, y = 3, z = -1
            var matriz = new MatrizNxN();
            matriz.Calcular(new double[,] { { 2, 1, -1, 8 }, { -3, -1, 2, -11 }, { -2, 1, 2, -3 } }, 3);
            Assert.Equal(2, matriz.Coeficiente(0), 9);
            Assert.Equal(3, matriz.Coeficiente(1), 9);
            Assert.Equal(-1, matriz.Coeficiente(2), 9);
        }

        [Fact]
        public void MatrizNxNResolveSistemaSemAPrimeiraIncognitaNaPrimeiraLinha()
        {
            // y = 3; x + y = 5  =>  x = 2, y = 3
            var matriz = new MatrizNxN();
            matriz.Calcular(new double[,] { { 0, 1, 3 }, { 1, 1, 5 } }, 2);
            Assert.Equal(2, matriz.Coeficiente(0), 9);
            Assert.Equal(3, matriz.Coeficiente(1), 9);
        }

        [Fact]
        public void MdlCVTHexConverteBytesETextoInvariante()
        {
            // The sealing box sends numbers as their little-endian bytes, one char per byte.
            Assert.Equal(10000, mdlCVTHex.StrToIntHex("\x10\x27\0\0"));
            Assert.Equal(0, mdlCVTHex.StrToIntHex("\x10\x27"));
            string dobro = new string(Array.ConvertAll(BitConverter.GetBytes(1.5), b => (char)b));
            Assert.Equal(1.5, mdlCVTHex.StrToDoubleHex(dobro));
            Assert.Equal(42, mdlCVTHex.StrToIntHex("42", false));
            Assert.Equal(2.5, mdlCVTHex.StrToDouble("2.5"));
            Assert.Equal("0.25", mdlCVTHex.DoubleToStr(0.25));
        }

        [Fact]
        public void SealingBoxMapPulaDezenasProibidasEMudaDeLinha()
        {
            var mapa = new SealingBoxMap();
            Assert.Equal(2, mapa.ProximaPosicaoValida(1, 0));
            Assert.Equal(21, mapa.ProximaPosicaoValida(19, 0));
            Assert.Equal(101, mapa.ProximaPosicaoValida(32, 0));
            Assert.Equal(201, mapa.ProximaPosicaoValida(132, 0));
            Assert.True(mapa.EvitarPosicao(120));
            Assert.False(mapa.EvitarPosicao(121));
        }

        [Fact]
        public void TaraManualMantemSeuPesoAoReiniciarAsVariaveis()
        {
            // A manual tare is kept in counts, which InicializarVariaveis (after a capacity is
            // saved) turns back into weight: 1234 kg, rounded to 1230, at 0.5 kg a count.
            var dados = new global::DigitalScaleNet.DigitalScale { celQtde = 2, capacidade = 60000, incremento = 10, pDblSpank = 0.5, pBlnInicializado = true, pStrStatus = "ST" };
            dados.PTarar(true, 1234);
            dados.InicializarVariaveis();
            Assert.Equal(1230, dados.pDblTaraRedonda);
        }

        [Fact]
        public void ChecksumDosParametrosDaSempreOMesmoTexto()
        {
            // The sealing box parameter set carries "CS" in both checksum fields, whatever the
            // packed parameters hold.
            var checksum = new ChecksumDosParametros(null);
            checksum.Clear();
            Assert.Equal("CS", checksum.pegaCheckSumAcumulado("V5|3|1000|60000|20|1"));
            Assert.Equal("CS", checksum.pegaCheckSumAcumulado(null));
        }
    }
}
