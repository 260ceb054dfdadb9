/*
 * Builds the indicator choices, each pairing a FormatoTransmissao.Indicadores value with the text
 * to display. Entries whose text starts with W come first, then those starting with T. The list
 * also holds values that AdaptarIndicador's old numbering never produces, such as W01, W02,
 * W05_IR, W06_ABS_IR, WT75125200DADC_W06 and Digitron.
 */
using System.Collections.Generic;
using SeldeRix;

namespace FenneRix.Constantes
{
    class ListaDeIndicadores
    {
        /// <summary>
        /// Returns a new list on every call, so a caller may sort or edit it without changing what
        /// the next caller gets.
        /// </summary>
        public static List<Indicador> GetLista()
        {
            // Display texts can share a prefix, as the three entries that begin with "W01 - " do,
            // so only the enum value tells entries apart.
            return new List<Indicador>()
            {
                new Indicador(FormatoTransmissao.Indicadores.WtRodo, "WT-Rodo"),
                new Indicador(FormatoTransmissao.Indicadores.WT1000_W01, "W01 - WT1000"),
                new Indicador(FormatoTransmissao.Indicadores.WT21_W02, "W02 - WT21"),
                new Indicador(FormatoTransmissao.Indicadores.WT21_W09, "W09 - WT21 com OP-WEB"),
                new Indicador(FormatoTransmissao.Indicadores.WT27W07, "W07 - WT27 (Digital)"),
                new Indicador(FormatoTransmissao.Indicadores.W01,"W01 - WT27-G"),
                new Indicador(FormatoTransmissao.Indicadores.W02,"W01 - WT27-R"),
                new Indicador(FormatoTransmissao.Indicadores.WT3000ABS_W03,"W03 - WT3000-ABS"),
                new Indicador(FormatoTransmissao.Indicadores.WT3000_W04,"W04 - WT3000-I"),
                new Indicador(FormatoTransmissao.Indicadores.W05_IR,"W05 - WT3000-IR"),
                new Indicador(FormatoTransmissao.Indicadores.W06_ABS_IR,"W05 - WT3000-IR-ABS"),
                new Indicador(FormatoTransmissao.Indicadores.W10,"W01 - WT3000-I-Plus"),
                new Indicador(FormatoTransmissao.Indicadores.WT75125200DADC_W06,"W06 - Display WT75/125/200"),
                new Indicador(FormatoTransmissao.Indicadores.Dutyweight, "T01 - 9091/ID-S"),
                new Indicador(FormatoTransmissao.Indicadores.Dutyweight_2,"T02 - 9091/ID-S com Checksum"),
                new Indicador(FormatoTransmissao.Indicadores.SaturnoSB_140,"T03 - Saturno SB-140"),
                new Indicador(FormatoTransmissao.Indicadores.EPM_SP6000, "T05 - EPM SP6000"),
                new Indicador(FormatoTransmissao.Indicadores.Digitron,"T07 - DIGITRON"),
                new Indicador(FormatoTransmissao.Indicadores.Muller,"T13 - Muller"),
                new Indicador(FormatoTransmissao.Indicadores.UranoUDP10000_CH,"T15 - Urano UDP10000_CH"),
                new Indicador(FormatoTransmissao.Indicadores.UranoUDP10000_TMS,"T16 - Urano UDP10000_TMS"),
                new Indicador(FormatoTransmissao.Indicadores.UranoUR10000_12,"T17 - Urano UR10000_12"),
                new Indicador(FormatoTransmissao.Indicadores.UranoUR10000_C,"T18 - Urano UR10000_C"),
                new Indicador(FormatoTransmissao.Indicadores.SartoriusQC,"T19 - Sartorius QC")
            };
        }
    }
}
