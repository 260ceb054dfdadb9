/*
 * Unpacks one status integer into signal type (bits 0–4), colour (bits 5–6) and blink flag (bit
 * 7).
 */
namespace SeldeRix.modelo;

class Semaforo {
    public TipoSemaforo TipoSemaforo { get; set; }
    public CorSemaforo CorSemaforo { get; set; }
    public bool Piscante { get; set; }
    public Semaforo(int statusSemaforo){
        TipoSemaforo = (TipoSemaforo)(statusSemaforo & 0x1f);
        CorSemaforo = (CorSemaforo)((statusSemaforo >>5) & 0x3);
        Piscante = (statusSemaforo >> 7) == 1;
    }

}
