/*
 * Brings the database schema up to a target version by running numbered SQL scripts stored as
 * application resources. precisaAtulizar reads the highest version in ControleDeVersao into
 * VersaoAtual. atualizar then runs each later version up to VersaoCorreta in order, each in its
 * own transaction on the shared clsBanco connection. Errors are shown through ExibeErro, not
 * thrown to the caller.
 */
using System;
using Fncbase;
using System.Windows.Forms;
using FenneRix.Properties;
using clsBanco;

namespace FenneRix
{
    public class AtualizaVersaoDoBanco
    {
        private const int VERSAO_CORRETA = 13;

        private clsBanco.clsBanco lBanco;
        private int lIntVersaoAtual;
        private int lIntVersaoCorreta = VERSAO_CORRETA;
        private int lIntTipoBanco;
        private String lStrProductName;

        public int TipoBanco
        {
            get { return lIntTipoBanco; }
            set { lIntTipoBanco = value; }
        }

        public int VersaoCorreta
        {
            get { return lIntVersaoCorreta; }
            set { lIntVersaoCorreta = value; }
        }

        public int VersaoAtual
        {
            get { return lIntVersaoAtual; }
            set { lIntVersaoAtual = value; }
        }

        public AtualizaVersaoDoBanco(clsBanco.clsBanco oBanco, string productName)
        {
            lBanco = oBanco;
            lStrProductName = productName;
        }

        public bool precisaAtulizar()
        {

            try
            {
                // Any exception from the query or from the conversion sets the version to 0, so
                // atualizar then runs every script from 1 up to the target.
                lIntVersaoAtual = Convert.ToInt32(lBanco.ExecutarEscalar("SELECT MAX(versao_do_db) FROM ControleDeVersao"));
            }
            catch (Exception )
            {

                lIntVersaoAtual = 0;
            }

                // Example: stored version 11 and target 13 give true, and atualizar then runs 12
                // and then 13.
                return lIntVersaoAtual < lIntVersaoCorreta;
           
        }


        public void atualizar()
        {
            ExibeErro loExibe = new ExibeErro(lStrProductName);
           
            try
            {
                loExibe.Acao = "Iniciando update ";

                for (int i = lIntVersaoAtual + 1; i <= lIntVersaoCorreta; i++)
                {
                    lBanco.Transaction = lBanco.ActiveConnection.BeginTransaction();

                    loExibe.Acao = "Excutando update " + i.ToString();

                    // A missing resource yields null, which Convert.ToString turns into an empty
                    // string; that single empty fragment is skipped and the version still commits.
                    // Statements are split on every ';', so no statement may contain a semicolon
                    // of its own.
                    String[] lListStrQuerys = Convert.ToString(Resources.ResourceManager.GetObject("update_" + lIntTipoBanco.ToString() + "_" + i.ToString())).Split(';');

                    for (int j = 0; j < lListStrQuerys.Length; j++)
                    {

                        loExibe.Acao = "Excutando update " + i.ToString() + "," + j.ToString();
                        if (!String.IsNullOrEmpty(lListStrQuerys[j].Trim()))
                        {
                            lBanco.Execultar(lListStrQuerys[j].Trim());
                        }
                           
                    }


                    loExibe.Acao = "Excutando tarefa adicional " + i.ToString();
                    lBanco.Transaction.Commit();
                }
            }
            catch (Exception err)
            {
                loExibe.Exibir(err);
                // The loop stops at the first error, so later versions are not attempted; versions
                // already committed stay applied, and a failing rollback is swallowed so the error
                // already shown is the only report.
                try
                {
                    lBanco.Transaction.Rollback();
                }
                catch (Exception)
                {
                 

                }
            }

        }




        private void tarefaAdicional(int aIntNumUpdate)
        {


        }





    }
}
