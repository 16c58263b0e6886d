namespace LANNOTRA
{
    /// <summary>
    /// 資料位元數
    /// </summary>
    public enum Databits { Eight = 8 };
}
