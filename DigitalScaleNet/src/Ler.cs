/*
 * Reads a sealing box's configuration and calibration parameters one reply at a time, using the
 * command table, indexes and buffers in lDados.sb as the state that drives the reading. Each reply
 * passed to LeSealingBox is sent, by the current command index, to a handler for JMP, SZR, SCC or
 * SGC. A handler that accepts the reply moves the indexes on, and the next query text is built
 * into lDados.pStrCmd until the command count is reached. The first SZR reply fixes the layout
 * version, which sets the reply size, the parameter count and which DadosVersao routine decodes
 * the collected text into lDados. FinalizaLeitura then restores the default command table,
 * computes the minimum weight and raises LeituraFinalizada, except in backup mode, which also
 * skips the progress form label and the SZR size check.
 */
using System;
using Fncbase;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.FileIO;
using System.Net.NetworkInformation;

namespace DigitalScaleNet
{
    /// <summary>
    /// Holds the per-reading parser state, so one instance is meant to follow one reading sequence
    /// through to FinalizaLeitura, which resets the shared command table in lDados for the next
    /// one.
    /// </summary>
    public class Ler
    {

        /// <summary>
        /// Shared scale data: it holds both the command sequence state (sb) and every decoded value
        /// this class writes.
        /// </summary>
        private clsDigitalScale lDados;
        public delegate void LeituraFinalizadaEventHandler();
        public delegate void TesteDaSealingBoxRealizadoEventHandler(string aStrTestMessage);
        public delegate void FalhaAoValidarDadosEventHandler(bool lendoBackup);
        public event LeituraFinalizadaEventHandler LeituraFinalizada;
        public event TesteDaSealingBoxRealizadoEventHandler TesteDaSealingBoxRealizado;
        public event FalhaAoValidarDadosEventHandler FalhaAoValidarDados;

        /// <summary>
        /// Progress form created by the first JMP reply and closed by FinalizaLeitura; the
        /// non-backup path of lerResposta writes to its label, so the JMP step must run first.
        /// </summary>
        private frmJumper loFrmJumper;
        private int lIntVersao = 0;
        /// <summary>
        /// Makes sure the jumper form and its timer are created once per reading; FinalizaLeitura
        /// clears it for the next reading.
        /// </summary>
        private bool blnPediuJumper = false;
        /// <summary>
        /// False until VerificaVersao has classified an SZR reply; while false, trataSzr runs
        /// version detection on the reply instead of storing it as data. A JMP reply of "0" sets it
        /// false again.
        /// </summary>
        private bool blnChecouVersao = false;
        /// <summary>
        /// Marker for an unset eight-character field; any field equal to it is replaced by a
        /// default value instead of being converted.
        /// </summary>
        private String lStrValorNulo = "ÿÿÿÿÿÿÿÿ";
        private SealingBoxMap oSealingBoxMap = null;
        private bool lBlnLeuSealingBox = false;
        private frmScaleDigital lOFrmScaleDigital;
        private IWin32Window lOwner = null;
        /// <summary>
        /// Backup mode: no progress label updates, no SZR length check, SZR ends after each reply,
        /// and FinalizaLeitura returns before pesoMinimo and the LeituraFinalizada event.
        /// </summary>
        private Boolean lblnLendoBkp = false;
        private Timer tmrAbreFrmJumper;
        private String lStrTestMessage;
        private Boolean isFalhaNotificada = false;

        /// <summary>
        /// Only stores its arguments and creates the map used to step SZR addresses; nothing is
        /// read until LeSealingBox is called.
        /// </summary>
        public Ler(clsDigitalScale aDados, IWin32Window aOwner, Boolean aBlnLendobackup)
        {
            lblnLendoBkp = aBlnLendobackup;
            lDados = aDados;
            lOwner = aOwner;
            oSealingBoxMap = new SealingBoxMap();
        }
        public bool LeuSealingBox
        {
            get
            {
                return lBlnLeuSealingBox;
            }
            set
            {
                lBlnLeuSealingBox = value;
            }
        }

        /// <summary>
        /// Public entry point: call once for each reply received; the query to send next, if any,
        /// is left in lDados.pStrCmd.
        /// </summary>
        public void LeSealingBox(string aStrResposta)
        {
            lerResposta(aStrResposta);
        }

        /// <summary>
        /// Parser state for SZR replies, kept as fields so that a field split across two replies,
        /// or an escape pair split across them, carries over to the next call.
        /// </summary>
        string trataSzr_CarOld = "";
        string trataSzr_strTemp = "";

        /// <summary>
        /// Dispatches on lDados.sb.CmdIndex; a handler returns false to keep waiting on the same
        /// command (wrong size, error, or a reply used only to detect the version) and true when it
        /// accepted the reply, possibly after moving CmdIndex forward itself.
        /// </summary>
        private void lerResposta(string aStrResposta)
        {

            string i = null;

            bool BlnAvancaCampo = false;
            i = aStrResposta;

            // An index that matches none of the four commands leaves BlnAvancaCampo false, so the
            // reply is ignored and nothing changes.
            if (lDados.sb.CmdIndex == Convert.ToInt16(clsDigitalScale.SealingBoxCMD.JMP))
            {
                BlnAvancaCampo = trataJmp(i);
            }
            else if (lDados.sb.CmdIndex == Convert.ToInt16(clsDigitalScale.SealingBoxCMD.SZR))
            {
                BlnAvancaCampo = trataSzr(i);
            }
            else if (lDados.sb.CmdIndex == Convert.ToInt16(clsDigitalScale.SealingBoxCMD.SCC))
            {
                BlnAvancaCampo = trataScc(i);
            }
            else if (lDados.sb.CmdIndex == Convert.ToInt16(clsDigitalScale.SealingBoxCMD.SGC))
            {
                BlnAvancaCampo = trataSgc(i);
            }

            // Once CmdIndex reaches CmdCount the sequence is over; for example, VerificaVersao
            // sets CmdCount to 2 for layout 3, so the reading ends as soon as the second command
            // is passed.
            if (BlnAvancaCampo)
            {
                if (lDados.sb.CmdIndex < lDados.sb.CmdCount)
                {
                    lDados.pStrCmd = ProximoComando();
                    // In backup mode loFrmJumper may never have been created, so the label is only
                    // touched in normal mode.
                    if (!lblnLendoBkp)
                    {
                        loFrmJumper.lblMsg.Text = Strings.LendoParametro + " " + lDados.sb.CmdIndex.ToString() + "," + lDados.sb.CelIndex.ToString() + " (" + lDados.sb.SzrIndex.ToString() + ")...";
                    }
                }
                else
                {
                    FinalizaLeitura();
                }
            }

        }

        /// <summary>
        /// Ends a reading: it marks the sealing box as read, closes the progress form and rewrites
        /// the shared command table to its default order (JMP, SCC, SGC01, SGC) with default sizes,
        /// indexes, start address 100 and 37 parameters, so a new reading starts cleanly.
        /// </summary>
        private void FinalizaLeitura()
        {
            lBlnLeuSealingBox = true;
            blnPediuJumper = false;

            // Any exception from closing the form is ignored, including a null reference when no
            // form was created.
            try
            {
                loFrmJumper.Fechar(DialogResult.OK);

            }
            catch (Exception)
            {
            }

            lDados.pStrDebugMensagem += "Completei a Leitura da sealing box" + Environment.NewLine;
            // Parametro is reallocated with ParmCount + 1 slots, which drops all raw text
            // collected during this reading.
            lDados.sb.CmdIndex = 0;
            lDados.sb.CelIndex = 1;
            lDados.sb.SZR_INICIO = 100;
            lDados.sb.CmdTam[1] = 8;
            lDados.sb.SzrIndex = lDados.sb.CelIndex + lDados.sb.SZR_INICIO;
            lDados.sb.ParmCount = 37;
            lDados.sb.Parametro = new string[lDados.sb.ParmCount + 1];
            lDados.sb.Cmd[0] = "JMP";
            lDados.sb.Cmd[3] = "SGC";
            lDados.sb.Cmd[2] = "SGC01";
            lDados.sb.Cmd[1] = "SCC";

            lDados.sb.CmdTam[0] = 1;
            lDados.sb.CmdTam[3] = 8;
            lDados.sb.CmdTam[2] = 8;
            lDados.sb.CmdTam[1] = 8;

            lDados.sb.SzrIndex = lDados.sb.CelIndex + lDados.sb.SZR_INICIO;
            lDados.sb.Gravando = false;
            lDados.sb.Lendo = false;
            lDados.pBlnComand = false;
            
            // A backup read stops here: no minimum weight is computed and LeituraFinalizada is not
            // raised.
            if (lblnLendoBkp)
                return;


            pesoMinimo();
            if (LeituraFinalizada != null)
            LeituraFinalizada();

        }

        /// <summary>
        /// Minimum weight is 20 divisions scaled by the decimal point: division 2 with point 1
        /// gives 20 * 2 * 0.1 = 4, stored as 4 and shown as "4 kg"; division 5 with point 3 gives
        /// 0.1, so pIntPesoMin becomes 0 and the text is "100 g".
        /// </summary>
        public void pesoMinimo()
        {
            // The unit is chosen from the value before Convert.ToInt32 rounds it, so a result below 1
            // is shown as its gram amount.
            double lDblPesoMin = 20 * lDados.pDblDivisao * Math.Pow(10, -lDados.pLngPonto);
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even value,
            // so 2.5 becomes 2 and 0.1 becomes 0.
            int lIntPesoMin = Convert.ToInt32(lDblPesoMin);
            lDados.pIntPesoMin = lIntPesoMin;
            if (lDblPesoMin >= 1)
            {
                lDados.pStrPesoMin = lIntPesoMin.ToString() + " kg";
                
            }
            else
            {
                lDados.pStrPesoMin = Convert.ToString(Convert.ToInt32(lDblPesoMin * 1000)) + " g";
            }
        }

        /// <summary>
        /// Builds a query as the current command name plus "?;". For the index-3 entry the cell
        /// number is added with two digits, so CelIndex 4 gives "SGC04?;". For index 1 the
        /// four-digit SzrIndex is split by a comma, so SzrIndex 101 gives Cmd[1] + "01,01?;".
        /// </summary>
        private String ProximoComando()
        {
            String i = null;


            i = lDados.sb.Cmd[lDados.sb.CmdIndex];
            // Indexes 3 and 1 are tied to positions in the Cmd table, not to command names, so
            // swapping entries in Cmd (as VerificaVersao does) changes which suffix each command
            // receives.
            if (lDados.sb.CmdIndex == 3)
                i = i + lDados.sb.CelIndex.ToString("00");
            else if (lDados.sb.CmdIndex == 1)
            {
                i = i + lDados.sb.SzrIndex.ToString("0000").Substring(0, 2) + ",";
                i = i + lDados.sb.SzrIndex.ToString("0000").Substring(2, 2);
            }

            i = i + "?;";
            return i;
        }

        /// <summary>
        /// Handles the JMP reply. "0" means the step passed and the sequence moves on. A reply
        /// equal to the query just sent (lDados.pStrCmd) makes lDados stop and run
        /// exibeResultadoDoTeste. Any other reply shows an error. Only the "0" case returns true.
        /// </summary>
        private bool trataJmp(string Resposta)
        {
            bool bln = false;

            // The form is opened through a 1 ms WinForms timer rather than directly, because
            // ShowDialog blocks; the timer lets this call return first, and the dialog then opens
            // from the message loop.
            if (blnPediuJumper == false)
            {
                blnPediuJumper = true;
                loFrmJumper = new frmJumper();
                loFrmJumper.lblMsg.Text = Strings.LendoParametro + lDados.sb.CmdIndex + "...";
                loFrmJumper.Height = 56;
                loFrmJumper.btnCancela.Visible = false;
                tmrAbreFrmJumper = new System.Windows.Forms.Timer();
                tmrAbreFrmJumper.Tick += tmrAbreFrmJumper_Tick;
                tmrAbreFrmJumper.Interval = 1;
                tmrAbreFrmJumper.Enabled = true;
            }

            // The return value is set to true only here, so lerResposta builds the next query only
            // after a passing jumper reply.
            if (Resposta == "0")
            {
                bln = true;
                lDados.pStrCellsError = "";

                // The index is advanced here as well as returned true, so lerResposta builds the
                // query for the command after JMP.
                lDados.sb.CmdIndex = lDados.sb.CmdIndex + Convert.ToInt16(1);
                loFrmJumper.lblMsg.Text = Strings.LendoParametro + lDados.sb.CmdIndex + "...";
                loFrmJumper.btnCancela.Visible = false;
                // Clearing this makes the next SZR reply go through version detection again.
                blnChecouVersao = false;

            }
            else if (Resposta == lDados.pStrCmd)
            {
                // pBlnStop is set together with the callback; lDados then calls
                // exibeResultadoDoTeste in place of continuing the reading.
                lDados.ExecutaRotinaLft = new clsDigitalScale.RotinaLft(exibeResultadoDoTeste);
                lDados.pBlnStop = true;
            }
            else
            {
                
                // The same error text goes to the form and to pStrCellsError, and the sequence
                // stays on JMP waiting for another reply.
                loFrmJumper.lblMsg.Text = Strings.String116;
                lDados.pStrCellsError = Strings.String116;
            }
            return bln;
        }

        /// <summary>
        /// Builds a pass message stamped with the current local time and hands it to
        /// TesteDaSealingBoxRealizado subscribers; with no subscribers the message is only kept in
        /// lStrTestMessage.
        /// </summary>
        private void exibeResultadoDoTeste()
        {
            lStrTestMessage = Strings.ASealingBoxPassouNoTeste + " (" + System.DateTime.Now.ToString() + ");";
            if (TesteDaSealingBoxRealizado != null)
                TesteDaSealingBoxRealizado(lStrTestMessage);
        }

        /// <summary>
        /// Reads one calibration value per reply, selected by CelIndex in three ranges for N =
        /// pIntCelQtde: up to N + 1 fills pDblSpanCellK, N + 2 to 2N + 1 fills pDblZeroCell, and
        /// above that fills pDblSpanSecaoK. With N = 4 and a layout of version 2 or above, CelIndex
        /// 2–5 give cell K 0–3, 6–9 give zeros 0–3, 10–11 give sections 0–1.
        /// </summary>
        private bool trataScc(string Resposta)
        {
            int i = 0;
            int j = 0;

            
            lDados.pStrDebugMensagem += "SCC(" + (lDados.sb.CelIndex - 1) + ") lDados.Leitura =  " + "tamanho=" + Resposta.Length + " e o tamanho esperado é de " + lDados.sb.CmdTam[lDados.sb.CmdIndex] + Environment.NewLine;
            if (Resposta.Length != lDados.sb.CmdTam[lDados.sb.CmdIndex]) //SE O TAMANHO DO DADO COLETADO NÃO É IGUAL AO TAMANHO ESPERADO SAI FORA, ESPERANDO RECEBER UMA NOVA RESPOSTA COM O TAMANHO CERTO...
            {
                return false;
            }

            // Section factors at or below 0.01 or above 30 are replaced by 1, the same value used
            // for the null marker.
            if (lDados.sb.CelIndex > (2 * lDados.pIntCelQtde) + 1)
            {
                i = lDados.sb.CelIndex - (2 + (2 * lDados.pIntCelQtde));
                lDados.pDblSpanSecaoK[i] = Convert.ToDouble(Resposta == lStrValorNulo ? 1 : mdlCVTHex.StrToDouble(Resposta));
                if (lDados.pDblSpanSecaoK[i] <= 0.01)
                {
                    lDados.pDblSpanSecaoK[i] = 1;
                }
                else if (lDados.pDblSpanSecaoK[i] > 30)
                {
                    lDados.pDblSpanSecaoK[i] = 1;
                }
            }
            else if (lDados.sb.CelIndex > lDados.pIntCelQtde + 1)
            {
                // Zero values are stored as integers; Convert.ToInt32 rounds the converted double.
                i = lDados.sb.CelIndex - (2 + lDados.pIntCelQtde);
                lDados.pDblZeroCell[i] = Convert.ToInt32(Resposta == lStrValorNulo ? 1 : mdlCVTHex.StrToDouble(Resposta));
            }
            else
            {
                // For layouts of version 2 and above, counting starts at CelIndex 2 (see
                // completeiSzr), so one is subtracted to keep the first cell at index 0.
                if (lIntVersao >= 2)
                    i = lDados.sb.CelIndex - 2;
                else
                    i = lDados.sb.CelIndex - 1;
                lDados.pDblSpanCellK[i] = Convert.ToDouble(Resposta == lStrValorNulo ? 1 : mdlCVTHex.StrToDouble(Resposta));
                if (Math.Abs(lDados.pDblSpanCellK[i]) > 30)
                {
                    lDados.pDblSpanCellK[i] = 1;
                }
                else if (Math.Abs(lDados.pDblSpanCellK[i]) < 0.01)
                {
                    lDados.pDblSpanCellK[i] = 1;
                }
            }

            lDados.sb.CelIndex++;
            // End test. For versions below 2, only the N cell factors are read. Otherwise reading
            // stops after 2N + N/2 + 1. With N = 4 the limit is 11, so CelIndex 12 ends the step.
            // With N = 3 the limit is 8.5, which leaves room for one section.
            if (((lIntVersao < 2 && lDados.sb.CelIndex > lDados.pIntCelQtde) || lDados.sb.CelIndex > (2 * lDados.pIntCelQtde) + (lDados.pIntCelQtde / 2.0) + 1))
            {
                j = 0;

                for (int x = 0; x < lDados.pIntCelQtde; x++)
                {
                    if (lIntVersao >= 2)
                        j = j + lDados.pDblZeroCell[x];
                    else
                    {
                        // Older layouts do not send zeros per cell, so the total zero is split
                        // evenly: pLngZeroCal 1000 over 4 cells gives 250 each. The first half of
                        // the section factors is set to 1.
                        lDados.pDblZeroCell[x] = Convert.ToInt32(Convert.ToDouble(lDados.pLngZeroCal) / lDados.pIntCelQtde);
                        if (x < (lDados.pIntCelQtde / 2.0))
                            lDados.pDblSpanSecaoK[x] = 1;
                    }



                }
                // For newer layouts the total zero is rebuilt as the sum of the per-cell zeros
                // just read.
                if (lIntVersao >= 2)
                    lDados.pLngZeroCal = j;

                lDados.pStrDebugMensagem += "Completei SCC" + Environment.NewLine;
                lDados.sb.CmdIndex = Convert.ToInt16(lDados.sb.CmdIndex + 1);
                lDados.sb.CelIndex = 1;
            }

            return true;
        }

        /// <summary>
        /// Handles SZR replies. The first reply after a reset is used only for version detection,
        /// and it is consumed there for versions below 2. After that, layout 0 stores each whole
        /// reply as one parameter. Other layouts decode a stream in which fields are split by
        /// Separador and escaped with Coringa. Returns false only for a wrong length or while the
        /// version is being detected.
        /// </summary>
        private bool trataSzr(string Resposta)
        {

            String lstrParametro;

            lDados.pStrDebugMensagem += "SZR(" + (lDados.sb.CelIndex - 1) + ") lDados.Leitura =  " + "tamanho=" + Resposta.Length + " e o tamanho esperado é de " + lDados.sb.CmdTam[lDados.sb.CmdIndex] + Environment.NewLine;

            // In backup mode replies of any length are accepted.
            if (lblnLendoBkp == false)
            {
                if (Resposta.Length != lDados.sb.CmdTam[lDados.sb.CmdIndex])
                {
                    return false;
                }
            }
            
            // VerificaVersao returns -1 after switching the command table, which leaves
            // blnChecouVersao false so the next reply is checked again.
            if (blnChecouVersao == false)
            {
                lIntVersao = VerificaVersao(Resposta);

                if (lIntVersao >= 0)
                {
                    blnChecouVersao = true;
                    indiceDoCheckSum = lDados.getIndiceDoChecksum(lIntVersao);
                }

                // For versions 0 and 1 (and -1) the detecting reply is not kept as data and the
                // query prepared by VerificaVersao is awaited; from version 2 on the same reply
                // also goes on to be parsed.
                if (lIntVersao < 2)
                    return false;
            }

            // The address is passed through oSealingBoxMap, with SZR_INICIO as the base, before
            // the next query is built from SzrIndex.
            lDados.sb.SzrIndex = oSealingBoxMap.ProximaPosicaoValida(lDados.sb.SzrIndex, lDados.sb.SZR_INICIO);

            // Layout 0: one reply is one parameter, stored at CelIndex - 1, until ParmCount
            // parameters have been collected.
            if (lIntVersao == 0)
            {
                lDados.sb.Parametro[lDados.sb.CelIndex - 1] = Resposta;
                lDados.sb.CelIndex = lDados.sb.CelIndex + 1;
                if (lDados.sb.CelIndex > lDados.sb.ParmCount)
                {
                    completeiSzr();
                    return true;
                }
            }
            else
            {
                // Every raw character is also added to pStrDadosSealingBox before decoding, so
                // that buffer holds the undecoded stream.
                for (int i = 0; i < Resposta.Length; i = i + 1)
                {
                    lstrParametro = Resposta.Substring(i, 1);

                    lDados.pStrDadosSealingBox += lstrParametro;

                    // Escape rules, with trataSzr_CarOld holding the previous character: Coringa
                    // then CoringAdic stands for a literal Coringa, and Coringa then Coringa
                    // stands for a literal Separador. After a pair, CarOld is set to CoringNul so
                    // its second character cannot start another pair.
                    if (lstrParametro == lDados.sb.CoringAdic && trataSzr_CarOld == lDados.sb.Coringa)
                    {
                        trataSzr_strTemp = trataSzr_strTemp + lDados.sb.Coringa;
                        trataSzr_CarOld = lDados.sb.CoringNul;
                    }
                    else if (lstrParametro == lDados.sb.Coringa && trataSzr_CarOld == lstrParametro)
                    {
                        // A plain Separador ends the field. So does any character that arrives
                        // when the collected text already ends with CampoNulo, and that character
                        // is not added to any field.
                        trataSzr_strTemp = trataSzr_strTemp + lDados.sb.Separador;
                        trataSzr_CarOld = lDados.sb.CoringNul;
                    }
                    else if (lstrParametro == lDados.sb.Separador || trataSzr_strTemp.EndsWith(lDados.sb.CampoNulo))//CHAMADA DA FUNÇÃO QUE AVANÇA PARA O PROXIMO PARAMETRO
                    {
                        //SALVA NO ARRAY o parametro coletado
                        lDados.sb.Parametro[lDados.sb.CelIndex - 1] = trataSzr_strTemp;

                        //AVANÇA INDEX do array
                        lDados.sb.CelIndex = lDados.sb.CelIndex + 1;

                        // The field buffer and the previous character are cleared so the next
                        // field starts fresh.
                        trataSzr_strTemp = "";
                        trataSzr_CarOld = lDados.sb.CoringNul;
                        //VERIFICAR SE COMPLETOU AS CÉLULAS                    
                        if (lDados.sb.CelIndex - 1 == indiceDoCheckSum)
                        {
                            // When the field just stored is the one at indiceDoCheckSum, the full
                            // raw stream received so far is copied to trechoParaAnalise.
                            trechoParaAnalise = lDados.pStrDadosSealingBox.Substring(0, lDados.pStrDadosSealingBox.Length);
                        }
                        if (lDados.sb.CelIndex > lDados.sb.ParmCount)
                        {
                            completeiSzr();
                            return true;
                        }
                    }
                    else
                    {
                        // A lone Coringa or Separador is not added; it is held in trataSzr_CarOld
                        // and combines with the next character.
                        if (lstrParametro != lDados.sb.Coringa && lstrParametro != lDados.sb.Separador)
                        {
                            trataSzr_strTemp = trataSzr_strTemp + lstrParametro;
                        }
                        trataSzr_CarOld = lstrParametro;
                    }
                }

                // In backup mode the stored stream arrives in one reply, so the SZR step is
                // finished as soon as it is parsed, even if fewer than ParmCount fields were
                // found.
                if (lblnLendoBkp)
                {
                    completeiSzr();
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Closes the SZR step: the command index moves on, the cell counter restarts at 2 for
        /// version 2 and above (1 otherwise) to match trataScc's indexing, and the collected
        /// parameters are decoded into lDados by the routine for the detected version.
        /// </summary>
        private void completeiSzr()
        {
            lDados.pStrDebugMensagem += "completei SZR" + Environment.NewLine;
            lDados.sb.CmdIndex = Convert.ToInt16(lDados.sb.CmdIndex + 1);
            if (lIntVersao >= 2)
            { 
                lDados.sb.CelIndex = 2;
            }
            else 
            {
                lDados.sb.CelIndex = 1;
            }
            lDados.sb.SzrIndex = lDados.sb.CelIndex + lDados.sb.SZR_INICIO;
            // Versions 0 and 1 share a decoder, 2 has its own, and every other value, including 3
            // and above, uses DadosVersao_3.
            switch (lIntVersao)
            {
                case 0:
                    DadosVersao_Old();
                    break;
                case 1:
                    DadosVersao_Old();                                            
                    break;                                                            
                case 2:
                    DadosVersao_2();  //versao 2 da PDCC-MS
                    break;  
                default:
                    DadosVersao_3();
                    break;
            }                      
        }

        /// <summary>
        /// Decodes the older layout: [0] cell count, [1] total zero, [2] capacity, [3] division,
        /// [4] decimal point, the serial number in eight parts, [13] year and [14] A/D type. It
        /// compares against its own shorter null marker, in keeping with the four-character replies
        /// these layouts use.
        /// </summary>
        private Boolean DadosVersao_Old()
        {
            //variaveis auxiliares
            String lStrNumSerie = "ÿÿÿÿ";
            String lstrPastaPrograml = null;

            lstrPastaPrograml = lDados.pStrPastaProgramData + "log.txt";
            // Progress markers go to log.txt in the program data folder; the first write replaces
            // the file and the later ones append, so the last number in the file shows how far
            // decoding got.
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "1 Inicio" + Environment.NewLine, false);

            // A null marker gives 0 here, while division defaults to 1 and cell count to 1, so
            // later divisions and per-cell averages never divide by a zero taken from the marker.
            lDados.pLngZeroCal = Convert.ToInt32((lDados.sb.Parametro[1] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[1]));
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "2" + Environment.NewLine, true);
            lDados.pDblCapacidade = Convert.ToInt32((lDados.sb.Parametro[2] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[2]));
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "3" + Environment.NewLine, true);
            lDados.pDblDivisao = Convert.ToInt32((lDados.sb.Parametro[3] == lStrNumSerie) ? 1 : mdlCVTHex.StrToInt(lDados.sb.Parametro[3]));
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "4" + Environment.NewLine, true);
            lDados.pLngPonto = Convert.ToInt32((lDados.sb.Parametro[4] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[4]));
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "5" + Environment.NewLine, true);

            // Division is kept in 1..100 for this layout; values outside it become 1.
            if (lDados.pDblDivisao <= 0 || lDados.pDblDivisao > 100)
            {
                lDados.pDblDivisao = 1;
            }
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "6" + Environment.NewLine, true);
            // The display mask has one zero per decimal place: point 3 gives "0.000". Points
            // outside 1..9 give "0", but pLngPonto itself is left unchanged here.
            if (lDados.pLngPonto > 0 && lDados.pLngPonto < 10)
            {
                lDados.pStrMasc = "0." + new String('0', lDados.pLngPonto);
            }
            else
            {
                lDados.pStrMasc = "0";
            }
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "7" + Environment.NewLine, true);
            // Cell count is limited to 1..16; anything else, including 0, becomes 1.
            lDados.pIntCelQtde = Convert.ToInt32((lDados.sb.Parametro[0] == lStrNumSerie) ? 1 : mdlCVTHex.StrToInt(lDados.sb.Parametro[0]));
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "8" + Environment.NewLine, true);
            if (lDados.pIntCelQtde <= 0 || lDados.pIntCelQtde > 16)
            {
                lDados.pIntCelQtde = 1;
            }

            //NUMERO DE SERIE
            #region nrSerie
            String strFinal;
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "9" + Environment.NewLine, true);
            // Each of the eight parts adds its stored text or, when it holds the null marker, a
            // single space; the trailing Trim removes the outer spaces.
            strFinal = pegaParametro(clsDigitalScale.SealingBoxParam.SB_NUM_SERIE_P1, " ", lStrNumSerie);
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "10" + Environment.NewLine, true);
            strFinal += pegaParametro(clsDigitalScale.SealingBoxParam.SB_NUM_SERIE_P2, " ", lStrNumSerie);
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "11" + Environment.NewLine, true);
            strFinal += pegaParametro(clsDigitalScale.SealingBoxParam.SB_NUM_SERIE_P3, " ", lStrNumSerie);
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "12" + Environment.NewLine, true);
            strFinal += pegaParametro(clsDigitalScale.SealingBoxParam.SB_NUM_SERIE_P4, " ", lStrNumSerie);
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "13" + Environment.NewLine, true);
            strFinal += pegaParametro(clsDigitalScale.SealingBoxParam.SB_NUM_SERIE_P5, " ", lStrNumSerie);
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "14" + Environment.NewLine, true);
            strFinal += pegaParametro(clsDigitalScale.SealingBoxParam.SB_NUM_SERIE_P6, " ", lStrNumSerie);
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "15" + Environment.NewLine, true);
            strFinal += pegaParametro(clsDigitalScale.SealingBoxParam.SB_NUM_SERIE_P7, " ", lStrNumSerie);
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "16" + Environment.NewLine, true);
            strFinal += pegaParametro(clsDigitalScale.SealingBoxParam.SB_NUM_SERIE_P8, " ", lStrNumSerie);
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "17" + Environment.NewLine, true);

            lDados.pStrNumeroDeSerie = strFinal.Trim();

            #endregion nrSerie

            //Ano
            lDados.pIntAno = Convert.ToInt32((lDados.sb.Parametro[13] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[13]));
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "18" + Environment.NewLine, true);
            //Tipo de A/D
            try
            { 
                // A failure while reading the A/D type is ignored, so pTipoAd keeps whatever value
                // it had.
                lDados.pTipoAd = (clsDigitalScale.TipoAD)Convert.ToInt32((lDados.sb.Parametro[14] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[14]));
                Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "19" + Environment.NewLine, true);
            }
            catch (Exception)
            {
            }

            // These layouts have no communication field, so serial is always set.
            lDados.pTipoComunicacao = clsDigitalScale.TipoComunicacao.serial;
            return true;
        }
        /// <summary>
        /// Returns aStrPadrao when the stored parameter equals aStrValorNulo, otherwise the stored
        /// text unchanged.
        /// </summary>
        private String pegaParametro(clsDigitalScale.SealingBoxParam aParametro, String aStrPadrao,String aStrValorNulo)
        {
            if (lDados.sb.Parametro[(int)aParametro] == aStrValorNulo)
            {
                return aStrPadrao;
            }
            else 
            {
                return lDados.sb.Parametro[(int)aParametro];
            }
        }

        /// <summary>
        /// Decodes layout version 2: [1] cell count, [2] total zero, [3] capacity, [4] division,
        /// [5] decimal point, [6] serial number, [7] year, [8] A/D type, then [9]–[12] stored as
        /// text without conversion. Division has no upper limit here, only the lower one.
        /// </summary>
        private Boolean DadosVersao_2()
        {
            //variaveis auxiliares
            String i = null;
            String lStrNumSerie = "ÿÿÿÿÿÿÿÿ";
            String lstrPastaPrograml = null;

            lstrPastaPrograml = lDados.pStrPastaProgramData + "log.txt";
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "1 Inicio" + Environment.NewLine, false);

            lDados.pLngZeroCal = Convert.ToInt32((lDados.sb.Parametro[2] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[2]));
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "2" + Environment.NewLine, true);
            lDados.pDblCapacidade = Convert.ToInt32((lDados.sb.Parametro[3] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[3]));
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "3" + Environment.NewLine, true);
            lDados.pDblDivisao = Convert.ToInt32((lDados.sb.Parametro[4] == lStrNumSerie) ? 1 : mdlCVTHex.StrToInt(lDados.sb.Parametro[4]));
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "4" + Environment.NewLine, true);
            lDados.pLngPonto = Convert.ToInt32((lDados.sb.Parametro[5] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[5]));
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "5" + Environment.NewLine, true);
            if (lDados.pDblDivisao <= 0)
            {
                lDados.pDblDivisao = 1;
            }
            if (lDados.pLngPonto > 0 && lDados.pLngPonto < 10)
            {
                lDados.pStrMasc = "0." + new String('0', lDados.pLngPonto);
            }
            else
            {
                lDados.pStrMasc = "0";
            }
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "6" + Environment.NewLine, true);
            lDados.pIntCelQtde = Convert.ToInt32((lDados.sb.Parametro[1] == lStrNumSerie) ? 1 : mdlCVTHex.StrToInt(lDados.sb.Parametro[1]));
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "7" + Environment.NewLine, true);
            // A single cell, or an out-of-range count reset to 1, also forces the first section
            // factor to 1.
            if (lDados.pIntCelQtde <= 0 || lDados.pIntCelQtde > 16)
            {
                lDados.pDblSpanSecaoK[0] = 1;
                lDados.pIntCelQtde = 1;
            }
            else if (lDados.pIntCelQtde == 1)
            {
                lDados.pDblSpanSecaoK[0] = 1;
            }

            //NUMERO DE SERIE
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "8" + Environment.NewLine, true);
            // The serial number is one field here, trimmed but not checked against the null
            // marker.
            i = lDados.sb.Parametro[6];
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "9" + Environment.NewLine, true);
            lDados.pStrNumeroDeSerie = i.Trim();
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "10" + Environment.NewLine, true);
            //Ano
            lDados.pIntAno = Convert.ToInt32((lDados.sb.Parametro[7] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[7]));
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "11" + Environment.NewLine, true);
            //Tipo de A/D
            lDados.pTipoAd = (clsDigitalScale.TipoAD)Convert.ToInt32((lDados.sb.Parametro[8] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[8]));
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "12" + Environment.NewLine, true);
            lDados.pStrModelo = lDados.sb.Parametro[9];
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "13" + Environment.NewLine, true);
            lDados.pStrPortaria = lDados.sb.Parametro[10];
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "14" + Environment.NewLine, true);
            lDados.pStrMarcaAutorizada = lDados.sb.Parametro[11];
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "15" + Environment.NewLine, true);
            lDados.pStrDadosAutorizada = lDados.sb.Parametro[12];
            lDados.pTipoComunicacao = clsDigitalScale.TipoComunicacao.serial;
            return true;
        }

        /// <summary>
        /// Decodes layout version 3 and above, with 37 parameters. It reads the scalars first, then
        /// the packed per-cell arrays, then network settings, password, mail settings, limits and
        /// reference cells. Each group sits in its own try block, so a failure stops only that
        /// group and keeps the values already set within it.
        /// </summary>
        private Boolean DadosVersao_3()
        {
            //variaveis auxiliares
            String str1 = null;
            String lStrNumSerie = "ÿÿÿÿÿÿÿÿ";
            String lstrPastaPrograml = null;

            lstrPastaPrograml = lDados.pStrPastaProgramData + "log.txt";
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "0 Inicio" + Environment.NewLine, false);

            lstrPastaPrograml = lDados.pStrPastaProgramData + "log.txt";
            // Both writes replace the log file, so it starts with the second marker.
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "1 Inicio" + Environment.NewLine, false);

            // Division is accepted in 1..200. Unlike the older decoders, a decimal point outside
            // 1..9 is reset to 0 as well as giving the "0" mask.
            try
            {
                lDados.pLngZeroCal = Convert.ToInt32((lDados.sb.Parametro[2] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[2]));
                lDados.pDblCapacidade = Convert.ToInt32((lDados.sb.Parametro[7] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[7]));
                lDados.pDblDivisao = Convert.ToInt32((lDados.sb.Parametro[8] == lStrNumSerie) ? 1 : mdlCVTHex.StrToInt(lDados.sb.Parametro[8]));
                lDados.pLngPonto = Convert.ToInt32((lDados.sb.Parametro[9] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[9]));
                if (lDados.pDblDivisao <= 0)
                {
                    lDados.pDblDivisao = 1;
                }
                else if (lDados.pDblDivisao > 200)
                {
                    lDados.pDblDivisao = 1;
                }
                if (lDados.pLngPonto > 0 && lDados.pLngPonto < 10)
                {
                    lDados.pStrMasc = "0." + new String('0', lDados.pLngPonto);
                }
                else
                {
                    lDados.pLngPonto = 0;
                    lDados.pStrMasc = "0";
                }
                Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "2" + Environment.NewLine, true);
                // The cell count is set in this group because CarregaSpanCellK, CarregaZeroCell
                // and CarregaRefCell loop over pIntCelQtde later.
                lDados.pIntCelQtde = Convert.ToInt32((lDados.sb.Parametro[1] == lStrNumSerie) ? 1 : mdlCVTHex.StrToInt(lDados.sb.Parametro[1]));
                if (lDados.pIntCelQtde <= 0 || lDados.pIntCelQtde > 16)
                {
                    lDados.pDblSpanSecaoK[0] = 1;
                    lDados.pIntCelQtde = 1;
                }
                else if (lDados.pIntCelQtde == 1)
                {
                    lDados.pDblSpanSecaoK[0] = 1;
                }
            }
            catch (Exception)
            {

            }

            try
            {
                Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "3" + Environment.NewLine, true);
                str1 = lDados.sb.Parametro[10];
                lDados.pStrNumeroDeSerie = str1.Trim();
                lDados.pIntAno = Convert.ToInt32((lDados.sb.Parametro[11] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[11]));
                lDados.pStrModelo = lDados.sb.Parametro[13];
                lDados.pStrPortaria = lDados.sb.Parametro[14];
                lDados.pStrMarcaAutorizada = lDados.sb.Parametro[15];
                lDados.pStrDadosAutorizada = lDados.sb.Parametro[16];
            }
            catch (Exception)
            {

            }


            try
            {
                lDados.pTipoAd = (clsDigitalScale.TipoAD)Convert.ToInt32((lDados.sb.Parametro[12] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[12]));

                // An unset port falls back to 5005, and so does a negative value, checked below.
                // An unset address field is replaced by a fixed default address.
                lDados.pTipoComunicacao = (clsDigitalScale.TipoComunicacao)Convert.ToInt32((lDados.sb.Parametro[32] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[32]));
                lDados.portaTcpDoAd = Convert.ToInt32((lDados.sb.Parametro[34] == lStrNumSerie) ? 5005 : mdlCVTHex.StrToInt(lDados.sb.Parametro[34]));
                lDados.ipDoAd = lDados.sb.Parametro[33];
                lDados.SerialSettings = Convert.ToInt32((lDados.sb.Parametro[36] == lStrNumSerie) ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[36]));
                if (lDados.ipDoAd == lStrNumSerie)
                {
                    lDados.ipDoAd = "192.168.0.100";
                }

                if (lDados.portaTcpDoAd < 0)
                {
                    lDados.portaTcpDoAd = 5005;
                }
            }
            catch (Exception)
            {
                lDados.pTipoAd = clsDigitalScale.TipoAD.PDCC_M;
                lDados.pTipoComunicacao = clsDigitalScale.TipoComunicacao.serial;
            }

            

            // Only 0 and ethernet are kept; any other code, including one read from a damaged
            // field, becomes serial.
            if ((int)lDados.pTipoComunicacao != 0 &&
                lDados.pTipoComunicacao != clsDigitalScale.TipoComunicacao.ethernet)
                lDados.pTipoComunicacao = clsDigitalScale.TipoComunicacao.serial;

            try
            {
                Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "4" + Environment.NewLine, true);
                // Parameter 3 is the gain and 4–6 are packed arrays of eight-character values, one
                // per cell (one per section for 6), split by SeparaString.
                CarregaGanho(lDados.sb.Parametro[3]);
                CarregaSpanCellK(lDados.sb.Parametro[4]);
                CarregaZeroCell(lDados.sb.Parametro[5]);
                CarregaSpanSecaoK(lDados.sb.Parametro[6]);
            }
            catch (Exception)
            {

            }


            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "5" + Environment.NewLine, true);
            String senha = lDados.sb.Parametro[17];
            lDados.pStrMsgNorverio = lDados.sb.Parametro[24];
            // An empty or missing password field leaves pStrSenhaCalibracao unchanged; a field
            // that fails to decrypt sets the fixed default.
            if (String.IsNullOrEmpty(senha) == false)
            {
                try
                {
                    lDados.pStrSenhaCalibracao = lDados.decriptar(senha);
                }
                catch (Exception)
                {
                    //Senha padrão
                    lDados.pStrSenhaCalibracao = "CHANGE_ME";
                }
                
            }           

            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "6" + Environment.NewLine, true);
            try
            {
                Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "7:" + lDados.sb.Parametro[18] + Environment.NewLine, true);
                lDados.pStrEmailUsuario = lDados.decriptar(lDados.sb.Parametro[18], "");
                Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "8:" + Environment.NewLine, true);
                lDados.pStrEmailSenha = lDados.decriptar(lDados.sb.Parametro[19], "");
                Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "9:" + lDados.sb.Parametro[20] + Environment.NewLine, true);
                lDados.pStrEmailServidorSmtp = lDados.decriptar(lDados.sb.Parametro[20], "");
                Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "10:" + lDados.sb.Parametro[21] + Environment.NewLine, true);
                lDados.pStrEmailPortaSmtp = lDados.decriptar(lDados.sb.Parametro[21], "");
                Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "11:" + lDados.sb.Parametro[22] + Environment.NewLine, true);
                // The decrypted text is read as an integer, and any nonzero value turns SSL on;
                // decriptar falls back to "0" here, where the other mail fields fall back to an
                // empty string.
                lDados.pBlnEmailSsl = Convert.ToBoolean(Convert.ToInt32(lDados.decriptar(lDados.sb.Parametro[22], "0")));
                Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "12:" + lDados.sb.Parametro[23] + Environment.NewLine, true);
                // Sending mail is always switched off by this decoder, whatever the stored fields
                // hold.
                lDados.pBlnEnviarEmail = false;
                Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "13:" + lDados.sb.Parametro[23] + Environment.NewLine, true);
                Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "13.1" + Environment.NewLine, true);
                lDados.pStrEmailPara = lDados.decriptar(lDados.sb.Parametro[25], "");
                Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "13.2" + Environment.NewLine, true);
                lDados.pStrEmpresa = lDados.sb.Parametro[30];
            }
            catch (Exception)
            {

            }

            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "14" + Environment.NewLine, true);
            //cálculo de derivação instantânea derivação acumulado
            try
            {
                // Defaults when unset are 10, 5 and 27000; stored values are converted as doubles
                // and then rounded to whole numbers.
                lDados.pDblDerivacaoMaxima = Convert.ToInt32((lDados.sb.Parametro[26] == lStrNumSerie) ? 10 : mdlCVTHex.StrToDouble(lDados.sb.Parametro[26]));
                lDados.pDblDerivacaoInstantania = Convert.ToInt32((lDados.sb.Parametro[27] == lStrNumSerie) ? 5 : mdlCVTHex.StrToDouble(lDados.sb.Parametro[27]));
                lDados.pDblPesoMaxSecao = Convert.ToInt32((lDados.sb.Parametro[28] == lStrNumSerie) ? 27000 : mdlCVTHex.StrToDouble(lDados.sb.Parametro[28]));
            }
            catch (Exception)
            {
            }
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "15" + Environment.NewLine, true);

            try
            {
                //Carrega RefCell
                CarregaRefCell(lDados.sb.Parametro[29]);
            }
            catch (Exception)
            {
                
            }
            Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(lstrPastaPrograml, "16" + Environment.NewLine, true);
            
            return true;
        }

        /// <summary>
        /// True for NaN and positive or negative infinity, which a hex-to-double conversion can
        /// produce and which comparisons with &lt; and &gt; would not catch.
        /// </summary>
        bool isInvalidNumber(double aDblNum)
        {
            if(double.IsNaN(aDblNum) ||
               double.IsInfinity(aDblNum))
                    return true;
            return false;
        }

        /// <summary>
        /// Sets the cell gain and its working copy. A null marker, a text of any length other than
        /// the marker's, NaN, infinity or a value at or below 0 all give 0.01; there is no upper
        /// limit, unlike trataSgc.
        /// </summary>
        private void CarregaGanho(String aStrDado)
        {
            //Carrega ganho de célula
            if (aStrDado == lStrValorNulo || aStrDado.Length != lStrValorNulo.Length)
            {
                lDados.pDblSpankOriginal = 0.01;
            }
            else
            {
                lDados.pDblSpankOriginal = mdlCVTHex.StrToDouble(aStrDado);
            }
            if (isInvalidNumber(lDados.pDblSpankOriginal))
            {
                lDados.pDblSpankOriginal = 0.01;
            }
            else if (lDados.pDblSpankOriginal <= 0)
            {
                lDados.pDblSpankOriginal = 0.01;
            }
            lDados.pDblSpank = lDados.pDblSpankOriginal;
        }

        /// <summary>
        /// Splits the packed field into eight-character pieces and decodes one per cell. Null
        /// marker, NaN, infinity, or an absolute value above 30 or below 0.01 becomes 1. Any
        /// exception ends the loop and leaves later cells with their earlier values.
        /// </summary>
        private void CarregaSpanCellK(String aStrDado)
        {
            try
            {
                String[] lStrSpanCellK = null;
                lStrSpanCellK = SeparaString(aStrDado, 8);
                for (int x = 0; x < lDados.pIntCelQtde; x++)
                {
                    lDados.pDblSpanCellK[x] = Convert.ToDouble((lStrSpanCellK[x] == lStrValorNulo) ? 1 : mdlCVTHex.StrToDouble(lStrSpanCellK[x]));
                    if (isInvalidNumber(lDados.pDblSpanCellK[x]))
                    {
                        lDados.pDblSpanCellK[x] = 1;
                    }
                    else if (Math.Abs(lDados.pDblSpanCellK[x]) > 30)
                    {
                        lDados.pDblSpanCellK[x] = 1;
                    }
                    else if (Math.Abs(lDados.pDblSpanCellK[x]) < 0.01)
                    {
                        lDados.pDblSpanCellK[x] = 1;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reference values are rounded to integers with no range check; a null marker gives 1, and
        /// a failure ends the loop early without undoing earlier cells.
        /// </summary>
        private void CarregaRefCell(String aStrDado)
        {
            String[] lStrRefCell = null;
            try
            {
                lStrRefCell = SeparaString(aStrDado, 8);
                for (int x = 0; x < lDados.pIntCelQtde; x++)
                {
                    lDados.pIntRefCell[x] = Convert.ToInt32((lStrRefCell[x] == lStrValorNulo) ? 1 : mdlCVTHex.StrToDouble(lStrRefCell[x]));
                }
            }
            catch (Exception)
            {
            }
        }
                
        /// <summary>
        /// Zero values are rounded to integers and summed; pLngZeroCal is replaced by the sum only
        /// if every cell converts without an exception.
        /// </summary>
        private void CarregaZeroCell(String aStrDado)
        {
            int j = 0;
            try
            {
                String[] lStrZeroCell = SeparaString(aStrDado, 8);
                for (int x = 0; x < lDados.pIntCelQtde; x++)
                {
                    lDados.pDblZeroCell[x] = Convert.ToInt32((lStrZeroCell[x] == lStrValorNulo) ? 1 : mdlCVTHex.StrToDouble(lStrZeroCell[x]));
                    if (isInvalidNumber(lDados.pDblZeroCell[x]))
                    {
                        lDados.pDblZeroCell[x] = 0;
                    }
                    j = j + lDados.pDblZeroCell[x];
                }
                lDados.pLngZeroCal = j;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loops over lDados.getNumSecoes() rather than the cell count. The check is signed, so any
        /// value below 0.01, negative ones included, becomes 1, as does anything above 30.
        /// </summary>
        private void CarregaSpanSecaoK(String aStrDado)
        {
            try
            {
                String[] lStrSpanSecaoK = SeparaString(aStrDado, 8);
                for (int x = 0; x < lDados.getNumSecoes(); x++)
                {
                    lDados.pDblSpanSecaoK[x] = Convert.ToDouble((lStrSpanSecaoK[x] == lStrValorNulo) ? 1 : mdlCVTHex.StrToDouble(lStrSpanSecaoK[x]));
                    if (isInvalidNumber(lDados.pDblSpanSecaoK[x]))
                    {
                        lDados.pDblSpanSecaoK[x] = 1;
                    }
                    else if (lDados.pDblSpanSecaoK[x] > 30)
                    {
                        lDados.pDblSpanSecaoK[x] = 1;
                    }
                    else if (lDados.pDblSpanSecaoK[x] < 0.01)
                    {
                        lDados.pDblSpanSecaoK[x] = 1;
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Cuts the text into pieces of aIntTamanho characters, the last possibly shorter. The
        /// array has round(length / size) + 1 slots, which is always enough: 18 characters in
        /// pieces of 8 give 3 slots holding 8, 8 and 2. Slots that receive no characters stay null,
        /// for example the third one for 16 characters.
        /// </summary>
        public String[] SeparaString(string aStrDado, int aIntTamanho)
        {
            int x = 0;
            // Convert.ToInt32 rounds halves to even, so 20 / 8 = 2.5 gives 2 and three slots,
            // still enough for the three pieces.
            String[] lstrTemp = new String[Convert.ToInt32((double)aStrDado.Length / aIntTamanho) + 1];
            for (int i = 0; i < aStrDado.Length; i++)
            {
                lstrTemp[x] += aStrDado[i];
                if (lstrTemp[x].Length >= aIntTamanho)
                {
                    x += 1;
                }
            }          
            return lstrTemp;
        }

        /// <summary>
        /// Reads the cell gain from an SGC reply of the expected size. A null marker gives 0.01,
        /// and values above 30 or below 0.01 also become 0.01, which is different from the cell and
        /// section factors, which fall back to 1. Then CmdIndex moves on.
        /// </summary>
        private bool trataSgc(string Resposta)
        {
            lDados.pStrDebugMensagem += "SGC lDados.Leitura =  " + "tamanho=" + Resposta.Length + " e o tamanho esperado é de " + lDados.sb.CmdTam[lDados.sb.CmdIndex] + Environment.NewLine;
            if (Resposta.Length != lDados.sb.CmdTam[lDados.sb.CmdIndex])
                return false;

            lDados.pStrDebugMensagem += "Completei SGC" + Environment.NewLine;
            if (Resposta == lStrValorNulo)
            {
                lDados.pDblSpankOriginal = 0.01;
            }
            else
            {
                lDados.pDblSpankOriginal = mdlCVTHex.StrToDouble(Resposta);
            }


            if (lDados.pDblSpankOriginal > 30)
            {
                lDados.pDblSpankOriginal = 0.01;
            }
            else if (lDados.pDblSpankOriginal < 0.01)
            {
                lDados.pDblSpankOriginal = 0.01;
            }

            lDados.pDblSpank = lDados.pDblSpankOriginal;
            lDados.sb.CmdIndex = Convert.ToInt16(lDados.sb.CmdIndex + 1);
            return true;
        }

        String trechoParaAnalise = "";
        int indiceDoCheckSum = 0;
 
        /// <summary>
        /// Works out the layout version from the first SZR reply and sets up the command table for
        /// it. It returns the version (0 or more), or -1 when it has swapped commands and the next
        /// reply must be checked again.
        /// </summary>
        private int VerificaVersao(String Resposta)
        {
            int aIntVersao = 0;
            // A valid version sets 13 parameters. Version 2 and above use start address 100 and
            // eight-character replies. Version 3 and above raise this to 37 parameters and a
            // command count of 2. Below 2 it uses start 200 and four-character replies.
            AnalisaVersao lOVersao = new AnalisaVersao(Resposta);            
            if (lOVersao.isVersaoValida() == true)
            {                
                aIntVersao = lOVersao.getVersao();
                lDados.sb.ParmCount = 13;
                if (aIntVersao >= 2)
                {
                    lDados.sb.SZR_INICIO = 100;
                    lDados.sb.CmdTam[1] = 8;
                    if (aIntVersao >= 3)
                    { lDados.sb.ParmCount = 37;
                        lDados.sb.CmdCount = 2;
                    }
                }
                else
                {
                    lDados.sb.SZR_INICIO = 200;
                    lDados.sb.CmdTam[1] = 4;
                }               

                blnChecouVersao = true;
                // Parametro is rebuilt here, so anything stored before detection is dropped.
                lDados.sb.SzrIndex = lDados.sb.CelIndex + lDados.sb.SZR_INICIO;
                lDados.sb.Parametro = new String[lDados.sb.ParmCount + 1];


                return aIntVersao;
            }
            else if (lDados.sb.Cmd[1] == "SCC")
            {
                // When the reply is not a valid version and SCC still sits at index 1, the order
                // is switched: SZR moves to index 1 and "SCC01," to index 3, four-character
                // replies at start 200 are used, and the query is rebuilt at once. With CelIndex 1
                // this gives Cmd[CmdIndex] + "02,01?;".
                lDados.sb.Cmd[3] = "SCC01,";
                lDados.sb.Cmd[1] = "SZR";
                lDados.sb.CmdTam[1] = 4;
                lDados.sb.SZR_INICIO = 200;
                lDados.sb.SzrIndex = lDados.sb.CelIndex + lDados.sb.SZR_INICIO;
                lDados.pStrCmd = lDados.sb.Cmd[lDados.sb.CmdIndex];
                lDados.pStrCmd = lDados.pStrCmd + lDados.sb.SzrIndex.ToString("0000").Substring(0, 2) + ",";
                lDados.pStrCmd = lDados.pStrCmd + lDados.sb.SzrIndex.ToString("0000").Substring(2, 2);
                lDados.pStrCmd = lDados.pStrCmd + "?;";
                return -1;
            }
            else
            { 
                // Any other invalid reply is treated as version 0: four-character replies from
                // start 100, 15 parameters, and the query rebuilt for the current address, which
                // with CelIndex 1 ends in "01,01?;".
                lDados.sb.CmdTam[1] = 4;
                lDados.sb.SZR_INICIO = 100;
                aIntVersao = 0;
                blnChecouVersao = true;
                lDados.sb.SzrIndex = lDados.sb.CelIndex + lDados.sb.SZR_INICIO;
                lDados.sb.ParmCount = 15;
                lDados.sb.Parametro = new String[lDados.sb.ParmCount + 1];
                lDados.pStrCmd = lDados.sb.Cmd[lDados.sb.CmdIndex];
                lDados.pStrCmd = lDados.pStrCmd + lDados.sb.SzrIndex.ToString("0000").Substring(0, 2) + ",";
                lDados.pStrCmd = lDados.pStrCmd + lDados.sb.SzrIndex.ToString("0000").Substring(2, 2);
                lDados.pStrCmd = lDados.pStrCmd + "?;";

                return 0;
            }              
            
        }

        /// <summary>
        /// Opens the progress form modally over lOwner; this call blocks until FinalizaLeitura
        /// closes the form.
        /// </summary>
        private void tmrAbreFrmJumper_Tick(object sender, EventArgs e)
        {
            // The timer is switched off first, so it fires only once and does not try to open the
            // dialog again while the modal loop is running.
            tmrAbreFrmJumper.Enabled = false;
            loFrmJumper.ShowDialog(lOwner);
        }
    }
}
