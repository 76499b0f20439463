/// <summary>
/// Maps a resource path to an AssetBundle name by taking the text after the last slash, so
/// "ui/hero/icon" gives "icon". Null or empty input gives an empty string.
/// </summary>
public static class ComTool
{
    /// <summary>
    /// 资源路径对应的AssetBundle名：路径的最后一段
    /// </summary>
    public static string GetABNameByPath(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return string.Empty;
        }
        int index = path.LastIndexOf('/');
        return index < 0 ? path : path.Substring(index + 1);
    }
}
