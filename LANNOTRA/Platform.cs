using System;
using System.IO;
using System.Reflection;

namespace LANNOTRA
{
    /// <summary>
    /// 執行平台 (PC) 的相關函式
    /// </summary>
    public static class Platform
    {
        /// <summary>
        /// 主程式所在的資料夾 (LANNOTRA.dll 與主程式同在), 結尾不含分隔字元
        /// </summary>
        public static string GetAppPath()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// 毫秒計數
        /// </summary>
        public static uint TicksCount()
        {
            return (uint)Environment.TickCount;
        }

        /// <summary>
        /// 插槽數 (自動配置檔的插槽數)
        /// </summary>
        public static int GetSlotCount()
        {
            return 8;
        }

        /// <summary>
        /// PC 沒有插槽
        /// </summary>
        public static bool IsSlot(int slot)
        {
            return false;
        }

        /// <summary>
        /// PC 沒有插槽, 不需切換
        /// </summary>
        public static void ChangeToSlot(byte slot)
        {
        }
    }
}
