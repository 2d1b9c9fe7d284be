/*
 * These xUnit tests drive a real MainForm by writing a mail into Drop, calling CheckMail directly
 * and reading the reply from Pickup. Both folders are relative to the working directory. xUnit
 * builds a new instance per test, so each test gets its own form. The database cases need a
 * reachable PostgreSQL server.
 */
namespace MailCommander.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using Xunit;

    public class Tests
    {
        MainForm form = new MainForm();

        /// <summary>
        /// The log box is the only control the constructor adds.
        /// </summary>
        string Log => form.Controls[0].Text;

        string Ask(string subject)
        {
            // Pickup is emptied first so that SingleOrDefault sees only this reply. It yields null
            // when no reply was written.
            Array.ForEach(Directory.GetFiles("Pickup"), File.Delete);
            File.WriteAllText("Drop/mail.eml", "From: tester@example.com\r\nSubject: " + subject);
            form.CheckMail();
            // The mail file must be consumed even when no command matches.
            Assert.Empty(Directory.GetFiles("Drop"));
            return Directory.GetFiles("Pickup").Select(File.ReadAllText).SingleOrDefault();
        }

        [Fact]
        public void LogReachesWindowAndFile()
        {
            Logger.Log("log test");
            Assert.Contains(":> log test", Log);
            Assert.Contains(":> log test", File.ReadAllText(Logger._logFileFullPath));
        }

        [Fact]
        public void LogOver2MBIsEmptiedAtStartup()
        {
            string log = Logger._logFileFullPath;
            // The first startup keeps a log of exactly 2 MiB. The "Started." line then pushes it
            // over, and the next startup empties it.
            File.WriteAllText(log, new string('x', 2 * 1024 * 1024));
            new MainForm();
            Assert.StartsWith("x", File.ReadAllText(log));
            new MainForm();
            Assert.DoesNotContain("x", File.ReadAllText(log));
        }

        [Fact]
        public void DatabaseCommandRepliesWithRows()
        {
            Assert.Contains("<datname>postgres</datname>", Ask("Databases"));
            Assert.Contains("Replied to tester@example.com", Log);
        }

        [Fact]
        public void DatabaseErrorIsRepliedAndLogged()
        {
            string shipped = File.ReadAllText("MailCommands.xml");
            // This edit makes the database command fail. The shipped file is restored afterwards.
            File.WriteAllText("MailCommands.xml", shipped.Replace("Sample", "Missing"));
            string reply = Ask("Databases");
            File.WriteAllText("MailCommands.xml", shipped);
            // The reply's last line is the body, which must appear in the log after "Databases
            // failed: ".
            Assert.Contains("Databases failed: " + reply.Trim().Split('\n').Last(), Log);
        }

        [Fact]
        public void ControlCommandsAreAnswered()
        {
            Assert.Contains("Hello", Ask(" hi "));
            string list = Ask("CommandList");
            Assert.Contains("Databases: Lists", list);
            // The list must not expose query text.
            Assert.DoesNotContain("SELECT", list);
            Assert.Contains("Stops", Ask("Stop"));
            Assert.Contains("Stopped checking mail.", Log);
            Assert.Contains("Closes", Ask("Exit"));
            // Exit closes the form, which disposes it.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void UnknownCommandGetsNoReply()
        {
            Assert.Null(Ask("Nope"));
            Assert.Contains("Nope names no command.", Log);
        }
    }
}
