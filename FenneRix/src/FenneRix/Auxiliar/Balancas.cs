/*
 * Loads the indicator rows from the SQLite settings database, opens one frmFenneRix window per row
 * and puts an icon with a context menu in the system tray. DadosDosIndicadores connects on its
 * first call and, if the table is empty, adds one row with codigo 0. AbrirIndicadores then builds
 * the three parallel arrays and the menu from those rows. Each window reports back through
 * TerminouDeLerASealingBox, and FecharIndicadores stores each window's position in the ini file so
 * the next AbrirIndicadores puts the window back there. Every member is static, so there is a
 * single set of windows for the whole process.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DigitalScaleNet.Modelo;
using Mono.Data.Sqlite;
using clsBanco;
using Fncbase;
using Fennerix.Localization;
using FenneRix.Constantes;
using Fennerix.Constantes;

namespace FenneRix.Auxiliar
{
    /// <summary>
    /// Owns one frmFenneRix per row of the indicadores table, plus the tray icon and its menu. The
    /// arrays lOFrmFenneRix, lOTooStripMenuItem and listaDeIndicadores are all indexed by the row
    /// position.
    /// </summary>
    static class Balancas
    {
        /// <summary>
        /// Kept between calls so that InicializarNotifyIcon can dispose the previous tray icon and
        /// Finalizar can hide it.
        /// </summary>
        private static NotifyIcon oNotifyIcon;
        /// <summary>
        /// Vetor das instâncias de FenneRix.frmFenneRix que manipulam cada um dos indicadores
        /// </summary>
        internal static frmFenneRix[] lOFrmFenneRix;

        /// <summary>
        /// Opened by ConectarAoBanco the first time DadosDosIndicadores sees it null, and then
        /// handed to every window as DataConnection.
        /// </summary>
        internal static SqliteConnection cnnSettings;
        /// <summary>
        /// Created once and reused; AbrirIndicadores closes its query when it is done and calls
        /// DadosDosIndicadores by itself only while this is still null.
        /// </summary>
        internal static IndicadoresDao rscmdIndicadores;

        /// <summary>
        /// A slot stays null until its window raises TerminouDeLerASealingBox.
        /// </summary>
        internal static DigitalScaleNet.Modelo.Indicador[] listaDeIndicadores;

        /// <summary>
        /// One item per indicator; each item's Tag holds the row index that Menu_Click reads.
        /// </summary>
        private static ToolStripMenuItem[] lOTooStripMenuItem;
        private static ToolStripMenuItem MostrarToolStripMenuItem;
        private static ToolStripMenuItem FecharToolStripMenuItem;
        private static ContextMenuStrip oContextMenuStrip;

        /// <summary>
        /// Instancia os itens de menu 
        /// </summary>
        internal static void InicializarNotifyIcon()
        {
            // Stored in V so the tray icon and the windows use the same icon.
            V.icon = FenneRix.Properties.Resources.fennerix;
            // New items are created on every call, with fresh Click handlers; AbrirIndicadores
            // fills the menu after this method returns.
            MostrarToolStripMenuItem = new ToolStripMenuItem();
            FecharToolStripMenuItem = new ToolStripMenuItem();
            oContextMenuStrip = new ContextMenuStrip();

            MostrarToolStripMenuItem.Text = "Mostrar";
            FecharToolStripMenuItem.Text = "Fechar";

            MostrarToolStripMenuItem.Click += new EventHandler(MostrarToolStripMenuItem_Click);
            FecharToolStripMenuItem.Click += new EventHandler(FecharToolStripMenuItem_Click);

            // Voltar da lista de indicadores reabre as janelas: o ícone anterior sai da bandeja.
            oNotifyIcon?.Dispose();
            oNotifyIcon = new NotifyIcon();
            oNotifyIcon.Icon = V.icon;
            oNotifyIcon.Text = Application.ProductName;
            oNotifyIcon.DoubleClick += new EventHandler(ONotifyIcon_DoubleClick);
            oNotifyIcon.BalloonTipClicked += new EventHandler(ONotifyIcon_BalloonTipClicked);
            oNotifyIcon.Visible = true;
            oNotifyIcon.ContextMenuStrip = oContextMenuStrip;
        }

        private static void ONotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            MostrarTodos();
        }

        private static void ONotifyIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            MostrarTodos();
        }

        /// <summary>
        /// Opens the SQLite settings database named "Settings" + environment suffix + ".db" under
        /// the ProgramData folder, creating or updating its tables (AtualizaVersaoDoBanco). Nothing
        /// can run without it, so any failure shows the error and ends the process with exit code 1.
        /// </summary>
        private static void ConectarAoBanco()
        {
            // Acao is set before each step, so when an exception occurs it holds the last step
            // that was started.
            ExibeErro o = new ExibeErro(Application.ProductName);

            string sufixo = Ambiente.AmbienteSufixo();

            string pathbase = V.pastaProgramData + "Settings" + sufixo + ".db";

            try
            {
                o.Acao = Strings.AbrindoConexaoComABaseDeDadosEm_ + "\n" + pathbase;
                cnnSettings = new SqliteConnection();
                cnnSettings.ConnectionString = "Data Source=" + pathbase;
                cnnSettings.Open();
                // The update only runs when precisaAtulizar reports that the schema needs it.
                AtualizaVersaoDoBanco oAtualiza = new AtualizaVersaoDoBanco(new clsBanco.clsBanco(cnnSettings, ConnectionManager.TiposDeBanco.SQLite), Application.ProductName) { TipoBanco = (int)ConnectionManager.TiposDeBanco.SQLite };
                if (oAtualiza.precisaAtulizar())
                    oAtualiza.atualizar();
            }
            catch (Exception e)
            {
                o.Exibir(e);
                MessageBox.Show(Strings.OProgramaSeraEncerrado, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Makes sure the connection and the indicadores query are open, and seeds an empty table
        /// with one row so AbrirIndicadores has a window to open. Any failure shows the error and
        /// ends the process with exit code 1.
        /// </summary>
        internal static void DadosDosIndicadores()
        {
            ExibeErro o = new ExibeErro(Application.ProductName);
            if (cnnSettings == null)
            {
                // ConectarAoBanco either sets cnnSettings or exits the process, so the code below
                // can rely on it.
                ConectarAoBanco();
            }
            try
            {
                if (rscmdIndicadores == null)
                {
                    o.Acao = "Initializing rscmdIndicadores";
                    rscmdIndicadores = new IndicadoresDao(cnnSettings, ConnectionManager.TiposDeBanco.SQLite);
                }

                o.Acao = "Opening table indicadores";
                rscmdIndicadores.Open("SELECT * FROM indicadores");
                if (rscmdIndicadores.RecordCount == 0)
                {
                    rscmdIndicadores.AddNew();
                    rscmdIndicadores.SetFields("codigo", 0);
                    o.Acao = "Creating first indicator";
                    rscmdIndicadores.Update();
                }
            }
            catch (Exception e)
            {
                o.Exibir(e);
                MessageBox.Show(Strings.OProgramaSeraEncerrado, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Sizes all three arrays from RecordCount. For each row it creates and shows a window and
        /// its menu item, then builds the tray menu. With 3 rows the menu is the three names, the
        /// item with the MostrarTodos text, a separator and Fechar.
        /// </summary>
        internal static void AbrirIndicadores()
        {
            if (rscmdIndicadores == null)
                DadosDosIndicadores();
            int top, left;
            lOFrmFenneRix = new frmFenneRix[rscmdIndicadores.RecordCount];
            lOTooStripMenuItem = new ToolStripMenuItem[rscmdIndicadores.RecordCount];
            listaDeIndicadores = new DigitalScaleNet.Modelo.Indicador[rscmdIndicadores.RecordCount];

            // With at most one row, each window gets ReconhecerPortaBal set to true; with more
            // rows it is false.
            bool ehicone = (rscmdIndicadores.RecordCount <= 1);
            for (int i = 0; i < rscmdIndicadores.RecordCount; i++)
            {
                // The ini section is the row's Codigo, the keys are Top and Left, and a missing
                // value gives 0. FecharIndicadores writes these keys back.
                top = V.oIni.GetInt(rscmdIndicadores.GetStringP("Codigo", i), "Top", 0);
                left = V.oIni.GetInt(rscmdIndicadores.GetStringP("Codigo", i), "Left", 0);

                // The constructor takes left before top.
                lOFrmFenneRix[i] = new frmFenneRix(rscmdIndicadores.GetStringP("Codigo", i), rscmdIndicadores.GetStringP("Nome", i, ""), left, top)
                {
                    Icon = V.icon,
                    Index = i,
                    ReconhecerPortaBal = ehicone,
                    ProntoParaIniciar = true,
                    DataConnection = cnnSettings
                };
                // Subscribed before Show, so the window can report its slot with its own Index.
                lOFrmFenneRix[i].TerminouDeLerASealingBox += TerminouDeLerASealingBox;
                lOFrmFenneRix[i].Show();
                // The Tag holds the array index, so Menu_Click does not need to look the window up
                // by name.
                lOTooStripMenuItem[i] = new ToolStripMenuItem(rscmdIndicadores.GetStringP("Nome", i, "")) { Tag = i };
                lOTooStripMenuItem[i].Click += new EventHandler(Menu_Click);
            }
            InicializarNotifyIcon();
            if (rscmdIndicadores.RecordCount > 1)
            {
                MostrarToolStripMenuItem.Text = Strings.MostrarTodos;
                oContextMenuStrip.Items.AddRange(lOTooStripMenuItem);
            }
            else
                MostrarToolStripMenuItem.Text = Strings.Mostrar;

            oContextMenuStrip.Items.AddRange(new ToolStripItem[] { MostrarToolStripMenuItem, new ToolStripSeparator(), FecharToolStripMenuItem });
            // Every read with GetStringP happens above this line, before the query is closed.
            rscmdIndicadores.Close();
        }

        private static void MostrarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MostrarTodos();
        }

        private static void FecharToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Finalizar ends the process, so nothing runs after this call.
            Finalizar();
        }

        private static void Menu_Click(object sender, EventArgs e)
        {
            try 
	        {	        
		        // The Tag is the boxed int set in AbrirIndicadores; any exception is swallowed, so
		        // a failed click does nothing.
		        int index = Convert.ToInt32(((ToolStripMenuItem)sender).Tag);
                lOFrmFenneRix[index].Mostrar();
	        }
	        catch (Exception){ }
        }

        /// <summary>
        /// For each window, saves its position, closes its connections and closes it. A failure
        /// while saving the position is ignored, so the window is still closed.
        /// </summary>
        internal static void FecharIndicadores()
        {
            foreach (frmFenneRix oForm in lOFrmFenneRix)
            {
                try
                {
                    V.oIni.SetInt(oForm.Codigo, "Top", oForm.TopSalvo);
                    V.oIni.SetInt(oForm.Codigo, "Left", oForm.LeftSalvo);
                }
                catch (Exception)
                { }
                oForm.FecharConexoes();
                oForm.Close();
                // Mono ignores Close while a modal form is open (the indicator list closes the
                // windows from its Load): the window is then disposed.
                if (!oForm.IsDisposed)
                {
                    oForm.Dispose();
                }
            }
        }

        /// <summary>
        /// Pairs with AbrirConexoes; requires lOFrmFenneRix to have been built by AbrirIndicadores.
        /// </summary>
        internal static void FecharConexoes()
        {
            foreach (frmFenneRix oForm in lOFrmFenneRix)
                oForm.FecharConexoes();
        }

        internal static void AbrirConexoes()
        {
            foreach (frmFenneRix oForm in lOFrmFenneRix)
            {
                // Order per window: reload its settings, connect sdgBal, then enable
                // tmrInicializar.
                oForm.CarregaConfiguracoes();
                oForm.sdgBal.Conectar();
                oForm.tmrInicializar.Enabled = true;
            }
        }

        /// <summary>
        /// Raised by each window once it has read its sealing box, filling that window's slot. Only
        /// the first window records the print-screen calibration event, and only when a file name
        /// is set; the name is then cleared, so a later read does not record it again.
        /// </summary>
        private static void TerminouDeLerASealingBox(int index)
        {
            // The slot is replaced on every read with a new object holding the window's current
            // Codigo, Nome and NumeroDeSerie.
            listaDeIndicadores[index] = new DigitalScaleNet.Modelo.Indicador()
            {
                Codigo = lOFrmFenneRix[index].Codigo,
                Nome = lOFrmFenneRix[index].Nome,
                NumeroDeSerie = lOFrmFenneRix[index].NumeroDeSerie,
            };

            if (index == 0 && ! string.IsNullOrEmpty(V.arquivoPrintScreen))
            {
                lOFrmFenneRix[index].RegistraCalibracao(TipoEvento.CadastroIndicadores, V.arquivoPrintScreen);
                V.arquivoPrintScreen = null;
            }
        }

        /// <summary>
        /// Closes the windows, hides the tray icon so it does not stay in the tray after the
        /// process ends, then exits with code 1.
        /// </summary>
        internal static void Finalizar()
        {
            FecharIndicadores();
            oNotifyIcon.Visible = false;
            Environment.Exit(1);
        }

        /// <summary>
        /// Requires AbrirIndicadores to have run; otherwise lOFrmFenneRix is null.
        /// </summary>
        internal static void MostrarTodos()
        {
            // Calls Mostrar on each window in row order.
            for (int i = 0; i < lOFrmFenneRix.Length; i++)
            {
                lOFrmFenneRix[i].Mostrar();
            }
        }
    }
}
