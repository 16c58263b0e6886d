/*
 * Writes a CSV table of which modules have matching source files. The module list comes from file
 * names in the module folder. Each module is then looked up among the ".cs" files in the log
 * folder. It is marked Supported with that file's last-write date, or Not Supported otherwise, and
 * the result overwrites modbus_support_table.csv.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LANNOTRA
{
    public partial class ModTable
    {
        static List<ushort> ModbusRefAddr = new List<ushort>();


        #region private method

        /// <summary>
        /// Takes the text before the first dot of each file name that has a dot and does not start
        /// with '8', so "A.xml" yields "A" while "8A.xml" and "README" are skipped.
        /// </summary>
        static List<string> GetUtilitySupportedModuleList()
        {
            string path = Document.modulePath;

            List<string> dataList = new List<string>();
            List<FileInfo> infoList = FileUtil.FileList(path);
            foreach (FileInfo info in infoList)
            {
                string[] temp =  info.Name.Split('.');
                if (temp.Length > 1 && info.Name.Substring(0, 1) != "8")
                {
                    dataList.Add(temp[0]);
                }
            }
            return dataList;
        }

        #endregion private method




        public static void UpdateModbusRegisterSupportModuleList()
        {
            string path = Document.logPath;
            List<string> dataList = new List<string>();
            List<string> noSupportList = new List<string>();

            List<string> moduleList = GetUtilitySupportedModuleList();


            List<FileInfo> infoList = FileUtil.FileList(path);
            bool find = false;
            foreach (string name in moduleList)
            {
                find = false;
                foreach (FileInfo info in infoList)
                {
                    string[] temp = info.Name.Split('.');
                    // Only the second dot segment is checked, so "A.cs.bak" also counts. The find
                    // flag keeps just the first match, giving one row per module.
                    if (temp.Length > 1 && temp[1] == "cs" && !find)
                    {
                        if (temp[0] == name)
                        {
                            dataList.Add(name + ", Supported ," + info.LastWriteTime.ToShortDateString());
                            find = true;
                        }
                    }
                }
                // Unmatched modules still get a row, with the date column left empty.
                if (!find)
                    dataList.Add(name + ", Not Supported ,");
            }
            Log log = new Log(path, "modbus_support_table.csv");

            log.OpenOverwrite("模組名稱,支援狀態, 支援日期");
            log.Overwrite(dataList);
        }

    }
}
