/*
 * Wraps one text file at path\fileName with an append writer, an overwrite writer, and readers
 * that open, scan and close the file within a single call. A writer must be opened with OpenAppend
 * or OpenOverwrite before Append or Overwrite is called. The single-line overloads close the
 * writer unless continuous is true, while the list overloads always close it. The read methods
 * treat lines as delimiter-separated records. ReadKey and WriteKey treat the file as "key,value"
 * lines, and WriteKey rewrites the whole file through the overwrite path. Most IOExceptions are
 * caught, printed to the console, and turned into a default return value.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;


namespace LANNOTRA
{
    public class Log
    {
        /// <summary>
        /// The append writer is shared by OpenAppend, both Append overloads and CloseAppend.
        /// </summary>
        private StreamWriter ALog;
        private StreamWriter OLog;
        private StreamReader RLog;
        /// <summary>
        /// While an open flag is set, a second call to the matching Open method returns false,
        /// until the matching Close clears the flag.
        /// </summary>
        private bool ALogOpened = false;
        private bool OLogOpened = false;
        /// <summary>
        /// Every read method and WriteKey return early when this flag is set.
        /// </summary>
        private bool RLogOpened = false;
        /// <summary>
        /// ReadAll and ReadSaveAsOrder each replace this with a new list, so a list returned by one
        /// call is not changed by a later call.
        /// </summary>
        List<string> ReadList = new List<string>();
        private string filePathWithName = string.Empty;

        /// <summary>
        /// The directory is created first. A backslash is added between the parts only if the path
        /// lacks one at the end, so "C:\logs" with "a.csv" gives "C:\logs\a.csv".
        /// </summary>
        public Log(string path, string fileName)
        {
            try
            {
                FileUtil.MKDir(path);
                if (path.Substring(path.Length - 1, 1) == "\\")
                    filePathWithName = path + fileName;
                else
                    filePathWithName = path + "\\" + fileName;
            }
            catch (IOException ioe)
            {
                Console.WriteLine("Contruct Log failed ==>" + ioe.Message);
            }
        }

        /// <summary>
        /// Returns true only when the file did not exist and has now been created. The header is
        /// written only in that case, so an existing file does not get a second header. The method
        /// returns false when the writer is already open or the open fails.
        /// </summary>
        public Boolean OpenAppend(string fileHead)
        {
            Boolean newFile = false;
            Boolean exist;
            if (ALogOpened)
                return false;
            try
            {
                exist = FileUtil.IsFileExist(filePathWithName);
                ALog = new StreamWriter(filePathWithName, true, System.Text.Encoding.Default);
                if (!exist)
                {
                    newFile = true;
                    if (fileHead != string.Empty)
                        ALog.WriteLine(fileHead);
                }
                ALogOpened = true;
                return newFile;
            }
            catch (IOException ioe)
            {
                if (ALog != null) ALog.Close();
                Console.WriteLine("OpenAppend " + filePathWithName + " Failed " + ioe.Message);
                return newFile;
            }
        }

        /// <summary>
        /// With continuous set to true, the writer stays open for further Append calls; with false,
        /// it is closed after this line. On an IOException, the writer is closed and false is
        /// returned.
        /// </summary>
        public Boolean Append(string data, Boolean continuous)
        {
            try
            {
                ALog.WriteLine(data);
                if (!continuous)
                    CloseAppend();
                return true;
            }
            catch (IOException ioe)
            {
                Console.WriteLine("Append " + data + " Failed " + ioe.Message);
                CloseAppend();
                return false;
            }
        }

        /// <summary>
        /// Each line is flushed as it is written, so lines written before a failure are already on
        /// disk. The writer is closed in every case.
        /// </summary>
        public Boolean Append(List<string> dataList)
        {
            try
            {
                foreach (string data in dataList)
                {
                    ALog.WriteLine(data);
                    ALog.Flush();
                }
                CloseAppend();
                return true;
            }
            catch (IOException ioe)
            {
                Console.WriteLine("Append dataList Failed " + ioe.Message);
                CloseAppend();
                return false;
            }
        }

        /// <summary>
        /// Requires a successful OpenAppend first, because ALog is used directly.
        /// </summary>
        public void CloseAppend()
        {
            ALog.Close();
            ALogOpened = false;
        }

        /// <summary>
        /// Deletes any existing file and checks again, so the header is written whenever the
        /// deletion took effect. Returns true once the writer is open.
        /// </summary>
        public Boolean OpenOverwrite(string fileHead)
        {
            Boolean exist = false;
            if (OLogOpened)
                return false;
            try
            {
                exist = FileUtil.IsFileExist(filePathWithName);
                if (exist)
                    FileUtil.DeleteFile(filePathWithName);
                exist = FileUtil.IsFileExist(filePathWithName);
                OLog = new StreamWriter(filePathWithName, false, System.Text.Encoding.Default);
                if (!exist)
                {
                    if (fileHead != string.Empty)
                        OLog.WriteLine(fileHead);
                }

                OLogOpened = true;
                return true;
            }
            catch (IOException ioe)
            {
                if (OLog != null) OLog.Close();
                Console.WriteLine("OpenOverwrite " + filePathWithName + " Failed " + ioe.Message);
                return false;
            }
        }

        /// <summary>
        /// Works like Append but on the overwrite writer: continuous set to false closes it after
        /// this line.
        /// </summary>
        public Boolean Overwrite(string data, Boolean continuous)
        {
            try
            {
                OLog.WriteLine(data);
                if (!continuous)
                    CloseOverwrite();
                return true;
            }
            catch (IOException ioe)
            {
                Console.WriteLine("Overwrite " + data + " Failed " + ioe.Message);
                CloseOverwrite();
                return false;
            }
        }

        /// <summary>
        /// Writes every line and then closes the writer, which flushes it.
        /// </summary>
        public Boolean Overwrite(List<string> dataList)
        {
            try
            {
                foreach (string data in dataList)
                {
                    OLog.WriteLine(data);
                }
                CloseOverwrite();
                return true;
            }
            catch (IOException ioe)
            {
                Console.WriteLine("Overwrite dataList Failed " + ioe.Message);
                CloseOverwrite();
                return false;
            }
        }

        public void CloseOverwrite()
        {
                OLog.Flush();
                OLog.Close();
                OLogOpened = false;
        }

        /// <summary>
        /// A negative sortDirection keeps file order, 0 sorts ascending, and any other value sorts
        /// descending, using column sortIndex parsed as a float. The header line is kept out of the
        /// sort and put back at index 0. Blank data lines are dropped. A missing file, or a read
        /// already in progress, gives an empty list.
        /// </summary>
        public List<string> ReadAll(int sortDirection, char delmilter, int sortIndex, Boolean hasFileHead)
        {
            Boolean exist = false;
            int lineNumber = 0;
            string fileHead = string.Empty;
            ReadList = new List<string>();

            if (RLogOpened)
                return ReadList;
            try
            {
                exist = FileUtil.IsFileExist(filePathWithName);
                if (!exist)
                {
                    return ReadList;
                }
                RLog = new StreamReader(filePathWithName, System.Text.Encoding.Default);
                while (!RLog.EndOfStream)
                {
                    if (hasFileHead && (lineNumber == 0))
                    {
                        if (lineNumber == 0)
                            fileHead = RLog.ReadLine().Trim();
                    }
                    else
                    {
                        string temp = RLog.ReadLine().Trim();
                        if (temp.Length != 0)
                            ReadList.Add(temp);
                    }
                    lineNumber++;
                }
                RLog.Close();
                // SortData can throw FormatException or IndexOutOfRangeException on a row without
                // a numeric field at sortIndex. These are not IOExceptions, so they reach the
                // caller.
                if (sortDirection >= 0)
                    SortData(sortDirection,delmilter,sortIndex,ReadList);
                if (hasFileHead)
                    ReadList.Insert(0, fileHead);
                return ReadList;
            }
            catch (IOException ioe)
            {
                Console.WriteLine("OpenReader " + filePathWithName + " Failed " + ioe.Message);
                return ReadList;
            }
        }

        /// <summary>
        /// Insertion sort in place on the float value of field index, with rows split on the type
        /// character and parsed with Var.provider. In ascending mode, [3,1,2] goes to [1,3,2] after
        /// the first pass and to [1,2,3] after the second. A row shifts past equal values, so rows
        /// with equal keys do not keep their original order.
        /// </summary>
        public void SortData(int direction, char type, int index, List<string> Source)
        {
            int i = 0, j = 0;
            string item;
            string[] item_name;
            string itemJ_1;
            string[] itemJ_1_name;
            if (direction == 0)
            {
                for (i = 1; i < Source.Count; i++)
                {

                    item = Source[i];
                    item_name = item.Split(type);
                    for (j = i;
                        j > 0;
                        j--)
                    {
                        itemJ_1 = Source[j - 1];
                        itemJ_1_name = itemJ_1.Split(type);

                        // In ascending mode, the item stops moving once its value is greater than
                        // the one before it; every other row is shifted up by one place.
                        if (Convert.ToSingle(item_name[index], Var.provider) > Convert.ToSingle(itemJ_1_name[index], Var.provider))
                            break;
                        Source[j] = Source[j - 1];

                    }
                    Source[j] = item;
                }
            }
            else
            {
                for (i = 1; i < Source.Count; i++)
                {

                    item = Source[i];
                    item_name = item.Split(type);
                    for (j = i;
                        j > 0;
                        j--)
                    {
                        itemJ_1 = Source[j - 1];
                        itemJ_1_name = itemJ_1.Split(type);

                        // In descending mode, the test is reversed: the item stops once its value
                        // is smaller than the one before it.
                        if (Convert.ToSingle(item_name[index], Var.provider) < Convert.ToSingle(itemJ_1_name[index], Var.provider))
                            break;
                        Source[j] = Source[j - 1];
                    }
                    Source[j] = item;
                }
            }
        }

        /// <summary>
        /// Returns the zero-based index of the first line whose field searchIndex equals
        /// searchString, and puts that trimmed line into data. Returns -1 when no line matches,
        /// leaving data unchanged. A missing file or a blocked read returns 0, the same value as a
        /// match on the first line.
        /// </summary>
        public int Read(char delmilter, int searchIndex, string searchString, ref string data)
        {
            Boolean exist = false;
            int lineNumber = 0;
            bool found = false;
            string rowData = string.Empty;
            if (RLogOpened)
                return lineNumber;
            try
            {
                exist = FileUtil.IsFileExist(filePathWithName);
                if (!exist)
                {
                    return lineNumber;
                }
                RLog = new StreamReader(filePathWithName, System.Text.Encoding.Default);
                while (!RLog.EndOfStream)
                {
                    rowData = RLog.ReadLine().Trim();
                    string[] splitList = rowData.Split(delmilter);
                    // The length check skips lines with too few fields instead of letting the
                    // index go out of range.
                    if (splitList.Length > searchIndex && splitList[searchIndex] == searchString)
                    {
                        found = true;
                        break;
                    }
                    lineNumber++;
                }
                RLog.Close();
                if (!found)
                    return -1;
                data = rowData;
                return lineNumber;
            }
            catch (IOException ioe)
            {
                if (RLog != null) RLog.Close();
                Console.WriteLine("OpenReader " + filePathWithName + " Failed " + ioe.Message);
                return lineNumber;
            }
        }

        /// <summary>
        /// Returns the index of the first line whose first comma field equals key, and sets value
        /// to its second field. When no line matches, it returns the number of lines read and sets
        /// value to "0".
        /// </summary>
        public int ReadKey(string key, ref string value)
        {
            Boolean exist = false;
            int lineNumber = 0;
            bool found = false;
            string rowData = string.Empty;
            if (RLogOpened)
                return lineNumber;
            try
            {
                exist = FileUtil.IsFileExist(filePathWithName);
                if (!exist)
                {
                    return lineNumber;
                }
                string[] items = new string[2];

                RLog = new StreamReader(filePathWithName, System.Text.Encoding.Default);
                while (!RLog.EndOfStream)
                {
                    rowData = RLog.ReadLine().Trim();
                    items = rowData.Split(',');
                    if (items.Length != 2)
                    {
                        // A line that does not split into exactly two fields is read as the key
                        // with value "0", so "A,1,2" gives key "A" and value "0".
                        items = new string[] { items[0], "0" };
                    }
                    if (items[0] == key)
                    {
                        found = true;
                        break;
                    }
                    lineNumber++;
                }
                RLog.Close();
                if (found)
                    value = items[1];
                else
                    value = "0";
                return lineNumber;
            }
            catch (IOException ioe)
            {
                if (RLog != null) RLog.Close();
                Console.WriteLine("ReadKey " + filePathWithName + " Failed " + ioe.Message);
                return lineNumber;
            }
        }

        /// <summary>
        /// Static, and independent of the instance file. The first line gives the column names, and
        /// each later line becomes a row of trimmed comma-split fields; quoting is not handled.
        /// FileMode.Open throws on a missing file. A row with more fields than there are columns
        /// throws when indexed, and none of these exceptions are caught.
        /// </summary>
        public static DataSet GetData(string dataSetName, string filePath)//傳入CSV        
        {
            string question;
            char[] token = new char[] { ',' };
            string[] data;
            DataSet tableDataSet = new DataSet();

            DataTable dt = tableDataSet.Tables.Add(dataSetName);
            FileStream fs = new FileStream(filePath, FileMode.Open);
            StreamReader titleStreamReader = new StreamReader(fs, System.Text.Encoding.Default);
            question = titleStreamReader.ReadLine();
            data = question.Split(token);
            for (int col = 0; col <= data.GetUpperBound(0); col++)//資料表中新增欄位，表頭
            {
                dt.Columns.Add(data[col].Trim());
            }
            question = titleStreamReader.ReadLine();
            while (question != null)
            {
                data = question.Split(token);
                DataRow content = dt.NewRow();
                for (int col = 0; col <= data.GetUpperBound(0); col++)
                {
                    content[col] = data[col].Trim();
                }
                dt.Rows.Add(content);
                question = titleStreamReader.ReadLine();
            }
            titleStreamReader.Close();
            return tableDataSet;
        }
        /// <summary>
        /// Replaces the value on every line whose first field equals key, or appends "key,value"
        /// when none matches. The full list is then rewritten through OpenOverwrite and Overwrite.
        /// A missing file is created holding only that one line.
        /// </summary>
        public void WriteKey(string key, string value)
        {
            Boolean exist = false;
            Boolean found = false;
            List<string> dataList = new List<string>();
            List<string> tempList = new List<string>();
            string rowData = string.Empty;
            if (RLogOpened)
            {
                value = "-";
                return;
            }
            try
            {
                exist = FileUtil.IsFileExist(filePathWithName);
                if (!exist)
                {
                    rowData = key + ',' + value;
                    tempList.Add(rowData);
                    OpenOverwrite("");
                    Overwrite(tempList);
                    return;
                }
                // Passing -1 keeps file order. Blank lines are dropped and no header is split off.
                dataList = ReadAll(-1,',',0,false);
                foreach (string item in dataList)
                {
                    string[] items = item.Split(',');
                    if (items[0] == key)
                    {
                        rowData = key + ',' + value;
                        tempList.Add(rowData);
                        found = true;
                    }
                    else
                    {
                        tempList.Add(item);
                    }
                }
                if (!found)
                {
                    rowData = key + ',' + value;
                    tempList.Add(rowData);
                }
                if (RLog == null)	// not read: the file stays as it is
                    return;
                RLog.Close();

                // OpenOverwrite deletes and recreates the file, and Overwrite(list) writes every
                // line and closes the writer.
                OpenOverwrite("");
                Overwrite(tempList);
            }
            catch (IOException ioe)
            {
                if (RLog != null) RLog.Close();
                if (OLog != null) OLog.Close();
                Console.WriteLine("WriteKey " + filePathWithName + " Failed " + ioe.Message);

            }

        }
        /// <summary>
        /// Puts the line at zero-based index startLineNum into data and returns startLineNum + 1,
        /// the next index for reading lines one after another. So 2 gives the third line and
        /// returns 3. If the index is past the end, data gets the last line and the return is the
        /// line count plus one; an empty file gives "" and 1.
        /// </summary>
        public int ReadLine(int startLineNum, ref string data)
        {
            Boolean exist = false;
            int lineNumber = 0;
            string rowData = string.Empty;
            if (RLogOpened)
                return lineNumber;
            try
            {
                exist = FileUtil.IsFileExist(filePathWithName);
                if (!exist)
                {
                    return lineNumber;
                }
                RLog = new StreamReader(filePathWithName, System.Text.Encoding.Default);
                while (!RLog.EndOfStream)
                {
                    rowData = RLog.ReadLine().Trim();
                    if (startLineNum == lineNumber)
                    {
                        break;
                    }
                    lineNumber++;
                }
                RLog.Close();
                data = rowData;
                return lineNumber + 1;

            }
            catch (IOException ioe)
            {
                if (RLog != null) RLog.Close();
                Console.WriteLine("OpenReader " + filePathWithName + " Failed " + ioe.Message);
                return lineNumber;
            }
        }
        /// <summary>
        /// Like ReadAll, but blank lines are kept, and sortDirection goes straight to SortData,
        /// where only 0 means ascending. The file is then deleted and rewritten in sorted order,
        /// with the header first, and the sorted list is returned.
        /// </summary>
        public List<string> ReadSaveAsOrder(int sortDirection, char delmilter, int sortIndex, Boolean hasFileHead)
        {
            Boolean exist = false;
            string fileHead = string.Empty;
            int lineNumber = 0;
            ReadList = new List<string>();
            if (RLogOpened)
                return ReadList;
            try
            {
                exist = FileUtil.IsFileExist(filePathWithName);
                if (!exist)
                {
                    return ReadList;
                }
                RLog = new StreamReader(filePathWithName, System.Text.Encoding.Default);
                while (!RLog.EndOfStream)
                {
                    if (hasFileHead && (lineNumber == 0))
                    {
                        if (lineNumber == 0)
                            fileHead = RLog.ReadLine().Trim();
                    }
                    else
                        ReadList.Add(RLog.ReadLine().Trim());
                    lineNumber++;
                }
                RLog.Close();

                SortData(sortDirection, delmilter, sortIndex, ReadList);
              
                if (hasFileHead)
                    ReadList.Insert(0, fileHead);
                FileUtil.DeleteFile(filePathWithName);

                OLog = new StreamWriter(filePathWithName, false, System.Text.Encoding.Default);
                foreach (string data in ReadList)
                    OLog.WriteLine(data);
                OLog.Close();
                return ReadList;
            }
            catch (IOException ioe)
            {
                if (RLog != null) RLog.Close();
                Console.WriteLine("OpenReader " + filePathWithName + " Failed " + ioe.Message);
                return ReadList;
            }
        }
    }
}
