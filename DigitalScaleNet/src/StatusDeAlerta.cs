//**********************************************
//Bibliotecas utilizadas
//**********************************************
using System;


//**********************************************
//Nameespace
//**********************************************
namespace DigitalScaleNet
{
    //**********************************************
    // Classe para conter todos os status de alertas
    //**********************************************
    public class StatusDeAlerta
    {
        //**********************************************
        //Variáveis desta classe
        //**********************************************
        private bool lBlnSobreCargaGeral;
        /// <summary>
        /// The per-cell arrays start as null and are created and grown only by
        /// redimensionaVariaveis. The getters index them directly, so a read before any growing
        /// setter or CelQtde has run, or past the array length, throws.
        /// </summary>
        private bool[] lBlnSobreCargaSecao;
        private bool[] lBlnSobreCargaCelula;
        private bool[] lBlnAlertaDeVidaUtilDaCel;
        private bool[] lBlnAlertaDerivacaoInstantanea;
        private bool lBlnRegistroDiario; 
        /// <summary>
        /// The summary flag. Each alert setter recomputes it through defineSeTemAlertaDeErro, but
        /// the TemAlertaDeErro setter writes it directly.
        /// </summary>
        private bool lBlnTemAlertaDeErro;
        private bool[] lBlnFalhaCell;
        private bool lBlnFalhaSealingBox;
        private bool lBlnConfigEnvioAlerta;
        private bool lBlnConfiguracaoUsuario;
        private bool lBlnCadastroIndicadores;
        /// <summary>
        /// Bounds the loops in defineSeTemAlertaDeErro and apagarAlertasDeErro, covering indexes 0
        /// to lIntCelQtde - 1. It starts at 0.
        /// </summary>
        private int lIntCelQtde;

        public StatusDeAlerta()
        {
        }

        /// <summary>
        /// Only grows, never shrinks. All seven arrays get the requested count plus one element,
        /// and Array.Resize keeps the existing values. Example: with lIntCelQtde at 2, a request
        /// for 4 resizes each array to 5 elements and sets lIntCelQtde to 4. A request of 4 or less
        /// changes nothing.
        /// </summary>
        private void redimensionaVariaveis(int aIntCelQtde)
        {
            if (aIntCelQtde > lIntCelQtde)
            {
                //Redimensiona as variaveis
                lIntCelQtde = aIntCelQtde;

                Array.Resize(ref lBlnSobreCargaSecao, aIntCelQtde + 1);
                Array.Resize(ref lBlnSobreCargaCelula, aIntCelQtde + 1);
                Array.Resize(ref lBlnAlertaDeVidaUtilDaCel, aIntCelQtde + 1);
                Array.Resize(ref lBlnAlertaDerivacaoInstantanea, aIntCelQtde + 1);
                Array.Resize(ref this.lBlnFalhaCell, aIntCelQtde + 1);
                Array.Resize(ref lBlnIQube2MsConnect, aIntCelQtde + 1);
                Array.Resize(ref lBlnIQube2CellConnect, aIntCelQtde + 1);


            }
        }

        public int CelQtde
        {
            get { return lIntCelQtde; }
            set 
            { 
                // Growing happens before the assignment. A smaller value keeps the arrays at their
                // size but narrows the range that the summary scan and the clearing loop cover.
                redimensionaVariaveis(value);
                lIntCelQtde = value; 
            }
        }


        //*************************************************
        //Acesso para definir se o envio de alerta esta ativado
        //*************************************************
        public bool ConfigEnvioAlerta
        {
            get { return lBlnConfigEnvioAlerta; }
            set
            {
                // The field is written before the recompute, so clearing this flag lets the scan
                // report whether any other alert still remains.
                lBlnConfigEnvioAlerta = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }

        
        //*************************************************
        //Acesso para definir se existe alerta de falha na celula
        //*************************************************
        public bool FalhaCell(int index)
        {
            // No resizing on read; index must be below the current array length.
            return lBlnFalhaCell[index];
        }

        public void set_FalhaCell(int index, bool value)
        {
            // Growing to index + 1 makes lIntCelQtde greater than index, so the summary scan and
            // the clearing loop reach this entry. Example: set_FalhaCell(3, true) on an empty
            // instance resizes the arrays to 5 elements and sets the count to 4.
            redimensionaVariaveis(index + 1);
            lBlnFalhaCell[index] = value;
            lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
        }

        //*************************************************
        //Acesso para definir se existe alerta de falha na sealing box
        //*************************************************
        public bool FalhaSealingBox 
        {
            get { return lBlnFalhaSealingBox; }
            set
            {
                lBlnFalhaSealingBox = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }

        //*************************************************
        //Acesso para definir se existe alerta de falha na configuração do usuario
        //*************************************************
        public bool ConfiguracaoUsuario
        {
            get { return lBlnConfiguracaoUsuario; }
            set
            {
                lBlnConfiguracaoUsuario = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }

        //*************************************************
        //Acesso para definir se existe alerta de falha no cadastro dos indicadores
        //*************************************************
        public bool CadastroIndicadores
        {
            get { return lBlnCadastroIndicadores; }
            set
            {
                lBlnCadastroIndicadores = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }

        //*************************************************
        //Acesso para definir se existe algum alerta de erro
        //*************************************************
        public bool TemAlertaDeErro
        {
            // Assigning here bypasses the recompute and stays in effect until the next alert
            // setter or apagarAlertasDeErro runs.
            get { return lBlnTemAlertaDeErro; }
            set { lBlnTemAlertaDeErro = value; }
        }


        //*************************************************
        //Acesso para definir se a placa pode fazer registro diario
        //*************************************************
        public bool RegistroDiario
        {
            // Not part of the summary and not reset by apagarAlertasDeErro.
            get { return lBlnRegistroDiario; }
            set { lBlnRegistroDiario = value; }
        }


        //*************************************************
        //Acesso para definir se existe alerta de deriva instantanea
        //*************************************************

        public bool DerivacaoInstantanea(int index)
        {
            return lBlnAlertaDerivacaoInstantanea[index];
        }

        public void set_DerivacaoInstantanea(int index, bool value)
        {
            redimensionaVariaveis(index + 1);
            lBlnAlertaDerivacaoInstantanea[index] = value;
            lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
        }

        //*************************************************
        //Acesso para definir se existe alerta de secao
        //*************************************************
        public bool SobreCargaGeral
        {
            get { return lBlnSobreCargaGeral; }
            set
            {
                lBlnSobreCargaGeral = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }


        public bool SobreCargaSecao(int index)
        {
            return lBlnSobreCargaSecao[index];
        }

        public void set_SobreCargaSecao(int index, bool value)
        {
            redimensionaVariaveis(index + 1);
            lBlnSobreCargaSecao[index] = value;
            lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
        }

        //*************************************************
        //Acesso para definir se existe alerta de celula
        //*************************************************
        public bool SobreCargaCelula(int index)
        {
            return lBlnSobreCargaCelula[index];
        }

        public void set_SobreCargaCelula(int index, bool value)
        {
            redimensionaVariaveis(index + 1);
            lBlnSobreCargaCelula[index] = value;
            lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
        }


        //*************************************************
        //Acesso para definir se existe alerta de vida util da cel
        //*************************************************
        public bool VidaUtilDaCel(int index)
        {
            return lBlnAlertaDeVidaUtilDaCel[index];
        }

        public void set_VidaUtilDaCel(int index, bool value)
        {
            redimensionaVariaveis(index + 1);
            lBlnAlertaDeVidaUtilDaCel[index] = value;
            lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
        }

        /// <summary>
        /// A true value returns at once. A false value triggers a scan of the stored flags, so
        /// clearing one alert leaves the summary true while another is set. Example: with
        /// FalhaSealingBox true, set_FalhaCell(2, false) still yields true. The iQube2 fields are
        /// not among the flags scanned, so they affect the result only through the value passed in.
        /// </summary>
        private bool defineSeTemAlertaDeErro(bool aBlnValue)
        {

            if (aBlnValue)
            {
                return true;
            }

            //Geral
            if (lBlnSobreCargaGeral)
            {
                return true;
            }


            //Falha na sealing box
            if (lBlnFalhaSealingBox)
            {
                return true;
            }


            //Envio por email
            if (lBlnConfigEnvioAlerta)
            {
                return true;
            }

            //Configuração do usuario
            if (lBlnConfiguracaoUsuario)
            {
                return true;
            }

            //Cadastro dos indicadores
            if (lBlnCadastroIndicadores)
            {
                return true;
            }

            // indicadores
            for (int lInti = 0; lInti < lIntCelQtde; lInti++)
            {
                // Only indexes below lIntCelQtde are checked, and the last element of each array
                // is not reached.
                if (this.lBlnSobreCargaSecao[lInti])
                {
                    return true;
                }
                if (this.lBlnSobreCargaCelula[lInti])
                {
                    return true;
                }
                if (this.lBlnAlertaDeVidaUtilDaCel[lInti])
                {
                    return true;
                }
                if (this.lBlnAlertaDerivacaoInstantanea[lInti])
                {
                    return true;
                }
                if (this.lBlnFalhaCell[lInti])
                {
                    return true;
                }

            }
            // Reached only when the passed value is false and none of the scanned flags is set.
            return false;
        }


        /// <summary>
        /// Resets every flag the summary scan checks, then the summary itself. Arrays keep their
        /// size. The iQube2 flags and RegistroDiario keep their values.
        /// </summary>
        public void apagarAlertasDeErro()
        {
            lBlnSobreCargaGeral = false;

            //Configuracao
            lBlnConfigEnvioAlerta = false;
            lBlnConfiguracaoUsuario = false;
            lBlnCadastroIndicadores = false;

            lBlnFalhaSealingBox = false;

            for (int lInti = 0; lInti < lIntCelQtde; lInti++)
            {
                this.lBlnSobreCargaSecao[lInti] = false;
                this.lBlnSobreCargaCelula[lInti] = false;
                this.lBlnAlertaDeVidaUtilDaCel[lInti] = false;
                this.lBlnAlertaDerivacaoInstantanea[lInti] = false;
                this.lBlnFalhaCell[lInti] = false;
            }

            // Set directly, since every flag the scan checks is now false.
            lBlnTemAlertaDeErro = false;
        }

        // Campos de IQube2

        private bool lBlnIQube2PowerSupply;
        /// <summary>
        /// Grown together with the other per-cell arrays in redimensionaVariaveis, so they share
        /// the same length.
        /// </summary>
        private bool[] lBlnIQube2MsConnect;
        private bool lBlnIQube2Excitation;
        private bool[] lBlnIQube2CellConnect;
        public bool iQube2CellConnect(int index)
        {
            return lBlnIQube2CellConnect[index];
        }
        public void set_iQube2CellConnect(int index, bool value)
        {
            // Same growth rule as the other indexed setters: index + 1 becomes the new count
            // whenever it is larger.
            redimensionaVariaveis(index + 1);
            lBlnIQube2CellConnect[index] = value;
            lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
        }

        public bool iQube2MsConnect(int index)
        {
            return lBlnIQube2MsConnect[index];
        }
        public void set_iQube2MsConnect(int index, bool value)
        {
            redimensionaVariaveis(index + 1);
            lBlnIQube2MsConnect[index] = value;
            lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
        }

        //*************************************************
        //Acesso para definir se existe falha no Power Supply
        //*************************************************
        public bool iQube2PowerSupply
        {
            get { return lBlnIQube2PowerSupply; }
            set
            {
                // Setting true makes the summary true. Setting false leaves the summary to the
                // scan, which does not include this field.
                lBlnIQube2PowerSupply = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }

        //*************************************************
        //Acesso para definir se existe falha no Excitation
        //*************************************************
        public bool iQube2Excitation
        {
            get { return lBlnIQube2Excitation; }
            set
            {
                // Same recompute rule as iQube2PowerSupply: only a true value is certain to raise
                // the summary.
                lBlnIQube2Excitation = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }
    }
}
