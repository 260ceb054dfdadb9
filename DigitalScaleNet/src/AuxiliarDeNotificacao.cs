/*
 * Builds HTML e-mail notifications about a digital scale and hands them to one shared mailer. Each
 * public send method first checks the scale's e-mail switch. It then builds a body from
 * cabecalhoPadrao, then paragraphs for the event or a per-cell table, then rodapePadrao. It passes
 * that body to enviarEmail with a subject that starts with preAssunto. Table rows get their colour
 * from destacaLinha and their status text from mensagemDeStatus, and generic events get their
 * subject and introduction from introducao. The scale object given at construction supplies the
 * settings, identity and SMTP credentials, and the one SendMail instance is reused for every
 * message under a lock.
 */
using System;
using Fennerix.Constantes;
using Fennerix.Localization;

namespace DigitalScaleNet
{
    /// <summary>
    /// Holds no message state between calls except the mailer, so each send method builds its whole
    /// body from scratch on every call.
    /// </summary>
    class AuxiliarDeNotificacao
    {
        /// <summary>
        /// Scale whose flags, identity fields, cell count, CountsMax and SMTP settings are read
        /// fresh on every send, so changes made to it later show up in the next message.
        /// </summary>
        private readonly DigitalScale lDados;
        /// <summary>
        /// One mailer per notifier instance, reused for every message; enviarEmail overwrites all
        /// of its fields before each send.
        /// </summary>
        private readonly Auxiliar.SendMail oEmail;

        /// <summary>
        /// The constructor must create oEmail before SubscribeToEvents runs, because the
        /// subscription attaches a handler to that instance.
        /// </summary>
        public AuxiliarDeNotificacao(DigitalScale aDados)
        {
            lDados = aDados;
            oEmail = new Auxiliar.SendMail();
            SubscribeToEvents();
        }

        /// <summary>
        /// Guard flag so that a repeated SubscribeToEvents call does not attach the completion
        /// handler a second time.
        /// </summary>
        private bool EventsSubscribed;

        /// <summary>
        /// Status text for the last table column. Only the zero-balance and overload types get a
        /// real message; every other type, including Nenhum, falls back to the dash placeholder, so
        /// unknown types never throw here.
        /// </summary>
        public string mensagemDeStatus(TipoEvento aTipoEvento)
        {
            switch (aTipoEvento)
            {
                case TipoEvento.Nenhum:
                    return "---------------";
                case TipoEvento.DerivacaoInstantanea:
                    // Appends the scale's instantaneous drift value as a percentage, using the
                    // current culture's number format from ToString.
                    return Strings.AlertaDeUsoSevero +  Strings.OBalancoDeZeroAcabouDeSofrerUmaAlteracao + " " + lDados.pDblDerivacaoInstantania.ToString() + "%." ;
                case TipoEvento.VidaUtilDaCel:
                    // Uses the maximum drift setting rather than a per-cell value, so every row
                    // with this type shows the same limit.
                    return Strings.AlertaDeVidaUtilObalancoDeZeroEstaAcimaDe + Strings.OBalancoDeZeroEstaAcimaDe + " " + lDados.pDblDerivacaoMaxima.ToString() + "%.";
                case TipoEvento.SobreCargaCelula:
                    return Strings.AlertaDeSobrecargaDaCelula;
                case TipoEvento.SobreCargaSecao:
                    return Strings.AlertaDeSobrecargaDaSecao;
                case TipoEvento.CalibracaoCelulas:
                    return "---------------";
                case TipoEvento.CalibracaoSecao:
                    return "---------------";
                case TipoEvento.CalibracaoSpan:
                    return "---------------";
                case TipoEvento.CalibracaoZero:
                    return "---------------";
                case TipoEvento.ConfiguracaoBalanca:
                    return "---------------";
                case TipoEvento.InformacaoDeEmailEnviado:
                    return "---------------";
                case TipoEvento.ConfiguracaoGeral:
                    return "---------------";
                default:
                    return "---------------";
            }
        }

        /// <summary>
        /// Any event type other than Nenhum turns the whole row red, so a cell counts as "needing
        /// attention" exactly when its TipoEvento is not Nenhum.
        /// </summary>
        public string destacaLinha(TipoEvento aTipoEvento)
        {
            if (aTipoEvento == TipoEvento.Nenhum)
            {
                return "style = \"text-align: right; padding: 5px;\"";
            }
            else
            {
                return "style = \"color: red; text-align: right; padding: 5px;\"";
            }
        }

        /// <summary>
        /// Opens the HTML document and the BODY element without closing them. It must always be
        /// paired with rodapePadrao, which writes the closing BODY and HTML tags, and any content
        /// goes in between.
        /// </summary>
        private string cabecalhoPadrao()
        {
           System.Text.StringBuilder lStrBuilder = new System.Text.StringBuilder("");
           lStrBuilder.Append("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">");
           lStrBuilder.Append("<HTML><HEAD>");
           // Declares iso-8859-1 as the charset, so the accented text in the bodies has to be
           // encoded that way by the mailer to show correctly.
           lStrBuilder.Append("<META content=\"text/html; charset=iso-8859-1\" http-equiv=Content-Type>");
           lStrBuilder.Append("<META name=GENERATOR content=\"MSHTML 8.00.6001.18999\">");
           lStrBuilder.Append("</HEAD>");
           lStrBuilder.Append("<BODY bgColor=#ffffff>");

            return lStrBuilder.ToString();
        }

        /// <summary>
        /// Identifies the scale by serial number, name and company, then closes the document that
        /// cabecalhoPadrao opened.
        /// </summary>
        private string rodapePadrao()
        {
            System.Text.StringBuilder lStrBuilder = new System.Text.StringBuilder("");
            lStrBuilder.Append("<P>" + Strings.Balanca + " nº " + lDados.numeroDeSerie + " " + lDados.pStrNome + "</P>");
            lStrBuilder.Append("<P>" + lDados.pStrEmpresa + "</P><BR>");
            lStrBuilder.Append("<I><FONT size=2 face=Tahoma>" + Strings.MensagemAutomatica + "</FONT></I><BR>");
            lStrBuilder.Append("<I><FONT size=2 face=Tahoma>" + Strings.TecnologiaCyberia + "</FONT></I><BR>");
            lStrBuilder.Append("<a href=" + Strings.SiteCyberia + ">" + Strings.SiteCyberia + "</a></FONT><BR>");
            lStrBuilder.Append("</BODY></HTML>");

            return lStrBuilder.ToString();
        }

        /// <summary>
        /// Subject prefix shared by all mails, ending in " - " so that the event-specific title can
        /// be appended directly. For example, serial 123 and name "B1" give Balanca + " nº 123 B1 -
        /// ".
        /// </summary>
        private string preAssunto()
        {
            return Strings.Balanca + " nº " + lDados.numeroDeSerie + " " + lDados.pStrNome + " - ";
        }
       

        /// <summary>
        /// Table rows are driven by lDados.celQtde, not by aEvento.Length, so the array must hold
        /// at least celQtde entries in cell order, or indexing throws.
        /// </summary>
        public void enviarNotificacaoDeriva(Modelo.Evento[] aEvento)
        {
            if (!lDados.pBlnEnviarEmail)
            {
                return;
            }
            System.Text.StringBuilder lStrBuilderCorpo = new System.Text.StringBuilder("");
            lStrBuilderCorpo.Append(cabecalhoPadrao());
            lStrBuilderCorpo.Append("<P>"+ Strings.AlgumasCelulasDeCargaNecesitamDeAtencao + ":</P>");
            lStrBuilderCorpo.Append("<table border=\"1\" style=\"width:100%; border: 1px solid black; border-collapse: collapse;\">");
            lStrBuilderCorpo.Append("<tr>");
            lStrBuilderCorpo.Append("<th>" + Strings.Celula + "</th>");
            lStrBuilderCorpo.Append("<th>" + Strings.Count + "</th>");
            lStrBuilderCorpo.Append("<th>% Max</th>");
            lStrBuilderCorpo.Append("<th>" + Strings.Peso + " (kg)</th>");
            lStrBuilderCorpo.Append("<th>" + Strings.Status + "</th>");
            lStrBuilderCorpo.Append("</tr>");
            for (int i = 0; i < lDados.celQtde; i++)
            {
                lStrBuilderCorpo.Append("<tr "+ destacaLinha(aEvento[i].TipoEvento) +">");
                lStrBuilderCorpo.Append("<td>" + aEvento[i].Adr.ToString() + "</td>");
                lStrBuilderCorpo.Append("<td>" + aEvento[i].Count.ToString() + "</td>");
                // Count as a whole percentage of CountsMax. Convert.ToInt32 rounds to the nearest
                // integer, with ties going to the even number. For example, Count 5000 with
                // CountsMax 12000 gives 41.67, which becomes 42.
                lStrBuilderCorpo.Append("<td>" + Convert.ToInt32((double)(100 * aEvento[i].Count) / lDados.CountsMax).ToString() + "</td>");
                lStrBuilderCorpo.Append("<td>" + aEvento[i].Peso.ToString() + "</td>");
                // The status cell takes most of the width because it holds the long alert
                // sentences from mensagemDeStatus.
                lStrBuilderCorpo.Append("<td style=\"width:60%; text-align: left\">" + mensagemDeStatus(aEvento[i].TipoEvento) + "</td>");
                lStrBuilderCorpo.Append("</tr>");
            }
            lStrBuilderCorpo.Append("</table>");
            lStrBuilderCorpo = lStrBuilderCorpo.Append(rodapePadrao());
            // The subject uses the same lifetime-alert string that mensagemDeStatus uses for
            // VidaUtilDaCel, whatever mix of types the rows contain.
            enviarEmail(preAssunto() + Strings.AlertaDeVidaUtilObalancoDeZeroEstaAcimaDe, lStrBuilderCorpo.ToString(),"");
            
        }

        /// <summary>
        /// Same table layout and row precondition as enviarNotificacaoDeriva; only the introduction
        /// and the subject differ.
        /// </summary>
        public void enviarNotificacaoSobrecargaCelula(Modelo.Evento[] aEvento)
        {
            if (!lDados.pBlnEnviarEmail)
            {
                return;
            }
            System.Text.StringBuilder lStrBuilderCorpo = new System.Text.StringBuilder("");
            lStrBuilderCorpo.Append(cabecalhoPadrao());
            lStrBuilderCorpo.Append("<P>" + Strings.AlgumasCelulasDeCargaSofreramSobrecargaDePeso + ":</P>");
            lStrBuilderCorpo.Append("<table border=\"1\" style=\"width:100%; border: 1px solid black; border-collapse: collapse;\">");
            lStrBuilderCorpo.Append("<tr>");
            lStrBuilderCorpo.Append("<th>" + Strings.Celula + "</th>");
            lStrBuilderCorpo.Append("<th>" + Strings.Count + "</th>");
            lStrBuilderCorpo.Append("<th>% Max</th>");
            lStrBuilderCorpo.Append("<th>" + Strings.Peso + " (kg)</th>");
            lStrBuilderCorpo.Append("<th>" + Strings.Status + "</th>");
            lStrBuilderCorpo.Append("</tr>");
            for (int i = 0; i < lDados.celQtde; i++)
            {
                lStrBuilderCorpo.Append("<tr " + destacaLinha(aEvento[i].TipoEvento) + ">");
                lStrBuilderCorpo.Append("<td>" + aEvento[i].Adr.ToString() + "</td>");
                lStrBuilderCorpo.Append("<td>" + aEvento[i].Count.ToString() + "</td>");
                lStrBuilderCorpo.Append("<td>" + Convert.ToInt32((double)(100 * aEvento[i].Count) / lDados.CountsMax).ToString() + "</td>");
                lStrBuilderCorpo.Append("<td>" + aEvento[i].Peso.ToString() + "</td>");
                lStrBuilderCorpo.Append("<td style=\"width:60%; text-align: left\">" + mensagemDeStatus(aEvento[i].TipoEvento) + "</td>");
                lStrBuilderCorpo.Append("</tr>");
            }
            lStrBuilderCorpo.Append("</table>");
            lStrBuilderCorpo = lStrBuilderCorpo.Append(rodapePadrao());
            enviarEmail(preAssunto() + Strings.AlertaDeSobrecargaDePeso, lStrBuilderCorpo.ToString(), "");

        }

        public void enviarNotificacaoSobrecargaSecao(Modelo.Evento[] aEvento)
        {
            if (!lDados.pBlnEnviarEmail)
            {
                return;
            }
            System.Text.StringBuilder lStrBuilderCorpo = new System.Text.StringBuilder("");
            // Sections are pairs of consecutive cells, so an odd cell count cannot be split into
            // sections and nothing is sent. This check also guarantees that aEvento[i + 1] below
            // exists for every even i.
            if (lDados.celQtde % 2 != 0)
            {
                return;
            }
            lStrBuilderCorpo.Append(cabecalhoPadrao());
            lStrBuilderCorpo.Append("<P>Algumas seções da balança sofreram excesso de peso:</P>");
            lStrBuilderCorpo.Append("<table border=\"1\" style=\"width:100%; border: 1px solid black; border-collapse: collapse;\">");
            lStrBuilderCorpo.Append("<tr>");
            lStrBuilderCorpo.Append("<th>" + Strings.Secao + "</th>");
            lStrBuilderCorpo.Append("<th>" + Strings.Celula + "</th>");
            lStrBuilderCorpo.Append("<th>" + Strings.Count + "</th>");
            lStrBuilderCorpo.Append("<th>" + Strings.Peso + " (kg)</th>");
            lStrBuilderCorpo.Append("<th>" + Strings.Status + "</th>");
            lStrBuilderCorpo.Append("</tr>");
            for (int i = 0; i < lDados.celQtde; i++)
            {
                lStrBuilderCorpo.Append("<tr " + destacaLinha(aEvento[i].TipoEvento) + ">");
                // The first cell of each pair opens the section cell with rowspan=2, and the
                // second cell's row leaves that column out. For example, cells 0 to 3 produce
                // section 0 for cells 0 and 1 and section 1 for cells 2 and 3.
                if (i % 2 == 0)
                {
                    lStrBuilderCorpo.Append("<td rowspan=2>" + Convert.ToInt32(Math.Floor(((double)(i) / 2))).ToString() + "</td>");
                }
                lStrBuilderCorpo.Append("<td>" + aEvento[i].Adr.ToString() + "</td>");
                lStrBuilderCorpo.Append("<td>" + aEvento[i].Count.ToString() + "</td>");
                // Weight and status are shown once per section. The weight is the sum of both
                // cells, for example 120 + 95 = 215 for section 0. The status comes from the first
                // cell's event type only, while each row still gets its own highlight.
                if (i % 2 == 0)
                {
                    lStrBuilderCorpo.Append("<td rowspan=2>" + (aEvento[i].Peso + aEvento[i + 1].Peso).ToString() + "</td>");
                    lStrBuilderCorpo.Append("<td rowspan=2 style=\"width:50%; text-align: left\">" + mensagemDeStatus(aEvento[i].TipoEvento) + "</td>");
                }
                lStrBuilderCorpo.Append("</tr>");
            }
            lStrBuilderCorpo.Append("</table>");
            lStrBuilderCorpo = lStrBuilderCorpo.Append(rodapePadrao());
            enviarEmail(preAssunto() + Strings.AlertaDeExcessoDePesoPorSecao, lStrBuilderCorpo.ToString(), "");
        }

        /// <summary>
        /// Simple immutable pair that carries the subject and the opening paragraph for one event
        /// type back to the generic send methods.
        /// </summary>
        public class AssuntoIntroducao
        {
            private readonly string lStrAssunto;
            private readonly string lStrIntroducao;

            public AssuntoIntroducao(string aStrAssunto, string aStrIntroducao)
            {
                lStrAssunto = aStrAssunto;
                lStrIntroducao = aStrIntroducao;
            }

            public string getAssunto()
            {
                return lStrAssunto;
            }

            public string getIntroducao()
            {
                return lStrIntroducao;
            }
        }

        /// <summary>
        /// Maps each generic event type to its subject and introduction, and every subject starts
        /// with preAssunto. Types with no case here, such as Nenhum or the drift and overload
        /// types, throw ArgumentOutOfRangeException, so callers must pass only listed types.
        /// </summary>
        public AssuntoIntroducao introducao(TipoEvento aTipoEvento)
        {
            switch (aTipoEvento)
            {
                case TipoEvento.SobreCargaGeral:
                    return new AssuntoIntroducao(preAssunto() + Strings.AlertaDeSobrecarga, Strings.ABalancaSofreuSobrecargaDePeso);
                case TipoEvento.CalibracaoZero:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeAjuste, Strings.FoiAjustadoOZeroDaBalanca);
                case TipoEvento.CalibracaoSpan:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeAjuste, Strings.FoiAjustadoSpanDaBalanca);
                case TipoEvento.CalibracaoSecao:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeAjuste, Strings.ForamAjustadosCantosPorSecao);
                case TipoEvento.CalibracaoCelulas:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeAjuste, Strings.ForamAjustadosCantosPorCelula);
                case TipoEvento.ConfiguracaoBalanca:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeConfiguracao, Strings.ForamAlteradosParametrosDeConfiguracao);
                case TipoEvento.IdentificacaoBalanca:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeConfiguracao, Strings.ForamAlteradosDadosIdentificacaoBalanca);
                case TipoEvento.ImportacaoDadosCalibracao:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeConfiguracao, Strings.ForamImportadosDadosCalibracao);
                // Shares its introduction text with ImportacaoDadosCalibracao, so both produce
                // identical mails.
                case TipoEvento.InformacaoDeAjusteDeCelulaDigital:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeConfiguracao, Strings.ForamImportadosDadosCalibracao);
                case TipoEvento.ConfiguracaoGeral:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeConfiguracao, Strings.ForamAlteradosParametrosConfiguracaoGeral);
                case TipoEvento.ParemetrosDeFabrica:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeConfiguracao, Strings.ForamRestauradosParametrosFabrica);
                case TipoEvento.ConfigEnvioAlerta:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeConfiguracao, Strings.ForamAltaradosParametrosEnvioAlerta);
                case TipoEvento.ConfiguracaoUsuario:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeConfiguracao, Strings.ForamAltaradosParametrosConfiguracaoUsuario);
                case TipoEvento.CadastroIndicadores:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeConfiguracao, Strings.FoiAltaradoCadastroIndicadores);
                case TipoEvento.ReferenciaDeMonitoramento:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeConfiguracao, Strings.ForamSalvasNovasReferenciasMonitoramento);
                case TipoEvento.NaoRetornoAZero:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeNaoRetornoAZero, Strings.AparentementeBalancaInicioNovaPesagemSemEstarZerada);
                case TipoEvento.iQube2PowerSupply:
                    // The iQube2 fault texts are literal Portuguese rather than entries from
                    // Strings, so they stay in Portuguese whatever the language setting.
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeFalha, "Erro na fonte de alimentação do IQube2");
                case TipoEvento.iQube2Excitation:
                    return new AssuntoIntroducao(preAssunto() + Strings.NotificacaoDeFalha, "Erro na tensão de excitação do IQube2");
                default:
                    throw new ArgumentOutOfRangeException("aTipoEvento");
            }
        }

        /// <summary>
        /// The subject and introduction come only from aEvento[0].TipoEvento, so the first element
        /// decides the kind of mail. An empty array throws before anything is built, and the table
        /// again needs at least celQtde entries.
        /// </summary>
        public void enviarNotificacaoComCounts(Modelo.Evento[] aEvento, string aStrAnexos)
        {
            if (!lDados.pBlnEnviarEmail)
            {
                return;
            }
            System.Text.StringBuilder lStrBuilderCorpo = new System.Text.StringBuilder("");
            AssuntoIntroducao lAssuntoIntroducao = introducao(aEvento[0].TipoEvento);
            lStrBuilderCorpo.Append(cabecalhoPadrao());
            lStrBuilderCorpo.Append("<P>" + lAssuntoIntroducao.getIntroducao() + "</P>");
            lStrBuilderCorpo.Append("<table border=\"1\" style=\"width:100%; border: 1px solid black; border-collapse: collapse;\">");
            lStrBuilderCorpo.Append("<tr>");
            lStrBuilderCorpo.Append("<th>" + Strings.Celula + "</th>");
            lStrBuilderCorpo.Append("<th>" + Strings.Count + "</th>");
            lStrBuilderCorpo.Append("<th>% Max</th>");
            lStrBuilderCorpo.Append("<th>" + Strings.Peso + " (kg)</th>");
            lStrBuilderCorpo.Append("<th>" + Strings.Status + "</th>");
            lStrBuilderCorpo.Append("</tr>");
            for (int i = 0; i < lDados.celQtde; i++)
            {
                lStrBuilderCorpo.Append("<tr " + destacaLinha(aEvento[i].TipoEvento) + ">");
                lStrBuilderCorpo.Append("<td>" + aEvento[i].Adr.ToString() + "</td>");
                lStrBuilderCorpo.Append("<td>" + aEvento[i].Count.ToString() + "</td>");
                lStrBuilderCorpo.Append("<td>" + Convert.ToInt32((double)(100 * aEvento[i].Count) / lDados.CountsMax).ToString() + "</td>");
                lStrBuilderCorpo.Append("<td>" + aEvento[i].Peso.ToString() + "</td>");
                lStrBuilderCorpo.Append("<td style=\"width:60%; text-align: left\">" + mensagemDeStatus(aEvento[i].TipoEvento) + "</td>");
                lStrBuilderCorpo.Append("</tr>");
            }
            lStrBuilderCorpo.Append("</table>");
            lStrBuilderCorpo = lStrBuilderCorpo.Append(rodapePadrao());
            enviarEmail(lAssuntoIntroducao.getAssunto(), lStrBuilderCorpo.ToString(), aStrAnexos);
        }

        /// <summary>
        /// Same subject and introduction logic as enviarNotificacaoComCounts, but with no cell
        /// table, so only aEvento[0] is read.
        /// </summary>
        public void enviarNotificacaoSemCounts(Modelo.Evento[] aEvento, string aStrAnexos)
        {
            if (!lDados.pBlnEnviarEmail)
            {
                return;
            }
            System.Text.StringBuilder lStrBuilderCorpo = new System.Text.StringBuilder("");
            AssuntoIntroducao lAssuntoIntroducao = introducao(aEvento[0].TipoEvento);
            lStrBuilderCorpo.Append(cabecalhoPadrao());
            lStrBuilderCorpo.Append("<P>" + lAssuntoIntroducao.getIntroducao() + "</P><BR>");
            lStrBuilderCorpo = lStrBuilderCorpo.Append(rodapePadrao());
            enviarEmail(lAssuntoIntroducao.getAssunto(), lStrBuilderCorpo.ToString(), aStrAnexos);
        }

        /// <summary>
        /// Lists the addresses of every EnderecamentoCelulas event, comma-separated in
        /// array order; other event types are skipped. Duplicates are listed as many times as they
        /// occur.
        /// </summary>
        public void enviarNotificacaoEnderecamento(Modelo.Evento[] aEvento, string aStrAnexos)
        {
            if (!lDados.pBlnEnviarEmail)
            {
                return;
            }
            System.Text.StringBuilder lStrBuilderCorpo = new System.Text.StringBuilder("");
            System.Text.StringBuilder lStrEnderecosAlterados = new System.Text.StringBuilder("");
            lStrBuilderCorpo.Append(cabecalhoPadrao());
            // The count of matching events picks singular or plural wording. With zero matches the
            // singular sentence is used and the address list is empty.
            int lIntContaEnderecados = 0;
            for (int i = 0; i < aEvento.Length; i++)
            {
                if (aEvento[i].TipoEvento == TipoEvento.EnderecamentoCelulas)
                {
                    lIntContaEnderecados++;
                    // A separator is written only once the list already has content, so there is
                    // no leading comma. For example, addresses 3, 7 give "3, 7".
                    if (lStrEnderecosAlterados.Length > 0)
                    {
                        lStrEnderecosAlterados.Append(", ");
                    }
                    lStrEnderecosAlterados.Append(aEvento[i].Adr);
                }
            }
            if (lIntContaEnderecados > 1)
            {
                lStrBuilderCorpo.Append("<P>" + Strings.ForamEnderecadasAsCelulas + " " + lStrEnderecosAlterados.ToString() + ".</P><BR>");
            }
            else
            {
                lStrBuilderCorpo.Append("<P>" + Strings.FoiEnderecadaACelula + " " + lStrEnderecosAlterados.ToString() + ".</P><BR>");
            }
            lStrBuilderCorpo = lStrBuilderCorpo.Append(rodapePadrao());
            enviarEmail(preAssunto() + Strings.NotificacaoDeConfiguracao, lStrBuilderCorpo.ToString(), aStrAnexos);
        }

        public void enviarNotificacaoFalhaCell(Modelo.Evento[] aEvento, string aStrAnexos)
        {
            if (!lDados.pBlnEnviarEmail)
            {
                return;
            }
            System.Text.StringBuilder lStrBuilderCorpo = new System.Text.StringBuilder("");
            System.Text.StringBuilder lStrEnderecosAlterados = new System.Text.StringBuilder("");
            lStrBuilderCorpo.Append(cabecalhoPadrao());
            // Only non-iQube2 converters list the failed cells. For iQube2 the events are not read
            // and a fixed Portuguese text about the iQube2 link is sent instead.
            if (lDados.tipoAd != DigitalScale.TipoAD.iQube2) 
            {
                int lIntContaEnderecados = 0;
                for (int i = 0; i < aEvento.Length; i++)
                {
                    if (aEvento[i].TipoEvento == TipoEvento.FalhaCell)
                    {
                        lIntContaEnderecados++;
                        if (lStrEnderecosAlterados.Length > 0)
                        {
                            lStrEnderecosAlterados.Append(", ");
                        }
                        lStrEnderecosAlterados.Append(aEvento[i].Adr);
                    }
                }
                // Plural wording when more than one FalhaCell matched; zero or one match uses the
                // singular sentence.
                if (lIntContaEnderecados > 1)
                {
                    lStrBuilderCorpo.Append("<P>" + Strings.AsSeguintesCelulasNaoEstaoRespondendo + ": " + lStrEnderecosAlterados.ToString() + ".</P>");
                }
                else
                {
                    lStrBuilderCorpo.Append("<P>" + Strings.ASeguinteCelulaNaoEstaRespondendo + ": " + lStrEnderecosAlterados.ToString() + ".</P>");
                }
                lStrBuilderCorpo.Append("<P>" + Strings.PodeHaverAlgumProblemaDeConexaoOuDanoEletrico + "</P>");
            }
            else
            {
                lStrBuilderCorpo.Append("<P>Falha de comunicação com o iQube2.</P>");
                lStrBuilderCorpo.Append("<P>Pode haver algum problema de conexão entre o iQube2 e a Sealing Box, pode haver um problema na fonte de alimentação do iQube2 ou o pode ser que iQube2 tenha sofrido algum dano elétrico.</P>");
            }
            lStrBuilderCorpo = lStrBuilderCorpo.Append(rodapePadrao());
            enviarEmail(preAssunto() + Strings.NotificacaoDeFalha, lStrBuilderCorpo.ToString(), aStrAnexos);
        }

        /// <summary>
        /// The body is a fixed list of possible causes, and aEvento is not read at all.
        /// </summary>
        public void enviarNotificacaoFalhaSealingBox(Modelo.Evento[] aEvento, string aStrAnexos)
        {
            if (!lDados.pBlnEnviarEmail)
            {
                return;
            }
            System.Text.StringBuilder lStrBuilderCorpo = new System.Text.StringBuilder("");
            lStrBuilderCorpo.Append(cabecalhoPadrao());
            lStrBuilderCorpo.Append("<P>" + Strings.NaoFoiPossivelConectarSealingBox + ".</P>");
            lStrBuilderCorpo.Append("<P>" + Strings.issoPodeEstarAcontecendoPorUmDosSeguintesMotivos + ":</P>");
            lStrBuilderCorpo.Append("<P>- " + Strings.ElaPodeEstarDesconectadaDaPortaUSBDoComputador + ";</P>");
            lStrBuilderCorpo.Append("<P>- " + Strings.OFennerixPodeNaoEstarConfigurado + ";</P>");
            lStrBuilderCorpo.Append("<P>- " + Strings.ODriverDaSealingBoxPodeNaoEstarInstalado + ";</P>");
            lStrBuilderCorpo.Append("<P>- " + Strings.APortaUSBPodeNaoEstarFuncionando + ";</P>");
            lStrBuilderCorpo.Append("<P>- " + Strings.ASealingBoxPodeTerSofridoDadoEletrico + ".</P><BR>");
            lStrBuilderCorpo = lStrBuilderCorpo.Append(rodapePadrao());
            enviarEmail(preAssunto() + Strings.NotificacaoDeFalha, lStrBuilderCorpo.ToString(), aStrAnexos);
        }

        /// <summary>
        /// Collects the addresses of iQube2CellConnect events. The singular form is also
        /// used when none match.
        /// </summary>
        public void enviarNotificacaoiQube2CellConnect(Modelo.Evento[] aEvento, string aStrAnexos)
        {
            if (!lDados.pBlnEnviarEmail)
            {
                return;
            }
            System.Text.StringBuilder lStrBuilderCorpo = new System.Text.StringBuilder("");
            System.Text.StringBuilder lStrCelulasAfetadas = new System.Text.StringBuilder("");
            lStrBuilderCorpo.Append(cabecalhoPadrao());
            // Counts iQube2CellConnect matches to choose between the plural and singular
            // sentences, using the same comma-joining as the addressing mail.
            int lIntContaEnderecados = 0;
            for (int i = 0; i < aEvento.Length; i++)
            {
                if (aEvento[i].TipoEvento == TipoEvento.iQube2CellConnect)
                {
                    lIntContaEnderecados++;
                    if (lStrCelulasAfetadas.Length > 0)
                    {
                        lStrCelulasAfetadas.Append(", ");
                    }
                    lStrCelulasAfetadas.Append(aEvento[i].Adr);
                }
            }
            if (lIntContaEnderecados > 1)
            {
                lStrBuilderCorpo.Append("<P>As seguintes células estão aprentando problemas de conexão: " + lStrCelulasAfetadas.ToString() + ".</P>");
            }
            else
            {
                lStrBuilderCorpo.Append("<P>A seguinte célula está aprentando problema de conexão: " + lStrCelulasAfetadas.ToString() + ".</P>");
            }
            lStrBuilderCorpo.Append("<P>Pode haver algum problema de mau-contato, cabo danificado ou célula danificada</P>");
            lStrBuilderCorpo = lStrBuilderCorpo.Append(rodapePadrao());
            enviarEmail(preAssunto() + Strings.NotificacaoDeFalha, lStrBuilderCorpo.ToString(), aStrAnexos);
        }

        /// <summary>
        /// aStrPlacasSecundarias is inserted into the body exactly as the caller formatted it. The
        /// cell list comes from iQube2MsConnect events, and the body has no singular form.
        /// </summary>
        public void enviarNotificacaoiQube2MsConnect(Modelo.Evento[] aEvento, string aStrAnexos, string aStrPlacasSecundarias)
        {
            if (!lDados.pBlnEnviarEmail)
            {
                return;
            }
            System.Text.StringBuilder lStrBuilderCorpo = new System.Text.StringBuilder("");
            System.Text.StringBuilder lStrCelulasAfetadas = new System.Text.StringBuilder("");
            lStrBuilderCorpo.Append(cabecalhoPadrao());
            int lIntContaEnderecados = 0;
            for (int i = 0; i < aEvento.Length; i++)
            {
                if (aEvento[i].TipoEvento == TipoEvento.iQube2MsConnect)
                {
                    lIntContaEnderecados++;
                    if (lStrCelulasAfetadas.Length > 0)
                    {
                        lStrCelulasAfetadas.Append(", ");
                    }
                    lStrCelulasAfetadas.Append(aEvento[i].Adr);
                }
            }
            lStrBuilderCorpo.Append("<P>As seguintes placas secundárias do iQube2 não estão respondendo: " + aStrPlacasSecundarias + ".</P>");
            lStrBuilderCorpo.Append("<P>Por isso, não é possível obter o valor de peso das seguintes células: " + lStrCelulasAfetadas.ToString() + ".</P>");
            lStrBuilderCorpo.Append("<P>Pode haver algum problema de conexão entre a placa primária e a placa secundária ou a placa secundária pode ter sofrido dano elétrico.</P>");
            lStrBuilderCorpo = lStrBuilderCorpo.Append(rodapePadrao());
            enviarEmail(preAssunto() + Strings.NotificacaoDeFalha, lStrBuilderCorpo.ToString(), aStrAnexos);
        }

        /// <summary>
        /// Sends the calibration backup given in aStrAnexos, and the body names the scale's serial
        /// number.
        /// </summary>
        public void enviarBackupDeCalibracao(string aStrAnexos)
        {
            if (!lDados.pBlnEnviarEmail)
            {
                return;
            }
            System.Text.StringBuilder lStrBuilderCorpo = new System.Text.StringBuilder("");
            lStrBuilderCorpo.Append(cabecalhoPadrao());
            lStrBuilderCorpo.Append("<P>" + Strings.SegueArquivoBackupCalibracao + " nº " + lDados.numeroDeSerie + " .</P>");
            lStrBuilderCorpo = lStrBuilderCorpo.Append(rodapePadrao());
            enviarEmail(preAssunto() + Strings.ArquivoBackupCalibracao, lStrBuilderCorpo.ToString(), aStrAnexos);
        }

        /// <summary>
        /// Single exit point to SMTP. Every property of the shared oEmail is reassigned on each
        /// call, so nothing from a previous message carries into the next one. Alerts are sent from
        /// thread-pool tasks (drift, overload), so one call fills and sends oEmail at a time.
        /// </summary>
        private void enviarEmail(string aStrAssunto, string aStrCorpo, string aStrAnexos)
        {
            // Built from the scale title, and its Acao is set just before the send starts.
            Fncbase.ExibeErro lObjError = new Fncbase.ExibeErro(lDados.pStrTitulo);
            // Repeats the callers' e-mail switch check, so a send method that skips its own check
            // still respects the setting.
            if (!lDados.pBlnEnviarEmail)
            {
                return;
            }
            try
            {
                // Locking on the shared mailer keeps two callers from interleaving their property
                // assignments, so each message's fields are set and its send started as one unit.
                lock (oEmail)
                {
                    oEmail.Anexos = aStrAnexos;
                    oEmail.AutenticarServidor = true;
                    oEmail.ServidorSmtp = lDados.pStrEmailServidorSmtp;
                    oEmail.Usuario = lDados.pStrEmailUsuario;
                    oEmail.Senha = lDados.pStrEmailSenha;
                    // The port is stored as text and parsed here. Text that is not a number
                    // throws, the catch below takes it, and the message is not sent.
                    oEmail.PortaSmtp = Convert.ToInt32(lDados.pStrEmailPortaSmtp);
                    oEmail.EnableSsl = lDados.pBlnEmailSsl;
                    // The sender address is the SMTP login user, so the account used to
                    // authenticate is also the From address.
                    oEmail.From = lDados.pStrEmailUsuario;
                    oEmail.Para = lDados.pStrEmailPara;
                    oEmail.Assunto = aStrAssunto;
                    oEmail.Corpo = aStrCorpo;
                    // Always true because every body built in this class is an HTML document from
                    // cabecalhoPadrao and rodapePadrao.
                    oEmail.BodyHtml = true;
                    lObjError.Acao = Strings.EnviandoEmail;
                    // Starts an asynchronous send, so this method returns before delivery. The
                    // outcome is reported through SendCompleted, which the constructor wired to
                    // oEmail_SendCompleted.
                    oEmail.EnviarAssincrono();
                }
            }
            catch (Exception )
            {
            }
        }

        private void oEmail_SendCompleted(string Erro)
        {
        }

        /// <summary>
        /// Attaches the completion handler once per instance and is called from the constructor
        /// after oEmail exists.
        /// </summary>
        void SubscribeToEvents()
        {
            if (EventsSubscribed)
            {
                return;
            }
            EventsSubscribed = true;

            oEmail.SendCompleted += oEmail_SendCompleted;
        }

    }
}
