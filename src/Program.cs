/*
 * Runs MainForm only when this process creates the named mutex; otherwise it shows a message and
 * returns.
 */
namespace MailCommander
{
    using System;
    using System.Threading;
    using System.Windows.Forms;

    static class Program
    {
        [STAThread]
        static void Main()
        {
            bool createdNew;

            Mutex mutex = new Mutex(true, "9470e41b-810c-4f73-bae8-050a18d0a6c9", out createdNew);

            if (createdNew)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm());
                // Keeps the mutex reachable until Run returns, so it cannot be collected mid-run
                // and let a second instance start.
                GC.KeepAlive(mutex);
            }
            else
            {
                MessageBox.Show("Another instance is already running.");
            }
        }
    }
}
