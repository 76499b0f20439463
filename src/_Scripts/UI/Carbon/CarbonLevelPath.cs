/*
 * Holds prefab paths for seven chapters in each of two folders, chapter and schapter.
 */
using UnityEngine;



public class CarbonLevelPath
{
    /// <summary>
    /// Paths under the chapter folder, numbered 1 to 7.
    /// </summary>
    public const string nChapterPath1 = "force/ui/gamelevelui/chapter/chapter1";
    public const string nChapterPath2 = "force/ui/gamelevelui/chapter/chapter2";
    public const string nChapterPath3 = "force/ui/gamelevelui/chapter/chapter3";
    public const string nChapterPath4 = "force/ui/gamelevelui/chapter/chapter4";
    public const string nChapterPath5 = "force/ui/gamelevelui/chapter/chapter5";
    public const string nChapterPath6 = "force/ui/gamelevelui/chapter/chapter6";
    public const string nChapterPath7 = "force/ui/gamelevelui/chapter/chapter7";

    /// <summary>
    /// Paths under the schapter folder, numbered 1 to 7.
    /// </summary>
    public const string sChapterPath1 = "force/ui/gamelevelui/schapter/chapter1";
    public const string sChapterPath2 = "force/ui/gamelevelui/schapter/chapter2";
    public const string sChapterPath3 = "force/ui/gamelevelui/schapter/chapter3";
    public const string sChapterPath4 = "force/ui/gamelevelui/schapter/chapter4";
    public const string sChapterPath5 = "force/ui/gamelevelui/schapter/chapter5";
    public const string sChapterPath6 = "force/ui/gamelevelui/schapter/chapter6";
    public const string sChapterPath7 = "force/ui/gamelevelui/schapter/chapter7";

}
