/*
 * Keeps one CDBInstance per path string in a static dictionary. It opens a new connection when the
 * path is unknown or its cached instance has been closed.
 */
using System.Collections.Generic;

/// <summary>
/// 数据库管理：每个数据库文件一个连接
/// </summary>
public static class CDataBaseManager
{
    private static Dictionary<string, CDBInstance> mDBDic = new Dictionary<string, CDBInstance>();

    public static CDBInstance GetDBInstance(string path)
    {
        CDBInstance db;
        if (!mDBDic.TryGetValue(path, out db) || db.Closed)
        {
            db = new CDBInstance(path);
            mDBDic[path] = db;
        }
        return db;
    }
}
