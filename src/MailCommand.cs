/*
 * Holds one command's keyword, description, SQL text, connection name and CommandType. It also has
 * internal slots, filled in by callers, for a result DataSet, an Exception and a ToAddress.
 * GetConnectionString resolves the connection name against the application configuration.
 */
namespace MailCommander
{
    using System;
    using System.Configuration;
    using System.Data;

    /// <summary>
    /// Database is 1, while the other non-None members start at 1000 and form a separate range.
    /// </summary>
    public enum CommandType
    {
        None = 0,
        Database = 1,
        Exit = 1000,
        Hi = 1001,
        Stop = 1002,
        CommandList = 1003
    }

    public class MailCommand
    {
        string connection;
        string command;
        string description;
        string sqlCommandText;
        CommandType commandType;
        DataSet dataset;
        Exception exception;
        string toAddress;

        public string Connection { get => connection; set => connection = value; }
        public string Command { get => command; set => command = value; }
        public string Description { get => description; set => description = value; }
        public string SqlCommandText { get => sqlCommandText; set => sqlCommandText = value; }
        public CommandType CommandType { get => commandType; set => commandType = value; }
        internal DataSet Data { get => dataset; set => dataset = value; }
        internal Exception Exception { get => exception; set => exception = value; }
        internal string ToAddress { get => toAddress; set => toAddress = value; }

        public string GetConnectionString()
        {
            // If no connectionStrings entry has this name, the indexer returns null and reading
            // ConnectionString throws NullReferenceException.
            return ConfigurationManager.ConnectionStrings[Connection].ConnectionString;
        }

        public MailCommand()
        {
        }

    }
}
