/*
 * Estimates readings per second from a moving average of the gaps between RegistrarLeitura calls,
 * timed by a stopwatch that starts in the constructor and never stops.
 */
using System.Diagnostics;
using System.Collections.Generic;

namespace DigitalScaleNet.Auxiliar
{
    class MonitorDeLeitura
    {
        private readonly int _maxLeituras;
        private double _ultimoTempo;
        private double _somaIntervalos;
        private readonly Queue<double> _intervalos = new Queue<double>();
        private readonly Stopwatch _cronometro = new Stopwatch();

        public MonitorDeLeitura(int maxLeituras = 100)
        {
            this._maxLeituras = maxLeituras;
            this._cronometro.Start();
        }

        public void RegistrarLeitura()
        {
            var tempoAtual = this._cronometro.Elapsed.TotalSeconds;

            // _ultimoTempo starts at 0, so the first call only stores its time and adds no
            // interval.
            if (this._ultimoTempo > 0)
            {
                var intervalo = tempoAtual - this._ultimoTempo;

                this._intervalos.Enqueue(intervalo);
                this._somaIntervalos += intervalo;

                // Keeps at most _maxLeituras intervals; the running sum drops the oldest gap too,
                // so the average never needs a full resum.
                if (this._intervalos.Count > this._maxLeituras)
                {
                    var removido = this._intervalos.Dequeue();
                    this._somaIntervalos -= removido;
                }
            }

            this._ultimoTempo = tempoAtual;
        }

        public double LeiturasPorSegundo()
        {
            if (this._intervalos.Count == 0)
                return 0;

            var media = this._somaIntervalos / this._intervalos.Count;
            // Example: a 0.05 s average gap gives 1 / 0.05 = 20 readings per second.
            return 1 / media;
        }
    }
}
