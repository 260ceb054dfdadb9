namespace FenneRix
{
    /// <summary>
    /// Configuração do usuário (FrmConfiguracao), aberta pelo botão da janela.
    /// </summary>
    partial class frmFenneRix
    {
        partial void AbrirConfiguracaoDoUsuario()
        {
            FrmConfiguracao lFrmConfiguracao = new FrmConfiguracao(Codigo, Nome, sdgBal)
            {
                Icon = Icon,
                DataConnection = DataConnection
            };
            lFrmConfiguracao.ShowDialog(this);
            // A lista de indicadores (botão Indicadores) fecha esta janela e abre as novas.
            if (!IsDisposed)
            {
                CarregaConfiguracoes();
            }
        }
    }
}
