using System;
using System.IO;
using System.Windows;

namespace K_Visor_Libs
{
    /// <summary>
    /// Обработчик необработанных исключений: записывает их в журнал, чтобы киоск продолжал работу.
    /// </summary>
    public static class GlobalErrorHandler
    {
        /// <summary>
        /// Метод, подписывающийся на необработанные исключения домена приложения и диспетчера WPF.
        /// </summary>
        public static void Initialize()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, args) => Log(args.ExceptionObject);
            Application.Current.DispatcherUnhandledException += (sender, args) =>
            {
                Log(args.Exception);
                args.Handled = true;
            };
        }

        /// <summary>
        /// Метод, дописывающий исключение и время в журнал в папке файла категорий.
        /// </summary>
        /// <param name="exception">Исключение</param>
        private static void Log(object exception)
        {
            string logPath = Path.Combine(Path.GetDirectoryName(WorkWithXml.CategoriesXmlPath), "Errors.log");
            // Creates the folder when the log is written before the categories file.
            PathValidator.ValidatePath(logPath);
            File.AppendAllText(logPath, DateTime.Now + " " + exception + Environment.NewLine);
        }
    }
}
