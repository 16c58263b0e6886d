namespace LANNOTRA
{
    /// <summary>
    /// 函式的傳回碼
    /// </summary>
    public enum Error { NO_ERROR = 0 };
}
