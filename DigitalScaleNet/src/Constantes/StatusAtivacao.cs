/*
 * Activation status strings kept as constants so that every comparison uses the same spelling.
 */
namespace DigitalScaleNet.Constantes
{
    class StatusAtivacao
    {
        internal const string ATIVADO = "ativado";
        internal const string REVOGADO = "revogado";
        internal const string VENCIDO = "vencido";
        internal const string AGUARDANDO_ATIVACAO = "aguardando_ativacao ";
    }
}
