/*
 * ParseNum splits an int into seven decimal digit strings stored in NumHelp.nums, with index 0 as
 * units and index 6 as millions, for digit sprites.
 */
using UnityEngine;

/// <summary>
/// 作为数值图片拉取的将数字拆成数组帮助文件
/// </summary>
public class NumHelp
{
    public int num;
    public string[] nums = new string[7];

}
/// <summary>
/// 文本 帮助文件
/// </summary>
public class LabelHelp
{
    /// <summary>
    /// 解析数字
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static NumHelp ParseNum(int num)
    {
        NumHelp hnum = new NumHelp();
        hnum.num = num;
        // Higher digits all collect in nums[6], so 12345678 gives "12". Mathf.Abs strips signs, so
        // −305 gives "3","0","5" in indices 2 to 0.
        hnum.nums[6] = Mathf.Abs(num / 1000000).ToString();
        num %= 1000000;

        hnum.nums[5] = Mathf.Abs(num / 100000).ToString();
        num %= 100000;

        hnum.nums[4] = Mathf.Abs(num / 10000).ToString();
        num %= 10000;

        hnum.nums[3] = Mathf.Abs(num / 1000).ToString();
        num %= 1000;

        hnum.nums[2] = Mathf.Abs(num / 100).ToString();
        num %= 100;
        
        hnum.nums[1] = Mathf.Abs(num / 10).ToString();
        num %= 10;

        hnum.nums[0] = Mathf.Abs(num / 1).ToString();
        return hnum;
    }


}
