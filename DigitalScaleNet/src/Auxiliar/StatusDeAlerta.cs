/*
 * Holds the scale's alarm flags, some global and some per cell, plus one summary flag,
 * TemAlertaDeErro, that tells whether any alarm is on. Every flag setter stores its value and then
 * recomputes the summary through defineSeTemAlertaDeErro, so no separate refresh call is needed.
 * Per-cell flags live in arrays that start null and grow on demand. Indexed setters and CelQtde
 * call redimensionaVariaveis before writing, but indexed getters do not, so reading an index
 * before anything has sized the arrays throws. apagarAlertasDeErro clears most flags at once and
 * resets the summary.
 */
using System;

namespace DigitalScaleNet.Auxiliar
{
    public class StatusDeAlerta
    {
        internal const int intervalopadrao = 40;
        //Para melhorar a performace, deixaremos os atributos como variáveis,
        //assim a leitura será mais rápida

        #region Variáveis
        bool lBlnSobreCargaGeral;
        /// <summary>
        /// Per-cell arrays, indexed from 0. redimensionaVariaveis resizes all of them together to
        /// the requested count plus one.
        /// </summary>
        bool[] lBlnSobreCargaSecao;
        bool[] lBlnSobreCargaCelula;
        bool[] lBlnAlertaDeVidaUtilDaCel;
        bool[] lBlnAlertaDerivacaoInstantanea;
        bool lBlnRegistroDiario;
        bool lBlnTemAlertaDeErro;
        bool[] lBlnFalhaCell;
        bool  lBlnFalhaSealingBox;
        bool lBlnConfigEnvioAlerta;
        bool lBlnConfiguracaoUsuario;
        bool lBlnCadastroIndicadores;
        bool lBlnIQube2PowerSupply;
        bool[] lBlnIQube2MsConnect;
        bool[] lBlnIQube2CellConnect;

        bool clm8FalhaAd;
        bool clm8ErroRef;
        bool[] clm8FalhaCel;

        /// <summary>
        /// Number of cells covered by the summary scan and the clearing loop; it is also the
        /// threshold that decides whether the arrays must grow.
        /// </summary>
        int lIntCelQtde;
        #endregion

        /// <summary>
        /// Grows every per-cell array together, and only when the requested count exceeds the
        /// current one. Array.Resize creates an array that is still null and copies existing flags.
        /// For example, with the count at 0, set_FalhaCell(4, true) asks for 5, so every array gets
        /// 6 entries and the count becomes 5. A request that is not larger changes nothing.
        /// </summary>
        private void redimensionaVariaveis(int aIntCelQtde)
        {
            if (aIntCelQtde > lIntCelQtde)
            {
                lIntCelQtde = aIntCelQtde;
                Array.Resize(ref lBlnSobreCargaSecao, (aIntCelQtde + 1));
                Array.Resize(ref lBlnSobreCargaCelula, (aIntCelQtde + 1));
                Array.Resize(ref lBlnAlertaDeVidaUtilDaCel, (aIntCelQtde + 1));
                Array.Resize(ref lBlnAlertaDerivacaoInstantanea, (aIntCelQtde + 1));
                Array.Resize(ref lBlnFalhaCell, (aIntCelQtde + 1));
                Array.Resize(ref lBlnIQube2MsConnect, (aIntCelQtde + 1));
                Array.Resize(ref lBlnIQube2CellConnect, (aIntCelQtde + 1));
                Array.Resize(ref clm8FalhaCel, (aIntCelQtde + 1));
                
            }
        }

        //Tratamos todas as variáveis que podem indicar erro
        public int CelQtde {
            get
            {
                return lIntCelQtde;
            }
            set {
                // The new count is assigned even when it is smaller, so lowering CelQtde narrows
                // the scan but leaves the arrays long. A later larger request then resizes to that
                // request plus one, which drops any entries beyond it.
                redimensionaVariaveis(value);
                lIntCelQtde = value;
            }
        }
        public bool ConfigEnvioAlerta {
            get
            {
                return lBlnConfigEnvioAlerta;
            }
            set
            {
                lBlnConfigEnvioAlerta = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }
        public bool FalhaCell(int index)
        {
            return lBlnFalhaCell[index];
        }

        public void set_FalhaCell(int index, bool value)
        {
            // index + 1 is the smallest count that makes index valid.
            redimensionaVariaveis(index + 1);
            lBlnFalhaCell[index] = value;
            lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
        }

        public bool Clm8FalhaCell(int index)
        {
            return clm8FalhaCel[index];
        }

        public void set_Clm8FalhaCell(int index, bool value)
        {
            redimensionaVariaveis(index + 1);
            clm8FalhaCel[index] = value;
            lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
        }

        public bool iQube2CellConnect(int index)
        {
            return lBlnIQube2CellConnect[index];
        }

        public void set_iQube2CellConnect(int index, bool value)
        {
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

        public bool FalhaSealingBox {
            get
            {
                return lBlnFalhaSealingBox;
            }
            set
            {
                lBlnFalhaSealingBox = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }
        public bool iQube2PowerSupply {
            get
            {
                return lBlnIQube2PowerSupply;
            }
            set
            {
                lBlnIQube2PowerSupply = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }
        /// <summary>
        /// Reads and writes the same field as iQube2PowerSupply, so setting either name changes
        /// both.
        /// </summary>
        public bool iQube2Excitation {
            get
            {
                return lBlnIQube2PowerSupply;
            }
            set
            {
                lBlnIQube2PowerSupply = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }
        public bool ConfiguracaoUsuario {
            get { return lBlnConfiguracaoUsuario;}
            set { 
                lBlnConfiguracaoUsuario = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }
        public bool CadastroIndicadores {
            get
            {
                return lBlnCadastroIndicadores;
            }
            set
            {
                lBlnCadastroIndicadores = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }
        public bool TemAlertaDeErro {
            get
            {
                return lBlnTemAlertaDeErro;
            }
            // Writes the summary directly, bypassing the flags; the next flag setter recomputes it
            // and overrides this value.
            set
            {
                lBlnTemAlertaDeErro = value;
            }
         }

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

        public bool SobreCargaGeral {
            get
            {
                return lBlnSobreCargaGeral;
            }
            set
            {
                lBlnSobreCargaGeral = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }
        public DateTime ProximoLogDiario { get; internal set; }
        public bool Clm8FalhaAd
        {
            get { return clm8FalhaAd; }
            set {
                clm8FalhaAd = value;          
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }
        public bool Clm8ErroRef
        {
            get { return clm8ErroRef; }
            set {
                clm8ErroRef = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }

        bool falhaClm8;
        /// <summary>
        /// Internal, unlike the other flags, but still counted by the summary scan.
        /// </summary>
        internal bool FalhaClm8
        {
            get { return falhaClm8; }
            set {
                falhaClm8 = value;
                lBlnTemAlertaDeErro = defineSeTemAlertaDeErro(value);
            }
        }

        #region DefinicoesDoIndex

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


        #endregion

        /// <summary>
        /// If the value just written is true, returns true without scanning. Otherwise that flag
        /// was just cleared, so the method checks every global flag and then each per-cell array,
        /// returning true at the first flag still set. The summary becomes false only when nothing
        /// is left on.
        /// </summary>
        private bool defineSeTemAlertaDeErro(bool aBlnValue)
        {
            if (aBlnValue)
                return true;

            if (lBlnSobreCargaGeral)
                return true;
            if (lBlnFalhaSealingBox)
                return true;
            if (lBlnConfigEnvioAlerta)
                return true;
            if (lBlnConfiguracaoUsuario)
                return true;
            if (lBlnCadastroIndicadores)
                return true;
            if (clm8FalhaAd || clm8ErroRef || falhaClm8 || lBlnIQube2PowerSupply)
                return true;


            // Covers indexes below lIntCelQtde, the same range that apagarAlertasDeErro clears.
            for (int i = 0; i < lIntCelQtde; i++)
            {
                if (lBlnSobreCargaSecao[i])
                    return true;
                if (lBlnSobreCargaCelula[i])
                    return true;
                if (lBlnAlertaDeVidaUtilDaCel[i])
                    return true;
                if (lBlnAlertaDerivacaoInstantanea[i])
                    return true;
                if (lBlnFalhaCell[i])
                    return true;
                if (clm8FalhaCel[i])
                    return true;
                if (lBlnIQube2MsConnect[i] || lBlnIQube2CellConnect[i])
                    return true;
            }

            return false;
            
        }
        /// <summary>
        /// Clears the listed global flags and the per-cell arrays below lIntCelQtde. clm8FalhaAd,
        /// clm8ErroRef, falhaClm8, the power supply flag and both iQube2 connect arrays keep their
        /// values, yet the summary is forced to false. The next setter call recomputes it and turns
        /// it back on if any of those is still set.
        /// </summary>
        public void apagarAlertasDeErro()
        {                      
            //Atribui falso para todos os alertas
            lBlnSobreCargaGeral = false;
            lBlnFalhaSealingBox = false;
            lBlnConfigEnvioAlerta = false;
            lBlnConfiguracaoUsuario = false;
            lBlnCadastroIndicadores = false;
            
            //Atribui falso para os alertas do laço de repetição
            for (int i = 0; i < lIntCelQtde; i++)
            {
                lBlnSobreCargaSecao[i] = false;
                lBlnSobreCargaCelula[i] = false;
                lBlnAlertaDeVidaUtilDaCel[i] = false;
                lBlnAlertaDerivacaoInstantanea[i] = false;
                lBlnFalhaCell[i] = false;
                clm8FalhaCel[i] = false;
            }
            
            //Atribui falso para a variável que determina se há erro
            lBlnTemAlertaDeErro = false;            
        }
    }
}
