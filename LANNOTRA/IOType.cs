namespace LANNOTRA
{
    /// <summary>
    /// 模組種類
    /// </summary>
    public enum IOType { Remote = 2 };
}
