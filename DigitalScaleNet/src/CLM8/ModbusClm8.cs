using System;
using System.Timers;
using CLM8.Constantes;
using System.IO.Ports;


namespace CLM8
{
    /// <summary>
    /// Builds and parses Modbus RTU frames for the CLM8 module, and paces transmissions with a
    /// one-shot timer.
    /// </summary>
    class ModbusClm8
    {
        Timer timer;
        const int ATRASO = 110;

        public ModbusClm8(TransmitirDelegate transmitir)
        {
            // AutoReset is false, so each IniciarTransmissao fires the callback once, ATRASO (110
            // ms) later. The callback runs on a thread-pool thread, not on the UI thread.
            timer = new Timer();
            timer.Interval = ATRASO;
            timer.AutoReset = false;
            timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
            SubTransmitir = transmitir;
        }

        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The callback is set only in the constructor, so this check matters only when null
            // was passed in.
            if (SubTransmitir != null)
            {
                SubTransmitir();
            }
        }

        TransmitirDelegate SubTransmitir;
        public delegate void TransmitirDelegate();

        public void IniciarTransmissao()
        {
            timer.Start();
        }

        /// <summary>
        /// Retorna buffer para ler os counts das células
        /// </summary>
        /// <param name="numCel"></param>
        /// <returns></returns>
        public byte[] CmdLerCounts(int numCel)
        {
            int adr;

            // Cells 0 to 7 are on module address 1 and all higher cells are on address 2. The
            // register block read is the same on both modules.
            if (numCel < 8)
            {
                adr = 1;
            }
            else
            {
                adr = 2;
            }

            return ComandoDeLeitura(adr, MapaClm8.REG_COUNTS, MapaClm8.REG_COUNTS_NUMREGS);
        }
        
        public byte[] Cmd
        {
            get;
            internal set;
        }
        public byte[] Resposta
        {
            get;
            internal set;
        }
        /// <summary>
        /// Retorna buffer para enviar pedido de leitura via modbus pela serial. Os inteiros devem ser passados reais e função que
        /// resolve o problema da inversão dos bytes
        /// </summary>
        /// <param name="adr">Endereço</param>
        /// <param name="cmd">Registrador inicial</param>
        /// <param name="NumRegistradores">Número de Registradores</param>
        /// <returns>Buffer que deve ser enviado para a porta serial</returns>
        public byte[] ComandoDeLeitura(int adr, int cmd, int NumRegistradores)
        {
            return ComandoDeLeitura(adr, MapaClm8.MB_RD_REGS, cmd, NumRegistradores);
        }

        /// <summary>
        /// Retorna buffer para enviar pedido de leitura via modbus pela serial
        /// </summary>
        /// <param name="regCmd">Registrador inicial</param>
        /// <param name="NumRegistradores">Número de Registradores</param>
        /// <returns>Buffer que deve ser enviado para a porta serial</returns>
        public byte[] ComandoDeLeitura(int adr, int function, int cmd, int NumRegistradores)
        {
            // Request frame layout: address, function, start register (2 bytes), register count (2
            // bytes), CRC (2 bytes), for 8 bytes in all (MapaClm8.BYTES_PERGUNTA).
            byte[] Buffer = new byte[8];    //Buffer que o comando modbus deve ser gerado
            // BitConverter gives little-endian bytes on x86, and swapping each pair puts the low
            // 16 bits into Modbus big-endian order. Example: 50 gives {0x32,0,0,0}, which becomes
            // {0x00,0x32,...}, so bytes 2 and 3 are 0x00 0x32. Only the low 16 bits are sent.
            byte[] regCmd = ordenarParaModBus(BitConverter.GetBytes(cmd));
            byte[] regQuant = ordenarParaModBus(BitConverter.GetBytes(NumRegistradores));
            byte[] checkSum = null;

            // Convert.ToByte throws OverflowException when the address is outside 0 to 255.
            Buffer[0] = Convert.ToByte(adr);     //Endereço
            Buffer[1] = (byte)function;     //Função
            Buffer[2] = regCmd[0];          //Registrador inicial       byte1
            Buffer[3] = regCmd[1];          //Registrador inicial       byte2
            Buffer[4] = regQuant[0];        //Número de Registradores   byte1
            Buffer[5] = regQuant[1];        //Número de Registradores   byte1
            // The CRC covers only the first 6 bytes, so every field must be in place before this
            // call.
            checkSum = CRC_16(Buffer, 6);
            Buffer[6] = checkSum[0];          //CRC
            Buffer[7] = checkSum[1];          //CRC
            return Buffer;
        }

        /// <summary>
        /// Inverte a ordem dos bytes par2 a par2;
        /// </summary>
        /// <param name="buff"></param>
        public byte[] ordenarParaModBus(byte[] buff)
        {
            // The input length must be even, or buff[i + 1] runs past the end. The 4-byte arrays
            // from BitConverter.GetBytes(int) meet this.
            byte[] BuffOrdenado = new byte[buff.Length];
            for (int i = 0; i < buff.Length; i = i + 2)
            {
                BuffOrdenado[i] = buff[i + 1];
                BuffOrdenado[i + 1] = buff[i];
            }
            return BuffOrdenado;
        }

        /// <summary>
        /// Calcula o CRC do buff
        /// </summary>
        /// <param name="OutputBuff">Dado que deve ser calculado o CRC, sem levar em consideração os bytes de CRC</param>
        /// <returns>Retorna os bytes de CRC</returns>
        public byte[] CRC_16(byte[] OutputBuff, int count)
        {
            // Modbus CRC-16: start value 0xFFFF, reflected polynomial 0xA001, shifted right one
            // bit at a time for each of the 8 bits of every byte.
            int polynomial = 0;
            int crc = 0;
            ushort i = 0, j = 0;
            ushort num = 0;
            byte ch = 0;


            j = Convert.ToUInt16(count);
            crc = 0xffff;
            polynomial = 0xA001;
            i = 0;

            for (; i < j; i++)
            {
                ch = OutputBuff[i];

                crc = crc ^ ch;
                for (num = 1; num <= 8; num++)
                {
                    bool flag = Convert.ToBoolean(crc & 1);
                    // crc is never negative here, so dividing by 2 is the same as a logical shift
                    // right.
                    crc = crc / 2;
                    if (flag)
                    {
                        crc = crc ^ polynomial;
                    }
                }
            }
            // The low byte comes first, as Modbus RTU expects at the end of the frame.
            return new byte[] { (byte)(crc % 256), (byte)(crc / 256) };
        }

        /// <summary>
        /// Retorna buffer para escrever valor de calibração de peso no reg6
        /// </summary>
        /// <param name="numCel">Numero da célula começando de 1</param>
        /// <returns></returns>
        public byte[] CmdEscreverReg6(int numCel)
        {
            int adr, adrReg;

            // Cells 0 to 3 write the value 25 and cells 4 to 7 write 26 on address 1. Cells 8 to
            // 11 write 25 and higher cells write 26 on address 2.
            if (numCel < 4)
            {
                adr = 1;
                adrReg = 25;
            }
            else if (numCel < 8)
            {
                adr = 1;
                adrReg = 26;
            }
            else if (numCel < 12)
            {
                adr = 2;
                adrReg = 25;
            }
            else
            {
                adr = 2;
                adrReg = 26;
            }

            return ComandoDeEscritaMult(adr, MapaClm8.REG_REG6, new int[] { adrReg });
        }

        /// <summary>
        /// Retorna buffer para enviar pedido de escrita multiplos registradores via modbus pela serial. Os inteiros devem ser passados reais e função que
        /// resolve o problema da inversão dos bytes
        /// </summary>
        /// <param name="adr">Endereço</param>
        /// <param name="cmd">Registrador inicial</param>        
        /// <returns>Buffer que deve ser enviado para a porta serial</returns>
        public byte[] ComandoDeEscritaMult(int adr, int cmd, int[] parametro)
        {
            // Frame layout: address, function 16, start register (2 bytes), count (2 bytes), byte
            // count, 2 bytes per value, CRC (2 bytes). One value gives 9 + 2 = 11 bytes.
            byte[] Buffer = new byte[9 + (2 * parametro.Length)];    //Buffer que o comando modbus deve ser gerado
            byte[] regCmd = ordenarParaModBus(BitConverter.GetBytes(cmd));
            byte[] regQuant = ordenarParaModBus(BitConverter.GetBytes(parametro.Length));
            byte[] checkSum = null;
            int numReg = 16;
            int pointer;

            Buffer[0] = Convert.ToByte(adr);     //Endereço
            Buffer[1] = (byte)numReg;     //Função
            Buffer[2] = regCmd[0];          //Registrador inicial       byte1
            Buffer[3] = regCmd[1];          //Registrador inicial       byte2
            Buffer[4] = regQuant[0];        //Número de Registradores   byte1
            Buffer[5] = regQuant[1];        //Número de Registradores   byte1
            // Each value takes 2 bytes, so a single byte count limits the frame to 127 values.
            Buffer[6] = (byte)(2 * parametro.Length);    //Número de bytes

            pointer = 7;
            for (int i = 0; i < parametro.Length; i++)
            {
                // Only the low 16 bits of each int are written, in big-endian order, so larger
                // values are cut off.
                byte[] parametroInvertido = ordenarParaModBus(BitConverter.GetBytes(parametro[i]));
                
                for (int j = 0; j < 2; j++)
                {
                    Buffer[pointer++] = parametroInvertido[j];    //Valor
                }
            }

            // The CRC covers everything except its own last two bytes, and pointer ends exactly at
            // those two bytes.
            checkSum = CRC_16(Buffer, Buffer.Length - 2);
            Buffer[pointer++] = checkSum[0];          //CRC
            Buffer[pointer++] = checkSum[1];          //CRC
            
            return Buffer;
        }

        /// <summary>
        /// Separa os dados recebidos em uma lista de parametros da função executada
        /// </summary>
        /// <param name="buff"></param>
        /// <returns></returns>
        public int[] separarDados(byte[] buff)
        {
            // The payload starts at byte 3. buff[2] is its length in bytes, and each 32-bit value
            // takes 4 of them, so 16 bytes give 4 values.
            int[] parametros = new int[buff[2] / 4];
            byte[] cnvEndian = new byte[4];
            int pnt = 0;

            for (int i = 3; i <= buff.Length - 3; i = i + 4)
            {
                // The four bytes are reversed to turn the big-endian Modbus value into the
                // little-endian order BitConverter reads on x86.
                cnvEndian[0] = buff[i + 3];
                cnvEndian[1] = buff[i + 2];
                cnvEndian[2] = buff[i + 1];
                cnvEndian[3] = buff[i];
                parametros[pnt] = BitConverter.ToInt32(cnvEndian, 0);
                pnt++;
            }
            return parametros;
        }

        /// <summary>
        /// Tratar possiveis erros ao ler os dados;
        /// </summary>
        public byte[] lerBytes(SerialPort serialPort)
        {
            // The first two bytes (address and function) must arrive before the frame length can
            // be known.
            byte[] buffPrimeirosBytes = new byte[2]; //Buffer para ler os primeiros 2 bytes
            byte[] bufferLeitura = null;    //Buffer que salva os dados lidos na serial
            byte lidoAgora; //Byte atualmente lido
            int qtdLido;    //Byte quando realmente finalizar a leitura
            int Indx = 0;
            const int DADOS_MINIMOS = 5;    //5 somente com o número de bytes recebidos
            const int DADOS_MAXIMOS_32 = 8; //8 para se tratar dos maiores dados recebidos

            qtdLido = DADOS_MINIMOS;

            do
            {
                // ReadByte blocks until a byte arrives or the port's ReadTimeout throws a
                // TimeoutException.
                lidoAgora = Convert.ToByte(serialPort.ReadByte());
                if (Indx < 2)
                {
                    buffPrimeirosBytes[Indx] = lidoAgora;
                }
                else if (Indx == 2)
                {
                    //Verifica se a função recebida é de leitura (código menor ou igual a 4)
                    if (buffPrimeirosBytes[1] <= 4)
                    {
                        qtdLido = lidoAgora + 5;
                    }
                    else if ((buffPrimeirosBytes[1] & 0x80) != 0)
                    {
                        qtdLido = DADOS_MINIMOS;
                    }
                    else
                    {
                        // Any other function code is treated as an 8-byte reply, the size of a
                        // write echo.
                        qtdLido = DADOS_MAXIMOS_32;
                    }
                    bufferLeitura = new byte[qtdLido];
                    for (int Indx_buff1 = 0; Indx_buff1 < buffPrimeirosBytes.Length; Indx_buff1++)
                    {
                        bufferLeitura[Indx_buff1] = buffPrimeirosBytes[Indx_buff1];
                    }
                    bufferLeitura[Indx] = lidoAgora;
                }
                else
                {
                    bufferLeitura[Indx] = lidoAgora;
                }
                Indx++;
            } while (Indx <= qtdLido - 1);

            // Nothing is returned unless the CRC matches, so callers always get either a checked
            // frame or an exception.
            if (!isCheckSumOk(bufferLeitura))
            {
                throw (new Exception("Erro de checksum"));
            }

            return bufferLeitura;
        }

        /// <summary>
        /// Verifica se os dados estão consistentes com os byts de checksum
        /// </summary>
        /// <param name="buff"></param>
        /// <returns></returns>
        public bool isCheckSumOk(byte[] buff)
        {
            // The last two bytes are the received CRC, low byte first, and are left out of the
            // calculation.
            byte[] checkSum = CRC_16(buff, buff.Length - 2);

            if (checkSum[0] == buff[buff.Length - 2] && checkSum[1] == buff[buff.Length - 1])
            {
                return true;
            }
            return false;
        }
    }
}
