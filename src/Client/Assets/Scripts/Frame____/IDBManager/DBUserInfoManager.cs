/*
 * Keeps the player's save data in a local SQLite file through a static CDBInstance. OpenLocalDB
 * creates or opens the file, and the Get methods read whole tables into objects. InsertInfo,
 * UpdateInfo and DeleteInfo either write at once or queue the write. Update drains the queues
 * slowly, at most one entry of each kind per flush, and CloseLocalDB drains whatever is left
 * before closing. OpenLocalDB must run first, because it creates the three queues and the instance
 * that every other method uses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DBUserInfoManager
{
    /// <summary>
    /// Null until OpenLocalDB runs; every read and every forced write dereferences it.
    /// </summary>
    private static CDBInstance mLocalDBInstance;
    private static List<DBInsertData> mListInsert;
    private static List<DBUpdateData> mListUpdate;
    private static List<DBDeleteData> mListDelete;

    /// <summary>
    /// Update counts calls in mTimeIndex and flushes once the count exceeds mTime, so with 15 a
    /// flush happens on every sixteenth call.
    /// </summary>
    private static int mTimeIndex = 0;
    private static int mTime = 15;

    /// <summary>
    /// The {0} is filled by string.Format inside quotes, so GetUserInfo escapes the id before
    /// formatting. The column order here is the ordinal order GetUserInfo reads back.
    /// </summary>
    private static string Sql_Query_UserInfo = "SELECT userid , username , level, occ,occs,coin,gold,vip,mission,sign,firstsign,lastsign,continuesign,combo,lastlogin,babynum,heroawardlevel,equipawardlevel,labpoint,labcount,astrictshop,passnum,passtime,lotterycount FROM UserInfoTable WHERE userid = '{0}'";
    /// <summary>
    /// Each SELECT lists its columns in the order its reader method reads them by index, so a
    /// column added to a query must be read at the matching position.
    /// </summary>
    private static string Sql_Query_UserNpc = "SELECT id , npcid , strengthlevel , isfight ,isformation,isbaby,isDrakeformation ,isBuy FROM UserNpcTable";
    private static string Sql_Query_UserItem = "SELECT id , itemid , strengthlevel , addlevel ,itemnum ,equipheroid, equipitemid FROM UserItemTable";
    private static string Sql_Query_UserTask = "SELECT id ,type, tag , progress FROM UserTaskTable";
    private static string Sql_Query_UserGuide = "SELECT id , ispass , step FROM UserGuideStepTable";
    private static string Sql_Query_UserBabyHangup = "SELECT cfgid , havetype , currenttype , babyid , starttime , endtime FROM UserBabyHangupTable";

    /// <summary>
    /// Exposes the shared instance, which is null before OpenLocalDB.
    /// </summary>
    public static CDBInstance GetLocalDBInstance()
    {
        return mLocalDBInstance;
    }

    public static void CloseLocalDB()
    {
        // Does nothing if OpenLocalDB never ran.
        if (mLocalDBInstance != null)
        {
            //关闭前写完排队的改动
            while (mListInsert.Count + mListUpdate.Count + mListDelete.Count > 0) { mTimeIndex = mTime; Update(); }
            mLocalDBInstance.Close();
        }
    }
    public static void OpenLocalDB()
    {
        // The queues are new on every open, so writes still queued from an earlier open that was
        // not closed through CloseLocalDB are dropped.
        mListInsert = new List<DBInsertData>();
        mListUpdate = new List<DBUpdateData>();
        mListDelete = new List<DBDeleteData>();

        string curVersion = Application.version;
        string path = GameConfig.DBUserInfoLocalPath;
        string user_client_version = PlayerPrefs.GetString("user_client_version", string.Empty);
        // A stored client version that differs from the running one marks the guide as finished.
        // If nothing is stored yet, as on a first install, the guide flag is left alone.
        if (user_client_version != string.Empty && user_client_version != curVersion)
            PlayerPrefs.SetInt("userGuideOver", 1);

        if (!System.IO.File.Exists(path))
        {
            // The version is recorded only when the database file is created, so it stays at the
            // version that first created the save for as long as the file exists.
            PlayerPrefs.SetString("user_client_version", curVersion);

            // The file is created and its handle closed before GetDBInstance opens the same path.
            System.IO.FileStream fileStrem = System.IO.File.Create(path);

            fileStrem.Close();
            fileStrem.Dispose();

            mLocalDBInstance = CDataBaseManager.GetDBInstance(path);

            // Tables are created only if the transaction starts. Otherwise the file exists but has
            // no tables, and the next open takes the else branch without creating them.
            if (mLocalDBInstance.BeginTransaction())
            {
                // Names and types are paired by position, so both arrays must have the same
                // length.
                mLocalDBInstance.CreateTable("UserInfoTable",
                                            new string[] { "userid", "username", "level", "occ", "occs", "coin", "gold", "vip", "mission", "sign", "firstsign", "lastsign", "continuesign", "combo", "lastlogin", "babynum", "heroawardlevel", "equipawardlevel", "labpoint", "labcount", "astrictshop", "passnum", "passtime", "lotterycount" },
                                            new string[] { "TEXT NOT NULL", "TEXT NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "TEXT NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "TEXT NOT NULL", "TEXT NOT NULL", "TEXT NOT NULL", "TEXT NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "TEXT NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "TEXT NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL" });

                mLocalDBInstance.CreateTable("UserItemTable",
                                            new string[] { "id", "itemid", "strengthlevel", "addlevel", "itemnum", "equipheroid", "equipitemid" },
                                            new string[] { "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL" });

                mLocalDBInstance.CreateTable("UserNpcTable",
                                            new string[] { "id", "npcid", "strengthlevel", "isfight", "isformation", "isbaby", "isDrakeformation", "isBuy" },
                                            new string[] { "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL" });

                mLocalDBInstance.CreateTable("UserTaskTable",
                                            new string[] { "id", "type", "tag", "progress" },
                                            new string[] { "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "TEXT NOT NULL" });

                mLocalDBInstance.CreateTable("UserGuideStepTable",
                                            new string[] { "id", "ispass", "step" },
                                            new string[] { "INTEGER NOT NULL", "INTEGER NOT NULL", "TEXT NOT NULL" });

                mLocalDBInstance.CreateTable("UserBabyHangupTable",
                                            new string[] { "cfgid", "havetype", "currenttype", "babyid", "starttime", "endtime" },
                                            new string[] { "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL", "INTEGER NOT NULL" });

                mLocalDBInstance.EndTransaction();
            }
        }
        else
        {
            mLocalDBInstance = CDataBaseManager.GetDBInstance(path);
        }
    }

    public static UserInfo GetUserInfo(string userid)
    {
        // Doubling each single quote keeps the id inside the quoted SQL literal, so a'b becomes
        // a''b; a null id formats as an empty string.
        string safeUserid = userid == null ? null : userid.Replace("'", "''");
        Mono.Data.Sqlite.SqliteDataReader reader = mLocalDBInstance.ExecuteQuery(string.Format(Sql_Query_UserInfo, safeUserid));
        // Only the first row is used; the result is null when the reader is null or no row
        // matches.
        if (reader != null && reader.Read())
        {
            UserInfo info = new UserInfo();
            info.userid = reader.GetString(0);
            info.username = reader.GetString(1);
            info.level = reader.GetInt32(2);
            info.occ = reader.GetInt32(3);
            info.occs = reader.GetString(4);
            info.coin = reader.GetInt32(5);
            info.gold = reader.GetInt32(6);
            info.vip = reader.GetInt32(7);
            info.mission = reader.GetString(8);
            info.sign = reader.GetString(9);
            info.firstsign = reader.GetString(10);
            info.lastsign = reader.GetString(11);
            info.continuesign = reader.GetInt32(12);
            info.combo = reader.GetInt32(13);
            info.lastlogin = reader.GetString(14);
            info.babynum = reader.GetInt32(15);
            info.heroawardlevel = reader.GetInt32(16);
            info.equipawardlevel = reader.GetInt32(17);
            info.labpoint = reader.GetInt32(18);
            info.labcount = reader.GetInt32(19);
            info.astrictshop = reader.GetString(20);
            info.passnum = reader.GetInt32(21);
            info.passtime = reader.GetInt32(22);
            info.lotterycount = reader.GetInt32(23);
            return info;
        }
        return null;
    }
    public static List<NpcObject> GetUserNpcs()
    {
        Mono.Data.Sqlite.SqliteDataReader reader = mLocalDBInstance.ExecuteQuery(Sql_Query_UserNpc);
        // A null reader gives null, while an empty table gives an empty list, so callers can tell
        // the two apart.
        if (reader != null)
        {
            List<NpcObject> ret = new List<NpcObject>();
            while (reader.Read())
            {
                NpcObject obj = new NpcObject();
                obj.id = reader.GetInt32(0);
                obj.npcId = reader.GetInt32(1);
                obj.level = reader.GetInt32(2);
                obj.isFight = reader.GetInt32(3);
                obj.isFormation = reader.GetInt32(4);
                obj.isBaby = reader.GetInt32(5);
                obj.isDrakeFormation = reader.GetInt32(6);
                obj.isBuy = reader.GetInt32(7);
                // isLock is not stored in the table; every NPC loaded from the database is marked
                // 1.
                obj.isLock = 1;
                ret.Add(obj);
            }
            return ret;
        }
        return null;
    }

    public static List<ItemObject> GetUserItems()
    {
        Mono.Data.Sqlite.SqliteDataReader reader = mLocalDBInstance.ExecuteQuery(Sql_Query_UserItem);
        if (reader != null)
        {
            List<ItemObject> ret = new List<ItemObject>();
            while (reader.Read())
            {
                ItemObject obj = new ItemObject();
                obj.id = reader.GetInt32(0);
                obj.itemid = reader.GetInt32(1);
                obj.strengthlevel = reader.GetInt32(2);
                obj.addlevel = reader.GetInt32(3);
                obj.itemnum = reader.GetInt32(4);
                obj.equipheroid = reader.GetInt32(5);
                obj.equipitemid = reader.GetInt32(6);
                ret.Add(obj);
            }
            return ret;
        }
        return null;
    }

    public static List<UserTaskInfo> GetUserTasks()
    {
        Mono.Data.Sqlite.SqliteDataReader reader = mLocalDBInstance.ExecuteQuery(Sql_Query_UserTask);
        if (reader != null)
        {
            List<UserTaskInfo> ret = new List<UserTaskInfo>();
            while (reader.Read())
            {
                UserTaskInfo task = new UserTaskInfo();
                task.id = reader.GetInt32(0);
                task.type = reader.GetInt32(1);
                task.tag = reader.GetInt32(2);
                // progress is stored as text and returned unparsed.
                task.progress = reader.GetString(3);

                ret.Add(task);
            }
            return ret;
        }
        return null;
    }

    public static List<BabyHangupObj> GetAllBabyHangUp()
    {
        Mono.Data.Sqlite.SqliteDataReader reader = mLocalDBInstance.ExecuteQuery(Sql_Query_UserBabyHangup);
        // Times are read as 32-bit integers, so the stored start and end values must fit in an
        // int.
        if (reader != null)
        {
            List<BabyHangupObj> ret = new List<BabyHangupObj>();
            while (reader.Read())
            {
                BabyHangupObj hangup = new BabyHangupObj();
                hangup.cfgid = reader.GetInt32(0);
                hangup.haveType = reader.GetInt32(1);
                hangup.currentType = reader.GetInt32(2);
                hangup.babyid = reader.GetInt32(3);
                hangup.startTime = reader.GetInt32(4);
                hangup.endTime = reader.GetInt32(5);

                ret.Add(hangup);
            }
            return ret;
        }
        return null;
    }

    public static List<UserGuidesInfo> GetUserGuides()
    {
        Mono.Data.Sqlite.SqliteDataReader reader = mLocalDBInstance.ExecuteQuery(Sql_Query_UserGuide);
        if (reader != null)
        {
            List<UserGuidesInfo> ret = new List<UserGuidesInfo>();
            while (reader.Read())
            {
                UserGuidesInfo guide = new UserGuidesInfo();
                guide.id = reader.GetInt32(0);
                guide.ispass = reader.GetInt32(1);
                // The step column is text and lands in stepstate as it is.
                guide.stepstate = reader.GetString(2);

                ret.Add(guide);
            }
            return ret;
        }
        return null;
    }


    public static void InsertInfo(string tableName, string[] valueArray, bool force)
    {
        // A forced write runs at once in its own transaction and skips the queue, so it can land
        // before writes queued earlier. If BeginTransaction returns false, nothing is written.
        if (force)
        {
            if (mLocalDBInstance.BeginTransaction())
            {
                mLocalDBInstance.InsertInto(tableName, valueArray);
                mLocalDBInstance.EndTransaction();
            }


        }
        else
        {
            // Queued writes keep their first-in, first-out order only within each queue. Update
            // takes one insert, one update and one delete per flush, so the order across the three
            // kinds follows the flush and not the order of the calls.
            DBInsertData data = new DBInsertData();
            data.tableName = tableName;
            data.valueArray = valueArray;
            mListInsert.Add(data);
        }
    }

    public static void UpdateInfo(string tableName, string[] cols, string[] colsvalues, string selectkey, string selectvalue, bool force)
    {
        if (force)
        {
            if (mLocalDBInstance.BeginTransaction())
            {
                mLocalDBInstance.UpdateInto(tableName, cols, colsvalues, selectkey, selectvalue);
                mLocalDBInstance.EndTransaction();
            }

        }
        else
        {
            // The select key and value name the row to change and are stored as given until Update
            // passes them to UpdateInto.
            DBUpdateData data = new DBUpdateData();
            data.tableName = tableName;
            data.cols = cols;
            data.colsvalues = colsvalues;
            data.selectkey = selectkey;
            data.selectvalue = selectvalue;
            mListUpdate.Add(data);
        }
    }

    public static void DeleteInfo(string tableName, string[] cols, string[] colsvalues, bool force)
    {
        if (force)
        {
            if (mLocalDBInstance.BeginTransaction())
            {
                mLocalDBInstance.DeleteItems(tableName, cols, colsvalues);
                mLocalDBInstance.EndTransaction();
            }
        }
        else
        {
            DBDeleteData data = new DBDeleteData();
            data.tableName = tableName;
            data.cols = cols;
            data.colsvalues = colsvalues;
            mListDelete.Add(data);
        }
    }

    public static void Update()
    {
        if (mLocalDBInstance == null)
            return;

        // With mTime at 15, calls one to fifteen only count. The sixteenth call raises mTimeIndex
        // to 16, flushes and resets it to 0.
        mTimeIndex++;
        if (mTimeIndex > mTime)
        {
            mTimeIndex = 0;
            // At most one entry per queue is written per flush, so a burst of ten inserts takes
            // ten flushes, about 160 calls, to reach the file.
            if (mListInsert != null && mListInsert.Count > 0)
            {
                DBInsertData data = mListInsert[0];
                mListInsert.RemoveAt(0);
                if (mLocalDBInstance.BeginTransaction())
                {
                    mLocalDBInstance.InsertInto(data.tableName, data.valueArray);
                    mLocalDBInstance.EndTransaction();
                }

            }
            if (mListUpdate != null && mListUpdate.Count > 0)
            {
                DBUpdateData data = mListUpdate[0];
                mListUpdate.RemoveAt(0);
                mLocalDBInstance.UpdateInto(data.tableName, data.cols, data.colsvalues, data.selectkey, data.selectvalue);
            }
            if (mListDelete != null && mListDelete.Count > 0)
            {
                DBDeleteData data = mListDelete[0];
                mListDelete.RemoveAt(0);
                mLocalDBInstance.DeleteItems(data.tableName, data.cols, data.colsvalues);
                mLocalDBInstance.EndTransaction();
            }
        }
    }
}


/// <summary>
/// Queued arguments for a deferred InsertInto, held until Update or CloseLocalDB writes them.
/// </summary>
public class DBInsertData
{
    public string tableName;
    public string[] valueArray;
}
/// <summary>
/// Queued arguments for a deferred UpdateInto; selectkey and selectvalue choose the row.
/// </summary>
public class DBUpdateData
{
    public string tableName;
    public string[] cols;
    public string[] colsvalues;
    public string selectkey;
    public string selectvalue;
}
/// <summary>
/// Queued arguments for a deferred DeleteItems, with the column names and values kept as given.
/// </summary>
public class DBDeleteData
{
    public string tableName;
    public string[] cols;
    public string[] colsvalues;
}
