/*
 * Holds a public, non-readonly three-entry integer table read by index. Any code can reassign its
 * entries.
 */
namespace DigitalScaleNet.Constantes
{
    class ConstantesSbv2
    {
        public ConstantesSbv2() { }
        public static int[] paridades = new int[] { 0, 2, 1 };
    }
}
