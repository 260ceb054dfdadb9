namespace SeldeRix.Constantes
{
    /// <summary>
    /// CMDR codes written to register 5. Write/read pairs usually differ by 1; PESO_DE_CALIBRACAO
    /// and CALIBRAR_PESO share code 101.
    /// </summary>
    class Cmdr
    {
        // cmdr que configura o valor limite para o fundo de saída
        public const int FSTEO_W = 6501;

        // cmdr que lê o valor limite para o fundo de saída
        public const int FSTEO_R = 6502;

        // cmdr que configura a capacidade de trabalho
        public const int CAPACIDADE_W = 6511;

        // cmdr que lê a capacidade de trabalho
        public const int CAPACIDADE_R = 6512;

        // cmdr que configura a divisão
        public const int DIVISAO_W = 6505;

        // cmdr que configura o tipo de estabilidade
        public const int TIPO_ESTABILIDADE_W = 6579;

        // cmdr que lê o tipo de estabilidade
        public const int TIPO_ESTABILIDADE_R = 6580;

        // cmdr que configura o tempo de estabilidade
        public const int TEMPO_ESTABILIDADE_W = 6581;

        // cmdr que lê o tempo de estabilidade
        public const int TEMPO_ESTABILIDADE_R = 6582;

        // cmdr que configura o nível de filtro
        public const int FILTRO_W = 6519;

        // cmdr que lê o nível de filtro
        public const int FILTRO_R = 6520;

        // cmdr que configura o número máx. de counts
        // antes de ativar filtro antipico
        public const int ANTIPICO_W = 6541;

        // cmdr que lê o número máx. de amostras
        // antes de ativar filtro antipico
        public const int ANTIPICO_R = 6542;

        // cmdr que configura o zero manual
        public const int ZERO_MANUAL_W = 6529;

        // cmdr que lê o zero manual
        public const int ZERO_MANUAL_R = 6530;

        // cmdr que configura o zero inicial
        public const int ZERO_INICIAL_W = 6521;

        // cmdr que lê o zero inicial
        public const int ZERO_INICIAL_R = 6522;

        // cmdr que configura o zero automático
        public const int AUTO_ZERO_W = 6531;

        // cmdr que lê o zero automático
        public const int AUTO_ZERO_R = 6532;

        // cmdr que configura a unidade de medida
        public const int UNIDADE_W = 6523;

        // cmdr que lê a unidade de medida
        public const int UNIDADE_R = 6524;

        // cmdr que ativa a tara
        public const int TARAR = 7;

        // cmdr que cancela a tara
        public const int CANCELAR_TARA = 9;

        // cmdr que ativa a pré-tara
        public const int PRE_TARA = 130;

        // cmdr que zera manualmente
        public const int ZERAR = 8;

        // cmdr para bloquear teclado display
        public const int BLOQUEAR_TECLADO_DISPLAY = 23;

        // cmdr que desbloqueia teclado display
        public const int DESBLOQUEAR_TECLADO = 22;

        // cmdr que bloqueia teclado 
        public const int BLOQUEAR_TECLADO_IM = 20;

        // cmdr que desbloqueia teclado 
        public const int DESBLOQUEAR_TECLADO_IM = 19;

        // cmdr que para a leitura dos counts
        public const int PARAR_COUNTS = 27;

        // cmdr para definir o peso de calibração
        public const int PESO_DE_CALIBRACAO = 101;

        // cmdr para a calibração de zero
        public const int CALIBRAR_ZERO = 100;

        // cmdr para a calibração de peso
        public const int CALIBRAR_PESO = 101;

        // cmdr para cancelar a calibração
        public const int CANCELAR_CALIBRACAO = 104;

        // cmdr para iniciar a equalização
        public const int INICIAR_EQUALIZACAO = 6700;

        // cmdr para ponto de equalização
        public const int PONTO_DA_EQUALIZACAO = 6701;

        // cmdr para a finalização da equalização
        public const int FINALIZAR_EQUALIZACAO = 6702;

        // cmdr para cancelar a equalização
        public const int CANCELAR_EQUALIZACAO = 6046;

        // cmdr que configura os canais ativos
        public const int CANAIS_ATIVOS_W = 6575;

        // cmdr que lê os canais ativos
        public const int CANAIS_ATIVOS_R = 6576;

        // cmdr para reiniciar o módulo
        public const int REINICIAR = 9999;

        /// <summary>
        /// Cell status query code.
        /// </summary>
        public const int LER_STATUS_DAS_CELULAS = 6074; 
    }


}
