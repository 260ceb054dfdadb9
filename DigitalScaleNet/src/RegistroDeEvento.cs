/*
 * Holds one event record for the scale: its type, date, cell code and address, count, weight and
 * flags. CellOk decides both display strings, which show dashes in place of the weight or count
 * when the reading is not valid. retornaDescricaoDoEvento turns an event type into its Strings
 * text. The three constructors each fill a different set of fields and leave the rest at their
 * defaults.
 */
using System;
using Microsoft.VisualBasic;
namespace DigitalScaleNet
{
    /// <summary>
    /// Registra Evento
    /// </summary>
    public class RegistroDeEvento
    {
        /// <summary>
        /// Left at default(DateTime) by every constructor; only the Data setter changes it.
        /// </summary>
        private DateTime lDteData;
        /// <summary>
        /// Cell or board address. Only the three-argument constructor or the Adr setter sets it;
        /// otherwise it is 0.
        /// </summary>
        private int lIntAdr;
        private int lIntCodigo;
        private clsDigitalScale.TipoEvento lEnmTipoEvento;
        /// <summary>
        /// Event count. The two-argument constructor fills it, and the other two leave it at 0.
        /// </summary>
        private int lIntCount;
        private bool lBlnNotificar;
        private double lDblPeso;
        /// <summary>
        /// Defaults to false, so pesoFmt and countFmt show dashes until CellOk is set to true.
        /// </summary>
        private bool lBlnPesoOk;
        /// <summary>
        /// Receives whatever is assigned to countFmt; the countFmt getter builds its text from
        /// Count and CellOk instead.
        /// </summary>
        public string lStrCountFmt;
        /// <summary>
        /// Only read and written through DescricaoDoEvento; retornaDescricaoDoEvento does not fill
        /// it.
        /// </summary>
        private string lStrDescricao;

        /// <summary>
        /// mostra que o peso da celula é valido 
        /// </summary>
        public bool CellOk
        {
            get { return lBlnPesoOk;  }
            set { lBlnPesoOk = value; }
        }

        /// <summary>
        /// valor do peso atual da celula
        /// </summary>
        public double Peso 
        {
            get { return lDblPeso;  }
            set { lDblPeso = value; }
        }

        /// <summary>
        /// tipo da exeção/evento a ser registrado
        /// </summary>
        public clsDigitalScale.TipoEvento TipoEvento
        {
            get { return lEnmTipoEvento; }
            set { lEnmTipoEvento = value;}
        }

        /// <summary>
        /// data do evento
        /// </summary>
        public DateTime Data
        {
            get { return lDteData;  }
            set { lDteData = value; }
        }

        /// <summary>
        /// Identificador de celula
        /// </summary>
        public int Adr
        {
            get { return lIntAdr; }
            set{ lIntAdr = value; }
        }

        /// <summary>
        /// código da celula
        /// </summary>
        public int Codigo 
        {
            get { return lIntCodigo; }
            set { lIntCodigo = value; }
        }

        /// <summary>
        /// exibe contagem do evento
        /// </summary>
        public int Count
        {
            get { return lIntCount; }
            set { lIntCount = value;}
        }

        /// <summary>
        /// indica se o alerta deve ser mantido
        /// </summary>
        public bool manterAlerta
        {
            get { return lBlnNotificar;  }
            set { lBlnNotificar = value; }
        }

        /// <summary>
        /// mostra peso formatado
        /// </summary>
        public string pesoFmt
        {
            get 
            {
                // The weight uses the current culture's default double format, so 12.5 shows as
                // "12.5" or "12,5" depending on the culture.
                if (CellOk)
                {
                    return Peso.ToString();    
                }
                else
                {
                    // Placeholder for an invalid cell reading; countFmt uses the same text.
                    return "------";
                }
            }

            // Assigning pesoFmt has no effect, because the text always comes from Peso and CellOk.
            set
            {

            }
        }
        
        /// <summary>
        /// mostra count do evento formatado
        /// </summary>
        public string countFmt
        {
            get 
            {
                // The count sits behind the same CellOk check as the weight, so an event with an
                // invalid cell shows dashes even when Count is set.
                if (CellOk)
                {
                    return Count.ToString();
                }
                else
                {
                    return "------";
                }
            }
            
            set
            {
                lStrCountFmt = value;
            }
        }

        public string DescricaoDoEvento
        {
            get { return lStrDescricao;  }
            set { lStrDescricao = value; }
        }

        /// <summary>
        /// Retorna a descrição do evento
        /// </summary>
        public string retornaDescricaoDoEvento(clsDigitalScale.TipoEvento aTipoEvento)
        {
            // Reads only its argument and none of this record's fields, so it works for any event
            // type. The result is not stored in DescricaoDoEvento.
            switch (aTipoEvento)
            {
                // Nenhum maps to an empty description, as do RegistroDiario and the default
                // branch.
                case clsDigitalScale.TipoEvento.Nenhum:
                    return "";
                case clsDigitalScale.TipoEvento.CalibracaoZero:
                    return Strings.AjusteDeZero;
                case clsDigitalScale.TipoEvento.CalibracaoSpan:
                    return Strings.AjusteDeSpan;
                case clsDigitalScale.TipoEvento.CalibracaoSecao:
                    return Strings.AjusteDeCantoPorSecao;
                case clsDigitalScale.TipoEvento.CalibracaoCelulas:
                    return Strings.AjusteDeCantoPorCelula;
                case clsDigitalScale.TipoEvento.ConfiguracaoBalanca:
                    return Strings.ConfiguracaoDeBalanca;
                case clsDigitalScale.TipoEvento.ConfiguracaoGeral:
                    return Strings.ConfiguracaoGeral;
                case clsDigitalScale.TipoEvento.EnderecamentoCelulas:
                    return Strings.EnderecamentoDeCelulas;
                case clsDigitalScale.TipoEvento.IdentificacaoBalanca:
                    return Strings.IdentificacaoDaBalanca;
                case clsDigitalScale.TipoEvento.ImportacaoDadosCalibracao:
                    return Strings.ImportacaoDeDadosDeCalibracao;
                case clsDigitalScale.TipoEvento.SobreCargaGeral:
                    return Strings.SobrecargaGeral;
                case clsDigitalScale.TipoEvento.SobreCargaSecao:
                    return Strings.SobrecargaSecao;
                case clsDigitalScale.TipoEvento.SobreCargaCelula:
                    return Strings.SobrecargaCelula;
                case clsDigitalScale.TipoEvento.VidaUtilDaCel:
                    return Strings.AlertaDeVidaUtil;
                case clsDigitalScale.TipoEvento.DerivacaoInstantanea:
                    return Strings.AlertaDeDerivacaoInstantanea;
                case clsDigitalScale.TipoEvento.RegistroDiario:
                    return "";
                case clsDigitalScale.TipoEvento.ConfigEnvioAlerta:
                    return Strings.ConfiguracaoDeEnvioDeAlerta;
                case clsDigitalScale.TipoEvento.FalhaCell:
                    return Strings.FalhaNaCelula;
                case clsDigitalScale.TipoEvento.FalhaSealingBox:
                    return Strings.FalhaNaSealingBox;
                case clsDigitalScale.TipoEvento.ConfiguracaoUsuario:
                    return Strings.ConfiguracaoDoUsuario;
                case clsDigitalScale.TipoEvento.CadastroIndicadores:
                    return Strings.CadastroDeIndicadores;
                case clsDigitalScale.TipoEvento.ReferenciaDeMonitoramento:
                    return Strings.ReferenciaDeMonitoramento;
                case clsDigitalScale.TipoEvento.NaoRetornoAZero:
                    return Strings.NaoRetornoAZero;
                case clsDigitalScale.TipoEvento.ParemetrosDeFabrica:
                    return Strings.RestauracaoDosParametrosDeFabrica;
                // Catches enum values not listed above, including integers cast to the enum.
                default:
                    return "";
            }
        
        }

        /// <summary>
        /// Construtor de cria do evento sem celula ou endereço informado
        /// </summary>
        public RegistroDeEvento(int aIntCout, clsDigitalScale.TipoEvento aTipoEvento)
        {
            // Used when the event concerns no particular cell, so Codigo and Adr stay 0.
            lIntCount = aIntCout;
            lEnmTipoEvento = aTipoEvento;
        }

        /// <summary>
        /// Construtor de cria do evento com celula ou endereço informado
        /// </summary>
        /// <param name="aIntCodigo">Cod da celula</param>
        /// <param name="aIntAdr">Endereço da celula ou placa</param>
        /// <param name="aTipoEvento">tipo do evento, exceção registrada</param>
        public RegistroDeEvento(int aIntCodigo, int aIntAdr, clsDigitalScale.TipoEvento aTipoEvento)
        {
            // Count stays 0 here, so countFmt shows "0" once CellOk is true.
            lIntCodigo = aIntCodigo;
            lIntAdr = aIntAdr;
            lEnmTipoEvento = aTipoEvento;
        }
        

        private string Teste()
        {
            return "";
        }

        /// <summary>
        /// Leaves every field at its default, TipoEvento included at the enum's zero value, for
        /// callers that set the properties one by one.
        /// </summary>
        public RegistroDeEvento()
        {
        }
    }
}
