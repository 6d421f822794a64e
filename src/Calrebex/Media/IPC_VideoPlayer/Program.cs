/*
 * Starts the player with a log file under the current user's roaming application data, sends every
 * unhandled exception to that log, and runs the main form on this thread until it closes.
 * SoftwareInfo holds static settings, and its SftIdentity names the log folder. The catch block
 * and both handlers each write a message to the same writer and then end the process with exit
 * code 0.
 */
using System;
using System.Windows.Forms;
using Calrebex.Media.IPC_VideoPlayer.Properties;
using System.Threading;
using System.IO;
using RensaZa.PMS.Utils;
using RensaZa.PMS.Modules;

namespace Calrebex.Media.IPC_VideoPlayer
{
    public class SoftwareInfo
    {

        public static ElleLin.CalrebexCloudIf._LoginUrlType ConfigLoginType { get; set; } = ElleLin.CalrebexCloudIf._LoginUrlType.Release;
        public static _SftType ConfigSftType { get; } = _SftType.Release;
        public static string SftVersion { get; } = "1.0.0"; //软件版本




        public static bool IsFingerCheck = true;
        public static string SftIdentity { get; set; } = "CalrebexIPC_MediaPlayer"; 
        public static string SftName { get; set; } = "IPC Player(Beta)";
        

        #region//配置===================


        public static bool ConfirmUpgrade = false;  //是否确认更新
        public enum _SftType { Release, Inner }

        #endregion

    }
    static class Program
    {
        /// <summary>
        /// Main and both handlers share this writer. It is created before the handlers are
        /// attached, and they use it without a null check.
        /// </summary>
        static ILogWriter _logWriter;
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // For example %AppData%\Calrebex\CalrebexIPC_MediaPlayer, under the roaming profile of
            // the current user.
            string fileDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Calrebex\\" + SoftwareInfo.SftIdentity;

            var logmanager = new LogManager();
            _logWriter = logmanager.CreateWriter(
                Path.Combine(fileDir,"log_app.txt")
                );

            try
            {

                // This must run before the first form or control is created. With CatchException,
                // exceptions on the UI thread go to ThreadException instead of the default error
                // dialog.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                // This catches exceptions from other threads, which ThreadException does not see.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                _logWriter.WriteLine("###################程序启动#######################", LogLevel.Info);
                Application.Run(new UI.MainForm());
                // This line runs only when the main form closes without an exception escaping Run.
                _logWriter.WriteLine("###################程序结束#######################", LogLevel.Info);
            }
            catch (Exception e)
            {
                string title = "出现应用程序未处理的异常：\r\n";
                string format = "异常类型：{0}\r\n异常消息：{1}\r\n异常信息：{2}\r\n";
                string message = title + string.Format(format, e.GetType().Name, e.Message, e.StackTrace);
                _logWriter.WriteLine(message, LogLevel.Error);
                Environment.Exit(0);
            }
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            string message;
            string title = "出现应用程序未处理的异常：\r\n";
            Exception exception = e.Exception;
            if (exception != null)
            {
                string format = "异常类型：{0}\r\n异常消息：{1}\r\n异常信息：{2}\r\n";
                message = title + string.Format(format, exception.GetType().Name, exception.Message, exception.StackTrace);
            }
            else
            {
                // This branch runs only when the event carries no exception, so the event args
                // object itself is formatted into the message.
                message = string.Format("应用程序线程错误:{0}", e);
            }
            _logWriter.WriteLine(message, LogLevel.Error);
            Environment.Exit(0);
        }
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject can be something other than an Exception. Then the cast yields null,
            // and the fallback message formats the event args instead.
            Exception exception = e.ExceptionObject as Exception;
            string title = "出现应用程序未处理的异常：\r\n";
            string message = (exception != null) ? string.Format(title + "Application UnhandledException:{0};\n\r堆栈信息:{1}", exception.Message, exception.StackTrace) : string.Format("Application UnhandledError:{0}", e);
            _logWriter.WriteLine(message, LogLevel.Error);
            Environment.Exit(0);
        }
    }
}
