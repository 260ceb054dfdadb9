using System.Drawing;
using ClsIni;

namespace FenneRix.Constantes
{
    /// <summary>
    /// Process-wide static values shared by the tray logic and every indicator window.
    /// </summary>
    class V
    {
        /// <summary>
        /// Caminho da pasta do programa em C:\ProgramData\
        /// </summary>
        internal static string pastaProgramData;
        /// <summary>
        /// Nome do arquivo com printScreen do computador que está instalado o FenneRix para impressão na tela do 1º Indicador nos ensaios de calibração
        /// </summary>
        internal static string arquivoPrintScreen;

        internal static Icon icon;

        /// <summary>
        /// One settings file shared by all code; window positions are kept in it.
        /// </summary>
        internal static Ini oIni = new Ini();

        public V()
        { }
    }
}
