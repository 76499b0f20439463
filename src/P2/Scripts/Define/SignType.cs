/// <summary>
/// Three integer codes from 1 to 3, so no constant has the value 0.
/// </summary>
public static class SignType
{
    public const int Type_1 = 1;
    public const int Type_2 = 2;
    public const int Type_3 = 3;
}
