/*
 * JSON claims that hold a role string and a nested Parceiro object.
 */
using Newtonsoft.Json;


namespace DigitalScaleNet.Modelo
{
    class Claims
    {
        

        [JsonProperty("papel")]
        public string   Papel { get; set; }

        [JsonProperty("parceiro")]
        public Parceiro Parceiro { get; set; }
    }

}
