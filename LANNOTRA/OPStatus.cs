namespace LANNOTRA
{
    /// <summary>
    /// 命令執行狀態 (與 IOAPI 的傳回碼一致)
    /// </summary>
    public enum OPStatus { S_OK = 0, S_NackCmd = 12, E_TimeOut = 15, E_ChecksumFails = 17, S_Echo = 99 };
}
