/*
 * Brings the database schema up to a target version. precisaAtulizar reads the highest version
 * recorded in ControleDeVersao and stores it as the current version. atualizar then runs, inside
 * one transaction, the semicolon-separated scripts stored as resources named
 * update_{TipoBanco}_{n} for each version above the current one. precisaAtulizar must run first,
 * or VersaoAtual must be set, because atualizar starts from that value.
 */
using Fncbase;
using System;

namespace DigitalScaleNet.VersaoDB
{
    class AtualizaVersaoDoBanco
    {
        private clsBanco.clsBanco lBanco;

        /// <summary>
        /// Raising this target requires matching update_{tipo}_{n} resource scripts for each
        /// database type in use.
        /// </summary>
        private const int VERSAO_CORRETA = 2;
        private int lIntVersaoCorreta = VERSAO_CORRETA;
        private int lIntVersaoAtual;
        /// <summary>
        /// Becomes part of the resource name, so it must be set before atualizar runs.
        /// </summary>
        private int lIntTipoBanco;
        private string lStrTitulo;

        public int TipoBanco
        {
            get => lIntTipoBanco;
            set => lIntTipoBanco = value;
        }

        public int VersaoCorreta
        {
            get => lIntVersaoCorreta;
            set => lIntVersaoCorreta = value;
        }

        public int VersaoAtual { get => lIntVersaoAtual; set => lIntVersaoAtual = value; }

        public AtualizaVersaoDoBanco(clsBanco.clsBanco oBanco, string aStrTitulo)
        {
            lBanco = oBanco;
            lStrTitulo = aStrTitulo;
        }

        public bool precisaAtulizar()
        {
            try
            {
                // Any failure, such as a missing version table, counts as version 0, so every
                // script from 1 is run.
                lIntVersaoAtual = Convert.ToInt32(lBanco.ExecutarEscalar("SELECT MAX(versao_do_db) FROM ControleDeVersao"));
            }
            catch (Exception)
            {
                lIntVersaoAtual = 0;
            }
            return lIntVersaoAtual < lIntVersaoCorreta;
        }

        /// <summary>
        /// With false, no scripts are run; only tarefaAdicional is called for each number from 0 up
        /// to the target.
        /// </summary>
        public void atualizar(bool aBlnAtualizarBanco)
        {
            ExibeErro oErro = new ExibeErro(lStrTitulo);
            if (aBlnAtualizarBanco)
            {
                atualizar();
            }
            else
            {
                try
                {
                    for (int i = 0; i <= lIntVersaoCorreta; i++)
                    {
                        oErro.Acao = $"Excutando tarefa adicional {i}";
                        tarefaAdicional(i);
                    }
                }
                catch (Exception ex)
                {
                    oErro.Exibir(ex);
                }
            }

        }

        public void atualizar()
        {
            ExibeErro oErro = new ExibeErro(lStrTitulo);
            try
            {
                oErro.Acao = $"Iniciando update ";
                lBanco.Transaction = lBanco.ActiveConnection.BeginTransaction();
                // From version 0 with a target of 2, updates 1 and 2 are run in that order.
                for (int i = lIntVersaoAtual + 1; i <= lIntVersaoCorreta; ++i)
                {
                    oErro.Acao = $"Excutando update {i}";
                    // Scripts are split at every semicolon, and blank pieces are skipped below.
                    string[] lArrSql = Convert.ToString(global::DigitalScaleNet.Properties.Resources.ResourceManager.GetObject($"update_{lIntTipoBanco}_{i}")).Split(';');

                    for (int j = 0; j < lArrSql.Length; j++)
                    {
                        oErro.Acao = $"Excutando update {i},{j}";

                        if (!string.IsNullOrEmpty(lArrSql[j].Trim()))
                        {
                            lBanco.Execultar(lArrSql[j].Trim());
                        }
                    }

                    oErro.Acao = $"Excutando tarefa adicional {i}";
                    tarefaAdicional(i);
                }
                // The commit comes only after every version has run, so a failure in any script
                // rolls back all of them.
                lBanco.Transaction.Commit();
            }
            catch (Exception ex)
            {
                oErro.Exibir(ex);
                try
                {
                    lBanco.Transaction.Rollback();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Has only a default case, so it does nothing for any update number.
        /// </summary>
        private void tarefaAdicional(int aIntNumUpdate)
        {
            switch (aIntNumUpdate)
            {
                default:
                    break;
            }
        }

    }
}
