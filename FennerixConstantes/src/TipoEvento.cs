/*
 * Numbers every event kind as an int-backed enumeration with explicit values running without gaps
 * from 0 to 51, so each member converts to and from a fixed integer.
 */
namespace Fennerix.Constantes
{
    public enum TipoEvento : int
    {
        /// <summary>
        /// As 0 this is default(TipoEvento), so an unassigned field or a fresh array element reads
        /// as Nenhum.
        /// </summary>
        Nenhum = 0,
        CalibracaoZero = 1,
        CalibracaoSpan = 2,
        CalibracaoSecao = 3,
        CalibracaoCelulas = 4,
        ConfiguracaoBalanca = 5,
        ConfiguracaoGeral = 6,
        EnderecamentoCelulas = 7,
        IdentificacaoBalanca = 8,
        ImportacaoDadosCalibracao = 9,
        SobreCargaGeral = 10,
        SobreCargaSecao = 11,
        SobreCargaCelula = 12,
        VidaUtilDaCel = 13,
        DerivacaoInstantanea = 14,
        LogDiario = 15,
        ConfigEnvioAlerta = 16,
        FalhaCell = 17,
        FalhaSealingBox = 18,
        ConfiguracaoUsuario = 19,
        CadastroIndicadores = 20,
        ReferenciaDeMonitoramento = 21,
        NaoRetornoAZero = 22,
        ParemetrosDeFabrica = 23,
        iQube2PowerSupply = 24,
        iQube2MsConnect = 25,
        iQube2Excitation = 26,
        iQube2CellConnect = 27,
        BaixaFalhaCell = 28,
        BaixaFalhaSealingBox = 29,
        BaixaSobrecarga = 30,
        LogDeCiclo = 31,
        KeepAlive = 32,
        Clm8FalhaAd = 33,
        Clm8FalhaRef = 34,
        Clm8FalhaCell = 35,
        FalhaClm8 = 36,
        BaixaFalhaClm8 = 37,
        BaixaClm8FalhaAd = 38,
        BaixaClm8FalhaRef = 39,
        BaixaClm8FalhaCell = 40,
        saturacao = 41,
        travar_poll = 42,
        destravar_poll = 43,
        processadorReset = 44,
        externoIntrucaoState = 45,
        externoIntrucaoHelth = 46,
        InformacaoDeEmailEnviado = 47,
        InformacaoDeAjusteDeCelulaDigital = 48,
        FalhaDaCalibracaoDeZero = 49,
        EtapaDeCalibracaoDeCapacidade = 50,
        /// <summary>
        /// Casting any int outside 0 to 51 to TipoEvento still succeeds and yields an unnamed
        /// value, which Enum.IsDefined can detect. A new member needs 52 or higher to keep every
        /// number unique.
        /// </summary>
        FalhaDaCalibracaoDeEscala = 51
    }
}
