/// <summary>
/// Three integer codes from 0 to 2, where 0 is the none value.
/// </summary>
public static class PopType
{
    public const int Type_None = 0;
    public const int Type_Scale = 1;
    public const int Type_ScalePosition = 2;
}
