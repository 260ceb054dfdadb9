/*
 * Holds network settings: identification, IP, TCP port, mask, gateway, network name, password, and
 * authentication and encryption type codes.
 */
namespace DigitalScaleNet.Modelo
{
    class SbV2Settings
    {
        public string Idn { get; set; }
        public string Ip { get; set; }
        public int PortaTcp { get; set; }
        public string MascaraDeRede { get; set; }
        public string GatewayPadrao { get; set; }
        public string NomeDaRede { get; set; }
        public string Senha { get; set; }
        public int TipoAutenticacao { get; set; }
        public int TipoCriptografia { get; set; }

        internal SbV2Settings Copia()
        {
            // All members are strings or ints, so the copy can be edited without affecting the
            // original.
            return (SbV2Settings)MemberwiseClone();
        }
    }
}
