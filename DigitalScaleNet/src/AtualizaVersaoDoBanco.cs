/*
 * Brings a database schema up to a target version by running SQL scripts stored as resources.
 * precisaAtulizar reads the highest version recorded in ControleDeVersao into VersaoAtual and
 * compares it with VersaoCorreta. atualizar() then runs every script from VersaoAtual + 1 up to
 * VersaoCorreta inside one transaction. atualizar() starts from lIntVersaoAtual, so
 * precisaAtulizar or the VersaoAtual setter must run first; otherwise the field is still 0 and
 * every script from 1 on is run.
 */
using System;
using Fncbase;
using clsBanco;
using System.Data.SqlClient;
using DigitalScaleNet.Properties;

namespace DigitalScaleNet
{
    class AtualizaVersaoDoBanco
    {

        /// <summary>
        /// Default target version; the VersaoCorreta setter can change it for each instance.
        /// </summary>
        private const int VERSAO_CORRETA = 2;

        private clsBanco.clsBanco lBanco;
        private int lIntVersaoCorreta = VERSAO_CORRETA;
        private int lIntVersaoAtual;
        private string L_MODULO = "AtualizaVersaoDoBanco";
        private int lIntTipoBanco;
        private string lStrTitulo;

        public int TipoBanco
        {
            get
            {
                return lIntTipoBanco;
            }
            set
            {
                lIntTipoBanco = value;
            }
        }

        public int VersaoCorreta
        {
            get
            {
                return lIntVersaoCorreta;
            }
            set
            {
                lIntVersaoCorreta = value;
            }
        }

        public int VersaoAtual
        {
            get
            {
                return lIntVersaoAtual;
            }
            set
            {
                lIntVersaoAtual = value;
            }
        }


        public AtualizaVersaoDoBanco(clsBanco.clsBanco oBanco, string aStrTitulo)
        {
            lBanco = oBanco;
            lStrTitulo = aStrTitulo;
        }
        /// <summary>
        /// Verifica se a versão do banco precisa ser atualizada.
        /// </summary>
        /// <returns>true se a atualização for necessária</returns>
        public bool precisaAtulizar()
        {
            try
            {
                // Any exception from the query or from the conversion counts as version 0, so
                // every script from 1 on will be run.
                lIntVersaoAtual = Convert.ToInt32(lBanco.ExecutarEscalar("SELECT MAX(versao_do_db) FROM ControleDeVersao"));
            }
            catch (Exception)
            {
                lIntVersaoAtual = 0;
            }


            return lIntVersaoAtual < lIntVersaoCorreta;
        }
        
        /// <summary>
        /// Atualizar a versão do banco.
        /// </summary>
        /// <param name="aBlnAtualizarBanco">false se apenas os parametros foram atualizados</param>
        public void atualizar(bool aBlnAtualizarBanco)
        {

            ExibeErro Eco = new ExibeErro(lStrTitulo);

            // With false, no SQL is run and no transaction is opened; only tarefaAdicional is
            // called, for every version from 0 through VersaoCorreta inclusive.
            if (aBlnAtualizarBanco)
            {
                atualizar();
            }
            else
            {
                try
                {
                    //executa tarefas finais sobre a versão atualizar
                    for (int i = 0; i <= lIntVersaoCorreta; i++)
                    {
                        Eco.Acao = "Excutando tarefa adicional " + i;
                        tarefaAdicional(i);
                    }

                }
                catch (Exception ex)
                {
                    Eco.ExibeErro(ex);
                }
            }

        }

        /// <summary>
        /// Atualizar a versão do banco.
        /// </summary>
        public void atualizar()
        {

            ExibeErro Eco = new ExibeErro(lStrTitulo);
            try
            {
                // Acao is set before each step, so when ExibeErro(ex) is called it holds the step
                // that was running.
                Eco.Acao = "Iniciando update ";
                // A single transaction covers all versions, so a failure in any script also undoes
                // the versions that ran before it.
                lBanco.Transaction = lBanco.ActiveConnection.BeginTransaction();
                //instalar todo as updates sem versão de banco
                for (int i = lIntVersaoAtual + 1; i <= lIntVersaoCorreta; i++)
                {
                    // Example: with VersaoAtual 0 and VersaoCorreta 2, this loop runs resource
                    // update_{TipoBanco}_1 and then update_{TipoBanco}_2.
                    Eco.Acao = "Excutando update " + i;
                    // The script is split on ';' into statements, and blank pieces are skipped. If
                    // no resource has that name, GetObject gives null, which Convert.ToString
                    // turns into an empty string, so that version runs no SQL.
                    string[] sql = Convert.ToString(Resources.ResourceManager.GetObject("update_" + lIntTipoBanco + "_" + i.ToString())).Split(';');
                    for (int j = 0; j < sql.Length; j++)
                    {
                        Eco.Acao = "Excutando update " + i + "," + j;
                        if (!string.IsNullOrEmpty(sql[j].Trim()))
                        {
                            lBanco.Execultar(sql[j].Trim());
                        }            
                    }
                    Eco.Acao = "Excutando tarefa adicional " + i;
                    //executa tarefas finais sobre a versão atualizar
                    tarefaAdicional(i);
                }
                
                lBanco.Transaction.Commit();

            }
            catch (Exception ex)
            {
                Eco.ExibeErro(ex);
                try
                {
                    // Errors from Rollback itself are discarded.
                    lBanco.Transaction.Rollback();
                }
                catch (Exception){}
            }
        }


        /// <summary>
        /// Executa as tarefas adicionais de uma versão do banco
        /// </summary>
        /// <param name="aIntNumUpdate"></param>
        private void tarefaAdicional(int aIntNumUpdate)
        {
        }
    }
}
