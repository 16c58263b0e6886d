namespace LANNOTRA
{
    /// <summary>
    /// 同位檢查 (與 uart_Open 一致)
    /// </summary>
    public enum Parities { None = 0, Odd = 1, Even = 2 };
}
