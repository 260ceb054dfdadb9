/*
 * Starts the application and keeps the Balancas connections in step with the console session. The
 * constructor works in a fixed order. It exits if another copy runs in the same session, loads the
 * icon and sets the UI language from an ini file under the common application data folder. It then
 * shows frmAbertura modally, writes a per-version marker file and opens the indicators. Only after
 * that does it subscribe to session switches, so the handler cannot act before AbrirIndicadores
 * has run.
 */
using Microsoft.Win32;
using FenneRix.Auxiliar;
using FenneRix.Constantes;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace FenneRix
{
    class FennerixMain : ApplicationContext
    {

        #region DLLImports
        [DllImport("Wtsapi32.dll")]
        private static extern bool WTSUnRegisterSessionNotification(IntPtr hWnd);
        [DllImport("Wtsapi32.dll")]
        private static extern bool WTSRegisterSessionNotification(IntPtr hWnd, int dwFlags);
        [DllImport("user32.dll")]
        private static extern void PostQuitMessage(int nExitCode);

        [DllImport("user32.dll")]
        private static extern bool OpenIcon(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hwnd);
        #endregion




        /// <summary>
        /// Disconnecting the console closes the Balancas connections and reconnecting opens them
        /// again; every other switch reason is ignored.
        /// </summary>
        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            switch (e.Reason)
            {
                case SessionSwitchReason.ConsoleConnect:
                    Balancas.AbrirConexoes();
                    break;
                case SessionSwitchReason.ConsoleDisconnect:
                    Balancas.FecharConexoes();
                    break;
                case SessionSwitchReason.RemoteConnect:
                    break;
                case SessionSwitchReason.RemoteDisconnect:
                    break;
                case SessionSwitchReason.SessionLogon:
                    break;
                case SessionSwitchReason.SessionLogoff:
                    break;
                case SessionSwitchReason.SessionLock:
                    break;
                case SessionSwitchReason.SessionUnlock:
                    break;
                default:
                    break;
            }
        }

        public FennerixMain() : base()
        {
            // Runs first so a second launch exits before reading the ini or opening any form or
            // connection.
            ActivatePrevInstance();

            CarregarIcone();

            // Built from the common application data folder plus the CompanyName and ProductName
            // folders; LogarVersao uses the same folder.
            String lStrArquivoIni = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) +
            "\\" + System.Windows.Forms.Application.CompanyName + "\\" +
            System.Windows.Forms.Application.ProductName + "\\" + "Fennerix.ini";


            Fncbase.ExibeErro loExibeErr = new Fncbase.ExibeErro(Application.ProductName);
            try
            {
                loExibeErr.Acao = "Preparing to read ini file";
                V.oIni.SetDiretorioIni(lStrArquivoIni);
                loExibeErr.Acao = "Retriving Windows language";

                // Two-letter code of the installed Windows UI language, passed to ReadINI as the
                // value to use when the ini has no Language entry.
                String lStrCurLang = CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;

                loExibeErr.Acao = "Reading ini file";

                String lStrLang = V.oIni.ReadINI(System.Windows.Forms.Application.ProductName, "Config", "Language", lStrCurLang);
                loExibeErr.Acao = "Setting system language";
                // Only this thread's UI culture changes, so it is set before any form is created.
                // An unknown name makes CultureInfo throw; the error is shown and startup
                // continues with the existing culture.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(lStrLang);


            }
            catch (Exception err)
            {
                loExibeErr.Exibir(err);

            }

            frmAbertura lfrmDelay = new frmAbertura();


            // ShowDialog blocks until the form closes, so LogarVersao and AbrirIndicadores wait
            // for it.
            lfrmDelay.ShowDialog();
            LogarVersao();
            Balancas.AbrirIndicadores();
            SystemEvents.SessionSwitch += new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
        }

        private void CarregarIcone()
        {
            CarregaImagem loImag = new CarregaImagem();
            // A custom icon file next to the executable wins when it loads; otherwise the embedded
            // fennerix icon is used.
            if (loImag.CarregaImagen(System.Windows.Forms.Application.StartupPath + @"\icon.bgcustom", CarregaImagem.TipoImagem.Icone))
            {

                V.icon = loImag.Icone;
            }
            else
            {

                V.icon = Properties.Resources.fennerix;
            }
        }

        /// <summary>
        /// Writes one marker file per program version, named from frmVersao's lblVersao text and
        /// holding the current time, so it records when that version first started.
        /// </summary>
        private void LogarVersao()
        {
            Fncbase.ExibeErro loExibeErr = new Fncbase.ExibeErro(Application.ProductName);
            String lStrPastaDoPrograma = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
           "\\" + System.Windows.Forms.Application.CompanyName + "\\" + System.Windows.Forms.Application.ProductName + "\\";

            V.pastaProgramData = lStrPastaDoPrograma;

            frmVersao loFrmVersao = new frmVersao();

            String lStrArqVersao = lStrPastaDoPrograma + "Versao_" + loFrmVersao.lblVersao.Text + ".txt";

            // An existing file is left alone, keeping the first timestamp; directory or write
            // failures are ignored and startup goes on.
            if (!System.IO.File.Exists(lStrArqVersao))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(lStrPastaDoPrograma);
                    System.IO.File.WriteAllText(lStrArqVersao, DateTime.Now.ToString());
                }
                catch (Exception)
                {
                }


            }
        }

        /// <summary>
        /// Looks for another process with the same name in the same session; processes in other
        /// users' sessions do not count. If one is found, its main window is restored and brought
        /// forward when it has one, and this process exits with code 1 either way.
        /// </summary>
        private void ActivatePrevInstance()
        {


            // Check for an instance already running...
            IntPtr hwnd;
            hwnd = new IntPtr();

            Process pc = Process.GetCurrentProcess();
            var aProcess = Process.GetProcessesByName(pc.ProcessName);

            foreach (Process p in aProcess)
            {
                // same session id and different process id
                if ((p.SessionId == pc.SessionId) && (p.Id != pc.Id))
                {

                    hwnd = p.MainWindowHandle;
                    if (!hwnd.Equals(IntPtr.Zero))
                    {
                        OpenIcon(hwnd);
                        SetForegroundWindow(hwnd);
                    }

                    Environment.Exit(1);
                    break;
                }
            }
        }



    }
}
