namespace LANNOTRA
{
    /// <summary>
    /// 命令未分析
    /// </summary>
    public enum CmdResult { NOT_ANALYZED = -9 };
}
