namespace LANNOTRA
{
    /// <summary>
    /// 通訊協定 (與 Var.PROTOCOL 一致)
    /// </summary>
    public enum Protocols { DCON = 0 };
}
