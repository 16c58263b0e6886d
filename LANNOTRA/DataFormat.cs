namespace LANNOTRA
{
    /// <summary>
    /// 資料格式 (FF 的 bit 0-1)
    /// </summary>
    public enum DataFormat { Float = 0, Percent = 1, Hex = 2 };
}
