/*
 * Builds 8-byte Modbus RTU requests for a device: reads use function 3 and single-register writes
 * use function 6. Register numbers and values are sent high byte first, and the CRC from
 * ModbusGeral.CRC_16 is appended low byte first. LerAdr and SetarAdr both work on register 4, and
 * LerAdr sends to address 255.
 */
using System;

namespace DigitalScaleNet.Modbus
{
    class ModbusAien
    {
        public byte[] Resposta { get; internal set; }
        public byte[] Cmd      { get; internal set; }


        public byte[] LerCounts(int adr)
        {
            return ComandoDeLeitura(adr, 2,2);
        }

        public byte[] LerAdr()
        {
            return ComandoDeLeitura(255,4, 1);
        }

        public byte[] ComandoDeLeitura( int adr, int cmd, int NumRegistradores)
        {
            return ComandoDeLeitura(adr, 3, cmd, NumRegistradores);
        }

        public byte[] ComandoDeLeitura(int adr, int function, int registrador, int numRegistradores)
        {
            byte[] ab = new byte[8];
            // Convert.ToByte throws OverflowException for an address outside 0 to 255, while the
            // other fields use plain casts that keep only the low byte.
            ab[0] = Convert.ToByte(adr);
            ab[1] = (byte)function;
            ab[2] = (byte)(registrador >> 8 );
            ab[3] = (byte)(registrador & 0xff);
            ab[4] = (byte)(numRegistradores >> 8);
            ab[5] = (byte)(numRegistradores & 0xff);
            ab[6] = 0;
            ab[7] = 0;
            // The CRC covers only the first six bytes; the two zeroed slots are then overwritten
            // with its result.
            byte[] ac = ModbusGeral.CRC_16(ab, 6);
            ab[6] = (byte)ac[0];
            ab[7] = (byte)ac[1];
            return ab;
        }

        internal byte[] SetarAdr(int adr, int adrNovo)
        {
            return ComandoDeEscritaSingle(adr, 0x04, adrNovo); 
        }

        public byte[] ComandoDeEscritaSingle(int adr, int registrador, int valor)
        {
            int function =  0x06;
            byte[] ab = new byte[8];
            ab[0] = Convert.ToByte(adr);
            ab[1] = (byte)function;
            ab[2] = (byte)(registrador >> 8);
            ab[3] = (byte)(registrador & 0xff);
            ab[4] = (byte)(valor >> 8);
            ab[5] = (byte)(valor& 0xff);
            ab[6] = 0;
            ab[7] = 0;
            byte[] ac = ModbusGeral.CRC_16(ab, 6);
            ab[6] = ac[0];
            ab[7] = ac[1];
            return ab;
        }
    }
}
