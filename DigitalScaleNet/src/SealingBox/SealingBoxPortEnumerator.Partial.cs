/*
 * Turns the devices found by EnumerarPortasThread into bare port numbers. A caption such as "USB
 * Serial Port (COM5)" becomes "5". It needs lista to be filled by a finished enumeration.
 */
using System;
using DigitalScaleNet.Auxiliar;
using System.Management;

namespace DigitalScaleNet.SealingBox
{
    partial class SealingBoxPortEnumerator
    {
        public string[] listaDePortas()
        {
            // One entry per WMI device, filled in enumeration order.
            string[] portasEncontradas = new string[lista.Count];
            string porta = null;
            ManagementObjectCollection.ManagementObjectEnumerator enumer = lista.GetEnumerator();
            int i = 0;
            while (enumer.MoveNext())
            {
                porta = Convert.ToString(((ManagementObject)enumer.Current).GetPropertyValue("Caption"));
                porta = porta.Replace(DEVICE_NAME, "");
                porta = porta.Replace("(COM", "");
                porta = porta.Replace(")", "").Trim();
                portasEncontradas[i++] = porta;
            }
            return portasEncontradas;
        }
    }
}
