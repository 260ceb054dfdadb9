namespace FenneRix
{
    /// <summary>
    /// Configuração do usuário. Fora do build (Compile Remove) até FrmConfiguracao compilar
    /// ([config-usuario]); sem este arquivo o botão não faz nada.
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
            CarregaConfiguracoes();
        }
    }
}
