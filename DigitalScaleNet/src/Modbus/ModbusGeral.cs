/*
 * Shared Modbus RTU helpers: the CRC-16 used by the frame builders, a reader that pulls one reply
 * from a Comunicacao port and sizes it by function code, and a decoder that splits a read reply
 * into fields. LerBytes checks the CRC through isCheckSumOk before it returns the reply.
 */
using DigitalScaleNet.Comunicacao;
using System;
using System.IO.Ports;

namespace DigitalScaleNet.Modbus
{
    class ModbusGeral
    {
        /// <summary>
        /// Each entry of wordLenght is a field size in registers, and their total in bytes must
        /// equal the byte count in buff[2] or null is returned. SepararDados(buff, 1, 2) needs
        /// buff[2] == 6, reads 16 bits from bytes 3-4 and 32 bits from bytes 5-8, both big-endian.
        /// </summary>
        public  int[] SepararDados(byte[] buff, params int[] wordLenght)
        {
            try
            {
                byte Byte = buff[2];
                int  t    = 0;
                foreach (int num in wordLenght) t += num;
                t *= 2;
                if (t != Byte) return null;
                int descarte = 3;

                int[] retorno = new int[wordLenght.Length];

                for (int c = 0; c < wordLenght.Length; c++)
                {
                    byte[] ab = new byte[wordLenght[c] * 2];
                    for (int ac = 0; ac < ab.Length; ac++)
                    {
                        ab[ac] = buff[ab.Length -ac -1 + descarte];
                    }
                    // One-register fields are sign-extended from 16 bits; any other size is read
                    // as its four least significant bytes. A zero size throws and returns null.
                    retorno[c] = (ab.Length == 2) ? BitConverter.ToInt16(ab, 0) : BitConverter.ToInt32(ab, 0);
                    descarte += ab.Length;
                }
                return retorno;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Modbus CRC-16: starts at 0xFFFF, XORs each byte in, then shifts right eight times,
        /// XORing the reflected polynomial whenever a 1 bit drops out. Only the first count bytes
        /// are covered, so the CRC slots can be left out. The result is low byte then high byte.
        /// </summary>
        public static byte[] CRC_16(byte[] OutputBuff, int count)
        {
            int CRC;
            int POLY;
            ushort i;
            ushort j;
            ushort BuffLength;
            byte TempData;
            BuffLength = Convert.ToUInt16(count);
            CRC = 0xFFFF;
            POLY = 40961;
            for (i = 0; i < BuffLength; i++)
            {
                TempData = OutputBuff[i];
                CRC ^= TempData;
                j = 1;
                while (j <= 8)
                {
                    bool TestBit = (Convert.ToBoolean(CRC & 0x01));
                    CRC >>= 1;
                    if (TestBit)
                        CRC ^= POLY;
                    j++;
                }
            }
            byte[] retorno = new byte[] { (byte)(CRC % 256), (byte)(CRC / 256) };
            return retorno;
        }

        public byte[] LerBytes(Comunicacao.Comunicacao serialPort)
        {
            byte[] cabecalho = new byte[2];
            byte[] buff = null;
            int numBytes = 5;
            byte newByte;
            int count = 0;

            do
            {
                newByte = Convert.ToByte(serialPort.ReadByte());
                if (count < 2) // armazenando os dois primeiros bytes
                    cabecalho[count] = newByte;
                else if (count == 2) // armazenando o terceiro byte (length)
                {
                    // Exception replies set bit 7 of the function code and take 5 bytes. Function
                    // codes up to 4 carry a byte count, so function 3 with count 4 gives 9 bytes;
                    // any other function is read as 8 bytes.
                    if (cabecalho[1] >= 128) // se for código de erro, o número de bytes total é 5.
                        numBytes = 5;
                    else if (cabecalho[1] <= 4) // numBytes do cabeçalho de leitura e escrita
                        numBytes = newByte + 5;
                    else
                        numBytes = 8;
                    buff = new byte[numBytes];
                    for (int i = 0; i < cabecalho.Length; i++)
                        buff[i] = cabecalho[i];
                    buff[count] = newByte;
                }
                else
                    buff[count] = newByte;
                count++;
            } while (count <= numBytes-1);
           
            if (!isCheckSumOk(buff))
            {
                throw new Exception("Erro de checksum");
            }

            return buff;
        }

        public bool isCheckSumOk(byte[] buff)
        {
            byte[] ab = CRC_16(buff, buff.Length - 2);
            if (ab[0] == buff[buff.Length - 2] &&
                ab[1] == buff[buff.Length - 1])
                return true;
            return false;
        }
    }
}
