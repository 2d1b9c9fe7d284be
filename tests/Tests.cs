namespace MailCommander.Tests
{
    using System;
    using System.IO;
    using Xunit;

    public class Tests
    {
        [Fact]
        public void LogReachesWindowAndFile()
        {
            MainForm form = new MainForm();
            Logger.Log("log test");
            Assert.Contains(":> log test", form.Controls[0].Text);
            Assert.Contains(":> log test", File.ReadAllText(Logger._logFileFullPath));
        }

        [Fact]
        public void LogOver2MBIsEmptiedAtStartup()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string log = Path.Combine(folder, "log.txt");
            File.WriteAllText(log, new string('x', 2 * 1024 * 1024));
            Logger.Initialize(folder);
            Assert.Equal(2 * 1024 * 1024, new FileInfo(log).Length);
            File.AppendAllText(log, "x");
            Logger.Initialize(folder);
            Assert.Equal(0, new FileInfo(log).Length);
        }
    }
}
