/*
 * Shared Modbus helpers. SepararDados splits a read reply into signed values, CRC_16 computes the
 * frame checksum, and both isCheckSumOk overloads recompute that checksum and compare it with the
 * frame's two checksum bytes.
 */
using System;

using System.IO.Ports;

namespace SeldeRix.Modbus
{
    /// <summary>
    /// Esta classe permite separar os parâmetros
    /// </summary>
    class ModbusGeral
    {
        /// <summary>
        /// Separar os dados vindo do ModBus
        /// </summary>
        /// <param name="buff">Buffer vindo do ModBus</param>
        /// <param name="wordLenght">Tamanho dos registradores</param>
        /// <returns></returns>
        public static int[] SepararDados(byte[] buff, int[] wordLenght)
        {
            try
            {
                // Byte 2 of a read reply is the data byte count, and the data starts at byte 3.
                int nBytes = buff[2];

                int divisor = 0;
                foreach (int bytes in wordLenght) { divisor += bytes; }
                divisor *= 2;
                // Groups are counted in two-byte registers; for example, {1,2,2,2,1} needs exactly
                // 16 data bytes, or the method returns null.
                if (divisor != nBytes) { return null; }


                int j = 3;
                int[] dados = new int[wordLenght.Length];
                for (int i = 0; i < wordLenght.Length; i++)
                {

                    byte[] swap = new byte[wordLenght[i] * 2];

                    for(int k = 0; k < swap.Length; k++)
                    {
                        // Register bytes arrive most significant first, so each group is reversed
                        // before BitConverter reads it.
                        swap[k] = buff[swap.Length - k - 1 + j];
                    }

                    // One-register groups become signed 16-bit values; larger groups are read as
                    // signed 32-bit values.
                    dados[i] = swap.Length == 2 ? BitConverter.ToInt16(swap, 0) : BitConverter.ToInt32(swap, 0);
                    j += swap.Length;
                }
                return dados;

            }
            catch (Exception ex)
            {
                // A null buffer, or one too short for the declared groups, ends here and returns
                // null.
                return null;
            }



        }

        

        public static byte[] CRC_16(byte[] OutputBuff, int count)
        {
            /*Valor do crc, seria melhor utilizar em uma tabela*/
            int crc = 0;

            /*Valor que é utilizado no calculo do crc*/
            int poly = 0;

            /*Variáveis de auxilio */
            ushort i = 0, j = 0, buff_len = 0;
            byte buffTemp = 0;


            buff_len = Convert.ToUInt16(count);
            // Initial value and reflected polynomial of the standard Modbus CRC-16.
            crc = 0xFFFF;
            poly = 0xA001;

            /*Inicio do calculo*/
            for (i = 0; i < buff_len; i++)
            {
                buffTemp = OutputBuff[i];

                crc = (Int32)(crc ^ buffTemp);

                for (j = 1; j <= 8; j++)
                {
                    bool flag = Convert.ToBoolean(crc & 0x0001);
                    // crc never goes negative, so halving it is a one-bit right shift.
                    crc = (Int32)(crc / 2);
                    if (flag == true) crc = (Int32)(crc ^ poly);
                }
            }

            // The low byte comes first, which is the order Modbus frames carry the CRC in.
            byte[] bytesCRC = { (byte)(crc % 256), (byte)(crc / 256) };
            return bytesCRC;
        }

        public static bool isCheckSumOk(byte[] buff, int posicao)
        {
            // posicao is the index of the last received byte, so the CRC covers everything before
            // the final two bytes.
            byte[] newCRCArray = ModbusGeral.CRC_16(buff, posicao - 1);

            if (newCRCArray[0] == buff[posicao - 1] && newCRCArray[1] == buff[posicao])
            {
                return true;
            }
            else
            {
                return false;
            }
        }



        public static  bool isCheckSumOk(byte[] buff)
        {
            byte[] newCRCArray = ModbusGeral.CRC_16(buff, buff.Length - 2);

            if (newCRCArray[0] == buff[buff.Length - 2] && newCRCArray[1] == buff[buff.Length - 1])
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
