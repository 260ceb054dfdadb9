/*
 * Holds the serial-port settings and weight request command for each supported indicator type,
 * chosen once in the constructor from DigitalScale.TipoAD. Each case sets the command, terminator,
 * reply length, data bits, parity, stop bits, baud rate and full-scale count. It also sets the
 * ranges of settings offered for that type. The range arrays hold codes from the constants below,
 * not the values themselves. Unrecognised types get the same settings as PDCC_M.
 */
using System;
using System.IO.Ports;

namespace DigitalScaleNet.Auxiliar
{
    class ParametrosAd
    {
        /// <summary>
        /// Codes stored in StopBitsRange; StopBits itself holds the actual count, 1.
        /// </summary>
        const int STOP1 = 0;
        const int STOP2 = 1;

        /// <summary>
        /// Codes for the first column of DatabitParidadeRange.
        /// </summary>
        const int DATA7 = 0;
        const int DATA8 = 1;

        /// <summary>
        /// Codes for the second column of DatabitParidadeRange; their numbers match
        /// System.IO.Ports.Parity None, Odd and Even.
        /// </summary>
        const int NONE = 0;
        const int ODD = 1;
        const int EVEN = 2;

        /// <summary>
        /// Comando enviado que pede o peso
        /// </summary>
        public string CmdPeso { get; private set; }

        /// <summary>
        /// String de terminação dos dados que chegam, porém pode estar errado, se não encontrar outros dados, perde sincronismo
        /// e não detecta.
        /// </summary>
        public string Terminacao { get; private set; }

        /// <summary>
        /// Número de bytes que devem ser lidos, porém elimina a Terminacao, que deve ser utilizado somente para sicronismo
        /// </summary>
        public int Lendado { get; private set; }
        /// <summary>
        /// A bit count (7 or 8), not a DATA7/DATA8 code.
        /// </summary>
        public int DataBits { get; private set; }

        /// <summary>
        /// Taxa de transmissão de velocidade de comunicação;
        /// </summary>
        public int BaudRate { get; private set; }
        /// <summary>
        /// The Parity enum value for the port; the range arrays use the NONE/ODD/EVEN codes
        /// instead.
        /// </summary>
        public Parity Paridade { get; private set; }

        /// <summary>
        /// Número máximo de counts lidos do indicador, que deve ser utilizado para escalar o valor lido para kg no computador, habilitar caso comando #tb#;
        /// </summary>
        public int CountsMax { get; private set; }
        public int StopBits { get; private set; }

        /// <summary>
        /// Configurações possíveis de do COM utilizado nesse equipamento
        /// </summary>
        public int[] BaudRateRange { get; private set; }
        /// <summary>
        /// One row per allowed combination, as {data-bits code, parity code}; for example, {DATA8,
        /// EVEN} is 8 data bits with even parity.
        /// </summary>
        public int[,] DatabitParidadeRange { get; private set; }
        public int[] StopBitsRange { get; private set; }

        public ParametrosAd(DigitalScale.TipoAD tipoAD)
        {
            switch (tipoAD)
            {
                // PDCC_M, PDCC and HBM share command, terminator and defaults and differ only in
                // baud range. PDCC gets BaudrateHbm (up to 115200), while PDCC_M and HBM get
                // BaudratePdccM (up to 19200).
                case DigitalScale.TipoAD.PDCC_M:
                    CmdPeso = "MSV?;";
                    Terminacao = "\r\n"; //#13#10
                    Lendado = 11;
                    DataBits = 8;
                    BaudRate = 9600;
                    Paridade = Parity.Even;
                    CountsMax = 1000000;
                    StopBits = 1;

                    BaudratePdccM();
                    DataBitStopBitHBM();
                    break;
                case DigitalScale.TipoAD.PDCC:
                    CmdPeso = "MSV?;";
                    Terminacao = "\r\n"; //#13#10
                    Lendado = 11;
                    DataBits = 8;
                    BaudRate = 9600;
                    Paridade = Parity.Even;
                    CountsMax = 1000000;
                    StopBits = 1;

                    BaudrateHbm();
                    DataBitStopBitHBM();
                    break;
                case DigitalScale.TipoAD.DHS:
                    // Here the carriage return is part of the command itself, while the HBM-style
                    // command ends with ';'.
                    CmdPeso = "g?\r";
                    Terminacao = "\r";
                    Lendado = 7;
                    DataBits = 8;
                    BaudRate = 115200;
                    Paridade = Parity.None;
                    CountsMax = 1000000;
                    StopBits = 1;
                    // The widest ranges: nine baud rates and all six data-bit/parity combinations,
                    // each with one or two stop bits.
                    BaudRateRange = new int[] { 2400, 4800, 9600, 19200, 38400, 57600, 76800, 115200, 230400 };
                    DatabitParidadeRange = new int[,] { { DATA7, NONE }, { DATA7, ODD }, { DATA7, EVEN }, { DATA8, NONE }, { DATA8, ODD }, { DATA8, EVEN } };
                    StopBitsRange = new int[] { STOP1, STOP2 };
                    break;
                case DigitalScale.TipoAD.DSC:
                    // The command is the single control character 0x05, and replies end with a
                    // form feed.
                    CmdPeso = ((char)0x05).ToString();
                    Terminacao = "\f";
                    Lendado = 8;
                    DataBits = 7;
                    BaudRate = 9600;
                    Paridade = Parity.Odd;
                    // A lower full scale than the other types: 240000 counts.
                    CountsMax = 240000;
                    StopBits = 1;
                    BaudRateRange = new int[] { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
                    DatabitParidadeRange = new int[,] { { DATA7, ODD }, { DATA7, EVEN }, { DATA8, NONE }};
                    StopBitsRange = new int[] { STOP1, STOP2 };
                    break;
                case DigitalScale.TipoAD.HBM:
                    CmdPeso = "MSV?;";
                    Terminacao = "\r\n"; //#13#10
                    Lendado = 11;
                    DataBits = 8;
                    BaudRate = 9600;
                    Paridade = Parity.Even;
                    CountsMax = 1000000;
                    StopBits = 1;
                    BaudratePdccM();
                    DataBitStopBitHBM();
                    break;
                case DigitalScale.TipoAD.iQube2:
                    // No text weight request is set for this type.
                    CmdPeso = "";
                    Terminacao = "\r\n";
                    Lendado = 11;
                    DataBits = 8;
                    BaudRate = 115200;
                    Paridade = Parity.None;
                    CountsMax = 1000000;
                    StopBits = 1;
                    // iQube2 offers the highest rates, up to 460800.
                    BaudRateRange = new int[] { 9600, 19200, 38400, 57600, 115200, 230400, 450000, 460800 };
                    DatabitParidadeRange = new int[,] { { DATA8, NONE }, { DATA7, ODD }, { DATA7, EVEN } };
                    StopBitsRange = new int[] { STOP1, STOP2 };
                    break;
                case DigitalScale.TipoAD.CLM8:
                    CmdPeso = "";
                    Terminacao = "\r\n";
                    Lendado = 11;
                    DataBits = 8;
                    BaudRate = 115200;
                    Paridade = Parity.None;
                    CountsMax = 2000000;   //Lido do registrador 6
                    StopBits = 1;
                    // Only 8 data bits are offered for CLM8, with none, even or odd parity.
                    BaudRateRange = new int[] { 2400, 4800, 9600, 19200, 38400, 115200 };
                    DatabitParidadeRange = new int[,] { { DATA8, NONE }, { DATA8, EVEN }, { DATA8, ODD }};
                    StopBitsRange = new int[] { STOP1, STOP2 };
                    break;
                default:
                    // Falls back to the PDCC_M settings, so an unknown type still gets a complete
                    // configuration.
                    tipoAD = DigitalScale.TipoAD.PDCC_M;
                    CmdPeso = "MSV?;";
                    Terminacao = "\r\n"; //#13#10
                    Lendado = 11;
                    DataBits = 8;
                    BaudRate = 9600;
                    Paridade = Parity.Even;
                    CountsMax = 1000000;
                    StopBits = 1;
                    BaudratePdccM();
                    DataBitStopBitHBM();
                    break;
            }
        }
        void BaudratePdccM()
        {
            BaudRateRange = new int[] { 1200, 2400, 4800, 9600, 19200 };
        }
        void BaudrateHbm()
        {
            BaudRateRange = new int[] { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
        }
        /// <summary>
        /// Shared by PDCC, PDCC_M and HBM: {DATA8, NONE} and {DATA8, EVEN}, with one stop bit only
        /// (STOP1).
        /// </summary>
        void DataBitStopBitHBM()
        {
            DatabitParidadeRange = new int[,] { { 1, 0 }, { 1, 2 } };
            StopBitsRange = new int[] { 0 };
        }
    }
}
