/*
 * Wraps one SQLite connection to a file path and builds CREATE, INSERT, UPDATE and DELETE
 * statements by joining the caller's table names, column names and value strings into SQL text.
 * Every statement goes through ExecuteNonQuery or ExecuteQuery. Each of these first closes any
 * reader still open and attaches the current transaction, if there is one. The instance holds at
 * most one reader and one transaction at a time. Close commits a pending transaction before it
 * disposes the connection. SQL errors are logged and returned as 0 or null instead of being
 * thrown.
 */
using System;
using System.Text;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// 一个SQLite数据库连接；值数组是已经写好的SQL字面量（字符串带引号）
/// </summary>
public class CDBInstance
{
    private SqliteConnection mConnection;
    private SqliteTransaction mTransaction;
    private SqliteDataReader mReader;

    public CDBInstance(string path)
    {
        mConnection = new SqliteConnection("URI=file:" + path);
        mConnection.Open();
    }

    public bool Closed
    {
        // Becomes true only after Close has nulled the connection; CDataBaseManager checks it to
        // decide whether to open a new instance for the same path.
        get { return mConnection == null; }
    }

    public void Close()
    {
        if (mConnection == null)
        {
            return;
        }
        // Commits any open transaction first, so work done since BeginTransaction is kept when the
        // connection closes.
        EndTransaction();
        CloseReader();
        mConnection.Close();
        mConnection.Dispose();
        mConnection = null;
    }

    public bool BeginTransaction()
    {
        // Transactions do not nest: a second call while one is open returns false, and so does any
        // call after Close.
        if (mConnection == null || mTransaction != null)
        {
            return false;
        }
        CloseReader();
        mTransaction = mConnection.BeginTransaction();
        return true;
    }

    public void EndTransaction()
    {
        if (mTransaction == null)
        {
            return;
        }
        // Ending always commits; nothing in this class rolls a transaction back.
        mTransaction.Commit();
        mTransaction.Dispose();
        mTransaction = null;
    }

    private void CloseReader()
    {
        if (mReader != null)
        {
            mReader.Close();
            mReader = null;
        }
    }

    private int ExecuteNonQuery(string sql)
    {
        CloseReader();
        SqliteCommand cmd = mConnection.CreateCommand();
        cmd.CommandText = sql;
        cmd.Transaction = mTransaction;
        try
        {
            return cmd.ExecuteNonQuery();
        }
        catch (Exception e)
        {
            Debug.LogError("sql error: " + sql + "\n" + e.Message);
            // On failure this returns 0, the same value as a statement that matched no rows.
            return 0;
        }
        finally
        {
            cmd.Dispose();
        }
    }

    public SqliteDataReader ExecuteQuery(string sql)
    {
        CloseReader();
        SqliteCommand cmd = mConnection.CreateCommand();
        cmd.CommandText = sql;
        cmd.Transaction = mTransaction;
        try
        {
            // The reader is kept in mReader so that the next statement, transaction start or Close
            // can close it. A returned reader stops being usable once any of those runs.
            mReader = cmd.ExecuteReader();
            return mReader;
        }
        catch (Exception e)
        {
            Debug.LogError("sql error: " + sql + "\n" + e.Message);
            return null;
        }
    }

    public void CreateTable(string name, string[] cols, string[] colTypes)
    {
        StringBuilder sql = new StringBuilder("CREATE TABLE IF NOT EXISTS " + name + " (");
        for (int i = 0; i < cols.Length; i++)
        {
            // Columns and types are paired by index. For example, cols {"id","name"} with types
            // {"INTEGER","TEXT"} gives "CREATE TABLE IF NOT EXISTS t (id INTEGER, name TEXT)".
            sql.Append(i == 0 ? "" : ", ").Append(cols[i]).Append(' ').Append(colTypes[i]);
        }
        ExecuteNonQuery(sql.Append(")").ToString());
    }

    public void InsertInto(string tableName, string[] values)
    {
        // Values are joined unchanged, so each must already be a SQL literal in table column
        // order. For example, {"1", "'abc'"} gives "VALUES (1, 'abc')".
        ExecuteNonQuery("INSERT INTO " + tableName + " VALUES (" + string.Join(", ", values) + ")");
    }

    public void UpdateInto(string tableName, string[] cols, string[] colsvalues, string selectkey, string selectvalue)
    {
        StringBuilder sql = new StringBuilder("UPDATE " + tableName + " SET ");
        for (int i = 0; i < cols.Length; i++)
        {
            sql.Append(i == 0 ? "" : ", ").Append(cols[i]).Append(" = ").Append(colsvalues[i]);
        }
        // The WHERE clause has a single equality, and selectvalue must also be a ready-made
        // literal.
        ExecuteNonQuery(sql.Append(" WHERE ").Append(selectkey).Append(" = ").Append(selectvalue).ToString());
    }

    public void DeleteItems(string tableName, string[] cols, string[] colsvalues)
    {
        StringBuilder sql = new StringBuilder("DELETE FROM " + tableName + " WHERE ");
        for (int i = 0; i < cols.Length; i++)
        {
            // Conditions are joined with AND. An empty cols array leaves a bare "WHERE ", which
            // SQLite rejects and ExecuteNonQuery logs.
            sql.Append(i == 0 ? "" : " AND ").Append(cols[i]).Append(" = ").Append(colsvalues[i]);
        }
        ExecuteNonQuery(sql.ToString());
    }
}
