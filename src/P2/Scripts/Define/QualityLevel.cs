/*
 * Six consecutive integer codes from 1 to 6, so the value 0 matches no constant here.
 */
using UnityEngine;

public static class QualityLevel
{
    public const int Type_1 = 1; 
    public const int Type_2 = 2; 
    public const int Type_3 = 3; 
    public const int Type_4 = 4; 
    public const int Type_5 = 5; 
    public const int Type_6 = 6; 
}
