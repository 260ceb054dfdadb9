namespace DigitalScaleNet.Constantes
{
    /// <summary>
    /// Failure kinds for the CLM8 indicator; FalhaDeComunicacao covers the case where the indicator
    /// does not answer.
    /// </summary>
    internal enum FalhasClm8
    {
        Nenhuma = 0,
        AdMalFunction = 1, //Falha na placa de AD interna ao indicador
        ReferencesNotConnected = 2, //Cabo de conexão ou Junction Box com problema
        LoadCellError = 3, //Célula de carga desconectada ou com sobrecarga e travando o ad. O clm8 também aceita sobrecargas superiores a 10% sem travar (dificil ocorrer por limitador mecanico).
        FalhaDeComunicacao = 4
    }
}
