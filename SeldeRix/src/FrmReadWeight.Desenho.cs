using System;
using System.Windows.Forms;

namespace SeldeRix
{
    /// <summary>
    /// Lists the serial port numbers reported by the system as integers, in ascending order.
    /// </summary>
    public class ListaDePortas
    {
        private int[] lIntSerialPorts;
        private string[] lStrSerialPorts;

        public ListaDePortas()
        {
            PegaPortasNormais();
        }

        /// <summary>
        /// Names that do not parse as "COM" plus a number keep the default 0, so they sort to the
        /// front of the list.
        /// </summary>
        private void PegaPortasNormais()
        {
            String[] aList = System.IO.Ports.SerialPort.GetPortNames();
            int[] lList = new int[aList.Length];
            for(int i = 0; i < aList.Length; i++)
            {
                try
                {
                    lList[i] = Convert.ToInt32(aList[i].Replace("COM", ""));
                }
                catch (Exception) { }
            }
            // Names are sorted along with their numbers, so Nome(i) and Porta(i) name one port.
            Array.Sort(lList, aList);
            lIntSerialPorts = lList;
            lStrSerialPorts = aList;
        }

        public int Porta(int index)
        {
            return lIntSerialPorts[index];
        }
        /// <summary>
        /// The name the system gives the port: "COM3" on Windows, "/dev/ttyUSB0" on Linux.
        /// </summary>
        public string Nome(int index)
        {
            return lStrSerialPorts[index];
        }
        public int Count
        {
            get{
                return lIntSerialPorts.Length;
            }

        }

    }

}
