/*
 * Defines four role names as internal string constants, so only this assembly can refer to them.
 */
namespace DigitalScaleNet.Constantes
{
    class TipoPapel
    {
        public TipoPapel() { }
        internal const string adminParceiro = "admin_parceiro";
        internal const string adminTecnico = "admin_tecnico";
        internal const string tecnicoParceiro = "tecnico_parceiro";
        internal const string usuarioFinal = "usuario_final";
    }
}
