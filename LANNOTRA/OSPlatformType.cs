namespace LANNOTRA
{
    /// <summary>
    /// 執行平台
    /// </summary>
    public enum OSPlatformType { PC = 0, WINPAC = 1, XPE = 2, CE3 = 3 };
}
