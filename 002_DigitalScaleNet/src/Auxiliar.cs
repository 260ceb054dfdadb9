using System;

namespace DigitalScaleNet
{
    public static class Auxiliar
    {
        /// <summary>
        /// Tempo decorrido desde o início do sistema, em segundos
        /// </summary>
        public static double cTimer()
        {
            // Environment.TickCount is in milliseconds and wraps to negative after about 24.9 days
            // of uptime, so the seconds value wraps with it.
            return Environment.TickCount * Math.Pow(10, -3);
        }
    }
}
