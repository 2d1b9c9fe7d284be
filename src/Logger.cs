/*
 * Sends each timestamped message to Helper.MainForm.Log and appends it to log.txt, by default in
 * the executable's folder. Initialize sets the path and empties the file if it exceeds 2 MB. Log
 * calls Initialize lazily, so the size check runs only then.
 */
namespace MailCommander
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    class Logger
    {
        private const string _logFile = "log.txt";
        private const long maxLogSize = 2 * 1024 * 1024; // 2 MB
        public static string _logFileFullPath = string.Empty;

        public static void Initialize(string basePath)
        {
             _logFileFullPath = Path.Combine(basePath, _logFile);

             if (File.Exists(_logFileFullPath))
             {
                FileInfo fileInfo = new FileInfo(_logFileFullPath);

                if (fileInfo.Length > maxLogSize)
                {
                    // Truncates rather than rotates: a 3 MB log is emptied at startup, while a 1.5
                    // MB one is kept and appended to.
                    File.WriteAllText(_logFileFullPath, string.Empty);
                }
             }
        }

        public static void Log(string s)
        {
            // This call sits outside the try, so its failures propagate, while file errors below
            // are discarded.
            Helper.MainForm.Log(DateTime.Now + ":> " + s);
            try
            {
                if (string.IsNullOrEmpty(_logFileFullPath))
                    Initialize(Path.GetDirectoryName(Application.ExecutablePath));

                using (StreamWriter w = new StreamWriter(_logFileFullPath, true))
                {
                    w.Write(DateTime.Now + ":> ");
                    w.WriteLine(s);
                    w.Close();
                }

            }
            catch (Exception) { }
        }

    }
}
