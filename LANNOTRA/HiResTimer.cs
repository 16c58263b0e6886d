/*
 * Converts Stopwatch ticks into whole milliseconds, cast to 32 bits so the value wraps around.
 */
using System.Diagnostics;

namespace LANNOTRA
{
    /// <summary>
    /// 高解析度計時器, Value 以毫秒為單位
    /// </summary>
    public class HiResTimer
    {
        public uint Value
        {
            get { return (uint)(Stopwatch.GetTimestamp() * 1000 / Stopwatch.Frequency); }
        }
    }
}
