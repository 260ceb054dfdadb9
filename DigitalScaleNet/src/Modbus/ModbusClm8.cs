/*
 * Builds Modbus RTU frames for a CLM8 instrument at slave address 1, decodes register data from
 * its replies, and holds the state flags and write queue used to drive it. Reads go through
 * ComandoDeLeitura with function 3 and writes through ComandoDeEscritaMult with function 16, and
 * both frames are closed with ModbusGeral.CRC_16. Writes are first queued as Comando objects in
 * FilaDeEscrita by AdicionarSeAlterado, AdicionarComando or ExecutarComando, and EscreverComando
 * later turns one of them into a frame. A one-shot timer raises PodeLerCounts 110 ms after
 * IniciarEspera or IniciarTransmissao. mensagemExc turns the device's Exc and AExc result codes
 * into text.
 */
using DigitalScaleNet.Comunicacao;
using DigitalScaleNet.Constantes;
using DigitalScaleNet.Helper;
using DigitalScaleNet.Modelo;
using DigitalScaleNet.Properties;
using DigitalScaleNet.Auxiliar;
using System;
using System.Collections.Generic;
using System.Text;
using System.Timers;
using System.Windows.Forms;


namespace DigitalScaleNet.Modbus
{
    class ModbusClm8
    {
        /// <summary>
        /// With AutoReset false the timer fires once per Start. Its Elapsed handler runs on a
        /// thread-pool thread because no SynchronizingObject is set.
        /// </summary>
        System.Timers.Timer timer;
        /// <summary>
        /// Delay in milliseconds before PodeLerCounts is raised.
        /// </summary>
        const int ATRASO = 110;
        public Clm8Settigs Settings;

        public delegate void TransmitirDelegate();
        public ModbusClm8()
        {
            this.timer = new System.Timers.Timer();
            this.timer.Interval = ATRASO;
            this.timer.AutoReset = false;
            timer.Elapsed += Timer_Elapsed;
            // The three collections start empty, so the queueing methods can be called right after
            // construction.
            Comandos = new List<Comando>();
            ComandosDeEscrita = new List<Comando>();
            this.FilaDeEscrita = new Queue<Comando>();
            this.Settings = new Clm8Settigs();
        }

        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Only sets the flag; nothing in this class clears it again.
            PodeLerCounts = true;
        }

        /// <summary>
        /// IniciarEspera and IniciarTransmissao do the same thing: both restart the 110 ms one-shot
        /// timer.
        /// </summary>
        public void IniciarEspera()
        {
            timer.Start();
        }

        public void IniciarTransmissao()
        {
            timer.Start();
        }

        /// <summary>
        /// Reads 8 registers starting at register 50.
        /// </summary>
        public byte[] LerCounts()
        {
            return ComandoDeLeitura(1, 50, 8);
        }

        /// <summary>
        /// Reads one register per cell, starting at register 385.
        /// </summary>
        internal byte[] LerStatusDasCelulas(int celQtde)
        {
            return ComandoDeLeitura(1, 385, celQtde);
        }
           
        public TipoAcao    tipoAcao             { get; set; }
        /// <summary>
        /// Holds the last value sent by ProximosCounts or EscreverCmdr.
        /// </summary>
        public int         Cmdr                 { get; set; }
        public int         IndiceComando        { get; set; }
        public bool        ConfirmarCmdr        { get; set; }
        public bool        PararCounts          { get; set; }
        public bool        LendoEscrevendoParametros { get; set; }
        public bool        SolictouProximosCounts { get; set; }
        /// <summary>
        /// Set by the timer's Elapsed handler.
        /// </summary>
        public bool        PodeLerCounts        { get; set; }
        public PassoLeituraPeso passoLeituraPeso { get; set; }
        public List<Comando> Comandos           { get; set; }


        public List<Comando> ComandosDeEscrita  { get; set; }
        /// <summary>
        /// Pending write commands, kept in the order the queueing methods added them.
        /// </summary>
        public Queue<Comando> FilaDeEscrita { get; set; }
        public byte[] Cmd      { get; internal set; }
        public byte[] Resposta {get; internal set;}
        public bool Inicializado { get; internal set; }
        public bool RelerParametros { get; internal set; }
        public bool IniciouAjuste { get; internal set; }
        public bool EscritaConcluida { get; internal set; }
        public bool LoadCellError { get; internal set; }
        public bool AdMalFunction { get; internal set; }
        public bool referencesNotConnected { get; internal set; }
        public frmJumper JumperForm { get; internal set; }
        public bool JaTentousalvar { get; internal set; }
        public bool PodeExecutar { get; internal set; }
        public bool PrecisaFecharJumperForm  { get; internal set; }
        public bool ComunicacaoOk { get; internal set; }
        public FalhasClm8 TipoFalha { get; internal set; }
        public bool Sobrecarga { get; internal set; }
        public bool VerificouCapacidade { get; internal set; }
        public byte[] ComandoDeLeitura(int adr,  int cmd, int NumRegistradores)
        {
            return ComandoDeLeitura(adr, 3, cmd, NumRegistradores);
        }

        /// <summary>
        /// The register number and the count each come from the low 16 bits of an int after
        /// ordenarParaModBus. On a little-endian machine 385 (0x0181) gives GetBytes 81 01 00 00,
        /// which is swapped to 01 81 00 00. Bytes 2 and 3 are then 0x01 0x81, high byte first as
        /// Modbus needs.
        /// </summary>
        public byte[] ComandoDeLeitura(int adr, int function, int cmd, int NumRegistradores)
        {
            byte[] resposta = new byte[8];
            byte[] ab = ordenarParaModBus(BitConverter.GetBytes(cmd));
            byte[] ac = ordenarParaModBus(BitConverter.GetBytes(NumRegistradores));
            byte[] ad = null;
            resposta[0] = Convert.ToByte(adr);
            resposta[1] = (byte)function;
            resposta[2] = ab[0];
            resposta[3] = ab[1];
            resposta[4] = ac[0];
            resposta[5] = ac[1];
            // The CRC covers the six header bytes and is stored low byte first in the last two
            // slots.
            ad = ModbusGeral.CRC_16(resposta, 6);
            resposta[6] = ad[0];
            resposta[7] = ad[1];
            return resposta;
        }

        /// <summary>
        /// Swaps each adjacent pair of bytes, so the input length must be even or buff[c+1] reads
        /// past the end. BitConverter.GetBytes(int) always supplies four bytes.
        /// </summary>
        public  byte[] ordenarParaModBus(byte[] buff)
        {
            byte[] retorno = new byte[buff.Length];
            for (int c = 0; c < buff.Length; c += 2)
            {
                retorno[c] = buff[c+1];
                retorno[c+1] = buff[c];
            }
            return retorno;
        }


        /// <summary>
        /// Chooses the CMDR value from the cell count: below 4 gives 25, 4 to 7 gives 26, 8 to 11
        /// gives 33, and 12 or more gives 34. For example, 6 cells give 26. The value is kept in
        /// Cmdr and written as one register at register 5.
        /// </summary>
        public byte[] ProximosCounts(int numCel)
        {
            int iNumCel;
            if(numCel < 4) iNumCel = 25;
            else if(numCel <8) iNumCel = 26;
            else if (numCel < 12) iNumCel = 33;
            else iNumCel= 34;
            Cmdr = iNumCel;
            return ComandoDeEscritaMult(1, 5, new int[] { iNumCel }, 1);
        }

        /// <summary>
        /// Does the same register-5 write as ProximosCounts, but with a value the caller chooses,
        /// which is also stored in Cmdr.
        /// </summary>
        public byte[] EscreverCmdr(int valorCmdr)
        {
            Cmdr = valorCmdr;
            return ComandoDeEscritaMult(1, 5, new int[] { valorCmdr}, 1);
        }

        public byte[] LerR1W1()
        {
            return ComandoDeLeitura(1, 50, 2);
        }

        /// <summary>
        /// Writes the command's Valor as two registers (32 bits). The target is register 50 by
        /// default, 64 when Cmdr is 101 and 72 when Cmdr is 130, and a null Valor is sent as 0.
        /// </summary>
        public byte[] EscreverComando(Comando comando)
        {
            int reg = 50; // por padrão, manda o r w
            switch (comando.Cmdr)
            {
                case 101:// zero digital
                    reg = 64;
                    break;
                case 130://ajuste rápido de fundo de escala 1 - carga
                    reg = 72;
                    break;
            }

            return ComandoDeEscritaMult(1, reg, new int[] { comando.Valor.GetValueOrDefault() }, 2);
        }
        public byte[] LerPeso()
        {
            return ComandoDeLeitura(1, 6, 8);
        }

        public byte[] LerDadosInstrumento()
        {
            return ComandoDeLeitura(1, 0, 4);
        }

        public byte[] ResultadoCmdr()
        {
            return ComandoDeLeitura(1, 61, 3);
        }

        /// <summary>
        /// The frame is 9 bytes (address, function, start register, register count, byte count and
        /// CRC) plus 2 bytes per register. One parameter with regsPorGrupo 2 gives 13 bytes.
        /// </summary>
        public byte[] ComandoDeEscritaMult(int adr, int cmd, int[] parametro, int regsPorGrupo = 1) 
        {
            byte[] msg = new byte[9 + regsPorGrupo * 2 * parametro.Length];
            byte[] ab0 = ordenarParaModBus(BitConverter.GetBytes(cmd));
            byte[] ab1 = ordenarParaModBus(BitConverter.GetBytes(regsPorGrupo * parametro.Length));
            byte[] ab = null;
            int function = 0x10;
            msg[0] = Convert.ToByte(adr);
            msg[1] = (byte)function;
            msg[2] = ab0[0];
            msg[3] = ab0[1];
            msg[4] = ab1[0];
            msg[5] = ab1[1];
            // This byte-count field is cast to a byte, so only the low 8 bits of the product are
            // kept.
            msg[6] = (byte)(regsPorGrupo * 2* parametro.Length);
            int I = 7;
            // Each parameter contributes its low regsPorGrupo * 2 bytes, most significant first on
            // a little-endian machine. With regsPorGrupo 2, 0x00012345 gives GetBytes 45 23 01 00
            // and is written 00 01 23 45; with regsPorGrupo 1 only 23 45 is sent. regsPorGrupo
            // must be 1 or 2, because GetBytes returns only four bytes.
            for (int c = 0; c < parametro.Length; c++)
            {
                byte[] parametroEmBytes = BitConverter.GetBytes(parametro[c]);
                for (int d = 0; d < regsPorGrupo * 2; d++)
                {
                    msg[I++] = parametroEmBytes[regsPorGrupo * 2 - d -1];
                }
            }
            ab = ModbusGeral.CRC_16(msg, msg.Length - 2);
            msg[I++] = ab[0];
            msg[I++] = ab[1];
            return msg;
        }


        /// <summary>
        /// Reads big-endian signed 16-bit values that follow the address, function and byte-count
        /// bytes. An odd byte count returns null, and so does any exception. For 01 03 04 00 01 FF
        /// FE plus CRC, the loop visits offsets 3 and 5 and returns 1 and -2.
        /// </summary>
        public int[] separarDadosSingleWord(byte[] buff)
        {
            try
            {
                byte Byte = buff[2];
                if (Byte % 2 != 0) return null;
                int[] retorno = new int[Byte / 2];
                byte[] ab = new byte[2];
                int num = 0;
                // The bound Length - 3 keeps each byte pair clear of the two CRC bytes. A buffer
                // longer than its byte count implies overruns retorno, and the catch turns that
                // into null.
                for (int c = 3; c <= buff.Length - 3; c += 2)
                {

                    ab[0] = buff[c + 1];
                    ab[1] = buff[c];
                    retorno[num] = BitConverter.ToInt16(ab, 0);
                    num++;
                }
                return retorno;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the same layout as separarDadosSingleWord but reads 32-bit big-endian values, so
        /// the byte count must be a multiple of 4. For count 8 in a 13-byte reply, the loop reads
        /// offsets 3 and 7.
        /// </summary>
        public int[] separarDadosDoubleWord(byte[] buff)
        {
            try
            {
                byte Byte = buff[2];
                if (Byte % 4 != 0) return null;
                int[] retorno = new int[Byte / 4];
                byte[] ab = new byte[4];
                int num = 0;
                for (int c = 3; c <= buff.Length - 3; c += 4)
                {

                    // Reverses the four bytes so that BitConverter, reading in little-endian
                    // order, treats the first wire byte as the most significant.
                    ab[0] = buff[c + 3];
                    ab[1] = buff[c + 2];
                    ab[2] = buff[c + 1];
                    ab[3] = buff[c];
                    retorno[num] = BitConverter.ToInt32(ab, 0);
                    num++;
                }
                return retorno;
            }
            catch (Exception)
            {
                return null;
            }
        }


        internal static int FSTEO_PADRAO = 999900;
        /// <summary>
        /// Queues a write only when the value changed. It returns atual in both cases, which is the
        /// value the caller should keep. EscritaConcluida is cleared even when nothing is queued.
        /// </summary>
        internal int AdicionarSeAlterado(int anterior, int atual, int cmdr, string nome, string descricao = "")
        {
            EscritaConcluida = false;
            if (anterior != atual)
            {
                anterior = atual;
                FilaDeEscrita.Enqueue(new Comando()
                {
                    Cmdr = cmdr,
                    Valor = atual,
                    Nome = nome,
                    Descricao = descricao
                });
            }
            return anterior;
        }

        /// <summary>
        /// Works like AdicionarComando but also sets PodeExecutar.
        /// </summary>
        internal void ExecutarComando(int cmdr, int? valor = null, string nome = "", string descricao = "")
        {
            EscritaConcluida = false;
            FilaDeEscrita.Enqueue(new Comando()
            {
                Cmdr = cmdr,
                Valor = valor,
                Nome = nome,
                Descricao = descricao
            });
            this.PodeExecutar = true;
        }

        /// <summary>
        /// Queues a command with an optional value; EscreverComando later writes a null Valor as 0.
        /// </summary>
        internal void AdicionarComando(int cmdr, int? valor = null, string nome = "", string descricao = "")
        {
            EscritaConcluida = false;
            FilaDeEscrita.Enqueue(new Comando()
            {
                Cmdr = cmdr,
                Valor = valor,
                Nome = nome,
                Descricao = descricao
            });
        }
        internal void AdicionarComando(Comando comando)
        {
            EscritaConcluida = false;
            FilaDeEscrita.Enqueue(comando);
        }

        /// <summary>
        /// Exc -3 defers to the AExc detail code. Any Exc other than 1, -2, -3, -4 and -5 comes
        /// back as text naming the unknown code.
        /// </summary>
        public string mensagemExc(int Exc, int AExc)
        {
            switch (Exc)
            {
                case 1:
                    return "Execultando";
                case -2:
                    return "Limite do parâmetro excedido";
                case -3:
                    return mensagemAexc(AExc);
                case -4:
                    return "É nescessário acesso qualificado para modificar esse parâmetro";
                case -5:
                    return "Comando não disponível nessa configuração";
                default:
                    return String.Format("Código Exc desconhecido: {0}", Exc);
            }
        }

        private string mensagemAexc(int AExc)
        {
            switch (AExc)
            {
                case 1:
                    return "Peso de amostra igual a zero";
                case 2:
                    return "Número máximo de pontos de calibração atingidos";
                case 3:
                    return "Peso de amostra já foi utilizado nessa calibração";
                case 4:
                    return "Esse nível de filtro só pode ser selecionado se o CM8 estiver conectado a somente uma célula";
                case 5:
                    return "Nenhum canal ativo";
                case 6:
                    return "Função inválida selecionada";
                case 7:
                    return "Equalização desabilitada";
                case 8:
                    return "Slow set, function not available";
                case 9:
                    return "Essa célula já foi equalizada";
                case 10:
                    return "Pré-tara igual a zero";
                case 11:
                    return "Não é possível incluir pré-tara quando a tara está ativa";
                case 12:
                    return "Peso bruto igual a zero";
                case 14:
                    return "Set value less than or equal to the Preset value";
                case 15:
                    return "Preset value greater than the Set value";
                case 16:
                    return "Incorrect requested configuration";
                case 17:
                    return "Invalid output index";
                case 18:
                    return "Invalid channel index";
                case 21:
                    return "Não é possível zerar quando a tara está ativa";
                case 22:
                    return "Peso acima do valor de zero manual permitido";
                default:
                    return string.Format("Código AExc não cadastrado: {0}", AExc);
            }
        }

        /// <summary>
        /// Builds a mask with the lowest celQtde bits set: 4 cells give 0b1111 = 15, and zero or a
        /// negative count gives 0. A count of 32 or more gives -1, with every bit set.
        /// </summary>
        public int CacularAcr(int celQtde)
        {
            int retorno = 0;
            for (int i = 0; i < celQtde; ++i)
            {
                retorno <<= 1;
                retorno |= 1;
            }
            return retorno;
        }

        /// <summary>
        /// Pads to six characters, takes the last four digits as two 2-digit fields, and uses
        /// whatever precedes them, trimmed, as the first field. 10203 becomes "1.02.03" and 1234567
        /// becomes "123.45.67".
        /// </summary>
        internal string FormatarFirmware(int numFirmware)
        {
            string res  = numFirmware.ToString().PadLeft(6,' ');
            string res1 = res.Substring(0, res.Length - 4).Trim();
            string res2 = res.Substring(res.Length - 4, 2);
            string res3 = res.Substring(res.Length - 2, 2);
            return res1 + "." + res2 + "."  + res3  ;
        }
    }
}
