/*
 * Smooths a stream of integer readings in two optional stages. ValorFiltrado first passes each
 * reading through a second-order recursive filter whose coefficients are chosen by level
 * filtroDigi1 (1 to 10). It then passes the result through a moving average over filtroDigi2 × 10
 * readings. Both stages keep their history in instance fields between calls, so one instance must
 * be fed one signal, one reading per call. Coefficients are regenerated only when filtroDigi1
 * changes to a new positive value, and a level of 0 skips that stage.
 */
using System;

namespace DigitalScaleNet.Auxiliar
{
    public class FiltroDigital
    {
        const int fir_limit = 256;

        /// <summary>
        /// h[0..2] weigh the current input and the two before it; h[4] and h[5] weigh the previous
        /// output and the one before it.
        /// </summary>
        double[] h = new double[7];

        /// <summary>
        /// iir_32_ad_rd holds inputs and iir_32_fir_out32 holds outputs. The aux arrays keep the
        /// last fir_kernel entries of each when the index wraps back to 0.
        /// </summary>
        int[] iir_32_fir_out32 = new int[fir_limit + 1];
        int[] iir_32_fir_in32 = new int[fir_limit + 1];
        int[] iir_32_aux_fir_in32 = new int[fir_limit + 1];
        int[] iir_32_aux_fir_out32 = new int[fir_limit + 1];
        int[] iir_32_ad_rd = new int[fir_limit + 1];
        short fir_kernel;

        int valorFiltrado_shtFiltroDigi = 0;
        double iir_32_aux;
        /// <summary>
        /// 0 during the first pass through the buffers, 1 afterwards.
        /// </summary>
        short iir_32_f_iteraction;
        short iir_32_fir_index;
        short iir_32_peso_index;

        int filtrar_sShtFim;
        double filtrar_sDblMedia;
        long filtrar_sDblSum;
        int filtrar_sDblValor;
        /// <summary>
        /// Moving-average window; its 1001 slots fit filtroDigi2 values up to 100.
        /// </summary>
        int[] filtrar_sDblDado = new int[1001];
        int filtrar_sIntNmedias;
        bool filtrar_blnFilaCheia = false;

        public FiltroDigital()
        {
        }

        public int ValorFiltrado(int valor, int filtroDigi1, int filtroDigi2)
        {
            // The level is compared with the last one seen, so iir_gen runs only when it changes.
            if (valorFiltrado_shtFiltroDigi != filtroDigi1)
            {
                valorFiltrado_shtFiltroDigi = filtroDigi1;
                if (valorFiltrado_shtFiltroDigi > 0)
                {
                    iir_gen(valorFiltrado_shtFiltroDigi);
                }
            }
            if (filtroDigi1 > 0)
            {
                valor = iir_32(valor);
            }
            if (filtroDigi2 > 0)
            {
                valor = filtrar(valor, filtroDigi2);
            }
            return valor;
        }

        private int iir_32(int aIntLeitura)
        {
            short I = 0;
            int ret = 0;

            iir_32_ad_rd[iir_32_peso_index] = aIntLeitura;
            iir_32_peso_index++;
            // On the first pass, an output is produced only once at least fir_kernel + 1 inputs
            // are stored, so with fir_kernel 2 the first two calls return 0. Meanwhile out[0] and
            // out[1] are overwritten with the latest reading on every call.
            if (iir_32_f_iteraction == 0)
            {
                iir_32_fir_out32[0] = aIntLeitura;
                iir_32_fir_out32[1] = aIntLeitura;
                iir_32_aux = 0.0;
                if (iir_32_peso_index > fir_kernel)
                {
                    iir_32_fir_out32[iir_32_fir_index] = 0;
                    for (I = 0; I <= fir_kernel; I++)
                    {
                        iir_32_aux = iir_32_aux + iir_32_ad_rd[iir_32_fir_index - I] * h[I];
                    }
                    for (I = 1; I <= fir_kernel; I++)
                    {
                        iir_32_aux = iir_32_aux + Convert.ToDouble(iir_32_fir_out32[iir_32_fir_index - I]) * h[I + 3];
                    }
                    // Math.Round rounds each output to the nearest integer before it is stored and fed back.
                    iir_32_fir_out32[iir_32_fir_index] = Convert.ToInt32(Math.Round(iir_32_aux));
                    ret = iir_32_fir_out32[iir_32_fir_index];
                    iir_32_fir_index++;
                }
                if (iir_32_peso_index >= fir_limit)
                {
                    iir_32_f_iteraction = 1;
                    iir_32_fir_index = 0;
                    iir_32_peso_index = 0;
                    // Buffer.BlockCopy counts bytes, hence the factor 4 per int; this copies input
                    // and output entries 254 and 255 (fir_limit - fir_kernel onward) into the aux
                    // arrays.
                    Buffer.BlockCopy(iir_32_ad_rd, 4 * (fir_limit - fir_kernel), iir_32_aux_fir_in32, 0, 4 * fir_kernel);
                    Buffer.BlockCopy(iir_32_fir_out32, 4 * (fir_limit - fir_kernel), iir_32_aux_fir_out32, 0, 4 * fir_kernel);
                }
            }
            else
            {
                iir_32_aux = 0.0;
                for (I = 0; I <= fir_kernel; I++)
                {
                    // A negative history index reads from the aux copy. At fir_index 0, I = 1
                    // gives aux[1] (entry 255 on the first wrap), and I = 2 gives aux[0] (entry
                    // 254).
                    if (iir_32_fir_index - I < 0)
                    {
                        iir_32_aux = iir_32_aux + Convert.ToDouble(iir_32_aux_fir_in32[fir_kernel + (iir_32_fir_index - I)]) * h[I];
                    }
                    else
                    {
                        iir_32_aux = iir_32_aux + Convert.ToDouble(iir_32_ad_rd[iir_32_fir_index - I]) * h[I];
                    }
                }
                for (I = 1; I <= fir_kernel; I++)
                {
                    if (iir_32_fir_index - I < 0)
                    {
                        iir_32_aux = iir_32_aux + Convert.ToDouble(iir_32_aux_fir_out32[fir_kernel + (iir_32_fir_index - I)]) * h[I + 3];
                    }
                    else
                    {
                        iir_32_aux = iir_32_aux + Convert.ToDouble(iir_32_fir_out32[iir_32_fir_index - I]) * h[I + 3];
                    }
                }
                iir_32_fir_out32[iir_32_fir_index] = Convert.ToInt32(Math.Round(iir_32_aux));
                ret = iir_32_fir_out32[iir_32_fir_index];
                iir_32_fir_index++;
                // From the second pass on, the wrap happens after 254 entries (indices 0 to 253).
                // The copy offset is therefore fir_limit - 2 × fir_kernel = 252, taking entries
                // 252 and 253.
                if (iir_32_peso_index >= fir_limit - fir_kernel)
                {
                    iir_32_fir_index = 0;
                    iir_32_peso_index = 0;
                    Buffer.BlockCopy(iir_32_ad_rd, 4 * (fir_limit - 2 * fir_kernel), iir_32_aux_fir_in32, 0, fir_kernel * 4);
                    Buffer.BlockCopy(iir_32_fir_out32, 4 * (fir_limit - 2 * fir_kernel), iir_32_aux_fir_out32, 0, fir_kernel * 4);
                }
            }
            // Keeps iir_32_peso_index inside iir_32_ad_rd, which has fir_limit + 1 = 257 slots.
            if (iir_32_peso_index > fir_limit)
            {
                iir_32_peso_index = 0;
            }
            return ret;
        }

        private int filtrar(int aIntPeso, int aShtFiltro)
        {
            int I = 0;
            if (aShtFiltro <= 0)
            {
                return aIntPeso;
            }
            filtrar_sDblValor = aIntPeso;
            // Window length N; for example, filter level 2 averages over the last 20 readings.
            filtrar_sIntNmedias = aShtFiltro * 10;
            // While filling, the mean covers only the readings stored so far: 10 then 20 gives 15.
            // The call that finds the queue full stores nothing, switches to circular mode and
            // returns the previous mean.
            if (!filtrar_blnFilaCheia)
            {
                if (filtrar_sShtFim < filtrar_sIntNmedias)
                {
                    filtrar_sDblSum += filtrar_sDblValor;
                    filtrar_sDblDado[filtrar_sShtFim] = filtrar_sDblValor;
                    filtrar_sDblMedia = (double)filtrar_sDblSum / (double)(filtrar_sShtFim + 1);
                    filtrar_sShtFim++;
                }
                else
                {
                    filtrar_blnFilaCheia = true;
                    filtrar_sShtFim = 0;
                }
            }
            else
            {
                if (filtrar_sShtFim >= filtrar_sIntNmedias)
                {
                    filtrar_sShtFim = 0;
                }
                // In circular mode, the newest reading overwrites the oldest slot. The whole
                // window is then re-summed from that slot, wrapping at N, so the loop adds exactly
                // N values.
                filtrar_sDblSum = 0;
                filtrar_sDblDado[filtrar_sShtFim] = filtrar_sDblValor;
                I = filtrar_sShtFim;
                do
                {
                    filtrar_sDblSum += filtrar_sDblDado[I];
                    I++;
                    if (I >= filtrar_sIntNmedias)
                    {
                        I = 0;
                    }
                } while (I != filtrar_sShtFim);
                filtrar_sDblMedia = (double)filtrar_sDblSum / (double)filtrar_sIntNmedias;
                filtrar_sShtFim++;
            }
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
            // neighbour: 12.5 gives 12 and 13.5 gives 14.
            return Convert.ToInt32(filtrar_sDblMedia);
        }

        private void iir_gen(int nivel)
        {
            // Levels 1 to 10 map to cases 0 to 9; as the level rises, h[5] grows toward 1 and the
            // input weights shrink. In every set, the five coefficients used sum to about 1, so a
            // constant input comes out unchanged once the filter settles. Other levels leave h as
            // it was.
            switch (nivel - 1)
            {
                case 0:
                    h[0] = 0.158084491638788;
                    h[1] = 0.316168983277576;
                    h[2] = 0.158084491638788;
                    h[3] = 0;
                    h[4] = 0.095067509928738;
                    h[5] = 0.27259452351611;
                    break;
                case 1:
                    h[0] = 0.084011119197292;
                    h[1] = 0.168022238394583;
                    h[2] = 0.084011119197292;
                    h[3] = 0;
                    h[4] = 0.018872146827453;
                    h[5] = 0.64508337638338;
                    break;
                case 2:
                    h[0] = 0.039817546124588;
                    h[1] = 0.079635092249176;
                    h[2] = 0.039817546124588;
                    h[3] = 0;
                    h[4] = 0.003601026017398;
                    h[5] = 0.83712878948425;
                    break;
                case 3:
                    h[0] = 0.019404710998614;
                    h[1] = 0.038809421997229;
                    h[2] = 0.019404710998614;
                    h[3] = 0;
                    h[4] = 0.00079963571791;
                    h[5] = 0.921581520287633;
                    break;
                case 4:
                    h[0] = 0.008504813640352;
                    h[1] = 0.017009627280704;
                    h[2] = 0.008504813640352;
                    h[3] = 0;
                    h[4] = 0.000148451363882;
                    h[5] = 0.96583229407493;
                    break;
                case 5:
                    h[0] = 0.005702197880304;
                    h[1] = 0.011404395760608;
                    h[2] = 0.005702197880304;
                    h[3] = 0;
                    h[4] = 0.000066161926524;
                    h[5] = 0.97712504655226;
                    break;
                case 6:
                    h[0] = 0.002867447071021;
                    h[1] = 0.005734894142042;
                    h[2] = 0.002867447071021;
                    h[3] = 0;
                    h[4] = 0.000016587194114;
                    h[5] = 0.988513624521802;
                    break;
                case 7:
                    h[0] = 0.001437846152958;
                    h[1] = 0.002875692305916;
                    h[2] = 0.001437846152958;
                    h[3] = 0;
                    h[4] = 4.152716019E-06;
                    h[5] = 0.994244462672148;
                    break;
                case 8:
                    h[0] = 0.000719958224177;
                    h[1] = 0.001439916448354;
                    h[2] = 0.000719958224177;
                    h[3] = 0;
                    h[4] = 1.038923634E-06;
                    h[5] = 0.997119128179658;
                    break;
                case 9:
                    h[0] = 0.000360238463539;
                    h[1] = 0.000720476927077;
                    h[2] = 0.000360238463539;
                    h[3] = 0;
                    h[4] = 2.59824297E-07;
                    h[5] = 0.998558786321548;
                    break;
            }
            // Two samples of history are kept on each side. fir_index starts at 2 so the first
            // computed output has entries 0 and 1 behind it.
            fir_kernel = 2;
            iir_32_fir_index = fir_kernel;
        }
        
    }
}
