/*
 * Holds one set of display signals: language, message type, two groups of blink flag, colour and
 * bitmap suffixed E and D, and bargraph kind and value.
 */
namespace SeldeRix.modelo;

public class SinaisW12
{
    #region propriedades

    public TipoIdioma TipoIdioma { get; set; }
    public TipoMensagens TipoMensagem { get; internal set; }
    public bool PiscanteE { get; set; }
    public CorSemaforo CorSemaforoE { get; set; }
    public TipoSemaforo BitmapE { get; set; }
    public bool PiscanteD { get; set; }
    public CorSemaforo CorSemaforoD { get; set; }
    public TipoSemaforo BitmapD { get; set; }
    public TipoBargraph TipoBarGraph { get; set; }
    public int Bargraph { get; internal set; }
    #endregion

}
