/*
 * Lists the machine's serial port numbers, read once at construction by stripping "COM" from each
 * port name and sorting them ascending; Porta reads by index and Count gives the total.
 */
using System;
using System.IO.Ports;

namespace FenneRix
{
    public class ListaDePortas
    {
        private int[] lIntSerialPorts;

        public ListaDePortas()
        {
            string[] lListStrNorts;
            int[] lListIntPorts;
            lListStrNorts = SerialPort.GetPortNames();
            lListIntPorts = new int[lListStrNorts.Length];
            int i = 0;

            for (i = 0; i < lListStrNorts.Length; i++)
            {
                try
                {
                    // A name that does not parse keeps 0 in its slot, so it sorts first: COM3,
                    // COM10 and an odd name give 0, 3, 10.
                    lListIntPorts[i] = Convert.ToInt32(lListStrNorts[i].Replace("COM", ""));
                }
                catch (Exception)
                {
                }

            }

            Array.Sort(lListIntPorts);

            lIntSerialPorts = lListIntPorts;


        }

        public int Porta(int index)
        {
            return lIntSerialPorts[index];
        }

        public int Count
        {
            get
            {
                return lIntSerialPorts.Length;
            }
        }

    }
}
