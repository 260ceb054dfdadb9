/*
 * Finds serial ports with a WMI query on Win32_PnPEntity for devices described as "USB Serial
 * Port". The query runs on a background thread, which reports the count through
 * OnTerminoDeEnumeracao. The result is kept in lista: that thread writes it and listaDePortas
 * reads it, so port names are only available after the event has fired.
 */
using System;
using System.Management;
using System.Threading;
using Microsoft.VisualBasic;

namespace DigitalScaleNet
{
    /// <summary>
    /// Enumera as portas disponíveis na maquina "It balance"
    /// </summary>
    public class SealingBoxPortEnumerator
    {
        /// <summary>
        /// Null until the first enumeration succeeds; listaDePortas throws if called before then.
        /// </summary>
        ManagementObjectCollection lista;
        const string DEVICE_NAME = "USB Serial Port";

        /// <summary>
        /// Lista as portas disponíveis no sistema operacional
        /// </summary>
        /// <returns>retorna a lista de portas disponíveis no windows atual</returns>
        public string[] listaDePortas()
        {
            string[] lt = new string[lista.Count];
            string lStrPorta = null;

            int i=0;
            foreach (ManagementObject obj in lista)
            {
                // A Caption such as "USB Serial Port (COM3)" is cut down step by step to "
                // (COM3)", then " 3)", and finally "3", leaving just the port number.
                lStrPorta = Convert.ToString(obj.GetPropertyValue("Caption"));
                lStrPorta = lStrPorta.Replace(DEVICE_NAME, "");
                lStrPorta = lStrPorta.Replace("(COM", "");
                lStrPorta = lStrPorta.Replace(")", "").Trim();

                lt[i] = lStrPorta;
                i++;
            }
            
            return lt;
        }

        public delegate void OnTerminoDeEnumeracaoEventHandler (int aIntPortasCount);

        /// <summary>
        /// Evento lançado quando a leitura de porta termina
        /// </summary>
        public event OnTerminoDeEnumeracaoEventHandler OnTerminoDeEnumeracao;


        // obrigatórias no método StartEnumerarPortas - nao passar para linha
        double StartEnumerarPortas_dblTm;
        Thread  StartEnumerarPortas_t;
        public void StartEnumerarPortas()
        {
            // Starts a new thread only when none exists or the previous one has finished, and
            // records the start time for the timeout check.
            if (StartEnumerarPortas_t == null || StartEnumerarPortas_t.IsAlive == false)
            {
                StartEnumerarPortas_dblTm = Auxiliar.cTimer();
                StartEnumerarPortas_t = new Thread(new ThreadStart(EnumerarPortasThread));
                StartEnumerarPortas_t.Start();
                return;
            }

            // A run still alive after more than 10 units of Auxiliar.cTimer is aborted. This call
            // starts no replacement; a later call does, once the thread has ended.
            if (StartEnumerarPortas_t.IsAlive && (Math.Abs(Auxiliar.cTimer() - StartEnumerarPortas_dblTm) > 10))
            {
                try
                {
                    StartEnumerarPortas_dblTm = Auxiliar.cTimer();
                    StartEnumerarPortas_t.Abort();
                }
                catch (Exception)
                {}
                
            }
        }

        /// <summary>
        /// Enumera as portas disponíveis no sistema operacional 
        /// </summary>
        private void EnumerarPortasThread()
        {
            int PortasCount = 0;

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE Description= '" + DEVICE_NAME + "'");
                lista    = searcher.Get();

                try
                {
                    // Count can throw here even after Get succeeded, and any failure reports 0
                    // ports.
                    PortasCount = lista.Count;
                }
                catch (Exception)
                {
                    PortasCount = 0;
                }
            }
            catch (ManagementException)
            {
                PortasCount = 0;
            }
            
            // Handlers run on the worker thread, not on the thread that called
            // StartEnumerarPortas.
            if (OnTerminoDeEnumeracao != null) 
            {
                OnTerminoDeEnumeracao(PortasCount);
            }
        }
	}

}
