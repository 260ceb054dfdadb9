using System;
using System.Collections.Generic;
using System.Text;
using System.Timers;
using SeldeRix.Modelo;
using SeldeRix.Constantes;

namespace SeldeRix.Modbus
{
    /// <summary>
    /// Talks to the module over Modbus RTU: builds request frames, reassembles replies byte by byte
    /// in a fixed 1024-byte buffer, decodes the weight block and sends at most one queued command
    /// after each weight read.
    /// </summary>
    class ModbusClm8
    {
        // Esse é o valor máximo que o CMDR pode acessar
        internal static int FSTEO_PADRAO = 999900;
        /// <summary>
        /// One-shot timer (AutoReset is false): each Start raises Elapsed once after ATRASO
        /// milliseconds, and that only sets PodeLerCounts.
        /// </summary>
        private System.Timers.Timer timer;

        // Espera sem mensagem
        private const int ATRASO = 110;

        // Buffer de pacote
        private int _posicao = 0;
        /// <summary>
        /// Receive buffer for one reply; when it fills, writing wraps back to index 0.
        /// </summary>
        private byte[] _buffer = new byte[1024];
        /// <summary>
        /// Expected length of the reply being assembled; it is recomputed once the third byte
        /// arrives.
        /// </summary>
        private int _numBytes = 5;

        public delegate void TransmitirDelegate();

        /// <summary>
        /// Construtor da classe
        /// </summary>
        public ModbusClm8()
        {
            // Timer
            timer = new Timer();
            // 110 ms wait before PodeLerCounts is raised again.
            timer.Interval = ATRASO;
            // Without AutoReset false, PodeLerCounts would be set again on every interval instead
            // of once per Start.
            timer.AutoReset = false;
            timer.Elapsed += Timer_Elapsed;

            // Inicializar o array de Comandos (Comandos da Leitura)
            this.Comandos = new List<Comando>();

            // Inicializar o array de Comandos de Escrita
            this.ComandosDeEscrita = new List<Comando>();

            // Inicializar a fila de comandos
            this.FilaDeEscrita = new Queue<Comando>();

            // Definir comando que deve ser executado
            Cmd = LerPeso();
        }

        

        #region Timer

        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread, so PodeLerCounts can change while other
        /// code is reading it.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            PodeLerCounts = true;
        }
        #endregion


        /// <summary>
        /// IniciarEspera and IniciarTransmissao do the same thing: both start the one-shot delay.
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
        /// Reads 8 registers starting at register 50, function 3.
        /// </summary>
        public byte[] LerCounts()
        {
            return ComandoDeLeitura(1, 50, 8);
        }

        // Armazenar último cmdr escrito
        public int Cmdr { get; set; }

        // Armazenar última posição lida
        public int IndiceComando { get; set; }

        // Confirmar se o cmdr foi certo
        public bool ConfirmarCmdr { get; set; }

        // Indica se a solicitação de parada de contagem foi manual
        public bool PararCounts { get; set; }

        // Indica se está em processo de escrita na leitura/escrita de parâmetros
        public bool LendoEscrevendoParametros { get; set; }

        // Indica que está pronto para ler os próximos 4 counts
        public bool SolictouProximosCounts { get; set; }

        // Indica que pode ler os counts
        public bool PodeLerCounts { get; set; }

        // Passo de leitura do peso
        public PassoLeituraPeso passoLeituraPeso { get; set; }

        // Array de comandos (Lista de Comandos da Leitura)
        public List<Comando> Comandos { get; set; }

        // Array de comandos (Lista de Comandos de Escrita)
        public List<Comando> ComandosDeEscrita { get; set; }

        // Fila de comandos
        public Queue<Comando> FilaDeEscrita { get; set; }

        // Tipo da ação a ser executada
        public TipoAcao tipoAcao { get; set; }

        /// <summary>
        /// Retorna o último comando
        /// </summary>
        public byte[] Cmd { get; internal set; }

        /// <summary>
        /// Retorna a última resposta
        /// </summary>
        public byte[] Resposta { get; internal set; }

        /// <summary>   
        /// Retorna se inicializou os parâmetros do modelo
        /// </summary>
        public bool Inicializado { get; internal set; }

        /// <summary>
        /// Indica que deve ler os parâmetros de novo
        /// </summary>
        public bool RelerParametros { get; internal set; }

        /// <summary>
        /// Indica que iniciou o processo de ajuste
        /// </summary>
        public bool IniciouAjuste { get; internal set; }

        /// <summary>
        /// Indica que terminou o processo de escrita
        /// </summary>
        public bool EscritaConcluida { get; internal set; }

        /// <summary>
        /// Erro de célula 1 = não conectada; 0 - conectada
        /// </summary>
        public bool LoadCellError { get; internal set; }

        /// <summary>
        /// Indica se um conversor AD com defeito
        /// </summary>
        public bool AdMalFunction { get; internal set; }

        /// <summary>
        /// Indica se as referências não estão conectadas
        /// </summary>
        public bool referencesNotConnected { get; internal set; }

        /// <summary>
        /// Indica que já tentou salvar
        /// </summary>
        public bool JaTentousalvar { get; internal set; }

        /// <summary>
        /// Indica se pode executar
        /// </summary>
        public bool PodeExecutar { get; internal set; }

        /// <summary>
        /// Indica se precisa fechar JumperForm
        /// </summary>
        public bool PrecisaFecharJumperForm { get; internal set; }

        /// <summary>
        /// Indica se a comunicação está ok
        /// </summary>
        public bool ComunicacaoOk { get; internal set; }

        // Peso
        // ============================================================
        // tipo peso = bruto ou liquido
        public bool IsBruto { get; private set; }

        // 0 - Leitura de peso valida, 1 - sobrecarga
        public int SobreCarga { get; private set; }

        // true se peso ok
        public bool PesoOk { get; private set; }

        // true se peso bruto
        public bool Bruto { get; private set; }

        // peso bruto
        public double PesoBruto { get; private set; }

        // peso líquido
        public double PesoLiquido { get; private set; }

        // peso tara    
        public double PesoTara { get; private set; }

        // unidade
        public string Unidade { get; private set; }

        // Casas decimais
        public int CasasDecimais { get; private set; }

        // Informações do peso obtidas com sucesso
        public bool InfoOk { get; set; }

        /// <summary>
        /// Método que constrói comando de leitura
        /// </summary>
        /// <param name="adr">número de identificação do módulo modbus</param>
        /// <param name="cmd">código</param>
        /// <param name="NumRegistradores">número de registradores</param>
        /// <returns>comando</returns>
        public byte[] ComandoDeLeitura(int adr, int cmd, int NumRegistradores)
        {
            // Function 3 is Modbus Read Holding Registers.
            return ComandoDeLeitura(adr, 3, cmd, NumRegistradores);
        }

        /// <summary>
        /// Método que constrói comando de leitura
        /// </summary>
        /// <param name="adr">número de identificação do módulo modbus</param>
        /// <param name="cmd">código</param>
        /// <param name="NumRegistradores">número de registradores</param>
        /// <returns>comando</returns>
        public byte[] ComandoDeLeitura(int adr, int function, int cmd, int NumRegistradores)
        {
            // Layout: address, function, start register (2 bytes), register count (2 bytes), CRC
            // (2 bytes), 8 bytes in all.
            byte[] cmdBuffer = new byte[8];
            // BitConverter gives the low byte first on little-endian hosts; after the swap, index
            // 0 holds the high byte, so only values up to 65535 survive in bytes 0..1.
            byte[] bytesCmd = ordenarParaModBus(BitConverter.GetBytes(cmd));
            byte[] bytesNReg = ordenarParaModBus(BitConverter.GetBytes(NumRegistradores));
            byte[] bytesChksum = null;
            // Convert.ToByte throws OverflowException for addresses outside 0..255.
            cmdBuffer[0] = Convert.ToByte(adr);
            cmdBuffer[1] = (byte)function;
            cmdBuffer[2] = bytesCmd[0];
            cmdBuffer[3] = bytesCmd[1];
            cmdBuffer[4] = bytesNReg[0];
            cmdBuffer[5] = bytesNReg[1];
            // checksum
            bytesChksum = ModbusGeral.CRC_16(cmdBuffer, 6);
            // The CRC goes low byte first, unlike the register fields, which Modbus RTU sends high
            // byte first.
            cmdBuffer[6] = bytesChksum[0];
            cmdBuffer[7] = bytesChksum[1];
            return cmdBuffer;
        }

        // <summary>
        // Ordenar no sentido BigEndian
        // </summary>
        // <param name="buff">Array de bytes</param>
        // <returns>Array de bytes ordenados</returns>
        public byte[] ordenarParaModBus(byte[] buff)
        {
            // Swaps each pair of bytes. The input length must be even, or buff[i + 1] throws on
            // the last odd byte.
            byte[] ordenado = new byte[buff.Length];
            for (int i = 0; i < buff.Length; i += 2)
            {
                ordenado[i] = buff[i + 1];
                ordenado[i + 1] = buff[i];
            }
            return ordenado;
        }

        // <summary>
        // Próximos Counts
        // </summary>
        // <returns>Array de bytes ordenados</returns>
        public byte[] ProximosCounts(int numCel)
        {
            // Picks the register value to write from the cell index: below 4 gives 25, 4..7 gives
            // 26, 8..11 gives 33, and 12 or more gives 34.
            int cmdOffset;
            if (numCel < 4) { cmdOffset = 25; }
            else if (numCel < 8) { cmdOffset = 26; }
            else if (numCel < 12) { cmdOffset = 33; }
            else { cmdOffset = 34; }
            // Stored so the value written last can be checked later against the device's result.
            this.Cmdr = cmdOffset;
            // Writes one 16-bit register at address 5, using function 16.
            return ComandoDeEscritaMult(1, 5, new int[] { cmdOffset }, 1);
        }
         
        // <summary>
        // Escrever Cmdr
        // </summary>
        // <returns>Array de bytes ordenados</returns>
        public byte[] EscreverCmdr(int valorCmdr)
        {
            this.Cmdr = valorCmdr;
            // Only the low 16 bits of valorCmdr go into the frame, because regsPorGrupo is 1.
            return ComandoDeEscritaMult(1, 5, new int[] { valorCmdr }, 1);
        }

        // <summary>
        // Ler RW1 - read word 1 - 2 bytes
        // </summary>
        // <returns>ler read word 1</returns>
        public byte[] LerR1W1()
        {
            // Reads 2 registers (one 32-bit value) at register 50.
            return ComandoDeLeitura(1, 50, 2);
        }

        // <summary>
        // Escrever comando
        // </summary>
        // <returns>Array de bytes ordenados</returns>
        public byte[] EscreverComando(Comando comando)
        {
            int registroAlvo = 50;
            // Writes a 32-bit value across registers 50 and 51; a null Valor is sent as 0.
            return ComandoDeEscritaMult(1, registroAlvo, new int[] { comando.Valor.GetValueOrDefault() }, 2);
        }

        // <summary>
        // ler peso
        // </summary>
        // <returns>Array de bytes ordenados</returns>
        public byte[] LerPeso()
        {
            // Reads 8 registers starting at register 6. LerDadosPeso expects this block as
            // 1+2+2+2+1 registers (16 bytes).
            return ComandoDeLeitura(1, 6, 8);
        }

        // <summary>
        // Ler resultados do comando
        // </summary>
        // <returns>Array de bytes ordenados</returns>
        public byte[] ResultadoCmdr()
        {
            // Reads 3 registers starting at 61; MapaClm8 names these AExc, an unused register, and
            // Exc.
            return ComandoDeLeitura(1, 61, 3);
        }

        // <summary>
        // Comando de escrita de múltiplos registradores
        // </summary>
        // <param name="adr">numero de identificação do módulo modbus</param>
        // <param name="cmd">código do comando</param>
        // <param name="parametro">parâmetro do comando</param>
        // <param name="regsPorGrupo">valor - Double Word (4 bytes) / single word (2 bytes)</param>
        // <returns>Comando</returns>
        public byte[] ComandoDeEscritaMult(int adr, int cmd, int[] parametro, int regsPorGrupo = 1)
        {
            // Frame size is 7 header bytes plus the data bytes plus 2 CRC bytes. Example: one int
            // with regsPorGrupo 2 gives 9 + 4 = 13 bytes.
            byte[] cmdBuffer = new byte[9 + (regsPorGrupo * 2 * parametro.Length)];
            byte[] bytesCmd = ordenarParaModBus(BitConverter.GetBytes(cmd));  
            // Register count is regsPorGrupo times the number of values.
            byte[] bytesNReg = ordenarParaModBus(BitConverter.GetBytes((regsPorGrupo * parametro.Length)));
            byte[] bytesChksum = null;
            int cmdW = 16;
            cmdBuffer[0] = Convert.ToByte(adr);
            // Modbus function - 16 Write Multiples Regiters
            cmdBuffer[1] = (byte)cmdW;
            cmdBuffer[2] = bytesCmd[0];
            cmdBuffer[3] = bytesCmd[1];
            cmdBuffer[4] = bytesNReg[0];
            cmdBuffer[5] = bytesNReg[1];
            
            // The byte count is cast to byte, so more than 255 data bytes would wrap around.
            cmdBuffer[6] = (byte)(regsPorGrupo * 2 * parametro.Length);
            int pos = 7;
            
            for (int i = 0; i < parametro.Length; i++)
            {
                // Após a char do código vem os registros - sequencia de bytes
                byte[] paramBuff = BitConverter.GetBytes(parametro[i]);
                for (int j = 0; j < regsPorGrupo * 2; j++)
                {
                    // Copies the low regsPorGrupo*2 bytes of each int, high byte first. Example:
                    // 0x00012345 with regsPorGrupo 2 gives 00 01 23 45.
                    cmdBuffer[pos++] = paramBuff[(regsPorGrupo * 2) - j - 1];
                }
            }

            // checksum
            bytesChksum = ModbusGeral.CRC_16(cmdBuffer, cmdBuffer.Length - 2);
            cmdBuffer[pos++] = bytesChksum[0];
            cmdBuffer[pos++] = bytesChksum[1];
            return cmdBuffer;
        }

        // <summary>
        // Separar os dados dos registradores do Single Word 
        // </summary>
        // <param name="buff">Buffer</param>
        // <returns>Array de registradores</returns>
        public int[] separarDadosSingleWord(byte[] buff)
        {
            try
            {
                // buff[2] is the Modbus byte count of the reply; it must be even for 16-bit
                // registers.
                int nBytes = buff[2];
                if (nBytes % 2 != 0) { return null; }
                int[] dados = new int[nBytes / 2];
                byte[] swap = new byte[2];
                int j = 0;
                // The loop stops 2 bytes before the end to skip the CRC. If the buffer is longer
                // than the byte count says, dados overflows, the exception is caught and the
                // method returns null.
                for (int i = 3; i <= buff.Length - 3; i += 2)
                {
                    swap[0] = buff[i + 1];
                    swap[1] = buff[i];
                    // ToInt16 sign-extends, so register values above 32767 come out negative.
                    dados[j] = BitConverter.ToInt16(swap, 0);
                    j++;
                }

                return dados;

            }
            catch (Exception ex)
            {
                return null;
            }
        }



        /// <summary>
        /// Separar os dados dos registradores do Double Word
        /// </summary>
        /// <param name="buff">Buffer</param>
        /// <returns>Array de registradores</returns>
        public int[] separarDadosDoubleWord(byte[] buff)
        {
            try
            {
                // Each 32-bit value takes 4 bytes, so the byte count must be a multiple of 4.
                int nBytes = buff[2];
                if (nBytes % 4 != 0) { return null; }
                int[] dados = new int[nBytes / 4];
                byte[] swap = new byte[4];
                int j = 0;
                for (int i = 3; i <= buff.Length - 3; i += 4)
                {
                    // Reverses 4 bytes so that the high-word-first big-endian value reads
                    // correctly on a little-endian host.
                    swap[0] = buff[i + 3];
                    swap[1] = buff[i + 2];
                    swap[2] = buff[i + 1];
                    swap[3] = buff[i];
                    dados[j] = BitConverter.ToInt32(swap, 0);
                    j++;
                }
                return dados;

            }
            catch (Exception ex)
            {
                return null;
            }

        }


        #region Manipular Fila de comandos

        /// <summary>
        /// Verifica se a o parâmetro foi alterado e adiciona o comando a fila de escrita
        /// </summary>
        /// <param name="anterior">Valor atual armazenado na memória</param>
        /// <param name="atual">novo valor</param>
        /// <param name="cmdr">comando CMDR</param>
        /// <param name="nome">nome do parâmetro</param>
        /// <param name="descricao">descrição do parâmetro</param>
        /// <returns>O valor que deve passar a ser armazenado como backup</returns>
        internal int AdicionarSeAlterado(int anterior, int atual, int cmdr, string nome, string descricao)
        {
            // Cleared even when nothing is queued.
            this.EscritaConcluida = false;
            if (anterior != atual)
            {
                // Only changed values are queued; the returned value becomes the caller's new
                // stored copy, so the same value is not queued twice.
                anterior = atual;
                FilaDeEscrita.Enqueue(new Comando { Cmdr = cmdr, Valor = atual, Nome = nome, Descricao = descricao });
            }
            return anterior;
        }

        /// <summary>
        /// Executa comando individual (TARA, ZERO, PRÉ-TARA, etc)
        /// </summary>
        /// <param name="cmdr">cmdr do comando</param>
        /// <param name="valor">valor pode ser nulo</param>
        /// <param name="nome">Nome do comando</param>
        /// <param name="descricao">Descrição do comando</param>
        internal void ExecutarComando(int cmdr, int? valor = null, string nome = "", string descricao = "")
        {
            this.EscritaConcluida = false;
            this.FilaDeEscrita.Enqueue(new Comando { Cmdr = cmdr, Valor = valor, Nome = nome, Descricao = descricao });
            // The only enqueue method that also raises PodeExecutar.
            this.PodeExecutar = true;

        }

        internal void AdicionarComando(int cmdr, int? valor = null, string nome = "", string descricao = "")
        {
            this.EscritaConcluida = false;
            this.FilaDeEscrita.Enqueue(new Comando { Cmdr = cmdr, Valor = valor, Nome = nome, Descricao = descricao });
        }

        internal void AdicionarComando(Comando comando)
        {
            this.EscritaConcluida = false;
            this.FilaDeEscrita.Enqueue(comando);
        }
        #endregion

        #region métodos - NÃO ENTENDI A FINALIDADE DOS METODOS ABAIXO.

        /// <summary>
        /// Converter o código Exc numa mensagem que será exibida na tela
        /// </summary>
        /// <param name="Exc">Resultado do CMDR</param>
        /// <param name="AExc">Subcodigo</param>
        /// <returns></returns>
        public string mensagemExc(int Exc, int AExc)
        {
            // Exc 1 means the command is still running. Negative values are errors, and -3 defers
            // to the AExc subcode.
            switch (Exc)
            {
                case 001:
                    return "Execultando";
                case -02:
                    return "Limite do parâmetro excedido";
                case -03:
                    return mensagemAexc(AExc);
                case -04:
                    return "É nescessário acesso qualificado para modificar esse parâmetro";
                case -05:
                    return "Comando não disponível nessa configuração";
                default:
                    return string.Format("Código Exc desconhecido: {0}", Exc);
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
        /// Calar acr
        /// </summary>
        /// <param name="celQtde"></param>
        /// <returns></returns>
        public int CacularAcr(int celQtde)
        {
            // Builds a mask with the low celQtde bits set. Example: 3 gives 0b111 = 7. Zero or a
            // negative count gives 0.
            int acr = 0;
            for (int i = 0; i < celQtde; i++)
            {
                acr = acr << 1;
                acr |= 0x1;
            }
            return acr;
        }
        #endregion

        /// <summary>
        /// Formatar o número do firmware para representar x.xx.xxx
        /// </summary>
        /// <param name="numFirmware">numero do firmware</param>
        /// <returns>firmware formatado</returns>
        internal string FormatarFirmware(int numFirmware)
        {
            // Pads to at least 6 characters so the substrings never start at a negative index.
            // Example: 10101 becomes " 10101", then "1.01.01".
            string temp = numFirmware.ToString().PadLeft(6, ' ');
            // Everything before the last four digits forms the major part, so numbers of more than
            // 6 digits still work.
            string fir1 = temp.Substring(0, temp.Length - 4).Trim();
            string fir2 = temp.Substring(temp.Length - 4, 2);
            string fir3 = temp.Substring(temp.Length - 2, 2);
            // exemplo: 1.01.01
            return (fir1 + "." + fir2 + "." + fir3);
        }

        #region RespostaCompleta

        /// <summary>
        /// Reiniciar buffer
        /// </summary>
        internal void ReiniciarBuffer()
        {
            // Reseta o buffer
            _posicao = 0;
        }

        /// <summary>
        /// Faz a análise da resposta obtida pela porta de comunicação.
        /// </summary>
        /// <param name="data">pacote recebido</param>
        /// <returns>true - completa</returns>
        internal bool RespostaCompleta(string data)
        {
            // Em vez de receber todo o pacote ele separa byte a byte e armazena umaCalibracaoArray de bytes
            // Faz a análise do pacote recibo a partir do terceiro byte recebido
            // Percorre uma array de bytes até obter a quantidade de bytes informada no terceiro byte
            // Calcula o CRC com todos os bytes recebidos menos os dois últimos - que é o CRC - e compara com o 
            // CRCrecebido. 

            if (data == "") { return false; }


            // Each char is taken as one byte. This holds only if the port decodes one byte per
            // char with no value above 255.
            for (int i = 0; i < data.Length; i++)
            {

                byte newByte = (byte)data[i];

                // Verifica se passou do tamanho
                if (_posicao >= _buffer.Length)
                {
                    _posicao = 0;

                }

                // Armazena byte recebido em uma array de bytes
                _buffer[_posicao] = newByte;


                // Once the third byte (index 2) arrives, the frame length can be known.
                if (_posicao == 2)
                {

                    // TRATAMENTO PARA O PACOTE LIDO ENVIADO PELO CLM8 

                    if (_buffer[1] >= 128) // Pegou o byte de exceção ou 0x80
                    {
                        // Exception replies (function | 0x80) are fixed-length frames of 5 bytes.
                        _numBytes = 5;
                    }
                    else if (_buffer[1] <= 4) // Pegou qualquer leitura
                    {
                        // Read replies: address + function + byte count + data + 2 CRC bytes.
                        // Example: a byte count of 16 gives 21 bytes.
                        _numBytes = newByte + 5;
                    }
                    else
                    {
                        // Write echoes (such as function 16) are 8 bytes long.
                        _numBytes = 8;
                    }
                }


                // Comparar se o CRC está correto
                if (_posicao == _numBytes - 1)
                {
                    // Calcular o CRC com o valor recebido e comparar com o respectivo CRC
                    if (ModbusGeral.isCheckSumOk(_buffer, _posicao))
                    {
                        // armazenar a resposta    
                        byte[] newByteArray = new byte[_posicao + 1];
                        // Copies the frame out so the buffer can be reused at once; bytes after
                        // the frame in the same chunk are not consumed.
                        Array.Copy(_buffer, newByteArray, _posicao + 1);
                        this.Resposta = newByteArray;


                        // limpar o buffer para poder armazenar outra respostar
                        _posicao = 0;
                        return true;
                    }
                    else
                    {
                        // Cancelar o CRC não OK
                        // limpar o buffer para poder armazenar outra respostar
                        _posicao = 0;
                        // A bad CRC drops the whole frame and returns; any remaining bytes in data
                        // are ignored.
                        return false;
                    }
                }
                // Aumentar a posição da array
                _posicao++;

            }
            return false;
        }
        #endregion



        #region Processar CLM8

        /// <summary>
        /// Processa e analiza a resposta do ClM8
        /// </summary>
        /// <param name="dado">Dado recebidos pelo módulo responsável em controlar a porta de comunicação</param>
        /// <returns></returns>
        internal bool ProcessaClm8(string dado)
        {
            // verifica se o pacote esta completo
            if (!this.RespostaCompleta(dado)) { return false; } 

            // The reply's function code decides whether it carries weight data or is a write
            // acknowledgement.
            int acao = (int)this.Resposta[1];
            switch (acao)
            {
                case 0x03://03 Read Registers
                    return LerDadosPeso();
                case 0x10://16 Write Multiples Registers
                    // After a write is acknowledged, the next request goes back to the weight
                    // read.
                    this.Cmd = this.LerPeso();
                    return true;
                default://Não fazer nada
                    break;
            }
            return true;
        }

        /// <summary>
        /// ler dados do peso
        /// </summary>
        /// <returns>true - OK; false - Falhou</returns>
        private bool LerDadosPeso()
        {
            // Separar os dados
            int[] dados = ModbusGeral.SepararDados(this.Resposta, new int[] { 1, 2, 2, 2, 1 });

            if (dados == null || dados.Length < 5)
            {
                // On a bad block, the next request is set back to the weight read.
                this.Cmd = this.LerPeso();
                return false;
            }


            // 0 - Status 1 status SR
            int status = dados[0];
            // dados[1] is the first 32-bit value of the block; it becomes PesoBruto below.
            int liquido = dados[1]; //weight item 0 weight item1 net weight ENDIANESS
            // dados[2] is the second 32-bit value; it becomes PesoLiquido below.
            int tara = dados[2];// weight item 2 weight item 3 tara weight ENDIANESS

            // dados[4] is the last register: unit code in the high byte, division code in the low
            // byte. dados[3] is not used.
            int divisaoUnidade = dados[4];

            // DESTRINCHAR STATUS E SR ////

            bool loadError = (status & 0x0001) == 0x0001;
            // Fault bits are checked in priority order below: AD fault, load cell error, reference
            // fault, then overload.
            this.AdMalFunction = (status & 0x0002) == 0x0002;
            bool cond_sobre_carga = (status & 0x0004) == 0x0004;
            bool neg_liquido = (status & 0x0080) == 0x0080;
            bool neg_tara = (status & 0x0100) == 0x0100;
            bool tara_ativa = (status & 0x0400) == 0x0400;
            bool cond_bruto = (status & 0x0800) == 0x0800;
            bool cond_referencia = (status & 0x8000) == 0x8000;

            // Analisar sr
            int cod_unidade_peso = divisaoUnidade >> 8;
            // An unknown division code falls back to entry 9 (one decimal place).
            Divisao divisao = DivisaoUnidade.GetDivisao(divisaoUnidade & 0xff);
            // dados is Int16, so a high bit set in the unit byte makes the shift negative; that
            // case falls back to "kg".
            string unidade = (cod_unidade_peso >= 0 && cod_unidade_peso < DivisaoUnidade.unidades.Length) ?
                DivisaoUnidade.unidades[cod_unidade_peso] :
                DivisaoUnidade.unidades[0];


            // ANALISAR O STATUS
            this.IsBruto = !tara_ativa;

            // SOBRECARGA, ERRO DE CÉLULAS OU ALGO DO TIPO 
            if (AdMalFunction)
            {
                this.SobreCarga = 1;
                this.PesoOk = false;
            }
            else if (loadError)
            {
                // LoadCellError is only ever set to true here and is never cleared in this class.
                this.LoadCellError = true;
                this.SobreCarga = 1;
                this.PesoOk = false;
            }
            else if (cond_referencia)
            {
                this.SobreCarga = 1;
                this.PesoOk = false;
            }
            else if (cond_sobre_carga)
            {
                this.SobreCarga = 1;
                this.PesoOk = false;
            }
            else
            {
                this.SobreCarga = 0;
                this.PesoOk = true;
            }

            // Semelhante ao  IsBruto;
            this.Bruto = cond_bruto;

            // The magnitudes come with separate sign bits in the status word and are negated here.
            int multLiquido = neg_liquido ? -1 : 1;
            int multTara = neg_tara ? -1 : 1;

            // Example: 2 decimal places gives 0.01, so 12345 becomes 123.45.
            double multCD = Math.Pow(10, -divisao.CasasDecimais);

            liquido = liquido * multLiquido;
            tara = tara * multTara;

            this.PesoBruto = liquido * multCD;
            this.PesoLiquido = tara * multCD;
            // Tare is derived as the first value minus the second; it is not read from the device.
            this.PesoTara = this.PesoBruto - this.PesoLiquido;
            this.Unidade = unidade;
            this.CasasDecimais = divisao.CasasDecimais;

            // Informações do peso obtidas com sucesso
            this.InfoOk = true;


            // DEPOIS DE LER O PESO SE TIVER UM COMANDO NA FILA
            // PECORRE A FILA EXECUTA OS COMANDOS

            if (FilaDeEscrita.Count > 0)
            {
                // One write per weight read: a command with a Valor first writes it to registers
                // 50 and 51, and its Cmdr goes on the next weight read.
                var cmd = FilaDeEscrita.Peek();
                if (cmd.Valor.HasValue)
                {
                    this.Cmd = this.EscreverComando(cmd);
                    cmd.Valor = null;
                }
                else
                {
                    FilaDeEscrita.Dequeue();
                    this.Cmd = this.EscreverCmdr(cmd.Cmdr);
                }
            }
            return true;
        }
         
        #endregion

    }
}
