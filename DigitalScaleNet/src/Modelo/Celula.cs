/*
 * JSON shape of a cell: its number and its id string.
 */
using Newtonsoft.Json;

namespace DigitalScaleNet.Modelo
{
    class Celula
    {

        [JsonProperty("cel_num")]
        public int CelNum { get; set; }

        [JsonProperty("celula_id")]
        public string CelulaId { get; set; }


    }
}
