namespace MailCommander
{
    using System;
    using System.Windows.Forms;

    public class MainForm : Form
    {
        TextBox logBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public MainForm()
        {
            Text = "MailCommander";
            Controls.Add(logBox);
            Helper.MainForm = this;
            Logger.Initialize(AppDomain.CurrentDomain.BaseDirectory);
            Logger.Log("Started.");
        }

        public void Log(string text)
        {
            logBox.AppendText(text + Environment.NewLine);
        }
    }
}
