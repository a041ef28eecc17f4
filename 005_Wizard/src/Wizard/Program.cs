/*
 * Starts the wizard process: it refuses a second running instance through a named mutex, sets up
 * the console log and application initialization, then runs WzdMainForm until it closes. Cleanup
 * in finally calls FinalizeClientApp and releases the mutex, each only if the matching start-up
 * step got that far.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using TelriVikCom.MiwsExcept;
using TelriVikCom.Localize;
using TelriVikCom.ComConst;
using TelriVikCom.Initialize;
using TelriVikCom.ConsoleLog;
using TelriVik.Program;

namespace Wizard
{
    static class Startup
    {
        // +++ Prevents a double start
        private static Mutex mutex;

        /// <summary>
        /// Main entry point of the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // +++ Declare initial
            AbAppInitialize appInit = null;
            string errMsg = null;
            // Records whether this process owns the mutex, so finally releases only what it
            // acquired.
            bool hasMutex = false;
            ConsoleSetting consoleSetting = null;
            MiwsException mex = new MiwsException("Program(Main)");
            try
            {
                // +++ Check double start
                mutex = new Mutex(false, AbComConst.MUTEX_NAME);
                // A zero timeout returns at once: false means another instance holds the mutex,
                // and the message box in the general catch reports it.
                if (!mutex.WaitOne(0, false))
                {
                    throw new Exception(PropLocalize.propMessage.getString("WCOM:001"));
                }
                hasMutex = true;

                // +++ Console log setting
                consoleSetting = new ConsoleSetting();
                if (!consoleSetting.SetLogFile(AbComConst.NT_LOG_ST_PROG))
                {
                    errMsg = string.Format(PropLocalize.propMessage.getString("ECOM:001"), "console");
                    throw new Exception(errMsg);
                }

                // +++ Application initialize
                appInit = new AppInitializeProgram();
                appInit.setModuleName();
                InitData.Instance.LogOutInstance = appInit;
                if (!appInit.ArgNativeInitilize(AbComConst.NT_LOG_ST_PROG, args))
                {
                    errMsg = string.Format(PropLocalize.propMessage.getString("ECOM:001"), "");
                    throw new Exception(errMsg);
                }

                mex.NtLogOut(1, "*** Program exe start. ***");

                if (!appInit.InitilizeClientApp())
                {
                    errMsg = string.Format(PropLocalize.propMessage.getString("ECOM:001"), "02");
                    // Unlike the earlier failures, this one is reported through MiwsException in
                    // error-dialog mode rather than the plain message box.
                    mex.SetParameter(MiwsException.OUT_MODE_ERRDIALG, errMsg);
                    throw mex;
                }

                // +++ Run main form
                Application.EnableVisualStyles();
                // Must run before the first window is created, which is why it comes before the
                // form is constructed.
                Application.SetCompatibleTextRenderingDefault(false);
                // Blocks until the main form closes; the form's constructor already runs the
                // manager's preProcessing for the first page.
                Application.Run(new WzdMainForm());
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                if (appInit != null)
                {
                    // Runs even when start-up failed after appInit was created.
                    appInit.FinalizeClientApp();
                }
                if (hasMutex)
                {
                    mutex.ReleaseMutex();
                }
            }
        }
    }
}
