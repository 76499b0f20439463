// Stand-in for Mono.Data.Sqlite (Unity's SQLite binding): the same names, handing on to the
// NuGet package Microsoft.Data.Sqlite, which carries its own native SQLite.
using System;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public class SqliteConnection : IDisposable
    {
        internal readonly Ms.SqliteConnection mConn;

        /// <summary>Takes Mono's "URI=file:PATH" or "Data Source=PATH".</summary>
        public SqliteConnection(string connectionString)
        {
            string cs = connectionString.Trim();
            // Only this prefix is rewritten here; other Mono keywords such as Version=3 reach
            // Microsoft.Data.Sqlite, which rejects unknown keywords where Mono accepts them.
            if (cs.StartsWith("URI=file:", StringComparison.OrdinalIgnoreCase)) cs = "Data Source=" + cs.Substring(9);
            mConn = new Ms.SqliteConnection(cs);
        }
        public void Open() { mConn.Open(); }
        public void Close() { mConn.Close(); }
        public void Dispose() { mConn.Dispose(); }
        public SqliteCommand CreateCommand() { return new SqliteCommand(null, this); }
        public SqliteTransaction BeginTransaction() { return new SqliteTransaction(mConn.BeginTransaction()); }
    }

    public class SqliteTransaction : IDisposable
    {
        internal readonly Ms.SqliteTransaction mTx;
        internal SqliteTransaction(Ms.SqliteTransaction tx) { mTx = tx; }
        public void Commit() { mTx.Commit(); }
        public void Dispose() { mTx.Dispose(); }
    }

    public class SqliteCommand : IDisposable
    {
        readonly Ms.SqliteCommand mCmd;
        SqliteConnection mConnection;
        SqliteTransaction mTransaction;

        public SqliteCommand(string commandText, SqliteConnection connection)
        {
            mCmd = new Ms.SqliteCommand();
            CommandText = commandText;
            Connection = connection;
        }
        public string CommandText { get { return mCmd.CommandText; } set { mCmd.CommandText = value; } }
        public SqliteConnection Connection
        {
            get { return mConnection; }
            set { mConnection = value; mCmd.Connection = value == null ? null : value.mConn; }
        }
        public SqliteTransaction Transaction
        {
            get { return mTransaction; }
            // Microsoft.Data.Sqlite refuses to run a command while its connection has an open
            // transaction unless this is set; Mono's binding does not.
            set { mTransaction = value; mCmd.Transaction = value == null ? null : value.mTx; }
        }
        public int ExecuteNonQuery() { return mCmd.ExecuteNonQuery(); }
        public SqliteDataReader ExecuteReader() { return new SqliteDataReader(mCmd.ExecuteReader()); }
        public void Dispose() { mCmd.Dispose(); }
    }

    public class SqliteDataReader : IDisposable
    {
        readonly Ms.SqliteDataReader mReader;
        internal SqliteDataReader(Ms.SqliteDataReader reader) { mReader = reader; }
        public bool Read() { return mReader.Read(); }
        public string GetString(int i) { return mReader.GetString(i); }
        public int GetInt32(int i) { return mReader.GetInt32(i); }
        public void Close() { mReader.Close(); }
        public void Dispose() { mReader.Dispose(); }
    }
}
