namespace LANNOTRA
{
    /// <summary>
    /// 警報模式
    /// </summary>
    public enum Constant { ALARM_MODE_DISABLE = 0 };
}
