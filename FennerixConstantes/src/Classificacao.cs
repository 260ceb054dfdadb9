/*
 * Defines lowercase, underscore-separated classification labels as compile-time constants, so
 * callers embed their values at build time and need rebuilding if one changes.
 */
namespace Fennerix.Constantes
{
    public class Classificacao
    {
        public const string keepAlive = "keep_alive";
        public const string logDeCiclo = "log_de_ciclo";
        public const string logDiario = "log_diario";
        public const string configGeral = "config_geral";
        public const string configBalanca = "config_balanca";
        public const string ajuste = "ajuste";
        public const string alerta = "alerta";
        public const string configUsuario = "config_usuario";
        /// <summary>
        /// Label for no classification.
        /// </summary>
        public const string nenhum = "nenhum";
    }
}
