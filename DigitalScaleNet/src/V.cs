/*
 * Static fields shared program-wide: a repository, a machine, JSON settings and a flag, all
 * writable from anywhere without locking.
 */
using DigitalScaleNet.Modelo;
using DigitalScaleNet.Repositorio;
using Newtonsoft.Json;

namespace DigitalScaleNet.Constantes
{
    internal class V
    {
        internal static WeighnetRepo weighnet;
        internal static Maquina maquina;
        /// <summary>
        /// Dates are written as ISO strings, converted to local time, and parsed as DateTimeOffset
        /// rather than DateTime.
        /// </summary>
        internal static JsonSerializerSettings jss = new JsonSerializerSettings
        {
            DateFormatHandling = DateFormatHandling.IsoDateFormat,
            DateTimeZoneHandling = DateTimeZoneHandling.Local,
            DateParseHandling = DateParseHandling.DateTimeOffset
        };
        internal static bool lendoMachineInfo;
    }
}
