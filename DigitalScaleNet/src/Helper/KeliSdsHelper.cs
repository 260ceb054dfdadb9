/*
 * Builds and reads frames for a serial scale protocol that opens with three 0xFF bytes, then a
 * length byte, an address and a command code, and ends with an 8-bit additive checksum. The Cmd*
 * methods return frames that are ready to send, built by ComandoSemParametro or
 * ComandoComParametro. lerBytes reads a reply one byte at a time from a Comunicacao port, takes
 * its size from the fourth byte, and throws when CheckSum disagrees. PegarInt then pulls a 32-bit
 * value out of that reply.
 */
using DigitalScaleNet.Comunicacao;
using DigitalScaleNet.Modelo;
using System;

namespace DigitalScaleNet.Helper
{
    class KeliSdsHelper
    {
        public byte[] Resposta { get; internal set; }

        public byte[] CmdSetAdr(byte adr, byte newAdr)
        {

            return ComandoComParametro(adr, 0x61, 165, new byte[] { newAdr });
        }
        public byte[] CmdSetBdr(byte adr, byte bdr)
        {

            return ComandoComParametro(adr, 0x20, 165, new byte[]{bdr});
        }

        public byte[] CmdLerPeso(byte adr)
        {

            return ComandoSemParametro(adr, 0x30, 180);
        }
        /// <summary>
        /// Always seven bytes, and the checksum is the sum of bytes 3 to 5 kept to its low 8 bits.
        /// For CmdLerPeso(1) that is 180 + 1 + 48 = 229, so the frame ends in 0xE5.
        /// </summary>
        public byte[] ComandoSemParametro(byte adr, byte cmd, byte numbytes)
        {
            byte[] ab = new byte[7];
            ab[0] = 255;
            ab[1] = 255;
            ab[2] = 255;
            ab[3] = numbytes;
            ab[4] = adr;
            ab[5] = cmd;
            ab[6] = (byte)(ab[3] + ab[4] + ab[5]); //CheckSum
            return ab;
        }
        public byte[] Cmd      { get; internal set; }
        public byte[] ComandoComParametro(byte adr, byte cmd, byte numbytes, byte[] parametro)
        {
            // Adds one byte per parameter, placed from index 6 onward, ahead of the last slot;
            // CheckSum leaves that last slot out of the sum.
            byte[] ab = new byte[7 + parametro.Length];
            ab[0] = 255;
            ab[1] = 255;
            ab[2] = 255;
            ab[3] = numbytes;
            ab[4] = adr;
            ab[5] = cmd;
            for (int c = 0; c < parametro.Length; c++)
            {
                ab[c + 6] = parametro[c];
            }
            ab[ab.Length - 1] = CheckSum(ab);
            return ab;
        }

        public byte[] lerBytes(Comunicacao.Comunicacao serialPort)
        {
            byte[] cabecalho = new byte[3];
            byte[] buff = null;
            byte newByte;
            int numBytes = 4; //menor comando
            int count = 0;
            do
            {
                newByte = Convert.ToByte(serialPort.ReadByte());
                if (count < cabecalho.Length) //ler cabeçalho
                    cabecalho[count] = newByte;
                else if (count == 3)
                {

                    // Length byte 165 (0xA5) has low nibble 5, so 8 bytes are read, the same size
                    // ComandoComParametro builds with one parameter. Length byte 180 (0xB4) gives
                    // 7 bytes.
                    numBytes = (newByte & 0x0f) + 3; 
                    // 3 do cabeçalho
                    // numero de bytes é o nibble menos significativo
                    buff = new byte[numBytes];

                    for (int i = 0; i < cabecalho.Length; i++)
                        buff[i] = cabecalho[i];
                    buff[count] = newByte;
                }
                else
                    buff[count] = newByte;
                count++;
            } while (count <= numBytes - 1);
            if (!isCheckSumOk(buff))
            {
                throw new Exception("Erro de checksum");
            }
            return buff;
        }

        private bool isCheckSumOk(byte[] buff)
        {
            return buff[buff.Length - 1] == CheckSum(buff);
        }

        /// <summary>
        /// Reads the four bytes from index 5 as an Int32 in the machine's byte order, so the reply
        /// must be at least 9 bytes long.
        /// </summary>
        internal int PegarInt(byte[] resposta)
        {
            return BitConverter.ToInt32(resposta, 5);
        }

        /// <summary>
        /// Adds bytes from index 3, just after the 0xFF header, up to the byte before the last,
        /// wrapping at 256. The last byte is excluded because it holds the checksum.
        /// </summary>
        private byte CheckSum(byte[] buff)
        {
            byte retorno = 0;
            for (int c = 3; c < buff.Length - 1; c++)
            {
                retorno += buff[c];
            }
            return retorno;
        }
    }
}
