/*
 * Numeric command codes sent to an instrument. Most settings have a write code and a read code one
 * higher, such as 6501 and 6502, while actions use one small code.
 */
namespace  DigitalScaleNet.Constantes
{
    class TabelaCmdr
    {
        /// <summary>
        /// Pairs follow R = W + 1, as in FSTEO 6501/6502 and UNIDADE 6523/6524; DIVISAO_W has no
        /// read code in this table.
        /// </summary>
        public const int FSTEO_W = 6501;
        public const int FSTEO_R = 6502;
        public const int CAPACIDADE_W = 6511;
        public const int CAPACIDADE_R = 6512;
        public const int DIVISAO_W = 6505;
        public const int TIPO_ESTABILIDADE_W = 6579;
        public const int TIPO_ESTABILIDADE_R = 6580;
        public const int TEMPO_ESTABILIDADE_W = 6581;
        public const int TEMPO_ESTABILIDADE_R = 6582;
        public const int FILTRO_W = 6519;
        public const int FILTRO_R = 6520;
        public const int ANTIPICO_W = 6541;
        public const int ANTIPICO_R = 6542;
        public const int ZERO_MANUAL_W = 6529;
        public const int ZERO_MANUAL_R = 6530;
        public const int ZERO_INICIAL_W = 6521;
        public const int ZERO_INICIAL_R = 6522;
        public const int AUTO_ZERO_W = 6531;
        public const int AUTO_ZERO_R = 6532;
        public const int UNIDADE_W = 6523;
        public const int UNIDADE_R = 6524;

        /// <summary>
        /// Single action codes with no read counterpart.
        /// </summary>
        public const int TARAR = 7;
        public const int ZERAR = 8;
        public const int CANCELAR_TARA = 9;
        public const int PRE_TARA = 130;

        public const int BLOQUEAR_TECLADO_DISPLAY = 23;
        public const int DESBLOQUEAR_TECLADO = 22;
        public const int BLOQUEAR_TECLADO_IM = 20;
        public const int DESBLOQUEAR_TECLADO_IM = 19;

        public const int PARAR_COUNTS = 27;

        /// <summary>
        /// PESO_DE_CALIBRACAO and CALIBRAR_PESO are both 101, so either name sends the same code.
        /// </summary>
        public const int PESO_DE_CALIBRACAO = 101;
        public const int CALIBRAR_ZERO = 100;
        public const int CALIBRAR_PESO = 101;
        public const int CANCELAR_CALIBRACAO = 104;

        /// <summary>
        /// The equalization codes run 6700..6702, but its cancel code is 6046; CANAIS_ATIVOS keeps
        /// the 6575/6576 pairing.
        /// </summary>
        public const int INICIAR_EQUALIZACAO = 6700;
        public const int PONTO_DA_EQUALIZACAO = 6701;
        public const int FINALIZAR_EQUALIZACAO = 6702;
        public const int CANCELAR_EQUALIZACAO = 6046;
        public const int CANAIS_ATIVOS_W = 6575;
        public const int CANAIS_ATIVOS_R = 6576;
        public const int REINICIAR = 9999;

        public const int LER_STATUS_DAS_CELULAS = 6074;

    }


}
