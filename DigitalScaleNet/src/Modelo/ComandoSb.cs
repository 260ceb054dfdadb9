/*
 * One command of a text serial protocol. It pairs a CmdInfo with a station address and a
 * parameter, renders the request through ComandoFormatado and checks the reply through
 * ValidarResposta. TipoResposta decides both the request form and how the reply is parsed. The
 * parsed value goes into RespostaDouble, RespostaInt or RespostaString, and RespostaOk tells
 * whether it passed. Comando must be set before any of these members are used.
 */
using DigitalScaleNet.Constantes;
using System;

namespace DigitalScaleNet.Modelo
{
    class ComandoSb
    {
        public TipoResposta TipoResposta { get; set; } = TipoResposta.TipoOk;

        public CmdInfo      Comando;

        public string Parametro         = "";
        public string RespostaString    { get; set; } = "";
        public string RespostaStringEsperada { get; set; } = "";

        public string MyProperty { get; set; }
        public string RespostaNaoTratada { get; set; }
        public int    RespostaIntEsperada { get; set; }
        public double RespostaDouble    { get; set; }
        public int    RespostaInt       { get; set; }
        public bool   RespostaOk        { get; set; }
        public int    Adr               { get; set; }

        /// <summary>
        /// A command with no Tamanho accepts any reply, even null. Otherwise a null reply is
        /// divergente and the lengths are compared: Tamanho 5 with "12" gives menor.
        /// </summary>
        public TipoTamanhoResposta TamanhoOk(string resposta)
        {
            if (Comando.Tamanho == null)
                return TipoTamanhoResposta.ok;
            else if (resposta == null)
                return TipoTamanhoResposta.divergente;

            if (resposta.Length == Comando.Tamanho && Comando.Tamanho != null)
                {
                return TipoTamanhoResposta.ok;
                }
            else if (resposta.Length < Comando.Tamanho && Comando.Tamanho != null)
                {
                    return TipoTamanhoResposta.menor;
                }
            else if (resposta.Length > Comando.Tamanho && Comando.Tamanho != null)
                {
                    return TipoTamanhoResposta.maior;
                }
            return TipoTamanhoResposta.divergente;

        }



        /// <summary>
        /// Retorna "S01;NOME_CMD?;" caso seja um comando de leitura.
        /// Ou "S01;NOME_CMD200.0;" caso seja um comando de escrita.
        /// Nesse exemplo, 200.0 seria o parametro
        /// </summary>
        public string ComandoFormatado { get {
                // Only TipoOk commands are sent with their parameter; every other type is sent as
                // a query. With Adr 1, nome "PS" and Parametro "5", a TipoOk command gives
                // "S01;PS5;" and a TipoInteger one gives "S01;PS?;".
                if (TipoResposta == TipoResposta.TipoOk)
                    return String.Format("S{0:D2};{1}{2};", Adr, Comando.nome, Parametro);
                else
                    return String.Format("S{0:D2};{1}?;", Adr, Comando.nome);
            } }
      


        /// <param name="resposta">String pura retornada pela balança, sem o Sxx; inicial</param>
        public bool ValidarResposta(string resposta)
        {
            this.RespostaOk = false;
            this.RespostaNaoTratada = resposta;
            // An empty reply or a lone "?" fails before any parsing.
            if (resposta == "" || resposta == "?")
                return false;
            switch (TipoResposta)
            {
                // For the numeric types the return value only says whether the text parsed. The
                // range check (not negative and not above maxValue) is what sets RespostaOk. With
                // maxValue 100, "150" returns true but leaves RespostaOk false.
                case TipoResposta.TipoDouble:
                    try
                    {
                        // InvariantCulture makes the dot the decimal separator whatever the
                        // regional settings are.
                        double x = double.Parse(resposta, System.Globalization.CultureInfo.InvariantCulture);
                        if (x >= 0 && (Comando.maxValue == null ||
                             x <= Comando.maxValue))
                        {
                            RespostaDouble = x;
                            RespostaOk     = true;
                        }
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                case TipoResposta.TipoInteger:
                    try
                    {
                        int x  = int.Parse(resposta);
                        if (x >= 0 && (Comando.maxValue == null ||
                             x <= Comando.maxValue))
                        {
                            RespostaInt = x;
                            RespostaOk  = true;

                        }
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                case TipoResposta.TipoOk:
                    // Only the exact text "0" counts as an acknowledgement.
                    if (resposta == "0")
                    {
                        RespostaOk = true;
                        return true;
                    }
                    break;
                case TipoResposta.TipoString:
                    // With no regExp, any reply that got past the empty check is accepted.
                    if (Comando.regExp == null || Comando.regExp.IsMatch(resposta))
                    {
                        RespostaOk = true;
                        RespostaString = resposta;
                        return true;
                    }
                    break;
            }
            RespostaOk = false; 
            return false;
        }
    }
}
