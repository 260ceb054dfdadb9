/*
 * Finds USB serial adapters through a WMI query on a background thread. StartEnumerarPortas starts
 * EnumerarPortasThread only when no run is alive. A run that has lasted more than 10 timer units
 * is aborted instead, and its timestamp is reset, so a later call can start a fresh one. The
 * worker stores its result in lista for listaDePortas and reports the device count through
 * OnTerminoDeEnumeracao.
 */
using DigitalScaleNet.Auxiliar;
using System;
using System.Diagnostics;
using System.Management;
using System.Threading;
using Fncbase;

namespace DigitalScaleNet.SealingBox
{
    public partial class SealingBoxPortEnumerator
    {
        /// <summary>
        /// Written by the worker thread and read by listaDePortas. It stays null until a query
        /// succeeds.
        /// </summary>
        ManagementObjectCollection lista = null;
        private double StartEnumerarPortas_dblTm;
        private Thread StartEnumerarPortas_t;
        public event OnTerminoDeEnumeracaoEventHandler OnTerminoDeEnumeracao = null;
        public delegate void OnTerminoDeEnumeracaoEventHandler(int aIntPortasCount);
        private const string DEVICE_NAME = "USB Serial Port";
        public void StartEnumerarPortas()
        {
            if ((StartEnumerarPortas_t == null) || (!(StartEnumerarPortas_t.IsAlive)))
            {
                StartEnumerarPortas_dblTm = Funcs.CTimer();
                StartEnumerarPortas_t = new Thread(new ThreadStart(EnumerarPortasThread));
                StartEnumerarPortas_t.Start();
            }
            else if (StartEnumerarPortas_t.IsAlive && (Math.Abs(Funcs.CTimer() - StartEnumerarPortas_dblTm) > 10.0))
            {
                // --- Após 10s, cancela 'EnumerarPortasThread' --- //
                try
                {
                    StartEnumerarPortas_dblTm = Funcs.CTimer();

                    StartEnumerarPortas_t.Abort();
                }
                catch (Exception ex) { }
            }
        }

        private void EnumerarPortasThread()
        {
            int i = 0;
            try
            {
                // Matches only devices whose Description equals DEVICE_NAME exactly.
                ManagementObjectSearcher query = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE Description= '" + DEVICE_NAME + "'");
                lista = query.Get();
                try
                {
                    // Reading Count runs the query, so a failure here falls back to zero devices.
                    i = lista.Count;
                }
                catch (Exception ex) { i = 0; }
                // Raised on the worker thread. It is not raised at all when the search throws
                // ManagementException.
                if (OnTerminoDeEnumeracao != null) OnTerminoDeEnumeracao(i);
            }
            catch (ManagementException e)
            {
                i = 0;
            }

            bool bDebug = Ambiente.IsDebug;
            if (bDebug)
            {
                Debug.Print("FIM SealingBoxPortEnumerator.EnumerarPortasThread");
            }
        }

    }
}
