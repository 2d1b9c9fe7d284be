/*
 * Every five seconds the form scans a drop folder for .eml files and reads each file's From and
 * Subject headers. It matches the subject against the commands loaded from MailCommands.xml. A
 * Database command fills a DataSet through Npgsql. The reply body is an error message, the data as
 * XML, the command's description, or a list of all commands. Replies are written as mail files
 * into a pickup folder. Stop halts polling and Exit closes the form.
 */
namespace MailCommander
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Net.Mail;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Npgsql;

    public class MainForm : Form
    {
        TextBox logBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        Timer timer = new Timer { Interval = 5000, Enabled = true };
        /// <summary>
        /// CreateDirectory creates the folder if it is missing and returns it if it exists, so the
        /// absolute path is always valid.
        /// </summary>
        string dropFolder = Directory.CreateDirectory(ConfigurationManager.AppSettings["DropFolder"]).FullName;
        string pickupFolder = Directory.CreateDirectory(ConfigurationManager.AppSettings["PickupFolder"]).FullName;

        public MainForm()
        {
            Text = "MailCommander";
            Controls.Add(logBox);
            Helper.MainForm = this;
            Logger.Initialize(AppDomain.CurrentDomain.BaseDirectory);
            Logger.Log("Started.");
            timer.Tick += (sender, e) => CheckMail();
        }

        public void Log(string text) => logBox.AppendText(text + Environment.NewLine);

        internal void CheckMail()
        {
            foreach (string file in Directory.GetFiles(dropFolder, "*.eml"))
            {
                // The file is read and deleted before parsing, so a message that throws later is
                // not retried on the next tick.
                string[] lines = File.ReadAllLines(file);
                File.Delete(file);
                string from = lines.FirstOrDefault(l => l.StartsWith("From:"))?.Substring(5).Trim();
                string subject = lines.FirstOrDefault(l => l.StartsWith("Subject:"))?.Substring(8).Trim();
                // The commands are reloaded for each message, so file edits apply without a
                // restart and Data or Exception never carry over between messages.
                List<MailCommand> commands = (List<MailCommand>)new XmlSerializer(typeof(List<MailCommand>))
                    .Deserialize(new StringReader(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MailCommands.xml"))));
                // The subject is trimmed and compared ignoring case, so " hi " matches "HI". A
                // missing subject matches nothing.
                MailCommand command = commands.Find(c => string.Compare(c.Command, subject, true) == 0);
                Logger.Log("Mail from " + from + ": " + subject + (command == null ? " names no command." : ""));
                if (command == null)
                    continue;

                command.ToAddress = from;
                // A query failure is stored rather than thrown, so the sender still gets a reply.
                if (command.CommandType == CommandType.Database)
                    try
                    {
                        command.Data = new DataSet();
                        new NpgsqlDataAdapter(command.SqlCommandText, command.GetConnectionString()).Fill(command.Data);
                    }
                    catch (Exception ex)
                    {
                        command.Exception = ex;
                        Logger.Log(command.Command + " failed: " + ex.Message);
                    }

                // Priority runs from the failure message, to the query result as XML, to the
                // description.
                string body = command.Exception?.Message ?? command.Data?.GetXml() ?? command.Description;
                if (command.CommandType == CommandType.CommandList)
                    body = string.Join("\r\n", commands.Select(c => c.Command + ": " + c.Description));

                // The pickup-directory delivery writes the message as a file into pickupFolder
                // instead of connecting to a server.
                using (SmtpClient smtp = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = pickupFolder })
                    smtp.Send(ConfigurationManager.AppSettings["MailAddress"], command.ToAddress, "Re: " + command.Command, body);
                Logger.Log("Replied to " + command.ToAddress + ": " + command.Command);

                // Stop and Exit act after the reply is written, so both are still answered. Exit
                // leaves any remaining drop files unprocessed.
                if (command.CommandType == CommandType.Stop)
                {
                    timer.Stop();
                    Logger.Log("Stopped checking mail.");
                }
                else if (command.CommandType == CommandType.Exit)
                {
                    Close();
                    return;
                }
            }
        }
    }
}
