/*
 * Shows one grid row per cell, each with a checkbox, and writes the chosen cells' current counts
 * as reference values into the shared clsDigitalScale object. The constructor builds a DataTable,
 * binds it to the DataGridView through a BindingSource, formats the columns, adds the rows and
 * only then hooks the click handler. Checkbox edits land in the DataTable through the binding.
 * Callers are expected to call UpDate to commit a pending edit before salvaReferencia reads the
 * rows. Row i of the table maps to index i of the clsDigitalScale arrays.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using DigitalScaleNet;


namespace DigitalScaleNet
{
    public class RefTabHelper
    {
        private DataGridView lTab;                           //Tabela de referencia

        private DataTable oDataTable;                        //Tabela usada para fornecer os dados para a tabela
        private BindingSource oBindingSource;

        /// <summary>
        /// Gates lTab_CellContentClick. It becomes true only at the end of the constructor, after
        /// the catch, so the handler is active even when the grid setup failed.
        /// </summary>
        private bool lBlnEvento;

        private clsDigitalScale lDados;

        public RefTabHelper(DataGridView aTab, clsDigitalScale aDados)
        {

            Fncbase.ExibeErro lExibeErro = new Fncbase.ExibeErro(aDados.pStrTitulo);
            lTab = aTab;
            lDados = aDados;
            try
            {
                lExibeErro.Acao = "FormataTabela";

                lExibeErro.Acao = "Setando Datatable";

                oDataTable = new DataTable("Celulas");
                //Grid de celulas
                oDataTable.Columns.Add("celula");
                // Typed Boolean so the grid can show a checkbox. Rows added by PreencheTabela hold
                // DBNull here until a box is clicked or marcarTodas runs.
                oDataTable.Columns.Add("pegarReferencia", System.Type.GetType("System.Boolean"));
                
                oBindingSource = new BindingSource();

                lExibeErro.Acao = "Setando datasource binding";

                oBindingSource.DataSource = this.oDataTable;

                lExibeErro.Acao = "Setando datasource datagridview";

                // Edits flow from the grid to the BindingSource to the DataTable, which is the
                // only place the checkbox state is read back from.
                lTab.DataSource = this.oBindingSource;

                // Columns are formatted before rows are added. Both run inside the try, so an
                // exception in either is shown and the constructor still continues.
                FormataTabela();
                PreencheTabela();
            }
            catch (Exception e)
            {
                lExibeErro.ExibeErro(e);
            }

            lBlnEvento = true;
            SubscribeToEvents();

        }

        private bool EventsSubscribed = false;
        private void lTab_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!lBlnEvento)
                return;

            if (lTab.Columns[e.ColumnIndex].Name == "Visivel" || lTab.Columns[e.ColumnIndex].Name == "Obrigatorio")
            {
                // A checkbox click otherwise stays a pending edit until the cell loses focus.
                // EndEdit commits it at once, but only for columns named "Visivel" or
                // "Obrigatorio".
                lTab.EndEdit();
            }
        }


        private void FormataTabela()
        {
            Fncbase.ExibeErro lExibeErro = new Fncbase.ExibeErro(lDados.pStrTitulo);
            string lStrName = null;

            Font lFonte = null;


            try
            {
                lExibeErro.Acao = "Formatando tabela";

                lFonte = new Font("microsoft sans serif", 8.25f, FontStyle.Bold);

                lTab.AutoGenerateColumns = false;
                lTab.DefaultCellStyle.NullValue = "";
                lTab.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                lTab.ColumnHeadersDefaultCellStyle.Font = lFonte;
                lTab.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                lTab.SelectionMode = DataGridViewSelectionMode.CellSelect;
                lTab.AllowUserToAddRows = false;
                lTab.AllowUserToDeleteRows = false;
                lTab.EditMode = DataGridViewEditMode.EditOnEnter;


                                
                lStrName = "celula";
                // Columns are looked up by name in the grid, so the grid must already contain
                // columns with these names. Otherwise the lookup yields null, and the exception is
                // caught and shown, skipping the remaining formatting.
                DataGridViewColumn Celula = lTab.Columns[lStrName]; Celula.DataPropertyName = lStrName; Celula.Width = 100; Celula.ReadOnly = true; Celula.HeaderText = Strings.Celula;

                lStrName = "pegarReferencia";
                DataGridViewColumn pegarReferencia = lTab.Columns[lStrName]; pegarReferencia.DataPropertyName = lStrName; pegarReferencia.Width = 100; pegarReferencia.ReadOnly = false; pegarReferencia.HeaderText = Strings.PegarReferencia;

            }
            catch (Exception e)
            {
                lExibeErro.ExibeErro(e);
            }

        }


        //Marca ou desmarca todas as celulas
        public void marcarTodas(bool aBlnValor)
        {
            // Writes through the DataTable, so the grid refreshes by binding. Afterwards no row
            // holds DBNull in pegarReferencia.
            for (int i = 0; i < oDataTable.Rows.Count; i++)
            {
                oDataTable.Rows[i]["pegarReferencia"] = aBlnValor;
            }
        }

        /// <summary>
        /// For each row, replaces the cell's configuration event with a new one carrying the
        /// current CellOk and Count. Checked rows additionally get their count stored as the
        /// reference. Each row has its own try, so an index beyond the clsDigitalScale arrays, or a
        /// failed conversion, skips only that row.
        /// </summary>
        public void salvaReferencia()
        {
            for (int lIntCel = 0; lIntCel < oDataTable.Rows.Count; lIntCel++)
            {
                try
                {
                    // The event is created and filled before the checkbox is read. A row whose
                    // value is DBNull makes Convert.ToBoolean throw, so that cell keeps the new
                    // event without the reference type.
                    lDados.pEventoDeConfiguracao[lIntCel] = new RegistroDeEvento();
                    lDados.pEventoDeConfiguracao[lIntCel].manterAlerta = false;
                    lDados.pEventoDeConfiguracao[lIntCel].CellOk = lDados.pBlnCelOk[lIntCel];
                    lDados.pEventoDeConfiguracao[lIntCel].Count = lDados.pIntCount[lIntCel];

                    //Seta as celulas de monitoramento e guarda a referencia
                    if (Convert.ToBoolean(oDataTable.Rows[lIntCel]["pegarReferencia"]))
                    {
                        // Example: if cell 3 currently counts 1520, pIntRefCell[2] becomes 1520,
                        // because row index 2 shows label 3.
                        lDados.pIntRefCell[lIntCel] = lDados.pIntCount[lIntCel];
                        lDados.pEventoDeConfiguracao[lIntCel].TipoEvento = clsDigitalScale.TipoEvento.ReferenciaDeMonitoramento;

                    }

                }
                catch (Exception)
                {
                }
            }

            // Runs once after all rows, so it sees every updated reference.
            lDados.atualizaDerivaMaxCell(); //atualiza derivador 
        }




        //Verifica se true
        private bool RetornaBool(Object aObject)
        {

            // Treats DBNull (an untouched checkbox) as false instead of throwing as
            // Convert.ToBoolean would.
            if (Convert.IsDBNull(aObject))
                return false;

            return Convert.ToBoolean(aObject);
        }


        //Confirma a edicao pendente na tabela
        public void UpDate()
        {
            // Pushes a pending row edit from the BindingSource into the DataTable. Call this
            // before salvaReferencia so the last change is read.
            oBindingSource.EndEdit();
        }


        //Coloca as informacoes para serem usadas pelo datagrid
        private void PreencheTabela()
        {
            DataRow row;
            for (int lIntCel = 0; lIntCel < lDados.pIntCelQtde; lIntCel++)
            {
                row = oDataTable.NewRow();
                Font lFonte = new Font("verdana", 12, FontStyle.Regular);
                // Labels are 1-based, while row indexes and array indexes stay 0-based.
                row["celula"] = lIntCel + 1;  
                oDataTable.Rows.Add(row);
            }
        }


        //Habilita ou desabilita celulas
        private void HabilitaDesabilitaCelula(DataGridViewCheckBoxCell aCell, bool aBlnHabilitar)
        {
            // Enabling makes the checkbox editable with standard style and a foreground color
            // whose alpha is zero. Disabling makes it flat, dark gray and read-only.
            if (aBlnHabilitar)
            {
                aCell.FlatStyle = FlatStyle.Standard;
                aCell.Style.ForeColor = Color.FromArgb(0, 0, 0, 0);
                aCell.ReadOnly = false;
            }
            else
            {
                aCell.FlatStyle = FlatStyle.Flat;
                aCell.Style.ForeColor = Color.DarkGray;
                aCell.ReadOnly = true;
            }
        }

        private Color CorCinza()
        {
            return Color.FromArgb(230, 230, 230);
        }

        private void SubscribeToEvents()
        {
            // The flag keeps the handler from being attached twice, which would run it twice per
            // click.
            if (EventsSubscribed)
                return;

            EventsSubscribed = true;

            lTab.CellContentClick += new DataGridViewCellEventHandler(lTab_CellContentClick);

        }


    }
}
