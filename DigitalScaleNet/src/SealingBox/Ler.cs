/*
 * Reads the stored parameters of a sealing box one reply at a time. LerSealingBox receives each
 * reply, and a handler chosen by the current slot in lDados.sb (or by the sbv2 command list)
 * validates and stores it, leaving the next command text in lDados.pStrCmd. The first SCC reply
 * reveals the device version. The version fixes the parameter count and the address start, and it
 * picks which DadosVersao method maps the collected Parametro slots into the DigitalScale fields.
 * All position state lives in lDados and in this object's fields, so replies must arrive in the
 * order the commands were issued. A modal jumper dialog, opened and closed through one-millisecond
 * timers on the owner's thread, shows progress and errors, and FinalizarLeitura resets the command
 * state, computes the hash and raises LeituraFinalizada.
 */
using DigitalScaleNet.Auxiliar;
using DigitalScaleNet.Constantes;
using DigitalScaleNet.Modelo;
using Fncbase;
using Fennerix.Localization;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using static DigitalScaleNet.DigitalScale;

namespace DigitalScaleNet.SealingBox
{
    /// <summary>
    /// The counters it relies on (CmdIndex, CelIndex, SzrIndex, ParmCount) live in the shared
    /// DigitalScale object, so two instances reading through the same lDados at once would
    /// overwrite each other's position.
    /// </summary>
    class Ler
    {
        /// <summary>
        /// Shared scale model: holds the command tables in sb and sbv2, the command to send in
        /// pStrCmd, and every field the DadosVersao methods fill.
        /// </summary>
        DigitalScale lDados = null;
        /// <summary>
        /// Progress and error dialog, created in trataJmp on the first JMP reply or supplied
        /// through JumperForm. MostrarErro, MostrarMensagem and exibirProgresso expect it to be set
        /// before any reply is handled.
        /// </summary>
        frmJumper loFrmJumper = null;
        /// <summary>
        /// Version returned by VerificaVersao: -1 after the first unrecognised SCC reply, 0 for the
        /// oldest layout, otherwise the analysed version. It selects the cell offsets in trataSgc
        /// and the DadosVersao method in completeiScc.
        /// </summary>
        int lIntVersao = 0;

        /// <summary>
        /// Se "true" pergunta se o jumper está no local correto.
        /// </summary>
        bool blnPediuJumper = false;

        /// <summary>
        /// Se "true" já verificou a versão da Sealing Box pelo comando SCC.
        /// </summary>
        bool blnChecouVersao = false;
        /// <summary>
        /// Supplies ProximaPosicaoValida, whose result replaces SzrIndex in trataScc before each
        /// SCC reply is decoded.
        /// </summary>
        private SealingBoxMap oSealingBoxMap = new SealingBoxMap();
        /// <summary>
        /// Set by FinalizarLeitura once all commands have been answered, and exposed through
        /// LeuSealingBox.
        /// </summary>
        bool lBlnLeuSealingBox = false;
        /// <summary>
        /// Control whose thread runs every dialog update through Invoke; it must have a created
        /// handle for as long as the reading runs.
        /// </summary>
        private Control lOwner = null;
        /// <summary>
        /// True when reading a backup. It suppresses the per-parameter messages, skips the SCC
        /// length check, completes the SCC block after one reply, and stops FinalizarLeitura before
        /// pesoMinimo and the event.
        /// </summary>
        private bool lblnLendoBkp = false;
        private Timer tmrAbreFrmJumper;
        private Timer tmrFecharFrmJumper;
        /// <summary>
        /// Position in sb.Parametro where the stored checksum sits, taken from
        /// lDados.GetIndiceDoChecksum once the version is known; it is read only for version 3 and
        /// above.
        /// </summary>
        private int indiceDoCheckSum;
        /// <summary>
        /// Accumulates every field closed while decoding the SCC stream.
        /// </summary>
        private string buffSb;
        /// <summary>
        /// Previous character of the SCC stream, used to recognise two-character escape sequences.
        /// It is a field so that a sequence split between two replies is still recognised.
        /// </summary>
        private string carOld = "";
        /// <summary>
        /// Field under construction in the SCC stream; it is kept between replies so a field cut
        /// across two replies continues in the next one.
        /// </summary>
        private string buffTemp = "";

        /// <summary>
        /// Raised after a complete reading that is not a backup.
        /// </summary>
        public delegate void LeituraFinalizadaEventHandler();

        public delegate void FalhaAoValidarDadosEventHandler(bool lendoBackup);

        public event LeituraFinalizadaEventHandler LeituraFinalizada;

        /// <summary>
        /// Receives the message built by exibeResultadoDoTeste when the box echoes the JMP command
        /// back.
        /// </summary>
        public delegate void TesteDaSealingBoxRealizadoEventHandler(string aStrTestMessage);

        public event TesteDaSealingBoxRealizadoEventHandler TesteDaSealingBoxRealizado;

        /// <summary>
        /// Eight-character marker that the Carrega methods treat as an unfilled value; pieces equal
        /// to it take a default instead of being parsed.
        /// </summary>
        string lStrValorNulo = "ÿÿÿÿÿÿÿÿ";

        /// <summary>
        /// Last message passed to TesteDaSealingBoxRealizado.
        /// </summary>
        private string lStrTestMessage;

        /// <summary>
        /// Only stores its arguments; no command is built and no dialog is opened until replies
        /// arrive through LerSealingBox.
        /// </summary>
        public Ler(DigitalScale aDados, System.Windows.Forms.Control aOwner, bool aBlnLendobackup)
        {
            this.lblnLendoBkp = aBlnLendobackup;
            lDados = aDados;
            lOwner = aOwner;
        }

        public bool LeuSealingBox
        {
            get { return this.lBlnLeuSealingBox; }
            set { this.lBlnLeuSealingBox = value; }
        }

        /// <summary>
        /// Fechou o jumper do checksum do sealing box
        /// </summary>
        public bool FechouJumperForm { get; set; }
        /// <summary>
        /// The internal setter lets other code supply the dialog that the message helpers use when
        /// trataJmp has not created one.
        /// </summary>
        public frmJumper JumperForm { get => loFrmJumper; internal set => loFrmJumper = value; }

        /// <summary>
        /// Entry point for each reply. Passing mostrarProgresso false only suppresses the progress
        /// bar updates; messages and errors still go to the dialog.
        /// </summary>
        public void LerSealingBox(string aStrResposta, bool mostrarProgresso = true)
        {
            lerResposta(aStrResposta, mostrarProgresso);
        }

        /// <summary>
        /// Picks a handler for the reply, then either prepares the next command in lDados.pStrCmd
        /// or reports the failure. The sbv2 list is checked first, so while
        /// LendoEscrevendoParametros is set the CmdIndex slot is ignored. A CmdIndex that matches
        /// none of the four commands leaves ResultadoOk false, and the error is shown.
        /// </summary>
        private void lerResposta(string resposta, bool mostrarProgresso = true)
        {
            var ResultadoOk = false;
            var log = Ambiente.IsDebug;
            var mostrarErro = true;

            if (lDados.sbv2.LendoEscrevendoParametros)
            {
                // Each sbv2 command validates its own reply, and the index only moves on success,
                // so a rejected reply keeps the same command queued in pStrCmd.
                ResultadoOk = lDados.sbv2.Comandos[lDados.sbv2.IndiceComando].ValidarResposta(resposta);
            }
            else if (lDados.sb.CmdIndex == Convert.ToInt16(SealingBoxCMD.JMP))
            {
                ResultadoOk = trataJmp(resposta);
                if (!ResultadoOk && resposta == "1")
                    mostrarErro = false; //Se for resposta 1 no jump, a sealing box ainda está na mesma senha. deve atualizar a senha do cliente para não exibir o erro repitidas vezes.
            }
            else if (lDados.sb.CmdIndex == Convert.ToInt16(SealingBoxCMD.SCC))
            {
                ResultadoOk = trataScc(resposta);
            }
            else if (lDados.sb.CmdIndex == Convert.ToInt16(SealingBoxCMD.SGC))
            {
                ResultadoOk = trataSgc(resposta);
            }
            else if (lDados.sb.CmdIndex == Convert.ToInt16(SealingBoxCMD.SGC01))
            {
                ResultadoOk = trataSgc01(resposta);
            }

            // On success the handlers have already advanced CmdIndex and CelIndex, so every step
            // below works with the new position.
            if (ResultadoOk)
            {
                if (lDados.sbv2.LendoEscrevendoParametros)
                {
                    lDados.sbv2.IndiceComando++;
                    if (mostrarProgresso)
                    { exibirProgresso(lDados.sbv2.IndiceComando, lDados.sbv2.Comandos.Count); }
                    if (!lblnLendoBkp)
                    {
                        MostrarMensagem(Strings.LendoParametro + " SbV2 " + lDados.sbv2.IndiceComando + "...");
                    }
                    //Ler próximo comando ou finalizar a leitura.
                    if (lDados.sbv2.IndiceComando < lDados.sbv2.Comandos.Count)
                    {
                        lDados.pStrCmd = lDados.sbv2.Comandos[lDados.sbv2.IndiceComando].ComandoFormatado;
                    }
                    else
                    {
                        // Cleared before dadosSbv2 and FinalizarLeitura so that any later reply is
                        // no longer routed to the sbv2 list.
                        lDados.sbv2.LendoEscrevendoParametros = false;
                        dadosSbv2();
                        FinalizarLeitura();
                    }
                }
                else
                {
                    if (mostrarProgresso)
                    {
                        // Progress uses CelIndex against ParmCount, so the SCC parameters and the
                        // per-cell replies share the same scale.
                        exibirProgresso(lDados.sb.CelIndex, lDados.sb.ParmCount);
                    }
                    // Built from the position the handler left: for example, CmdIndex 1 with
                    // SzrIndex 101 gives "SCC01,01?;".
                    lDados.pStrCmd = ProximoComando();

                    if (!lblnLendoBkp)
                    {
                        // The message shows slot, cell counter and address, for example " 1,5
                        // (105)" for slot 1, cell 5, address 105.
                        MostrarMensagem(Strings.LendoParametro + " " + lDados.sb.CmdIndex + "," + lDados.sb.CelIndex + " (" + lDados.sb.SzrIndex + ")...");
                    }
                    // From version 3 VerificaVersao sets CmdCount to 2, so the reading ends once
                    // the SCC block is complete. Boxes flagged isSbV2 then continue with the
                    // network settings list before finishing.
                    if (lDados.sb.CmdIndex >= lDados.sb.CmdCount)
                    {
                        if (lDados.isSbV2 == true)
                        {
                            iniciarLeituraSbv2();
                        }
                        else { FinalizarLeitura(); }
                    }
                }
            }
            else
            {
                if (mostrarErro)
                {
                    // The sent command and the reply are both shown as character codes, because
                    // replies may hold characters that do not print.
                    MostrarErro(exibirEmHexa(lDados.pStrCmd), exibirEmHexa(resposta));
                }

            }
        }

        /// <summary>
        /// Writes each character's code as at least two uppercase hex digits separated by spaces:
        /// "A1" becomes "41 31". A code above 0xFF prints with more digits.
        /// </summary>
        private string exibirEmHexa(string texto)
        {
            return string.Join(" ", texto.Select(c => ((int)c).ToString("X2")));
        }

        /// <summary>
        /// Marks the reading done, closes the jumper dialog and puts lDados.sb back into its
        /// starting layout. The slots become JMP, SCC, SGC01 and SGC, with CmdIndex 0 and CelIndex
        /// 1. The address start becomes 100, so SzrIndex is 101, and a fresh 39-slot array is made
        /// for 38 parameters.
        /// </summary>
        private void FinalizarLeitura()
        {
            lBlnLeuSealingBox = true;
            blnPediuJumper = false;
            // For a CLM8 scale the dialog stays open and shows the CLM8 parameter message instead
            // of being closed.
            if (!lDados.IsClm8)
            { FecharFrmJumper(); }
            else { MostrarMensagem(Strings.LendoParâmetrosDoCLM8 ?? ""); }

            lDados.pStrDebugMensagem = lDados.pStrDebugMensagem + "Completei a Leitura da sealing box" + Environment.NewLine;

            lDados.sb.CmdIndex = 0;
            lDados.sb.CelIndex = 1;
            lDados.sb.SZR_INICIO = 100;
            lDados.sb.CmdTam[1] = 8;
            lDados.sb.SzrIndex = lDados.sb.CelIndex + lDados.sb.SZR_INICIO;
            lDados.sb.ParmCount = 38;
            lDados.sb.Parametro = new string[lDados.sb.ParmCount + 1];
            lDados.sb.Cmd[0] = "IGN0;JMP";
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
            // The hash covers capacity, decimal places, increment, serial number, cell count,
            // version and converter type, so a change to any of these read values changes hashSb.
            var dadosHash = new Modelo.DadosHash
            {
                Capacidade = lDados.capacidade,
                CasasDecimais = lDados.casasDecimais,
                Incremento = lDados.incremento,
                NumeroDeSerie = lDados.numeroDeSerie,
                CelQtde = lDados.celQtde,
                VersaoFennerix = lDados.versaoFennerix,
                TipoAd = lDados.tipoAd.ToString(),
            };

            lDados.hashSb = dadosHash.CalcularHash();
            var log = Ambiente.IsDebug;
            // A backup reading ends here, without computing the minimum weight or raising
            // LeituraFinalizada.
            if (lblnLendoBkp)
            { return; }

            pesoMinimo();
            if (LeituraFinalizada != null)
            {
                LeituraFinalizada();
            }
        }

        /// <summary>
        /// Minimum weight is 20 increments expressed in units: 20 × incremento × 10^-casasDecimais.
        /// With incremento 5 and 1 decimal place this gives 10, shown as "10 kg". With incremento 2
        /// and 3 decimal places it gives 0.04, which is stored as 0 in pIntPesoMin and shown as "40
        /// g".
        /// </summary>
        public void pesoMinimo()
        {
            var valor = 20 * lDados.incremento * (Math.Pow(10, -1 * lDados.casasDecimais));
            // Convert.ToInt32 rounds to the nearest integer with halves to even, so pIntPesoMin is
            // 0 for any value below 0.5 and 2 for exactly 2.5.
            var teste = Convert.ToInt32(valor);
            lDados.pIntPesoMin = teste;
            if (valor >= 1)
                lDados.pStrPesoMin = teste.ToString() + " kg";
            else
                lDados.pStrPesoMin = Convert.ToString(Convert.ToInt32(valor * 1000)) + " g";
        }
        
        /// <summary>
        /// Builds the command text for the current slot. Slot 3 appends the two-digit cell index
        /// and slot 1 appends the four-digit address split as "HH,LL"; every command ends with
        /// "?;". For example, CelIndex 5 in slot 3 gives "SGC05?;", and slot 0 gives "IGN0;JMP?;".
        /// </summary>
        private string ProximoComando()
        {
            string lStrCmdTemp = null;
            //'Proximo Comando a Ler
            lStrCmdTemp = lDados.sb.Cmd[lDados.sb.CmdIndex];
            if (lDados.sb.CmdIndex == 3)
            {
                lStrCmdTemp += lDados.sb.CelIndex.ToString("00");
            }
            else if (lDados.sb.CmdIndex == 1)
            {
                // ToString("0000") only pads, so an address above 9999 gives five digits, and the
                // two Substring calls then take only the first four.
                lStrCmdTemp += lDados.sb.SzrIndex.ToString("0000").Substring(0, 2) + ",";
                lStrCmdTemp += lDados.sb.SzrIndex.ToString("0000").Substring(2, 2);
            }
            lStrCmdTemp += "?;";
            return lStrCmdTemp;
        }

        /// <summary>
        /// Handles the jumper step. The first call opens the dialog. A "0" reply accepts the step
        /// and moves to the next slot. A reply equal to the sent command is taken as the box's test
        /// echo, and anything else reports String116. Only "0" returns true.
        /// </summary>
        private bool trataJmp(string resposta)
        {

            var lResult = false;
            // blnPediuJumper keeps the dialog from being created again on later JMP replies;
            // FecharFrmJumper and FinalizarLeitura clear it.
            if (!blnPediuJumper)
            {
                blnPediuJumper = true;
                // The dialog is created on the owner's thread but shown from a one-millisecond
                // timer tick, so Invoke returns at once instead of waiting for the modal
                // ShowDialog to close.
                lOwner.Invoke(new MethodInvoker(() =>
                {
                    loFrmJumper = new frmJumper();
                    loFrmJumper.lblMsg.Text = Strings.LendoParametro + lDados.sb.CmdIndex + "...";
                    loFrmJumper.OcultarBotao();
                    tmrAbreFrmJumper = new Timer();
                    tmrAbreFrmJumper.Tick += tmrAbreFrmJumper_Tick;
                    tmrAbreFrmJumper.Interval = 1;
                    tmrAbreFrmJumper.Enabled = true;
                }));
            }

            if (resposta == "0")
            {
                //'O comando foi reconhecido
                lResult = true;
                // Clears any String116 error left by an earlier JMP reply.
                lDados.pStrCellsError = "";
                lDados.sb.CmdIndex++;
                lOwner.Invoke(new MethodInvoker(() => {
                    loFrmJumper.lblMsg.Text = Strings.LendoParametro + lDados.sb.CmdIndex + "...";
                    loFrmJumper.btnCancela.Visible = false;
                }));
                // Forces the next SCC reply through VerificaVersao again.
                blnChecouVersao = false;
            }
            else if (resposta == lDados.pStrCmd)
            {
                // The echo path hands exibeResultadoDoTeste to lDados as ExecutaRotinaLft and sets
                // pBlnStop. It still returns false, so lerResposta reports the reply through
                // MostrarErro.
                lDados.ExecutaRotinaLft = exibeResultadoDoTeste;
                lDados.pBlnStop = true;
            }
            else
            {
                MostrarMensagem(Strings.String116);
                lDados.pStrCellsError = Strings.String116;
            }
            return lResult;
        }

        /// <summary>
        /// Stamps the pass message with the local date and time and raises
        /// TesteDaSealingBoxRealizado only if it has subscribers.
        /// </summary>
        private void exibeResultadoDoTeste()
        {
            lStrTestMessage = Strings.ASealingBoxPassouNoTeste + " (" + DateTime.Now.ToString() + ");";

            if (TesteDaSealingBoxRealizado != null)
            {
                TesteDaSealingBoxRealizado(lStrTestMessage);
            }
        }

        /// <summary>
        /// Reads one calibration value per reply and maps CelIndex to the array it belongs to. For
        /// version 2 and above CelIndex starts at 2 (set by completeiScc). With celQtde 4, indices
        /// 2–5 are cell spans 0–3, 6–9 are zero cells 0–3, and 10–11 are section spans 0–1. A reply
        /// of the wrong length is rejected without moving the index.
        /// </summary>
        private bool trataSgc(string Resposta)
        {
            int lIntSecao = 0;
            int TotalZeroCell = 0;
            lDados.pStrDebugMensagem = lDados.pStrDebugMensagem + "SCC(" + (lDados.sb.CelIndex - 1) + ") lDados.Leitura =  tamanho=" + Resposta.Length + " e o tamanho esperado é de " + lDados.sb.CmdTam[lDados.sb.CmdIndex] + Environment.NewLine;
            if (Resposta.Length != lDados.sb.CmdTam[lDados.sb.CmdIndex])
            {
                return false;
            }

            //Celula
            if (lDados.sb.CelIndex > (2 * lDados.celQtde) + 1)
            {
                lIntSecao = lDados.sb.CelIndex - 2 - (2 * lDados.celQtde);
                // A section span that is the marker, at most 0.01 or above 30 becomes 1.
                lDados.pDblSpanSecaoK[lIntSecao] = Convert.ToDouble(Resposta == "ÿÿÿÿÿÿÿÿ" ? 1 : mdlCVTHex.StrToDoubleHex(Resposta, true));
                if (lDados.pDblSpanSecaoK[lIntSecao] <= 0.01)
                    lDados.pDblSpanSecaoK[lIntSecao] = 1;
                else if (lDados.pDblSpanSecaoK[lIntSecao] > 30)
                    lDados.pDblSpanSecaoK[lIntSecao] = 1;

            }
            else if (lDados.sb.CelIndex > (lDados.celQtde) + 1)
            {
                lIntSecao = lDados.sb.CelIndex - 2 - lDados.celQtde;
                // A zero cell that is the marker is stored as 1, not 0.
                lDados.pDblZeroCell[lIntSecao] = Convert.ToInt32(Resposta == "ÿÿÿÿÿÿÿÿ" ? 1 : mdlCVTHex.StrToDoubleHex(Resposta, true));
            }
            else
            {
                // Versions below 2 start CelIndex at 1, hence the different offset; both put the
                // first cell at position 0.
                if (lIntVersao >= 2)
                { lIntSecao = lDados.sb.CelIndex - 2; }
                else
                { lIntSecao = lDados.sb.CelIndex - 1; }
                lDados.pDblSpanCellK[lIntSecao] = Convert.ToDouble(Resposta == "ÿÿÿÿÿÿÿÿ" ? 1 : mdlCVTHex.StrToDoubleHex(Resposta, true));
                // Cell spans are bounded by absolute value, so a negative span between -30 and
                // -0.01 is kept as read.
                if (Math.Abs(lDados.pDblSpanCellK[lIntSecao]) > 30)
                    lDados.pDblSpanCellK[lIntSecao] = 1;
                else if (Math.Abs(lDados.pDblSpanCellK[lIntSecao]) < 0.01)
                    lDados.pDblSpanCellK[lIntSecao] = 1;
            }
            lDados.sb.CelIndex++;
            // && binds tighter than ||, so the block ends when a version below 2 has read celQtde
            // cells, or when any version passes 2×celQtde + celQtde/2 + 1. For celQtde 4 that
            // limit is 11, so the block ends once CelIndex reaches 12. With 3 cells the limit is
            // 8.5, so CelIndex 9 ends it after a single section.
            if (lIntVersao < 2 && lDados.sb.CelIndex > lDados.celQtde || lDados.sb.CelIndex > (2 * lDados.celQtde) + (lDados.celQtde / 2d) + 1)
            {
                //'vamos Ler Zero Cell
                TotalZeroCell = 0;
                for (int kcont = 0; kcont < lDados.celQtde; kcont++)
                {
                    // Version 2 and above sum the per-cell zeros into pLngZeroCal. Older versions
                    // spread the stored pLngZeroCal evenly, so 1000 over 4 cells gives 250 each.
                    // They also reset the first celQtde/2 section spans to 1; for 3 cells that is
                    // sections 0 and 1, since 1 < 1.5.
                    if (lIntVersao >= 2)
                    {
                        TotalZeroCell += lDados.pDblZeroCell[kcont];
                    }
                    else
                    {
                        lDados.pDblZeroCell[kcont] = Convert.ToInt32(Convert.ToDouble(lDados.pLngZeroCal) / lDados.celQtde);
                        if (kcont < lDados.celQtde / 2d)
                        {
                            lDados.pDblSpanSecaoK[kcont] = 1;
                        }
                    }
                }
                if (lIntVersao >= 2)
                {
                    lDados.pLngZeroCal = TotalZeroCell;
                }
                lDados.pStrDebugMensagem = lDados.pStrDebugMensagem + "Completei SCC" + Environment.NewLine;
                //'Le o próximo comando
                lDados.sb.CmdIndex++;
                lDados.sb.CelIndex = 1;
            }
            return true;
        }

        /// <summary>
        /// Handles each SCC reply. The first reply of a reading goes through VerificaVersao, and
        /// later replies are decoded into sb.Parametro. Version 0 stores one whole reply per
        /// parameter; other versions decode a character stream with escapes and field separators.
        /// Once ParmCount parameters are stored, completeiScc maps them into the scale fields.
        /// </summary>
        private bool trataScc(string Resposta)
        {
            lDados.pStrDebugMensagem = lDados.pStrDebugMensagem + "SCC(" + (lDados.sb.CelIndex - 1) + ") lDados.Leitura =  tamanho=" + Resposta.Length + " e o tamanho esperado é de " + lDados.sb.CmdTam[lDados.sb.CmdIndex] + Environment.NewLine;
            if (!lblnLendoBkp && Resposta.Length != lDados.sb.CmdTam[lDados.sb.CmdIndex])
            {
                return false;
            }
            if (blnChecouVersao == false)
            {
                lIntVersao = VerificaVersao(Resposta);
                // A result of -1 leaves blnChecouVersao false, so the following reply is analysed
                // again against the switched command set.
                if (lIntVersao >= 0)
                {
                    blnChecouVersao = true;

                    indiceDoCheckSum = lDados.GetIndiceDoChecksum(lIntVersao);

                }
                // Versions below 2 return false here and this reply is not stored. For -1 and 0,
                // VerificaVersao has already rebuilt pStrCmd.
                if (lIntVersao < 2)
                    return false;
            }

            lDados.sb.SzrIndex = oSealingBoxMap.ProximaPosicaoValida(lDados.sb.SzrIndex, lDados.sb.SZR_INICIO);

            // Version 0 stores each reply whole, so the fifth accepted reply lands in
            // Parametro[4]. The block ends once CelIndex passes ParmCount, which is 15 for this
            // version.
            if (lIntVersao == 0)
            {
                lDados.sb.Parametro[lDados.sb.CelIndex - 1] = Resposta;
                lDados.sb.CelIndex++;
                if (lDados.sb.CelIndex > lDados.sb.ParmCount)
                {
                    completeiScc();
                    return true;
                }
            }
            else
            {
                // Rules are checked in order. A Coringa followed by CoringAdic adds a literal
                // Coringa, and two Coringa in a row add a literal Separador. A Separador, or a
                // field already ending in CampoNulo, closes the field. Any other character is
                // appended unless it is a Coringa, which waits in carOld until the next character
                // decides its meaning.
                for (int contResp = 0; contResp < Resposta.Length; contResp++)
                {
                    string respostaLida = Resposta.Substring(contResp, 1);

                    // Every raw character, escapes included, goes into pStrDadosSealingBox, which
                    // completeiScc feeds to the checksum.
                    lDados.pStrDadosSealingBox += respostaLida;

                    if (respostaLida == lDados.sb.CoringAdic && carOld == lDados.sb.Coringa)
                    {
                        buffTemp += lDados.sb.Coringa;
                        // Resetting carOld to CoringNul stops an escape character from also
                        // pairing with the next one. For example, three Coringa in a row give one
                        // Separador followed by one pending Coringa.
                        carOld = lDados.sb.CoringNul;
                    }
                    else if (respostaLida == lDados.sb.Coringa && carOld == respostaLida)
                    {
                        buffTemp += lDados.sb.Separador;
                        carOld = lDados.sb.CoringNul;
                    }
                    else if (respostaLida == lDados.sb.Separador || buffTemp.EndsWith(lDados.sb.CampoNulo))
                    {

                        // The closed field goes into the slot before CelIndex; in this branch the
                        // current character itself is not added to any field.
                        lDados.sb.Parametro[lDados.sb.CelIndex - 1] = buffTemp;
                        lDados.sb.CelIndex++;
                        buffSb += buffTemp;
                        buffTemp = "";
                        carOld = lDados.sb.CoringNul;
                        if (lDados.sb.CelIndex > lDados.sb.ParmCount)
                        {
                            completeiScc();
                            return true;
                        }
                    }
                    else
                    {
                        if (respostaLida != lDados.sb.Coringa && respostaLida != lDados.sb.Separador)
                            buffTemp += respostaLida;
                        carOld = respostaLida;
                    }
                }
                // When reading a backup, the block is completed after this one reply, even if
                // fewer than ParmCount fields were closed.
                if (lblnLendoBkp)
                {
                    completeiScc();
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Ends the SCC block. It moves to the next slot and restarts the cell counter for the
        /// per-cell replies, at 2 for version 2 and above and at 1 otherwise. It then recomputes
        /// SzrIndex and maps sb.Parametro into the scale fields by version band: below 2, exactly
        /// 2, 3 to 7, and 8 and above.
        /// </summary>
        private void completeiScc()
        {
            lDados.pStrDebugMensagem = lDados.pStrDebugMensagem + "completei SZR" + Environment.NewLine;
            lDados.sb.CmdIndex++;
            if (lIntVersao >= 2)
            { lDados.sb.CelIndex = 2; }
            else
            { lDados.sb.CelIndex = 1; }
            lDados.sb.SzrIndex = lDados.sb.CelIndex + lDados.sb.SZR_INICIO;
            // From version 3 the block carries its checksum field; a block whose field does not
            // hold the checksum of the parameters is refused (DeuFalhaDeChecksum).
            if (lIntVersao >= 3)
            {
                var checksum = new ChecksumDosParametros(lDados);
                lDados.sb.DeuFalhaDeChecksum = lDados.sb.Parametro[indiceDoCheckSum] != checksum.pegaCheckSumAcumulado(lDados.pStrDadosSealingBox);
            }
            if (lIntVersao < 2)
            {
                DadosVersao_Old();
            }
            else if (lIntVersao == 2)
            {
                DadosVersao_2();
            }
            else if (lIntVersao < 8)
            {
                DadosVersao_3();
            }
            else
            {
                DadosVersao_8();
            }
        }
        /// <summary>
        /// Maps the oldest layout, where unfilled slots hold four-character markers. Slot 0 is the
        /// cell count, 1 the zero, 2 the capacity, 3 the increment, 4 the decimal places, 13 the
        /// year and 14 the converter type. It starts log.txt afresh and appends a numbered marker
        /// after each step, so the last marker in the file shows how far the mapping got.
        /// </summary>
        private bool DadosVersao_Old()
        {
            var NULL = "ÿÿÿÿ";
            string numeroDeSerie = null;

            var logpath = lDados.pStrPastaProgramData + "log.txt";

            System.IO.File.WriteAllText(logpath, "1 Inicio" + Environment.NewLine);
            lDados.pLngZeroCal = Convert.ToInt32(lDados.sb.Parametro[1] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[1], true));
            System.IO.File.AppendAllText(logpath, "2" + Environment.NewLine);
            lDados.capacidade = Convert.ToInt32(lDados.sb.Parametro[2] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[2], true));
            System.IO.File.AppendAllText(logpath, "3" + Environment.NewLine);
            lDados.incremento = Convert.ToInt32(lDados.sb.Parametro[3] == NULL ? 1 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[3], true));
            System.IO.File.AppendAllText(logpath, "4" + Environment.NewLine);
            lDados.casasDecimais = Convert.ToInt32(lDados.sb.Parametro[4] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[4], true));
            System.IO.File.AppendAllText(logpath, "5" + Environment.NewLine);
            // Increment outside 1..100 becomes 1.
            if (lDados.incremento <= 0 || lDados.incremento > 100)
            {
                lDados.incremento = 1;
            }
            System.IO.File.AppendAllText(logpath, "6" + Environment.NewLine);
            // The display mask gets one zero per decimal place, so 3 gives "0.000". Values outside
            // 1..9 give "0", but casasDecimais itself keeps the value read.
            if (lDados.casasDecimais > 0 && lDados.casasDecimais < 10)
            {
                lDados.pStrMasc = "0." + new string('0', lDados.casasDecimais);
            }
            else
            {
                lDados.pStrMasc = "0";
            }
            System.IO.File.AppendAllText(logpath, "7" + Environment.NewLine);
            lDados.celQtde = Convert.ToInt32(lDados.sb.Parametro[0] == NULL ? 1 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[0], true));
            System.IO.File.AppendAllText(logpath, "8" + Environment.NewLine);
            // Cell counts outside 1..16 become 1.
            if (lDados.celQtde <= 0 || lDados.celQtde > 16)
            {
                lDados.celQtde = 1;
            }
            System.IO.File.AppendAllText(logpath, "9" + Environment.NewLine);
            // Each of the eight serial parts is taken as stored or replaced by a space when
            // unfilled. The joined text is then trimmed, so unfilled parts at either end
            // disappear.
            numeroDeSerie = pegaParametro(SealingBoxParam.SB_NUM_SERIE_P1, " ", NULL);
            System.IO.File.AppendAllText(logpath, "10" + Environment.NewLine);
            numeroDeSerie += pegaParametro(SealingBoxParam.SB_NUM_SERIE_P2, " ", NULL);
            System.IO.File.AppendAllText(logpath, "11" + Environment.NewLine);
            numeroDeSerie += pegaParametro(SealingBoxParam.SB_NUM_SERIE_P3, " ", NULL);
            System.IO.File.AppendAllText(logpath, "12" + Environment.NewLine);
            numeroDeSerie += pegaParametro(SealingBoxParam.SB_NUM_SERIE_P4, " ", NULL);
            System.IO.File.AppendAllText(logpath, "13" + Environment.NewLine);
            numeroDeSerie += pegaParametro(SealingBoxParam.SB_NUM_SERIE_P5, " ", NULL);
            System.IO.File.AppendAllText(logpath, "14" + Environment.NewLine);
            numeroDeSerie += pegaParametro(SealingBoxParam.SB_NUM_SERIE_P6, " ", NULL);
            System.IO.File.AppendAllText(logpath, "15" + Environment.NewLine);
            numeroDeSerie += pegaParametro(SealingBoxParam.SB_NUM_SERIE_P7, " ", NULL);
            System.IO.File.AppendAllText(logpath, "16" + Environment.NewLine);
            numeroDeSerie += pegaParametro(SealingBoxParam.SB_NUM_SERIE_P8, " ", NULL);
            System.IO.File.AppendAllText(logpath, "17" + Environment.NewLine);
            lDados.numeroDeSerie = numeroDeSerie.Trim();
            lDados.pIntAno = Convert.ToInt32(lDados.sb.Parametro[13] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[13], true));
            System.IO.File.AppendAllText(logpath, "18" + Environment.NewLine);
            // A converter type whose conversion throws leaves tipoAd unchanged; this layout always
            // ends with serial communication.
            try
            {
                lDados.tipoAd = (TipoAD)Convert.ToInt32(lDados.sb.Parametro[14] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[14], true));
                System.IO.File.AppendAllText(logpath, "19" + Environment.NewLine);
            }
            catch (Exception ex)
            {

            }

            lDados.tipoComunicacaoAd = TipoComunicacao.serial;

            return true;
        }

        /// <summary>
        /// Retorna o valor do parametro, se não foi preenchido volta o valor padrão
        /// </summary>
        /// <param name="aParametro"></param>
        /// <param name="aStrPadrao"></param>
        /// <returns></returns>
        private string pegaParametro(SealingBoxParam aParametro, string aStrPadrao, string aStrValorNulo)
        {
            // Compares against the marker passed in, so the caller chooses between the four- and
            // eight-character forms.
            if (lDados.sb.Parametro[(int)aParametro] == aStrValorNulo)
            { return aStrPadrao; }
            else
            { return lDados.sb.Parametro[(int)aParametro] as string; }
        }

        /// <summary>
        /// Version 2 layout, shifted up by one slot from the old one: 1 is the cell count, 2 the
        /// zero, 3 the capacity, 4 the increment, 5 the decimal places, 6 the serial number, 7 the
        /// year and 8 the converter type. Slots 9–12 go raw into pStrModelo, pStrPortaria,
        /// pStrMarcaAutorizada and pStrDadosAutorizada. It appends to log.txt without clearing it.
        /// </summary>
        private bool DadosVersao_2()
        {
            string numeroDeSerie = null;
            var NULL = "ÿÿÿÿÿÿÿÿ";

            var logpath = lDados.pStrPastaProgramData + "log.txt";
            System.IO.File.AppendAllText(logpath, "1 Inicio" + Environment.NewLine);
            lDados.pLngZeroCal = Convert.ToInt32(lDados.sb.Parametro[2] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[2], true));
            System.IO.File.AppendAllText(logpath, "2" + Environment.NewLine);
            lDados.capacidade = Convert.ToInt32(lDados.sb.Parametro[3] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[3], true));
            System.IO.File.AppendAllText(logpath, "3" + Environment.NewLine);
            lDados.incremento = Convert.ToInt32(lDados.sb.Parametro[4] == NULL ? 1 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[4], true));
            System.IO.File.AppendAllText(logpath, "4" + Environment.NewLine);
            lDados.casasDecimais = Convert.ToInt32(lDados.sb.Parametro[5] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[5], true));
            System.IO.File.AppendAllText(logpath, "5" + Environment.NewLine);
            // Only a non-positive increment is replaced; this layout has no upper bound.
            if (lDados.incremento <= 0)
            {
                lDados.incremento = 1;
            }

            if (lDados.casasDecimais > 0 && lDados.casasDecimais < 10)
            {
                lDados.pStrMasc = "0." + new string('0', lDados.casasDecimais);
            }
            else
            {
                lDados.pStrMasc = "0";
            }
            System.IO.File.AppendAllText(logpath, "6" + Environment.NewLine);
            lDados.celQtde = Convert.ToInt32(lDados.sb.Parametro[1] == NULL ? 1 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[1], true));
            System.IO.File.AppendAllText(logpath, "7" + Environment.NewLine);
            // An out-of-range cell count becomes 1, and a single cell also sets the first section
            // span to 1.
            if (lDados.celQtde <= 0 || lDados.celQtde > 16)
            {
                lDados.pDblSpanSecaoK[0] = 1;
                lDados.celQtde = 1;
            }
            else if (lDados.celQtde == 1)
            {
                lDados.pDblSpanSecaoK[0] = 1;
            }
            System.IO.File.AppendAllText(logpath, "8" + Environment.NewLine);

            // The serial number is used as stored, with no marker check, and only trimmed.
            numeroDeSerie = lDados.sb.Parametro[6];
            System.IO.File.AppendAllText(logpath, "9" + Environment.NewLine);
            lDados.numeroDeSerie = numeroDeSerie.Trim();
            System.IO.File.AppendAllText(logpath, "10" + Environment.NewLine);
            lDados.pIntAno = Convert.ToInt32(lDados.sb.Parametro[7] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[7], true));
            System.IO.File.AppendAllText(logpath, "11" + Environment.NewLine);
            lDados.tipoAd = (TipoAD)Convert.ToInt32(lDados.sb.Parametro[8] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[8], true));
            System.IO.File.AppendAllText(logpath, "12" + Environment.NewLine);
            lDados.pStrModelo = lDados.sb.Parametro[9];
            System.IO.File.AppendAllText(logpath, "13" + Environment.NewLine);
            lDados.pStrPortaria = lDados.sb.Parametro[10];
            System.IO.File.AppendAllText(logpath, "14" + Environment.NewLine);
            lDados.pStrMarcaAutorizada = lDados.sb.Parametro[11];
            System.IO.File.AppendAllText(logpath, "15" + Environment.NewLine);
            lDados.pStrDadosAutorizada = lDados.sb.Parametro[12];
            lDados.tipoComunicacaoAd = TipoComunicacao.serial;
            return true;
        }

        /// <summary>
        /// Layout for versions 3 to 7, with numbers as hex text. Slots: 1 cell count, 2 zero, 3–6
        /// packed gain, cell spans, zero cells and section spans, 7 capacity, 8 increment, 9
        /// decimal places, 10 serial, 11 year, 12 converter type, and 13–16 model and authorisation
        /// strings. Then 17 calibration password, 18–23 and 25 email settings, 24 pStrMsgNorverio,
        /// 26–28 limits, 29 reference cells, 30 company, 32–34 communication type, IP and port, 36
        /// serial settings, and 37 weighnetIdSb.
        /// </summary>
        private bool DadosVersao_3()
        {
            string numeroDeSerie = null;
            var NULL = "ÿÿÿÿÿÿÿÿ";

            var logpath = lDados.pStrPastaProgramData + "log.txt";
            System.IO.File.AppendAllText(logpath, "1 Inicio" + Environment.NewLine);
            // Each group sits in its own try block, so a conversion error stops only its own
            // group. Fields set before the error keep their new values, and the following groups
            // still load.
            try
            {
                lDados.pLngZeroCal = Convert.ToInt32(lDados.sb.Parametro[2] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[2], true));
                lDados.capacidade = Convert.ToInt32(lDados.sb.Parametro[7] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[7], true));
                lDados.incremento = Convert.ToInt32(lDados.sb.Parametro[8] == NULL ? 1 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[8], true));
                lDados.casasDecimais = Convert.ToInt32(lDados.sb.Parametro[9] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[9], true));
                // Increment outside 1..200 becomes 1.
                if (lDados.incremento <= 0)
                {
                    lDados.incremento = 1;
                }
                else if (lDados.incremento > 200)
                {
                    lDados.incremento = 1;
                }
                // Unlike version 2, decimal places outside 1..9 are reset to 0 here, and that
                // value feeds the hash and pesoMinimo.
                if (lDados.casasDecimais > 0 && lDados.casasDecimais < 10)
                {
                    lDados.pStrMasc = "0." + new string('0', lDados.casasDecimais);
                }
                else
                {
                    lDados.casasDecimais = 0;
                    lDados.pStrMasc = "0";
                }
                System.IO.File.AppendAllText(logpath, "2" + Environment.NewLine);
                lDados.celQtde = Convert.ToInt32(lDados.sb.Parametro[1] == NULL ? 1 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[1], true));
                if (lDados.celQtde <= 0 || lDados.celQtde > 16)
                {
                    lDados.pDblSpanSecaoK[0] = 1;
                    lDados.celQtde = 1;
                }
                else if (lDados.celQtde == 1)
                {
                    lDados.pDblSpanSecaoK[0] = 1;
                }
            }
            catch (Exception ex) { }

            try
            {
                System.IO.File.AppendAllText(logpath, "3" + Environment.NewLine);
                numeroDeSerie = lDados.sb.Parametro[10];
                lDados.numeroDeSerie = numeroDeSerie.Trim();

                string weighnetIdSb = lDados.sb.Parametro[37];
                lDados.weighnetIdSb = weighnetIdSb == NULL ? "" : weighnetIdSb;

                var log = Ambiente.IsDebug;
                lDados.pIntAno = Convert.ToInt32(lDados.sb.Parametro[11] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[11], true));
                lDados.pStrModelo = lDados.sb.Parametro[13];
                lDados.pStrPortaria = lDados.sb.Parametro[14];
                lDados.pStrMarcaAutorizada = lDados.sb.Parametro[15];
                lDados.pStrDadosAutorizada = lDados.sb.Parametro[16];
            }
            catch (Exception ex) { }
            try
            {
                lDados.tipoAd = (TipoAD)Convert.ToInt32(lDados.sb.Parametro[12] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[12], true));
                lDados.tipoComunicacaoAd = (TipoComunicacao)Convert.ToInt32(lDados.sb.Parametro[32] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[32], true));
                // An unfilled port defaults to 5005, and an unfilled IP is replaced by a fixed
                // default address.
                lDados.portaTcpDoAd = Convert.ToInt32(lDados.sb.Parametro[34] == NULL ? 5005 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[34], true));
                lDados.ipDoAd = lDados.sb.Parametro[33];
                lDados.SerialSettings = lDados.sb.Parametro[36] == NULL ? 0 : mdlCVTHex.StrToIntHex(lDados.sb.Parametro[36], true);
                if (lDados.ipDoAd == NULL)
                {
                    lDados.ipDoAd = "192.168.0.100";
                }
                if (lDados.portaTcpDoAd < 0)
                {
                    lDados.portaTcpDoAd = 5005;
                }
            }
            catch (Exception ex)
            {
                // If any conversion in this group throws, the converter type falls back to PDCC_M
                // and communication to serial; fields assigned before the error keep their values.
                lDados.tipoAd = TipoAD.PDCC_M;
                lDados.tipoComunicacaoAd = TipoComunicacao.serial;
            }

            // Any communication type other than serial or ethernet, including an enum value
            // outside the known members, is forced to serial.
            if (lDados.tipoComunicacaoAd != TipoComunicacao.serial && lDados.tipoComunicacaoAd != TipoComunicacao.ethernet)
            {
                lDados.tipoComunicacaoAd = TipoComunicacao.serial;
            }

            try
            {
                // The four packed strings are parsed as hex, each split into 8-character pieces by
                // SeparaStringHex.
                System.IO.File.AppendAllText(logpath, "4" + Environment.NewLine);

                //'Carregando Valores das células (é o último enviado na serial)
                CarregaGanho(lDados.sb.Parametro[3], true);
                CarregaSpanCellK(lDados.sb.Parametro[4], true);
                CarregaZeroCell(lDados.sb.Parametro[5], true);
                CarregaSpanSecaoK(lDados.sb.Parametro[6], true);
            }
            catch (Exception ex)
            {
            }
            //'Carregando Valores extras
            System.IO.File.AppendAllText(logpath, "5" + Environment.NewLine);
            string pwdString = lDados.sb.Parametro[17];
            lDados.pStrMsgNorverio = lDados.sb.Parametro[24];
            // An empty or null slot keeps the previous password, and a slot that Decriptar cannot
            // read gets a fixed fallback text.
            if (!string.IsNullOrEmpty(pwdString))
            {
                try
                {
                    lDados.pStrSenhaCalibracao = lDados.Decriptar(pwdString);
                }
                catch (Exception)
                {
                    lDados.pStrSenhaCalibracao = "<calibration-password>";
                }
            }
            //'Carregando informações de envio de email / modo calibracao
            System.IO.File.AppendAllText(logpath, "6" + Environment.NewLine);
            // Each email setting goes through Decriptar with a default. Flags are decrypted text
            // turned into an int and then a bool, so "0" is false and any other integer is true. A
            // non-numeric flag throws and stops the group, leaving the later fields unchanged.
            try
            {
                System.IO.File.AppendAllText(logpath, "7:" + lDados.sb.Parametro[18] + Environment.NewLine);
                lDados.pStrEmailUsuario = lDados.Decriptar(lDados.sb.Parametro[18], "");

                System.IO.File.AppendAllText(logpath, "8:" + Environment.NewLine);
                lDados.pStrEmailSenha = lDados.Decriptar(lDados.sb.Parametro[19], "");

                System.IO.File.AppendAllText(logpath, "9:" + lDados.sb.Parametro[20] + Environment.NewLine);
                lDados.pStrEmailServidorSmtp = lDados.Decriptar(lDados.sb.Parametro[20], "");

                System.IO.File.AppendAllText(logpath, "10:" + lDados.sb.Parametro[21] + Environment.NewLine);
                lDados.pStrEmailPortaSmtp = lDados.Decriptar(lDados.sb.Parametro[21], "");

                System.IO.File.AppendAllText(logpath, "11:" + lDados.sb.Parametro[22] + Environment.NewLine);
                lDados.pBlnEmailSsl = Convert.ToBoolean(Convert.ToInt32(lDados.Decriptar(lDados.sb.Parametro[22], "0")));

                System.IO.File.AppendAllText(logpath, "12:" + lDados.sb.Parametro[23] + Environment.NewLine);
                lDados.pBlnEnviarEmail = Convert.ToBoolean(Convert.ToInt32(lDados.Decriptar(lDados.sb.Parametro[23], "0")));

                System.IO.File.AppendAllText(logpath, "13:" + lDados.sb.Parametro[23] + Environment.NewLine);
                System.IO.File.AppendAllText(logpath, "13.1" + Environment.NewLine);
                lDados.pStrEmailPara = lDados.Decriptar(lDados.sb.Parametro[25], "");

                System.IO.File.AppendAllText(logpath, "13.2" + Environment.NewLine);
                lDados.pStrEmpresa = lDados.sb.Parametro[30];
            }
            catch (Exception ex)
            {
            }

            //'Carregando maximos
            System.IO.File.AppendAllText(logpath, "14" + Environment.NewLine);
            try
            {
                // These limits pass through Convert.ToInt32, so fractions are rounded and a stored
                // 4.6 becomes 5. Unfilled slots default to 10, 5 and 27000.
                lDados.pDblDerivacaoMaxima = Convert.ToInt32(lDados.sb.Parametro[26] == NULL ? 10.0 : mdlCVTHex.StrToDoubleHex(lDados.sb.Parametro[26], true));
                lDados.pDblDerivacaoInstantania = Convert.ToInt32(lDados.sb.Parametro[27] == NULL ? 5.0 : mdlCVTHex.StrToDoubleHex(lDados.sb.Parametro[27], true));
                lDados.pDblPesoMaxSecao = Convert.ToInt32(lDados.sb.Parametro[28] == NULL ? 27000.0 : mdlCVTHex.StrToDoubleHex(lDados.sb.Parametro[28], true));
            }
            catch (Exception ex)
            {
            }

            //'Carregando Ref Cells
            System.IO.File.AppendAllText(logpath, "15" + Environment.NewLine);
            try
            {
                CarregaRefCell(lDados.sb.Parametro[29], true);
            }
            catch (Exception ex)
            {
            }
            System.IO.File.AppendAllText(logpath, "16" + Environment.NewLine);
            return true;
        }

        /// <summary>
        /// Carrega os dados versáo 8 da Digital Scale
        /// </summary>
        /// <returns></returns>
        private bool DadosVersao_8()
        {
            // Layout for version 8 and above. It uses the same slot map as version 3, but parses
            // numbers with mdlCVTHex.StrToInt and StrToDouble instead of the hex readers, and
            // splits the packed arrays on commas (isHex false).
            string numeroDeSerie = null;
            var NULL = "ÿÿÿÿÿÿÿÿ";

            var logpath = lDados.pStrPastaProgramData + "log.txt";
            System.IO.File.AppendAllText(logpath, "1 Inicio" + Environment.NewLine);
            try
            {
                lDados.pLngZeroCal = Convert.ToInt32(lDados.sb.Parametro[2] == NULL ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[2]));
                lDados.capacidade = Convert.ToInt32(lDados.sb.Parametro[7] == NULL ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[7]));
                lDados.incremento = Convert.ToInt32(lDados.sb.Parametro[8] == NULL ? 1 : mdlCVTHex.StrToInt(lDados.sb.Parametro[8]));
                lDados.casasDecimais = Convert.ToInt32(lDados.sb.Parametro[9] == NULL ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[9]));
                if (lDados.incremento <= 0)
                {
                    lDados.incremento = 1;
                }
                else if (lDados.incremento > 200)
                {
                    lDados.incremento = 1;
                }
                if (lDados.casasDecimais > 0 && lDados.casasDecimais < 10)
                {
                    lDados.pStrMasc = "0." + new string('0', lDados.casasDecimais);
                }
                else
                {
                    lDados.casasDecimais = 0;
                    lDados.pStrMasc = "0";
                }
                System.IO.File.AppendAllText(logpath, "2" + Environment.NewLine);
                lDados.celQtde = Convert.ToInt32(lDados.sb.Parametro[1] == NULL ? 1 : mdlCVTHex.StrToInt(lDados.sb.Parametro[1]));
                if (lDados.celQtde <= 0 || lDados.celQtde > 16)
                {
                    lDados.pDblSpanSecaoK[0] = 1;
                    lDados.celQtde = 1;
                }
                else if (lDados.celQtde == 1)
                {
                    lDados.pDblSpanSecaoK[0] = 1;
                }
            }
            catch (Exception ex) { }

            try
            {
                System.IO.File.AppendAllText(logpath, "3" + Environment.NewLine);
                numeroDeSerie = lDados.sb.Parametro[10];
                lDados.numeroDeSerie = numeroDeSerie.Trim();

                string weighnetIdSb = lDados.sb.Parametro[37];
                lDados.weighnetIdSb = weighnetIdSb == NULL ? "" : weighnetIdSb;

                var log = Ambiente.IsDebug;
                lDados.pIntAno = Convert.ToInt32(lDados.sb.Parametro[11] == NULL ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[11]));
                lDados.pStrModelo = lDados.sb.Parametro[13];
                lDados.pStrPortaria = lDados.sb.Parametro[14];
                lDados.pStrMarcaAutorizada = lDados.sb.Parametro[15];
                lDados.pStrDadosAutorizada = lDados.sb.Parametro[16];
            }
            catch (Exception ex) { }
            try
            {
                lDados.tipoAd = (TipoAD)Convert.ToInt32(lDados.sb.Parametro[12] == NULL ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[12]));
                lDados.tipoComunicacaoAd = (TipoComunicacao)Convert.ToInt32(lDados.sb.Parametro[32] == NULL ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[32]));
                lDados.portaTcpDoAd = Convert.ToInt32(lDados.sb.Parametro[34] == NULL ? 5005 : mdlCVTHex.StrToInt(lDados.sb.Parametro[34]));
                lDados.ipDoAd = lDados.sb.Parametro[33];
                lDados.SerialSettings = lDados.sb.Parametro[36] == NULL ? 0 : mdlCVTHex.StrToInt(lDados.sb.Parametro[36]);
                if (lDados.ipDoAd == NULL)
                {
                    lDados.ipDoAd = "192.168.0.100";
                }
                if (lDados.portaTcpDoAd < 0)
                {
                    lDados.portaTcpDoAd = 5005;
                }
            }
            catch (Exception ex)
            {
                lDados.tipoAd = TipoAD.PDCC_M;
                lDados.tipoComunicacaoAd = TipoComunicacao.serial;
            }

            if (lDados.tipoComunicacaoAd != TipoComunicacao.serial && lDados.tipoComunicacaoAd != TipoComunicacao.ethernet)
            {
                lDados.tipoComunicacaoAd = TipoComunicacao.serial;
            }

            try
            {
                // With isHex false the packed strings are split on commas, one value per piece.
                System.IO.File.AppendAllText(logpath, "4" + Environment.NewLine);

                //'Carregando Valores das células (é o último enviado na serial)
                CarregaGanho(lDados.sb.Parametro[3], false);
                CarregaSpanCellK(lDados.sb.Parametro[4], false);
                CarregaZeroCell(lDados.sb.Parametro[5], false);
                CarregaSpanSecaoK(lDados.sb.Parametro[6], false);
            }
            catch (Exception ex)
            {
            }
            //'Carregando Valores extras
            System.IO.File.AppendAllText(logpath, "5" + Environment.NewLine);
            string pwdString = lDados.sb.Parametro[17];
            lDados.pStrMsgNorverio = lDados.sb.Parametro[24];
            if (!string.IsNullOrEmpty(pwdString))
            {
                try
                {
                    lDados.pStrSenhaCalibracao = lDados.Decriptar(pwdString);
                }
                catch (Exception)
                {
                    lDados.pStrSenhaCalibracao = "<calibration-password>";
                }
            }
            //'Carregando informações de envio de email / modo calibracao
            System.IO.File.AppendAllText(logpath, "6" + Environment.NewLine);
            try
            {
                System.IO.File.AppendAllText(logpath, "7:" + lDados.sb.Parametro[18] + Environment.NewLine);
                lDados.pStrEmailUsuario = lDados.Decriptar(lDados.sb.Parametro[18], "");

                System.IO.File.AppendAllText(logpath, "8:" + Environment.NewLine);
                lDados.pStrEmailSenha = lDados.Decriptar(lDados.sb.Parametro[19], "");

                System.IO.File.AppendAllText(logpath, "9:" + lDados.sb.Parametro[20] + Environment.NewLine);
                lDados.pStrEmailServidorSmtp = lDados.Decriptar(lDados.sb.Parametro[20], "");

                System.IO.File.AppendAllText(logpath, "10:" + lDados.sb.Parametro[21] + Environment.NewLine);
                lDados.pStrEmailPortaSmtp = lDados.Decriptar(lDados.sb.Parametro[21], "");

                System.IO.File.AppendAllText(logpath, "11:" + lDados.sb.Parametro[22] + Environment.NewLine);
                lDados.pBlnEmailSsl = Convert.ToBoolean(Convert.ToInt32(lDados.Decriptar(lDados.sb.Parametro[22], "0")));

                System.IO.File.AppendAllText(logpath, "12:" + lDados.sb.Parametro[23] + Environment.NewLine);
                lDados.pBlnEnviarEmail = Convert.ToBoolean(Convert.ToInt32(lDados.Decriptar(lDados.sb.Parametro[23], "0")));

                System.IO.File.AppendAllText(logpath, "13:" + lDados.sb.Parametro[23] + Environment.NewLine);
                System.IO.File.AppendAllText(logpath, "13.1" + Environment.NewLine);
                lDados.pStrEmailPara = lDados.Decriptar(lDados.sb.Parametro[25], "");

                System.IO.File.AppendAllText(logpath, "13.2" + Environment.NewLine);
                lDados.pStrEmpresa = lDados.sb.Parametro[30];
            }
            catch (Exception ex)
            {
            }

            //'Carregando maximos
            System.IO.File.AppendAllText(logpath, "14" + Environment.NewLine);
            try
            {
                // Stored as doubles, unlike the version 3 path, so fractions are kept.
                lDados.pDblDerivacaoMaxima = lDados.sb.Parametro[26] == NULL ? 10.0 : mdlCVTHex.StrToDouble(lDados.sb.Parametro[26]);
                lDados.pDblDerivacaoInstantania = lDados.sb.Parametro[27] == NULL ? 5.0 : mdlCVTHex.StrToDouble(lDados.sb.Parametro[27]);
                lDados.pDblPesoMaxSecao = lDados.sb.Parametro[28] == NULL ? 27000.0 : mdlCVTHex.StrToDouble(lDados.sb.Parametro[28]);
            }
            catch (Exception ex)
            {
            }

            //'Carregando Ref Cells
            System.IO.File.AppendAllText(logpath, "15" + Environment.NewLine);
            try
            {
                CarregaRefCell(lDados.sb.Parametro[29], false);
            }
            catch (Exception ex)
            {
            }
            System.IO.File.AppendAllText(logpath, "16" + Environment.NewLine);
            return true;
        }

        /// <summary>
        /// Copies the sbv2 replies into sbv2.Setting, looking each command up by name. The IP, mask
        /// and gateway replies are converted from bytes to text, and the port from bytes to an int.
        /// The authentication and encryption types are read as integers.
        /// </summary>
        private void dadosSbv2()
        {
            var sbv2 = lDados.sbv2;
            var nomeDaRede = sbv2.ProcurarComando(ComandosSb.SID).RespostaString;
            var senha = sbv2.ProcurarComando(ComandosSb.PWW).RespostaString;

            sbv2.Setting.Idn = sbv2.ProcurarComando(ComandosSb.IDN).RespostaString;
            sbv2.Setting.Ip = sbv2.ipBytesToString(sbv2.ProcurarComando(ComandosSb.SIP).RespostaString);
            sbv2.Setting.PortaTcp = sbv2.portaBytesToInt(sbv2.ProcurarComando(ComandosSb.PRT).RespostaString);
            sbv2.Setting.MascaraDeRede = sbv2.ipBytesToString(sbv2.ProcurarComando(ComandosSb.MSK).RespostaString);
            sbv2.Setting.GatewayPadrao = sbv2.ipBytesToString(sbv2.ProcurarComando(ComandosSb.GTW).RespostaString);
            sbv2.Setting.NomeDaRede = nomeDaRede;
            sbv2.Setting.Senha = senha;
            sbv2.Setting.TipoAutenticacao = sbv2.ProcurarComando(ComandosSb.AUT).RespostaInt;
            sbv2.Setting.TipoCriptografia = sbv2.ProcurarComando(ComandosSb.ENC).RespostaInt;

            if (Ambiente.IsDebug)
            {
                ////Teste
                var aux1 = sbv2.ProcurarComando(ComandosSb.SIP).RespostaString;
                var aux2 = sbv2.ipBytesToString(aux1);
                var aux3 = sbv2.ipStringToBytes(aux2);
                var aux4 = sbv2.ipBytesToString(aux3);

                var p1 = sbv2.ProcurarComando(ComandosSb.PRT).RespostaString;
                var p2 = sbv2.portaBytesToInt(p1);
                var p3 = sbv2.portaIntToBytes(p2);
                var p4 = sbv2.portaBytesToInt(p3);
            }
        }

        /// <summary>
        /// True only for NaN or either infinity; any finite value, however large, passes.
        /// </summary>
        private bool isInvalidNumber(double aDblNum)
        {
            if (double.IsNaN(aDblNum) || double.IsInfinity(aDblNum))
            { return true; }
            else
            { return false; }
        }
        /// <summary>
        /// Carrega o valor do span (ganho).
        /// </summary>
        /// <param name="aStrDado"></param>
        private void CarregaGanho(string aStrDado, bool isHex = true)
        {

            // In hex mode, the marker or any length other than eight gives 0.01. Afterwards NaN,
            // infinity, zero or negative values also become 0.01. There is no upper bound here,
            // unlike trataSgc01, and pDblSpank starts equal to the stored original.
            if (isHex)
            {
                if (aStrDado == lStrValorNulo || aStrDado.Length != lStrValorNulo.Length)
                {
                    lDados.pDblSpankOriginal = 0.01;
                }
                else
                    lDados.pDblSpankOriginal = mdlCVTHex.StrToDoubleHex(aStrDado, isHex);
            }
            else
            {
                lDados.pDblSpankOriginal = mdlCVTHex.StrToDoubleHex(aStrDado, isHex);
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
        /// Reads celQtde cell spans from the packed string. Each is replaced by 1 when it is the
        /// marker, not finite, or outside 0.01..30 in absolute value. In comma mode, fewer pieces
        /// than cells throws at the first missing index; the catch keeps the cells already set and
        /// leaves the rest unchanged.
        /// </summary>
        private void CarregaSpanCellK(string aStrDado, bool isHex = true)
        {
            //Carregando Span Cell
            try
            {

                //NOTA: Não existe cell K no versao 2.

                //'Carregando Span Cell - texto a partir do indice: 48
                //'TOTAL CELLS * 4 bytes = 64 bytes => tiramos um zero da string         
                string[] hexnumeros = SeparaStringHex(aStrDado, 8, isHex);
                //'Duas Strings de 8 Caracteres: 1 Char para cada cell é essa string que vem na sealing Box
                for (int kcont = 0; kcont < lDados.celQtde; kcont++)
                {
                    lDados.pDblSpanCellK[kcont] = hexnumeros[kcont] == lStrValorNulo ? 1 : mdlCVTHex.StrToDoubleHex(hexnumeros[kcont], isHex);
                    if (isInvalidNumber(lDados.pDblSpanCellK[kcont]))
                    {
                        lDados.pDblSpanCellK[kcont] = 1;
                    }
                    else if (Math.Abs(lDados.pDblSpanCellK[kcont]) > 30)
                    {
                        lDados.pDblSpanCellK[kcont] = 1;
                    }
                    else if (Math.Abs(lDados.pDblSpanCellK[kcont]) < 0.01)
                    {
                        lDados.pDblSpanCellK[kcont] = 1;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reference cells are taken without range checks. The marker gives 1, and other values are
        /// rounded to int by Convert.ToInt32.
        /// </summary>
        private void CarregaRefCell(string aStrDado, bool isHex = true)
        {
            //Carregando Ref Cell
            try
            {
                //'Carregando Span Cell - texto a partir do indice: 48
                //'TOTAL CELLS * 4 bytes = 64 bytes => tiramos um zero da string         
                string[] hexnumeros = SeparaStringHex(aStrDado, 8, isHex);
                //'Duas Strings de 8 Caracteres: 1 Char para cada cell é essa string que vem na sealing Box
                for (int kcont = 0; kcont < lDados.celQtde; kcont++)
                {
                    lDados.pIntRefCell[kcont] = Convert.ToInt32(hexnumeros[kcont] == lStrValorNulo ? 1 : mdlCVTHex.StrToDoubleHex(hexnumeros[kcont], isHex));
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reads celQtde zero values and replaces pLngZeroCal with their sum, so 250, 260, 240 and
        /// 250 give 1000. The sum is written only after the loop, so an exception partway leaves
        /// pLngZeroCal as it was while the earlier cells are already updated.
        /// </summary>
        private void CarregaZeroCell(string aStrDado, bool isHex = true)
        {
            //Carregando ZeroCell
            int tempZeroCell = 0;
            try
            {
                string[] hexnumeros = SeparaStringHex(aStrDado, 8, isHex);
                for (int kcont = 0; kcont < lDados.celQtde; kcont++)
                {
                    lDados.pDblZeroCell[kcont] = Convert.ToInt32(hexnumeros[kcont] == lStrValorNulo ? 1 : mdlCVTHex.StrToDoubleHex(hexnumeros[kcont], isHex));
                    if (isInvalidNumber(lDados.pDblZeroCell[kcont]))
                    {
                        lDados.pDblZeroCell[kcont] = 0;
                    }
                    tempZeroCell += lDados.pDblZeroCell[kcont];
                }
                lDados.pLngZeroCal = tempZeroCell;
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// The number of sections comes from lDados.GetNumSecoes, not celQtde. Marker, non-finite
        /// or out-of-range values become 1; the range 0.01..30 is checked signed, so any negative
        /// value is replaced.
        /// </summary>
        private void CarregaSpanSecaoK(string aStrDado, bool isHex = true)
        {
            //Carregando Span K Seção
            try
            {
                string[] hexnumeros = SeparaStringHex(aStrDado, 8, isHex);
                for (int kcont = 0; kcont < lDados.GetNumSecoes(); kcont++)
                {
                    lDados.pDblSpanSecaoK[kcont] = Convert.ToDouble(hexnumeros[kcont] == lStrValorNulo ? 1 : mdlCVTHex.StrToDoubleHex(hexnumeros[kcont], isHex));
                    if (isInvalidNumber(lDados.pDblSpanSecaoK[kcont]))
                    {
                        lDados.pDblSpanSecaoK[kcont] = 1;
                    }
                    else if (lDados.pDblSpanSecaoK[kcont] > 30)
                    {
                        lDados.pDblSpanSecaoK[kcont] = 1;
                    }
                    else if (lDados.pDblSpanSecaoK[kcont] < 0.01)
                    {
                        lDados.pDblSpanSecaoK[kcont] = 1;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// In hex mode, splits the text into consecutive pieces of aIntTamanho characters. The
        /// array has round(length / size) + 1 slots, with halves rounded to even, and unused slots
        /// stay null. For example, 16 characters with size 8 give two pieces and a null third slot;
        /// 20 characters give 2.5 → 2, +1 = 3 slots holding 8, 8 and 4 characters. Otherwise it
        /// splits on commas and keeps empty pieces.
        /// </summary>
        public string[] SeparaStringHex(string aStrDado, int aIntTamanho, bool isHex = true)
        {
            if (isHex)
            {
                var aStrRetorno = new string[Convert.ToInt32(Convert.ToDouble(aStrDado.Length) / aIntTamanho) + 1];
                var aIntTotal = 0;
                for (var aIntCount = 0; aIntCount < aStrDado.Length; aIntCount++)
                {
                    aStrRetorno[aIntTotal] += aStrDado[aIntCount];
                    if (aStrRetorno[aIntTotal].Length >= aIntTamanho)
                    {
                        aIntTotal++;
                    }
                }
                return aStrRetorno;
            }
            else
            {
                return aStrDado.Split(new[] { "," }, StringSplitOptions.None);
            }
        }

        /// <summary>
        /// Reads the gain reply of the SGC01 slot. A reply of the wrong length fails without moving
        /// on. The marker, values above 30 and values below 0.01 all become 0.01, and on success
        /// the slot advances by one.
        /// </summary>
        private bool trataSgc01(string Resposta)
        {
            // Se o comando SGC01 for reconhecido, a resposta será somente
            // o span K da célula
            lDados.pStrDebugMensagem = lDados.pStrDebugMensagem + "SGC lDados.Leitura =  tamanho=" + Resposta.Length + " e o tamanho esperado é de " + lDados.sb.CmdTam[lDados.sb.CmdIndex] + Environment.NewLine;
            if (Resposta.Length != lDados.sb.CmdTam[lDados.sb.CmdIndex])
            {
                return false;
            }
            lDados.pStrDebugMensagem = lDados.pStrDebugMensagem + "Completei SGC" + Environment.NewLine;
            if (Resposta == "ÿÿÿÿÿÿÿÿ")
            {
                lDados.pDblSpankOriginal = 0.01;
            }
            else
            {
                lDados.pDblSpankOriginal = mdlCVTHex.StrToDoubleHex(Resposta, true);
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

        /// <summary>
        /// Decides the layout from the first SCC reply through AnalisaVersao. A recognised version
        /// sets ParmCount to 13, or to 38 from version 3, when CmdCount also drops to 2. It sets
        /// the address start to 100 from version 2 and to 200 below that, and sets the expected SCC
        /// reply length.
        /// </summary>
        private int VerificaVersao(string Resposta)
        {
            // Se o comando SCC for reconhecido, a versão de SealingBox
            // é 2 ou superior. Ela retorna o checksum.
            //'Rotina válida somente para as versões 2 ou maiores

            // SCC usa o nullChar como coringa
            int VERSAO = 0;
            var analise = new AnalisaVersao(Resposta);
            // isSbV2 overrides an invalid or lower analysis to version 3, so those boxes always
            // get the 38-parameter layout.
            if (lDados.isSbV2 == true && (analise.VersaoValida == false || analise.Versao < 3))
            {
                analise.VersaoValida = true;
                analise.Versao = 3;
            }

            if (analise.VersaoValida)
            {
                //'Continua lendo as versões 2 ou maiores
                VERSAO = analise.Versao;
                lDados.sb.ParmCount = 13;
                if (VERSAO >= 2)
                {
                    lDados.sb.SZR_INICIO = 100;
                    lDados.sb.CmdTam[1] = 8;
                    if (VERSAO >= 3)
                    {
                        lDados.sb.ParmCount = 38;
                        lDados.sb.CmdCount = 2; //Comandos IGN0 e JMP foram removidos
                    }
                }
                else
                {
                    lDados.sb.SZR_INICIO = 200;
                    lDados.sb.CmdTam[1] = 4;
                }
                blnChecouVersao = true;
                // SzrIndex is recomputed so the next address matches the new start: CelIndex 1
                // with start 200 gives 201.
                lDados.sb.SzrIndex = lDados.sb.CelIndex + lDados.sb.SZR_INICIO;
                // A fresh array discards parameters from an earlier reading. Filling stops once
                // CelIndex passes ParmCount, so index ParmCount - 1 is the last slot filled; with
                // 38 parameters that is slot 37.
                lDados.sb.Parametro = new string[lDados.sb.ParmCount + 1];
                return VERSAO;
            }
            else
            {
                // Se o ScrIndex é maior que 200 esta na versão "Van" de SealingBox. Atualiza SzrIndex
                // Se, em um endereço de celula maior que 192 está na posição 2 da resposta,
                // então é a versão "VAN" da Sealing Box ou seja MT 4000 e os outros que usar essas variáveis como zero.
                if (lDados.sb.Cmd[1] == "SCC")
                {
                    // Somente para a "Van". Atualiza os comandos agora
                    lDados.sb.Cmd[3] = "SCC01,"; //'GAIN CELL
                    // The first unrecognised reply while slot 1 is still SCC switches to the
                    // SZR/SCC01 command set with 4-character replies and address start 200. It
                    // builds the address command (CmdIndex 1 and CelIndex 1 give "SZR02,01?;") and
                    // returns -1.
                    lDados.sb.Cmd[1] = "SZR"; //'Setup Zero
                    lDados.sb.CmdTam[1] = 4; //'maximo
                    lDados.sb.SZR_INICIO = 200;
                    lDados.sb.SzrIndex = lDados.sb.CelIndex + lDados.sb.SZR_INICIO;
                    lDados.pStrCmd = lDados.sb.Cmd[lDados.sb.CmdIndex];
                    lDados.pStrCmd += lDados.sb.SzrIndex.ToString("0000").Substring(0, 2) + ",";
                    lDados.pStrCmd += lDados.sb.SzrIndex.ToString("0000").Substring(2, 2);
                    lDados.pStrCmd += "?;";
                    VERSAO = -1;
                }
                else
                {
                    // A second unrecognised reply, with slot 1 already SZR, settles on version 0:
                    // 15 parameters, address start 100, 4-character replies, and the address
                    // command rebuilt from the current slot.
                    lDados.sb.CmdTam[1] = 4; //'maximo
                    lDados.sb.SZR_INICIO = 100;
                    VERSAO = 0;
                    blnChecouVersao = true;
                    lDados.sb.SzrIndex = lDados.sb.CelIndex + lDados.sb.SZR_INICIO;
                    lDados.sb.ParmCount = 15;
                    lDados.sb.Parametro = new string[lDados.sb.ParmCount + 1];
                    lDados.pStrCmd = lDados.sb.Cmd[lDados.sb.CmdIndex];
                    lDados.pStrCmd += lDados.sb.SzrIndex.ToString("0000").Substring(0, 2) + ",";
                    lDados.pStrCmd += lDados.sb.SzrIndex.ToString("0000").Substring(2, 2);
                    lDados.pStrCmd += "?;";
                }
            }
            return VERSAO;
        }

        /// <summary>
        /// Queues the nine network-setting commands, IDN through ENC, and points pStrCmd at the
        /// first. From then on lerResposta routes replies to this list until the last one is
        /// accepted.
        /// </summary>
        private void iniciarLeituraSbv2()
        {
            FechouJumperForm = false;
            lDados.sbv2.Comandos = new List<ComandoSb>
            {
                new ComandoSb { Comando = ComandosSb.IDN,TipoResposta = TipoResposta.TipoString },
                new ComandoSb { Comando = ComandosSb.SIP,TipoResposta = TipoResposta.TipoString },
                new ComandoSb { Comando = ComandosSb.PRT,TipoResposta = TipoResposta.TipoString },
                new ComandoSb { Comando = ComandosSb.MSK,TipoResposta = TipoResposta.TipoString },
                new ComandoSb { Comando = ComandosSb.GTW,TipoResposta = TipoResposta.TipoString },
                new ComandoSb { Comando = ComandosSb.SID,TipoResposta = TipoResposta.TipoString },
                new ComandoSb { Comando = ComandosSb.PWW,TipoResposta = TipoResposta.TipoString },
                new ComandoSb { Comando = ComandosSb.AUT,TipoResposta = TipoResposta.TipoInteger },
                new ComandoSb { Comando = ComandosSb.ENC,TipoResposta = TipoResposta.TipoInteger },
            };
            lDados.sbv2.IndiceComando = 0;
            lDados.sbv2.LendoEscrevendoParametros = true;
            lDados.pStrCmd = lDados.sbv2.Comandos[lDados.sbv2.IndiceComando].ComandoFormatado;
        }

        /// <summary>
        /// Disables itself first so the dialog is shown once. ShowDialog then stays inside this
        /// tick until FecharFrmJumper closes the dialog.
        /// </summary>
        private void tmrAbreFrmJumper_Tick(object sender, EventArgs e)
        {
            tmrAbreFrmJumper.Enabled = false;
            // None once the reading already ended (FecharFrmJumper closed the prompt before it was shown).
            if (!blnPediuJumper)
                return;
            loFrmJumper.btnCancela.Visible = false;
            loFrmJumper.ShowDialog(lOwner);
        }

        /// <summary>
        /// May be called from any thread. The flags are set directly, and the close is deferred to
        /// a one-millisecond timer on the owner's thread, created once and reused, so it runs after
        /// the current Invoke returns. Clearing blnPediuJumper first lets tmrAbreFrmJumper_Tick
        /// skip a dialog that has not been shown yet.
        /// </summary>
        public void FecharFrmJumper()
        {
            blnPediuJumper = false;
            FechouJumperForm = true;
            lOwner.Invoke(new MethodInvoker(() =>
            {
                if (tmrFecharFrmJumper == null)
                {
                    tmrFecharFrmJumper = new Timer();
                    tmrFecharFrmJumper.Tick += tmrFecharFrmJumper_Tick;
                    tmrFecharFrmJumper.Interval = 1;
                }
                tmrFecharFrmJumper.Start();
            }));
        }

        /// <summary>
        /// The null-conditional call allows closing when no dialog was ever created.
        /// </summary>
        private void tmrFecharFrmJumper_Tick(object sender, EventArgs e)
        {
            tmrFecharFrmJumper.Enabled = false;
            loFrmJumper?.Fechar(DialogResult.OK);
        }


        /// <summary>
        /// Runs on the owner's thread and requires loFrmJumper to be set; the command and reply
        /// arrive already formatted as hex codes by exibirEmHexa.
        /// </summary>
        internal void MostrarErro(string comando, string resposta)
        {
            lOwner.Invoke(new MethodInvoker(() =>
            {
                loFrmJumper.MostrarErro(comando, resposta);
            }));
        }



        /// <summary>
        /// Runs on the owner's thread and blocks the caller until the dialog has taken the message;
        /// loFrmJumper must be set.
        /// </summary>
        internal void MostrarMensagem(string msg)
        {
            lOwner.Invoke(new MethodInvoker(() =>
            { loFrmJumper.Mostrar(msg); }));
        }

        /// <summary>
        /// Passes the position and total straight to the dialog, for example cell 3 of 38
        /// parameters or command 4 of the nine sbv2 commands.
        /// </summary>
        internal void exibirProgresso(int indiceComando, int count)
        {
            lOwner.Invoke(new MethodInvoker(() =>
            { loFrmJumper.MostrarProgresso1(indiceComando, count); }));
        }
    }
}
