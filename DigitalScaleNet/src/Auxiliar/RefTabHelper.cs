/*
 * Builds a two-column grid that lists each cell of a DigitalScale, with a checkbox marking it as a
 * monitoring reference, and writes the ticked choices back into that object. The constructor binds
 * a DataTable through a BindingSource to the given grid, formats the grid's columns, adds one row
 * per cell and then turns on the click handler. marcarTodas ticks or clears every row. UpDate
 * commits pending BindingSource edits to the table, which salvaReferencia then reads to update the
 * DigitalScale arrays.
 */
using DigitalScaleNet.Modelo;
using Fncbase;
using Fennerix.Constantes;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace DigitalScaleNet.Auxiliar
{
    public class RefTabHelper
    {
        readonly DataGridView lTab;
        readonly DataTable oDataTable;
        readonly BindingSource oBindingSource;        
        /// <summary>
        /// Set only at the end of the constructor, so the click handler does nothing while the
        /// table is being built.
        /// </summary>
        readonly bool lBlnEvento;
        /// <summary>
        /// Supplies the cell count and title, and receives every write made by salvaReferencia.
        /// </summary>
        readonly DigitalScale lDados;
        
        private void lTab_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!lBlnEvento)
                return;

            // A click in a column named Visivel or Obrigatorio ends the grid edit at once, so the
            // toggled value reaches the bound row without waiting for the user to leave the cell;
            // clicks in other columns keep the normal edit behaviour.
            if (lTab.Columns[e.ColumnIndex].Name == "Visivel" || lTab.Columns[e.ColumnIndex].Name == "Obrigatorio")
                lTab.EndEdit();
        }

       

        /// <summary>
        /// AutoGenerateColumns is off and the columns are looked up by name, so the grid must
        /// already contain columns named celula and pegarReferencia. A missing one yields null, and
        /// the resulting exception is shown through ExibeErro instead of propagating.
        /// </summary>
        private void FormataTabela()
        {
            ExibeErro oException = new ExibeErro(lDados.pStrTitulo);

            string collName = null;
            Font oFontBold = null;

            try
            {
                // Acao names the current step so the message shown by Exibir says where the
                // failure happened.
                oException.Acao = "Formatando tabela";

                // Defini uma fonte em negrito.
                oFontBold = new Font("microsoft sans serif", 8.25f, FontStyle.Bold);

                //Impede a geração automática de colunas
                lTab.AutoGenerateColumns = false;

                //Configura para mostrar as células vazias em caso de nulo
                lTab.DefaultCellStyle.NullValue = "";

                //Deixa o texto centralizado nos cabeçalhos
                lTab.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                //Deixa as colunas em negrito
                lTab.ColumnHeadersDefaultCellStyle.Font = oFontBold;

                //Alinha o conteúdo das células a esquerda
                lTab.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;

                //Define pra selecionar a célula
                lTab.SelectionMode = DataGridViewSelectionMode.CellSelect;

                //Impede o usuário de adicionar uma nova linha 
                lTab.AllowUserToAddRows = false;

                //Impede o usuário de deletar a linha
                lTab.AllowUserToDeleteRows = false;

                //Você pode editar no clique da célula
                 lTab.EditMode = DataGridViewEditMode.EditOnEnter;

                //Colunas
                collName = "celula";
                DataGridViewColumn celula = lTab.Columns[collName];
                // DataPropertyName ties the grid column to the DataTable column of the same name,
                // which is how the binding finds the values.
                celula.DataPropertyName = collName;
                celula.Width = 100;
                celula.ReadOnly = true;
                celula.HeaderText = Fennerix.Localization.Strings.Celula;

                collName = "pegarReferencia";
                // The only editable column; it holds the reference tick for each cell.
                DataGridViewColumn ref_ = lTab.Columns[collName];
                ref_.DataPropertyName = collName;
                ref_.Width = 100;
                ref_.ReadOnly = false;
                ref_.HeaderText = Fennerix.Localization.Strings.PegarReferencia;                
            }
            catch (Exception err)
            {
                oException.Exibir(err);
            }
        }


        public RefTabHelper(DataGridView aTab, DigitalScale aDados)
        {
            // Every step below first updates Acao, so an exception is reported with that step's
            // name and then swallowed.
            ExibeErro oException = new ExibeErro(aDados.pStrTitulo);
            lDados = aDados;
            lTab = aTab;
                        
            try
            {
                oException.Acao = "FormataTabela";
                                
                oException.Acao = "Setando Datatable";
                oDataTable = new DataTable("Celulas");

                //Adiciona as colunas com seus tipos
                oDataTable.Columns.Add("celula");                
                // Typed as Boolean; rows created by PreencheTabela hold DBNull here until they are
                // ticked or marcarTodas runs.
                oDataTable.Columns.Add("pegarReferencia", Type.GetType("System.Boolean"));
                
                oBindingSource = new BindingSource();

                oException.Acao = "Setando datasource binding";
                oBindingSource.DataSource = oDataTable;

                oException.Acao = "Setando datasource datagridview";
                lTab.DataSource = oBindingSource;

                FormataTabela();

                PreencheTabela();
            }
            catch (Exception err)
            {
                oException.Exibir(err);
            }

            //-----------------------------------
            lBlnEvento = true;

            // The flag assignment above sits outside the try, so the handler becomes active even
            // after a shown error; SubscribeToEvents prevents a second attachment.
            SubscribeToEvents();
        }

        public void marcarTodas(bool aBlnValor)
        {
            for (int i = 0; i < oDataTable.Rows.Count; i++)
            {
                // Writes the same value into every row, replacing DBNull as well.
                oDataTable.Rows[i]["pegarReferencia"] = aBlnValor;
            }
        }

        public void salvaReferencia()
        {            
            for (int i = 0; i < oDataTable.Rows.Count; i++)
            {
                try
                {
                    // Row index i is used directly as the cell index in the DigitalScale arrays. A
                    // fresh Evento replaces the stored one, with CellOk and Count taken from that
                    // cell.
                    lDados.pEventoDeConfiguracao[i] = new Modelo.Evento()
                    {
                        ManterAlerta = false,
                        CellOk = lDados.pBlnCelOk[i],
                        Count= lDados.pIntCount[i]
                    };

                    // A row that was never ticked still holds DBNull, and Convert.ToBoolean throws
                    // on it; the catch below swallows that, leaving the new Evento stored without
                    // a reference. For a ticked row, the current count becomes the cell's
                    // reference value.
                    if (Convert.ToBoolean(oDataTable.Rows[i]["pegarReferencia"]))
                    {
                        lDados.pIntRefCell[i] = lDados.pIntCount[i];
                        lDados.pEventoDeConfiguracao[i].TipoEvento = TipoEvento.ReferenciaDeMonitoramento;
                    }
                        
                }
                catch (Exception)
                {
                                        
                }
            }
            // Runs once after the loop, whatever failed inside it.
            lDados.AtualizaDerivaMaxCell();
        }

        private bool RetornaBool(object aObject)
        {
            // Maps DBNull to false before converting.
            if (Convert.IsDBNull(aObject))
                return false;
            else
                return Convert.ToBoolean(aObject);
        }

        public void UpDate()
        {
            oBindingSource.EndEdit();
        }

        private void PreencheTabela()
        {   
            //Looping para fazer várias linhas
            for (int i = 0; i < lDados.celQtde; i++)
            {
                DataRow dRow;
                Font boldFont = new Font("verdana", 12f, FontStyle.Regular);

                //Adiciona uma nova linha e atribui à variável dRow
                dRow = oDataTable.NewRow();
                
                // Displayed cell numbers start at 1, so row i stands for cell index i.
                dRow["celula"] = i + 1;
                
                //Adiciona a linha para a tabela
                oDataTable.Rows.Add(dRow);
            }
        }

        /// <summary>
        /// Switches a checkbox cell between editable and a flat, grayed, read-only look.
        /// </summary>
        private void HabilitaDesabilitaCelula(DataGridViewCheckBoxCell aCell, bool aBlnHabilitar)
        {
            if (aBlnHabilitar)
            {
                // exibe a CheckBox como 3d
                aCell.FlatStyle = FlatStyle.Standard;
                // Volta a cor do texto padrão
                aCell.Style.ForeColor = Color.FromArgb(0, 0, 0, 0);
                aCell.ReadOnly = false;
            }
            else
            {
                // exibe a CheckBox como flat
                aCell.FlatStyle = FlatStyle.Flat;
                // Muda a cor do texto pra cinza
                aCell.Style.ForeColor = Color.DarkGray;
                // torna a CheckBox read only
                aCell.ReadOnly = true;
            }

        }

        private Color CorCinza()
        {
            // Light gray, 230 on each channel.
            return Color.FromArgb(230, 230, 230);
        }

        bool EventsSubscribed;
        private void SubscribeToEvents()
        {
            // EventsSubscribed keeps the handler from being attached more than once per instance.
            if (EventsSubscribed)
                return;

            EventsSubscribed = true;
            lTab.CellContentClick += lTab_CellContentClick;
        }
    }
}
