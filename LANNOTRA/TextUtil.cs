/*
 * Looks up a key in INI-style lines already held in memory, without building section objects.
 */
using System;
using System.Collections.Generic;

namespace LANNOTRA
{
    public static class TextUtil
    {
        /// <summary>
        /// The section must equal a whole line, brackets included, such as "[Serial]". Lines are
        /// not trimmed, so "COM1 = 115200" only matches the key "COM1 " and gives " 115200". The
        /// first match wins. The search ends at the next line containing '['.
        /// </summary>
        public static string GetINI(List<string> dataList, string section, string key, string defaultStr)
        {
            bool inSection = false;
            foreach (string str in dataList)
            {
                if (inSection)
                {
                    if (str.IndexOf("[") >= 0)
                    {
                        break;
                    }
                    string[] items = str.Split(new char[] { '=' }, 2);
                    if (items[0] == key && items.Length > 1)
                        return items[1];
                }
                else
                {
                    if (str == section)
                        inSection = true;
                }
            }
            return defaultStr;
        }
    }
}
