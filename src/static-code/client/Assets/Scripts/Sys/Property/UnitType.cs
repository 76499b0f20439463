/// <summary>
/// 属性的数据类型，与协议的emUnitType相同
/// </summary>
public enum UnitType
{
    /// <summary>
    /// Values come straight from emUnitType, so casting between the two enums keeps each member's
    /// number.
    /// </summary>
    Byte = emUnitType.UNIT_TYPE_BYTE,
    Short = emUnitType.UNIT_TYPE_WORD,
    Int = emUnitType.UNIT_TYPE_DWORD,
    Float = emUnitType.UNIT_TYPE_FLOAT,
    String = emUnitType.UNIT_TYPE_STRING,
    Long = emUnitType.UNIT_TYPE_LONG,
    Double = emUnitType.UNIT_TYPE_DOUBLE,
}
