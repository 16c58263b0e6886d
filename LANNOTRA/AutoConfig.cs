namespace LANNOTRA
{
    /// <summary>
    /// 自動配置的插槽狀態與命令執行狀態
    /// </summary>
    public enum AutoConfig { SLOTOK = 0, SLOTCMDFAIL = 1, SLOTCMDFORMATERR = 2, SLOTWRONGID = 3, SLOTLOSTIO = 4, SLOTEMPTY = 5, CMDOK = 0, CMDFAILED = -1, CMDNORESPONSE = -2, CMDNOEXECUTE = -3, CMDCHECKSUMERROR = -4 };
}
