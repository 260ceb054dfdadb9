/*
 * Read-only serial port settings that can be built from values or from two comma-separated
 * strings. BaudRateSettings and BitsSettings turn them back into that string form.
 */
using DigitalScaleNet.Constantes;
using System;
using System.IO.Ports;

namespace DigitalScaleNet.Modelo
{
    class ParametrosSeriais
    {

        public int BaudRate  { get; }
        public int DataBits  { get; }

        public Parity Parity { get; }

        public StopBits StopBits { get; }


        public string BaudRateSettings
        {
            get { return $"{BaudRate},{ConstantesSbv2.paridades[(int)Parity]}"; }
        }
        public string BitsSettings
        {
            // StopBits is written as its enum number, so 8 data bits with StopBits.One give "8,1".
            get { return $"{DataBits},{(int)StopBits}"; }
        }

        public ParametrosSeriais(int baudRate = 115200, int dataBits = 8, Parity parity = Parity.None, StopBits stopBits= StopBits.One) {
            this.BaudRate   = baudRate;
            this.DataBits   = dataBits;
            this.Parity     = parity;
            this.StopBits   = stopBits;
        }

        /// <summary>
        /// Each string is parsed inside its own try. A failure is swallowed and leaves any property
        /// not yet set at its default, 0 or the enum's zero value. A null argument throws, because
        /// Split runs outside the try.
        /// </summary>
        public ParametrosSeriais(string baudRateSettings, string bitsSettings) {
            var ab = baudRateSettings.Split(',');
            try
            {
                this.BaudRate = int.Parse(ab[0]);
                this.Parity = (Parity)ConstantesSbv2.paridades[int.Parse(ab[1])];
            }
            catch (Exception) { }

            ab = bitsSettings.Split(',');
            try
                {
                this.DataBits = int.Parse(ab[0]);
                this.StopBits = (StopBits)int.Parse(ab[1]);
                }
            catch (Exception) { }
        }
    }
}
