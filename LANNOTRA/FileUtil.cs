/*
 * Thin static wrappers over System.IO for checking that a file or folder exists, creating folders,
 * deleting files and listing the files directly inside one folder.
 */
using System.Collections.Generic;
using System.IO;

namespace LANNOTRA
{
    /// <summary>
    /// 檔案與資料夾函式
    /// </summary>
    public static class FileUtil
    {
        public static bool IsFileExist(string file)
        {
            return File.Exists(file);
        }

        public static bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public static void MKDir(string path)
        {
            // CreateDirectory also creates any missing parent folders and does nothing when the
            // folder already exists.
            Directory.CreateDirectory(path);
        }

        public static void DeleteFile(string file)
        {
            // File.Delete does not throw when the file is already absent.
            File.Delete(file);
        }

        /// <summary>
        /// 資料夾內的檔案 (不含子資料夾), 資料夾不存在時為空
        /// </summary>
        public static List<FileInfo> FileList(string path)
        {
            List<FileInfo> list = new List<FileInfo>();
            if (Directory.Exists(path))
                list.AddRange(new DirectoryInfo(path).GetFiles());
            return list;
        }
    }
}
