/*
 * Collects the shared constants, lookup tables and status text. The static constructor fills
 * 256-entry tables, indexed by the type code byte, from the RangeCodes rows: label, engineering
 * minimum and maximum, and Modbus counts per unit. Baud codes 3..10 map to rates through
 * BaudRateSelection and back to codes through GetBaudIndex. ErrorText turns a numeric status into
 * a name taken from ErrorCode or ERR_CODE.
 */
using System;
using System.Globalization;

namespace LANNOTRA
{
    /// <summary>
    /// 共用的常數、表格與狀態碼
    /// </summary>
    public static class Var
    {
        /// <summary>
        /// Status codes returned by commands; ErrorText shows these names with the ERR_ prefix
        /// removed.
        /// </summary>
        public enum ERR_CODE
        {
            ERR_NoError = 0,
            ERR_CmdOK = 1,
            ERR_OpenPort = 2,
            ERR_ChangeFormat = 4,
            ERR_SendPipe = 10,
            ERR_ResponseFormat = 12,
            ERR_CmdError = 13,
            ERR_PassingParameter = 14,
            ERR_ResponseTimeout = 15,
            ERR_FunctionCode = 16,
            ERR_ErrorResponse = 25
        };

        /// <summary>
        /// 命令種類 (與 doDCONCmd 的記錄名稱一致)
        /// </summary>
        public enum CMD { READ = -1, DIRECTCMD = 0, OUTPUT = 2, GET = 10, SET = 11, SETCLEAR = 20, WDT_Cmd = 100, CREATE = 101 };
        public enum INTERFACE { COMPORT = 0, INTERNET_TCP = 1, UDP = 2 };
        public enum PROTOCOL { DCON = 0, RTU = 1, MTCP = 2, ASCII = 3 };
        public enum CHECKSUM { DISABLE = 0, ENABLE = 1 };
        /// <summary>
        /// The codes match the indices of BaudRateSelection: for example, Bd9600 = 6 and table[6] =
        /// 9600.
        /// </summary>
        public enum SPEED { Bd1200 = 3, Bd4800 = 5, Bd9600 = 6, Bd19200 = 7, Bd38400 = 8, Bd57600 = 9, Bd115200 = 10, Bd28800 = 11 };

        public const short OK = 0;
        /// <summary>
        /// Set around each offset write in TemperOffsetCtrl.StepOffset.
        /// </summary>
        public static bool waitFlag = false;
        public static IFormatProvider provider = CultureInfo.InvariantCulture;

        public static string communicationConfigInfo = "Communication settings were changed. Please reset (power off and on) the module to use them.";
        public static string communicationConfigError = "Communication settings could not be changed.";
        public static string possibleInitConfigInfo = "This setting can only be changed when the module is in INIT mode.";
        public static string ZTConfigInfo = "Settings were changed. Please reset the module to use them.";
        public static string remoteINIConfigError = "Remote INI configuration error";

        /// <summary>
        /// Indexed by PROTOCOL values: 0 DCON, 1 RTU, 2 Modbus TCP, 3 ASCII.
        /// </summary>
        public static string[] protocolStr = { "DCON", "Modbus RTU", "Modbus TCP", "Modbus ASCII" };
        public static string[] parityS = { "N81", "N82", "E81", "O81" };
        public static string[] parityString = { "None(1 stop bit)", "None(2 stop bits)", "Even", "Odd" };
        public static string[] checksumStr = { "Disable", "Enable" };
        public static string[] formatString = { "Engineering Unit", "% of FSR", "2's Complement HEX" };
        /// <summary>
        /// Sixteen entries each. Index 0 is immediate, and each later rate doubles the one before
        /// it.
        /// </summary>
        public static string[] gsSlewRate_Current = { "Immediate", "0.125 mA/s", "0.25 mA/s", "0.5 mA/s", "1.0 mA/s", "2.0 mA/s", "4.0 mA/s", "8.0 mA/s",
            "16.0 mA/s", "32.0 mA/s", "64.0 mA/s", "128.0 mA/s", "256.0 mA/s", "512.0 mA/s", "1024.0 mA/s", "2048.0 mA/s" };
        public static string[] gsSlewRate_Voltage = { "Immediate", "0.0625 V/s", "0.125 V/s", "0.25 V/s", "0.5 V/s", "1.0 V/s", "2.0 V/s", "4.0 V/s",
            "8.0 V/s", "16.0 V/s", "32.0 V/s", "64.0 V/s", "128.0 V/s", "256.0 V/s", "512.0 V/s", "1024.0 V/s" };

        /// <summary>
        /// 鮑率代碼 (3..10) 對應的鮑率
        /// </summary>
        public static int[] BaudRateSelection = NewBaudTable();
        /// <summary>
        /// All five range-code names below refer to this one array, so a write through any of them
        /// changes all of them.
        /// </summary>
        public static string[] gsRangeCode = new string[256];
        public static string[] g8KTypeCode = gsRangeCode;
        public static string[] gsUniRangeCode = gsRangeCode;
        public static string[] gsFixRangeCode = gsRangeCode;
        public static string[] gRMSRangeCode = gsRangeCode;
        /// <summary>
        /// Defaults to 1 for codes not in RangeCodes. For example, 0x03 gets 10 and 0x04 gets
        /// 10000.
        /// </summary>
        public static float[] gMEnginSize = new float[256];
        public static float[] gTypeMin = new float[256];
        public static float[] gTypeMax = new float[256];
        public static ErrorText ErrorCodeStr = new ErrorText();

        // type code, label, minimum, maximum, Modbus counts per engineering unit
        static object[,] RangeCodes = {
            { 0x00, "-15 ~ +15 mV", -15f, 15f, 1000f }, { 0x01, "-50 ~ +50 mV", -50f, 50f, 1000f },
            { 0x02, "-100 ~ +100 mV", -100f, 100f, 100f }, { 0x03, "-500 ~ +500 mV", -500f, 500f, 10f },
            { 0x04, "-1 ~ +1 V", -1f, 1f, 10000f }, { 0x05, "-2.5 ~ +2.5 V", -2.5f, 2.5f, 10000f },
            { 0x06, "-20 ~ +20 mA", -20f, 20f, 1000f }, { 0x07, "+4 ~ +20 mA", 4f, 20f, 1000f },
            { 0x08, "-10 ~ +10 V", -10f, 10f, 1000f }, { 0x09, "-5 ~ +5 V", -5f, 5f, 10000f },
            { 0x0A, "-1 ~ +1 V", -1f, 1f, 10000f }, { 0x0B, "-500 ~ +500 mV", -500f, 500f, 10f },
            { 0x0C, "-150 ~ +150 mV", -150f, 150f, 100f }, { 0x0D, "-20 ~ +20 mA", -20f, 20f, 1000f },
            { 0x0E, "Type J TC", -210f, 760f, 10f }, { 0x0F, "Type K TC", -270f, 1372f, 10f },
            { 0x10, "Type T TC", -270f, 400f, 10f }, { 0x11, "Type E TC", -270f, 1000f, 10f },
            { 0x12, "Type R TC", 0f, 1768f, 10f }, { 0x13, "Type S TC", 0f, 1768f, 10f },
            { 0x14, "Type B TC", 0f, 1820f, 10f }, { 0x15, "Type N TC", -270f, 1300f, 10f },
            { 0x16, "Type C TC", 0f, 2320f, 10f }, { 0x17, "Type L TC", -200f, 800f, 10f },
            { 0x18, "Type M TC", -200f, 100f, 10f }, { 0x19, "Type L DIN43710 TC", -200f, 900f, 10f },
            { 0x1A, "0 ~ +20 mA", 0f, 20f, 1000f }, { 0x1B, "-150 ~ +150 V", -150f, 150f, 100f },
            { 0x1C, "-50 ~ +50 V", -50f, 50f, 100f }, { 0x1D, "0 ~ +2.5 V", 0f, 2.5f, 10000f },
            { 0x2A, "Pt1000", -200f, 600f, 10f },
            { 0x30, "0 ~ 20 mA", 0f, 20f, 1000f }, { 0x31, "4 ~ 20 mA", 4f, 20f, 1000f },
            { 0x32, "0 ~ 10 V", 0f, 10f, 1000f }, { 0x33, "-10 ~ +10 V", -10f, 10f, 1000f },
            { 0x34, "0 ~ 5 V", 0f, 5f, 1000f }, { 0x35, "-5 ~ +5 V", -5f, 5f, 1000f },
            { 0x36, "-20 ~ +20 mA", -20f, 20f, 1000f },
            { 0xFF, "Disable", 0f, 0f, 1f }
        };

        /// <summary>
        /// Static field initializers, including RangeCodes and the arrays, run in text order before
        /// this body, so the tables exist here. Codes not listed keep a hex label, so 0x25 becomes
        /// "Type 25", with size 1 and minimum and maximum 0.
        /// </summary>
        static Var()
        {
            for (int i = 0; i < 256; i++)
            {
                gsRangeCode[i] = "Type " + i.ToString("X2");
                gMEnginSize[i] = 1f;
            }
            for (int i = 0; i < RangeCodes.GetLength(0); i++)
            {
                // The casts must unbox exactly: codes must stay int literals and the numbers float
                // literals with f, or the unbox throws InvalidCastException. Example: row 0x0F
                // sets the label Type K TC, minimum -270, maximum 1372 and size 10.
                int code = (int)RangeCodes[i, 0];
                gsRangeCode[code] = (string)RangeCodes[i, 1];
                gTypeMin[code] = (float)RangeCodes[i, 2];
                gTypeMax[code] = (float)RangeCodes[i, 3];
                gMEnginSize[code] = (float)RangeCodes[i, 4];
            }
        }

        static int[] NewBaudTable()
        {
            // Only indices 3..10 are filled, with 1200 up to 115200; every other entry is 0.
            int[] table = new int[64];
            int[] bauds = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
            for (int i = 0; i < bauds.Length; i++) table[i + 3] = bauds[i];
            return table;
        }

        /// <summary>
        /// 鮑率 轉 鮑率代碼
        /// </summary>
        public static int GetBaudIndex(int baud)
        {
            // Only codes 3..10 are searched. A rate not in the table, such as 14400, falls back to
            // 6 (9600).
            for (int i = 3; i <= 10; i++)
                if (BaudRateSelection[i] == baud) return i;
            return (int)SPEED.Bd9600;
        }

        public static bool IsNumeric(string s)
        {
            double d;
            // Uses the invariant culture with NumberStyles.Float: 1.5 and 1e3 pass, but 1,5 fails
            // because thousands separators are not allowed.
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }

        /// <summary>
        /// 命令都在 UI 執行緒上以計時器送出, 因此隨時可下命令
        /// </summary>
        public static bool waitReady()
        {
            // Always true, so the check in StepOffset never holds back a command.
            return true;
        }

        /// <summary>
        /// 狀態碼 對應 說明文字
        /// </summary>
        public class ErrorText
        {
            /// <summary>
            /// ErrorCode is checked first, so a value defined in both enums takes the ErrorCode
            /// name. ERR_CODE names lose their four-character ERR_ prefix, so 15 gives
            /// ResponseTimeout if ErrorCode does not define 15. Values in neither enum give "Error
            /// " followed by the number.
            /// </summary>
            public string this[int status]
            {
                get
                {
                    if (Enum.IsDefined(typeof(ErrorCode), status)) return ((ErrorCode)status).ToString();
                    if (Enum.IsDefined(typeof(ERR_CODE), status)) return ((ERR_CODE)status).ToString().Substring(4);
                    return "Error " + status.ToString();
                }
            }
        }
    }
}
