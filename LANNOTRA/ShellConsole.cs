/*
 * Runs an external program with no window, captures what it writes to standard output and standard
 * error, and returns that text as one string, or the launch error message if the program cannot be
 * started.
 */
using System.ComponentModel;
using System.Diagnostics;

namespace LANNOTRA
{
    /// <summary>
    /// 執行外部命令
    /// </summary>
    public static class ShellConsole
    {
        /// <summary>
        /// 執行命令並等待結束, 傳回其輸出
        /// </summary>
        public static string ExecuteCommandLine(string file, string args)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, args);
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            try
            {
                using (Process proc = Process.Start(info))
                {
                    // Standard output is read to its end first, so standard error text always
                    // follows it in the result.
                    string output = proc.StandardOutput.ReadToEnd() + proc.StandardError.ReadToEnd();
                    // The collected text is returned whether or not the process exits within 5
                    // seconds.
                    proc.WaitForExit(5000);
                    return output;
                }
            }
            catch (Win32Exception ex)
            {
                // A launch failure, such as a missing program file, comes back as the message text
                // instead of an exception.
                return ex.Message;
            }
        }
    }
}
