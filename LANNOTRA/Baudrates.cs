namespace LANNOTRA
{
    /// <summary>
    /// 鮑率代碼
    /// </summary>
    public enum Baudrates { ID_115200 = 0x0A };
}
