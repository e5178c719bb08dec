/*
 * Starts a WinForms application. It installs handlers that log unhandled exceptions, loads the app
 * config, makes the video path absolute, records the assembly version and creates the update
 * folders. If the updater executable is missing or stale, it tries to fetch and unpack an update
 * package. With auto-update on, a different remote main version launches the updater and exits;
 * otherwise it initializes the device SDK, shows a modal login and runs the main form only after
 * an OK result.
 */
using DevComponents.DotNetBar.Controls;
using PrireRex.Core;
using PrireRex.Model;
using PrireRex.Framework;
using P2PSdkWrapper;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Net;

namespace PrireRexOS
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // CatchException sends UI-thread exceptions to the ThreadException handler instead
                // of the default error dialog; this mode must be set before any window is created.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                //读取配置文件
                GlobalClass.sysConfig = GetMegoEyes.GetAppConfig(Application.ExecutablePath + ".config");
                if(!Path.IsPathRooted(GlobalClass.sysConfig.VodiePath))
                {
                    // A relative VodiePath such as "Video" becomes StartupPath\Video, so it no
                    // longer depends on the working directory.
                    GlobalClass.sysConfig.VodiePath = Path.Combine(Application.StartupPath, GlobalClass.sysConfig.VodiePath);
                }
                //获得版本号
                var Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                string getVersion= Unitily.getVersion("VersionInfo.xml");
                if(getVersion!="V"+Version)
                {
                    Unitily.saveVersion(Version);
                }
                GlobalClass.sysConfig.Version = "V" + Version;
                // These relative folder and file names resolve against the current working
                // directory, not StartupPath.
                if (!Directory.Exists("AutoUpdater"))
                {
                    Directory.CreateDirectory("AutoUpdater");
                }
                if (!Directory.Exists("Backup"))
                {
                    Directory.CreateDirectory("Backup");
                }
                var fileInfo = new FileInfo("PrireRexUpdate.exe");
                // Downloads the package when the updater is absent, or when its last-write year
                // equals the fixed year checked here.
                if(!fileInfo.Exists||(fileInfo.Exists&&fileInfo.LastWriteTime.Year==2015))
                {
                    // Download or unzip failures are swallowed so startup continues with whatever
                    // updater is present.
                    try
                    {
                        var webClient = new WebClient();
                        webClient.DownloadFile(new Uri("http://updates.example/AutoUpdater/update.zip"), "update.zip");
                        Unitily.UnZipFile(Path.Combine(Directory.GetCurrentDirectory(), "update.zip"), Directory.GetCurrentDirectory(), null);
                    }
                    catch { }
                }
                if (GlobalClass.sysConfig.IsAutoUpdate)
                {
                    var getVELTETRAService = new GetVELTETRAService();
                    var autoUpdater = getVELTETRAService.getAutoUpdater();
                    // A null result skips the update; a differing version hands control to the
                    // updater and ends this process.
                    if (autoUpdater != null && autoUpdater.MainVersion != "V" + Version)
                    {
                        Process.Start(Path.Combine(Application.StartupPath, "PrireRexUpdate.exe"));
                        Application.Exit();
                        return;
                    }
                }
                // The SDK is initialized once, before any form is shown.
                RayNetSdk.COM_AVD_DEV_Init();
                var login = new Login();
                login.ShowDialog();
                //登录成功
                if (login.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Reached only on OK; any other dialog result ends Main without starting a
                    // message loop.
                    login.Dispose();
                    login.Close();
                    Application.Run(new WinForm());
                }
            }
            catch (Exception ex)
            {
                // Startup failures are logged, then Main returns and the process ends.
                GlobalClass.log.Error("主线程" + ex.ToString());
            }
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs ex)
        {
            GlobalClass.log.Error("主线程" + ex.Exception.ToString());
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs ex)
        {
            GlobalClass.log.Error("主线程" + ex.ExceptionObject.ToString());
        }
    }

    public static class ControlExtensions
    {
        /// <summary>
        /// 跨线程访问主线程的控件
        /// </summary>
        public static void UIThread(this Control control, Action code)
        {
            if (control.InvokeRequired)
            {
                // BeginInvoke queues the action and returns at once, so the caller doesn't wait
                // and exceptions surface on the UI thread.
                control.BeginInvoke(code);
                return;
            }
            code.Invoke();
        }
        public static void UIThreadInvoke(this Control control, Action code)
        {
            if (control.InvokeRequired)
            {
                // Invoke blocks the caller until the action finishes on the UI thread.
                control.Invoke(code);
                return;
            }
            code.Invoke();
        }
    }
}
