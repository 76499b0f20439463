/// <summary>
/// 数据单元类型，与协议的emUnitType相同
/// </summary>
public enum enumUnitType
{
    /// <summary>
    /// Each member takes its value directly from the protocol's emUnitType, so casting between the
    /// two enums keeps the same unit type; DUT_MAX mirrors UNIT_TYPE_MAX.
    /// </summary>
    DUT_BYTE = emUnitType.UNIT_TYPE_BYTE,
    DUT_SHORT = emUnitType.UNIT_TYPE_WORD,
    DUT_INT = emUnitType.UNIT_TYPE_DWORD,
    DUT_FLOAT = emUnitType.UNIT_TYPE_FLOAT,
    DUT_STRING = emUnitType.UNIT_TYPE_STRING,
    DUT_WIDESTR = emUnitType.UNIT_TYPE_WIDESTR,
    DUT_long = emUnitType.UNIT_TYPE_LONG,
    DUT_Double = emUnitType.UNIT_TYPE_DOUBLE,
    DUT_VECTOR = emUnitType.UNIT_TYPE_VECTOR,
    DUT_QUATERNION = emUnitType.UNIT_TYPE_QUATERNION,
    DUT_MAX = emUnitType.UNIT_TYPE_MAX,
}
