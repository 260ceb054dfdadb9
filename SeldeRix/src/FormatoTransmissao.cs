using System;
using System.Globalization;
using System.Text.RegularExpressions;
using SeldeRix.Constantes;

namespace SeldeRix
{
    /// <summary>
    /// Reads the weight frames of the input indicator (LerPeso) and builds the frames sent to the
    /// outputs (pacote, pacote2). Each model speaks the frame of the code in its label in
    /// ListaDeIndicadores; models sharing a code share a frame. The README lists each frame.
    /// </summary>
    public class FormatoTransmissao
    {
        /// <summary>
        /// The numbers are stored in the INI and in configuracoes. 0 to 19 keep the frame of the
        /// legacy code of the same number (FenneRix Funcs.AdaptarIndicador); 7 and 10, which the
        /// legacy codes give to W01 models, are the other two W01 models.
        /// </summary>
        public enum Indicadores
        {
            WT21_W02 = 0,
            Dutyweight = 1,
            Muller = 2,
            Dutyweight_2 = 3,
            WtRodo = 4,
            WT21_W09 = 5,
            WT1000_W01 = 6,
            W01 = 7,
            WT3000_W04 = 8,
            W10 = 9,
            W02 = 10,
            WT3000ABS_W03 = 11,
            WT27W07 = 12,
            UranoUDP10000_CH = 13,
            UranoUDP10000_TMS = 14,
            UranoUR10000_12 = 15,
            UranoUR10000_C = 16,
            SaturnoSB_140 = 17,
            SartoriusQC = 18,
            EPM_SP6000 = 19,
            Digitron = 20,
            W05_IR = 21,
            W06_ABS_IR = 22,
            WT75125200DADC_W06 = 23,
            Toledo_9091 = 24,
            WT21 = 25,
            WT3000IR = 26,
            W31 = 27,
            WT27 = 28,
            BGE_OPWEB = 29,
            WT27G_OP_ETH = 30
        }

        /// <summary>
        /// One frame per label code: W01 "ST,GS,+0001234kg", W06 the display's reversed weight,
        /// W07 the MSV? reply, T01/T02 the 9091 frame without/with checksum, T19 Sartorius, W31
        /// the CLM8 Modbus reading, Texto a plain signed number.
        /// </summary>
        private enum Quadro { W01, W06, W07, T01, T02, T19, W31, Texto }

        private const string STX = "\u0002";

        private class Valores
        {
            public double Peso, PesoBruto, PesoLiquido, PesoTara;
            public bool Estavel, Bruto = true;
            public int SobreCarga, Ponto;
            public string Id = "", Unidade = "kg";

            public Valores Copia() { return (Valores)MemberwiseClone(); }
        }

        private Valores v = new Valores();
        private modelo.SinaisW12 lSinaisW12 = new modelo.SinaisW12();

        public Indicadores IndicadorEntrada { get; set; }
        public Indicadores IndicadorSaida { get; set; }
        public Indicadores IndicadorSaida2 { get; set; }

        /// <summary>
        /// Source of the W31 values: the CommHelper of the input hands each Modbus reply to it.
        /// </summary>
        internal Modbus.ModbusClm8 Clm8 { get; set; }

        private static Quadro QuadroDe(Indicadores indicador)
        {
            switch (indicador)
            {
                case Indicadores.WT75125200DADC_W06:
                    return Quadro.W06;
                case Indicadores.WT27W07:
                case Indicadores.WT27:
                    return Quadro.W07;
                case Indicadores.Dutyweight:
                case Indicadores.Toledo_9091:
                    return Quadro.T01;
                case Indicadores.Dutyweight_2:
                    return Quadro.T02;
                case Indicadores.SartoriusQC:
                    return Quadro.T19;
                case Indicadores.W31:
                    return Quadro.W31;
                case Indicadores.SaturnoSB_140:
                case Indicadores.EPM_SP6000:
                case Indicadores.Digitron:
                case Indicadores.Muller:
                case Indicadores.UranoUDP10000_CH:
                case Indicadores.UranoUDP10000_TMS:
                case Indicadores.UranoUR10000_12:
                case Indicadores.UranoUR10000_C:
                    return Quadro.Texto;
                default:
                    return Quadro.W01;
            }
        }

        /// <summary>
        /// End of a frame of the input indicator. The W06 and T02 frames end with no fixed
        /// character, so they are cut at the start of the next one ("=" and STX).
        /// </summary>
        public string Terminador
        {
            get
            {
                switch (QuadroDe(IndicadorEntrada))
                {
                    case Quadro.W06: return "=";
                    case Quadro.T01: return "\r";
                    case Quadro.T02: return STX;
                    default: return "\r\n";
                }
            }
        }

        #region Leitura

        /// <summary>
        /// Reads one frame of the input indicator. A frame it can't read (wrong length, bad
        /// checksum, no digits) returns false and leaves the last values as they were.
        /// </summary>
        public bool LerPeso(string aStrDado)
        {
            if (aStrDado == null) aStrDado = "";
            Valores l = v.Copia();
            bool ok;
            switch (QuadroDe(IndicadorEntrada))
            {
                case Quadro.W06: ok = LerW06(aStrDado, l); break;
                case Quadro.W07: ok = LerW07(aStrDado, l); break;
                case Quadro.T01: ok = LerToledo(aStrDado, l, false); break;
                case Quadro.T02: ok = LerToledo(aStrDado, l, true); break;
                case Quadro.T19: ok = LerSartorius(aStrDado, l); break;
                case Quadro.W31: ok = LerClm8(l); break;
                case Quadro.Texto: ok = LerTexto(aStrDado, l); break;
                default: ok = LerW01(aStrDado, l); break;
            }
            if (ok) v = l;
            return ok;
        }

        /// <summary>
        /// Digits with an optional decimal point; ponto is the number of decimals.
        /// </summary>
        private static bool LerNumero(string s, out double valor, out int ponto)
        {
            valor = 0;
            ponto = 0;
            s = s.Trim().Replace(',', '.');
            if (!Regex.IsMatch(s, @"^\d+(\.\d+)?$")) return false;
            int i = s.IndexOf('.');
            ponto = i < 0 ? 0 : s.Length - i - 1;
            valor = double.Parse(s, CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// The indicated weight is gross or net; a frame with no tare leaves the tare of a net
        /// weight as it was and takes a gross weight as untared.
        /// </summary>
        private static void Exibido(Valores l, double peso, bool bruto, double? tara)
        {
            l.Peso = peso;
            l.Bruto = bruto;
            if (tara.HasValue) l.PesoTara = tara.Value;
            else if (bruto) l.PesoTara = 0;
            if (bruto)
            {
                l.PesoBruto = peso;
                l.PesoLiquido = peso - l.PesoTara;
            }
            else
            {
                l.PesoLiquido = peso;
                l.PesoBruto = peso + l.PesoTara;
            }
        }

        /// <summary>
        /// "ST,GS,+0001234kg" (as DigitalScaleNet sends to its display): ST stable, US unstable,
        /// OL overload (weight blank); GS gross, NT net; seven characters of weight with the
        /// decimal point; two of unit.
        /// </summary>
        private static bool LerW01(string f, Valores l)
        {
            f = f.TrimEnd('\r', '\n');
            if (f.Length < 16) return false;
            f = f.Substring(f.Length - 16);
            string status = f.Substring(0, 2);
            string modo = f.Substring(3, 2);
            if (f[2] != ',' || f[5] != ',' || (modo != "GS" && modo != "NT")) return false;
            if (f[6] != '+' && f[6] != '-') return false;
            if (status == "OL")
            {
                l.SobreCarga = 1;
                l.Estavel = false;
                return true;
            }
            if (status != "ST" && status != "US") return false;
            double peso;
            int ponto;
            if (!LerNumero(f.Substring(7, 7), out peso, out ponto)) return false;
            l.SobreCarga = 0;
            l.Estavel = (status == "ST");
            l.Ponto = ponto;
            l.Unidade = f.Substring(14, 2).Trim();
            Exibido(l, f[6] == '-' ? -peso : peso, modo == "GS", null);
            return true;
        }

        /// <summary>
        /// "=" and the displayed weight reversed, seven characters ("=4.32100" is 00123.4,
        /// "=3.2100-" is -0012.3). It says nothing of stability or gross/net.
        /// </summary>
        private static bool LerW06(string f, Valores l)
        {
            f = f.Trim('=');
            if (f.Length != 7) return false;
            string s = Simulate.StrReverse(f);
            bool negativo = s.StartsWith("-");
            if (negativo) s = s.Substring(1);
            double peso;
            int ponto;
            if (!LerNumero(s, out peso, out ponto)) return false;
            l.SobreCarga = 0;
            l.Estavel = true;
            l.Ponto = ponto;
            Exibido(l, negativo ? -peso : peso, true, null);
            return true;
        }

        /// <summary>
        /// Reply to the poll "MSV?;": the measured value as a signed integer, right-aligned in
        /// eight characters, then CR LF.
        /// </summary>
        private static bool LerW07(string f, Valores l)
        {
            if (!f.EndsWith("\r\n")) return false;
            f = f.Substring(0, f.Length - 2);
            if (f.Length < 8) return false;
            string s = f.Substring(f.Length - 8).Trim();
            if (!Regex.IsMatch(s, @"^[+-]?\d+$")) return false;
            l.SobreCarga = 0;
            l.Estavel = true;
            l.Ponto = 0;
            Exibido(l, long.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture), true, null);
            return true;
        }

        /// <summary>
        /// STX, status words A, B, C, six digits of indicated weight, six of tare, CR and, in T02,
        /// the checksum. A bits 0-2: decimal point; B bit 0 net, 1 negative, 2 out of range, 3
        /// motion, 4 kg.
        /// </summary>
        private static bool LerToledo(string f, Valores l, bool checksum)
        {
            // Cut at the next STX, a T02 frame arrives as "SWA...CR CKS STX".
            if (checksum && f.Length > 1 && f.EndsWith(STX)) f = STX + f.Substring(0, f.Length - 1);
            int i = f.IndexOf(STX);
            if (i < 0) return false;
            f = f.Substring(i);
            if (f.Length != (checksum ? 18 : 17) || f[16] != '\r') return false;
            if (checksum && ChecksumToledo(f.Substring(0, 17)) != f[17]) return false;
            string peso = f.Substring(4, 6);
            string tara = f.Substring(10, 6);
            if (!Regex.IsMatch(peso + tara, @"^\d{12}$")) return false;
            int swa = f[1] & 0x7F;
            int swb = f[2] & 0x7F;
            int codigo = swa & 0x07;
            // Codes 0 and 1 are the weight in hundreds and tens; 2 to 7 give 0 to 5 decimals.
            double fator = codigo == 0 ? 100 : codigo == 1 ? 10 : 1;
            l.Ponto = codigo >= 2 ? codigo - 2 : 0;
            double divisor = Math.Pow(10, l.Ponto);
            double peso1 = long.Parse(peso) * fator / divisor;
            if ((swb & 0x02) != 0) peso1 = -peso1;
            l.SobreCarga = (swb & 0x04) != 0 ? 1 : 0;
            l.Estavel = (swb & 0x08) == 0 && l.SobreCarga == 0;
            l.Unidade = (swb & 0x10) != 0 ? "kg" : "lb";
            Exibido(l, peso1, (swb & 0x01) == 0, long.Parse(tara) * fator / divisor);
            return true;
        }

        /// <summary>
        /// Two's complement of the sum of the low seven bits of every character, STX to CR.
        /// </summary>
        private static char ChecksumToledo(string f)
        {
            int soma = 0;
            foreach (char c in f) soma += c & 0x7F;
            return (char)(-soma & 0x7F);
        }

        /// <summary>
        /// Sartorius 16 characters: sign, space, eight of weight with the decimal point, space,
        /// three of unit (blank while unstable), CR LF; the 22-character form puts a six-character
        /// ID first (N net, G# gross). Overload comes as "Stat" with status code H.
        /// </summary>
        private static bool LerSartorius(string f, Valores l)
        {
            if (!f.EndsWith("\r\n")) return false;
            f = f.Substring(0, f.Length - 2);
            if (f.StartsWith("Stat"))
            {
                if (f.Length != 20 || f.Substring(12, 2).Trim() != "H") return false;
                l.SobreCarga = 1;
                l.Estavel = false;
                return true;
            }
            string id = "";
            if (f.Length == 20)
            {
                id = f.Substring(0, 6).Trim();
                f = f.Substring(6);
            }
            if (f.Length != 14 || (f[0] != '+' && f[0] != '-' && f[0] != ' ')) return false;
            double peso;
            int ponto;
            if (!LerNumero(f.Substring(2, 8), out peso, out ponto)) return false;
            string unidade = f.Substring(11, 3).Trim();
            l.SobreCarga = 0;
            l.Estavel = (unidade != "");
            if (l.Estavel) l.Unidade = unidade;
            l.Ponto = ponto;
            l.Id = id;
            Exibido(l, f[0] == '-' ? -peso : peso, !id.StartsWith("N"), null);
            return true;
        }

        /// <summary>
        /// W31: the values come from the CLM8 Modbus reading, which the input's CommHelper hands to
        /// Clm8; there is no text frame to read.
        /// </summary>
        private bool LerClm8(Valores l)
        {
            if (Clm8 == null || !Clm8.InfoOk) return false;
            l.SobreCarga = Clm8.SobreCarga;
            l.Estavel = Clm8.PesoOk;
            l.Bruto = Clm8.Bruto;
            l.PesoBruto = Clm8.PesoBruto;
            l.PesoLiquido = Clm8.PesoLiquido;
            l.PesoTara = Clm8.PesoTara;
            l.Peso = l.Bruto ? l.PesoBruto : l.PesoLiquido;
            l.Ponto = Clm8.CasasDecimais;
            l.Unidade = Clm8.Unidade;
            return true;
        }

        /// <summary>
        /// A signed number ending in CR LF, for the models whose frame is described nowhere in the
        /// code; it says nothing of stability or gross/net.
        /// </summary>
        private static bool LerTexto(string f, Valores l)
        {
            if (!f.EndsWith("\r\n")) return false;
            Match m = Regex.Match(f, @"([+-]?)\s*(\d+([.,]\d+)?)");
            double peso;
            int ponto;
            if (!m.Success || !LerNumero(m.Groups[2].Value, out peso, out ponto)) return false;
            l.SobreCarga = 0;
            l.Estavel = true;
            l.Ponto = ponto;
            Exibido(l, m.Groups[1].Value == "-" ? -peso : peso, true, null);
            return true;
        }

        #endregion

        #region Transmissão

        /// <summary>
        /// Frame of the last weight read, in the format of output 1.
        /// </summary>
        public string pacote()
        {
            return Montar(IndicadorSaida);
        }

        /// <summary>
        /// Frame of the last weight read, in the format of output 2.
        /// </summary>
        public string pacote2()
        {
            return Montar(IndicadorSaida2);
        }

        public string formatoWT21()
        {
            return Montar(Indicadores.WT21);
        }

        private string Montar(Indicadores indicador)
        {
            switch (QuadroDe(indicador))
            {
                case Quadro.W06: return MontarW06();
                case Quadro.W07: return Inteiro(v.Peso).ToString(CultureInfo.InvariantCulture).PadLeft(8) + "\r\n";
                case Quadro.T01: return MontarToledo(false);
                case Quadro.T02: return MontarToledo(true);
                case Quadro.T19: return MontarSartorius();
                // The CLM8 is read over Modbus; it takes no weight frame.
                case Quadro.W31: return "";
                case Quadro.Texto: return Sinal() + Numero(7) + "\r\n";
                default: return MontarW01();
            }
        }

        private string Sinal()
        {
            return v.Peso < 0 ? "-" : "+";
        }

        /// <summary>
        /// The absolute weight with Ponto decimals, zero-padded to the given width.
        /// </summary>
        private string Numero(int largura)
        {
            return Math.Abs(v.Peso).ToString(Mascara(), CultureInfo.InvariantCulture).PadLeft(largura, '0');
        }

        /// <summary>
        /// The absolute value in divisions of the last decimal, e.g. 12.34 with Ponto 2 gives 1234.
        /// </summary>
        private long Inteiro(double valor)
        {
            return (long)Math.Round(valor * Math.Pow(10, v.Ponto));
        }

        private string MontarW01()
        {
            string modo = v.Bruto ? "GS" : "NT";
            if (v.SobreCarga != 0)
            {
                return "OL," + modo + ",+" + new string(' ', 9) + "\r\n";
            }
            return (v.Estavel ? "ST" : "US") + "," + modo + "," + Sinal() + Numero(7)
                + (v.Unidade ?? "").PadRight(2).Substring(0, 2) + "\r\n";
        }

        /// <summary>
        /// As DigitalScaleNet drives its display: nothing while overloaded.
        /// </summary>
        private string MontarW06()
        {
            if (v.SobreCarga != 0) return "";
            string lStrPeso = Math.Abs(v.Peso).ToString(Mascara(), CultureInfo.InvariantCulture);
            lStrPeso = v.Peso < 0 ? "-" + lStrPeso.PadLeft(6, '0') : lStrPeso.PadLeft(7, '0');
            return "=" + Simulate.StrReverse(lStrPeso);
        }

        private string MontarToledo(bool checksum)
        {
            int ponto = Math.Min(Math.Max(v.Ponto, 0), 5);
            // Increment x1 (bits 3-4 = 01); bit 5 is always set.
            int swa = 0x20 | 0x08 | (ponto + 2);
            int swb = 0x20 | (v.Bruto ? 0 : 0x01) | (v.Peso < 0 ? 0x02 : 0) | (v.SobreCarga != 0 ? 0x04 : 0)
                | (v.Estavel ? 0 : 0x08) | (v.Unidade == "lb" ? 0 : 0x10);
            string f = STX + (char)swa + (char)swb + (char)0x20
                + Math.Abs(Inteiro(v.Peso)).ToString("000000") + Math.Abs(Inteiro(v.PesoTara)).ToString("000000") + "\r";
            if (checksum) f += ChecksumToledo(f);
            return f;
        }

        private string MontarSartorius()
        {
            if (v.SobreCarga != 0)
            {
                return "Stat" + new string(' ', 8) + "H " + new string(' ', 6) + "\r\n";
            }
            string id = (v.Bruto ? "G#" : "N").PadRight(6);
            string valor = Math.Abs(v.Peso).ToString(Mascara(), CultureInfo.InvariantCulture).PadLeft(8);
            string unidade = (v.Estavel ? (v.Unidade ?? "") : "").PadRight(3).Substring(0, 3);
            return id + Sinal() + " " + valor + " " + unidade + "\r\n";
        }

        #endregion

        #region Valores

        /// <summary>
        /// Format of the weight with Ponto decimals, e.g. "0.00".
        /// </summary>
        public string Mascara()
        {
            return v.Ponto > 0 ? "0." + new string('0', v.Ponto) : "0";
        }

        public double Peso { get { return v.Peso; } }
        public double PesoBruto { get { return v.PesoBruto; } }
        public double PesoLiquido { get { return v.PesoLiquido; } }
        public double PesoTara { get { return v.PesoTara; } }
        public bool Estavel { get { return v.Estavel; } }
        public bool Bruto { get { return v.Bruto; } }
        /// <summary>
        /// 1 while the indicator reports overload (or, for W31, a cell, AD or reference fault).
        /// </summary>
        public int SobreCarga { get { return v.SobreCarga; } }
        public int Ponto { get { return v.Ponto; } }
        public string Id { get { return v.Id; } }

        public string PesoFormatado
        {
            get { return v.Peso.ToString(Mascara()); }
        }

        /// <summary>
        /// The weight in kg: t and g are converted, and the decimals follow, so 12.345 t gives
        /// "12345" and 1234 g gives "1.234".
        /// </summary>
        public string PesoFormatadoKg
        {
            get
            {
                int casas = v.Unidade == "t" ? v.Ponto - 3 : v.Unidade == "g" ? v.Ponto + 3 : v.Ponto;
                double kg = v.Unidade == "t" ? v.Peso * 1000 : v.Unidade == "g" ? v.Peso / 1000 : v.Peso;
                casas = Math.Max(casas, 0);
                return kg.ToString(casas > 0 ? "0." + new string('0', casas) : "0");
            }
        }

        public string Unidade
        {
            get { return v.Unidade; }
            set { v.Unidade = value; }
        }

        /// <summary>
        /// Unidade as its code in DivisaoUnidade.unidades (0 kg, 1 g, 2 t, 3 lb, ...); -1 for a
        /// unit not in that list.
        /// </summary>
        public int tipoUnidade
        {
            get { return Array.IndexOf(DivisaoUnidade.unidades, v.Unidade); }
            set { v.Unidade = DivisaoUnidade.unidades[value]; }
        }

        public modelo.SinaisW12 SinaisW12
        {
            get { return lSinaisW12; }
        }

        #endregion
    }
}
