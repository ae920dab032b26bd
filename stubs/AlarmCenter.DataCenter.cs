// Stand-in for the host's data link (AlarmCenter.DataCenter.DataCenter). The real one talks to the
// alarm server; here the database is a SQLite one that the host opens with Connect, the page
// configurations are those the host stores with AddPageConfigParms, and the licence server
// (proxy) refuses every extra module.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using Microsoft.Data.Sqlite;

namespace AlarmCenter.DataCenter
{
    public static class DataCenter
    {
        static readonly Dictionary<string, string[]> pageConfigs = new Dictionary<string, string[]>();

        /// <summary>
        /// True once the host has connected the data link.
        /// </summary>
        public static bool ProxyIsOk { get; private set; }

        /// <summary>
        /// The licence server: it grants no extra module.
        /// </summary>
        public static readonly LicenceProxy proxy = new LicenceProxy();

        /// <summary>
        /// The database, once connected.
        /// </summary>
        public static DbProxy db_proxy { get; private set; }

        /// <summary>
        /// Opens the SQLite database and marks the data link as connected.
        /// </summary>
        public static void Connect(string connectionString)
        {
            SqliteConnection connection = new SqliteConnection(connectionString);
            connection.Open();
            db_proxy = new DbProxy(connection);
            ProxyIsOk = true;
        }

        public static void ShowInfoDialog(string okText, string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Stores a page's configuration under its name, as the host's page manager does.
        /// </summary>
        public static void AddPageConfigParms(string pageName, string epid_amid, string className, string title, string addinName)
        {
            pageConfigs[pageName] = new string[] { epid_amid, className, title, addinName };
        }

        /// <summary>
        /// The configuration stored under the name before any '('; empty strings for an unknown
        /// name.
        /// </summary>
        public static void GetPageConfigParms(string pageName, out string epid_amid, out string className, out string title, out string addinName)
        {
            string[] config;
            if (!pageConfigs.TryGetValue(pageName.Split('(')[0].Trim(), out config))
                config = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
            epid_amid = config[0];
            className = config[1];
            title = config[2];
            addinName = config[3];
        }

        /// <summary>
        /// Opens a help file or other document with the program the system has for it.
        /// </summary>
        public static void LoadView(string path, bool isRelative, bool isExternal)
        {
            Process.Start(path);
        }
    }

    /// <summary>
    /// The licence server's answers for the extra modules. This stand-in always refuses.
    /// </summary>
    public class LicenceProxy
    {
        public bool SupportSJFX() { return false; }
        public bool SupportNYGL() { return false; }
        public bool SupportZCGL() { return false; }
        public bool SupportYAGL() { return false; }
        public bool Support3D() { return false; }
        public bool SupportDPHD() { return false; }
        public bool SupportVOICE() { return false; }
        public bool SupportBIM() { return false; }
        public bool SupportDDCK() { return false; }
    }

    public class DbProxy
    {
        public DbProxy(SqliteConnection connection)
        {
            Connection = connection;
        }

        public SqliteConnection Connection { get; private set; }

        /// <summary>
        /// Runs the SQL and returns the first column of the first row, or null when there is none.
        /// </summary>
        public object GetObjectFromSQL(string sql)
        {
            using (SqliteCommand command = Connection.CreateCommand())
            {
                command.CommandText = sql;
                object result = command.ExecuteScalar();
                return result is DBNull ? null : result;
            }
        }
    }
}
