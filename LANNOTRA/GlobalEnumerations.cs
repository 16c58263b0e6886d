/*
 * Declares shared enumerations and one struct that name result codes, module, interface and
 * register kinds, data types and configuration states as fixed integer values.
 */
namespace LANNOTRA
{
    public enum ErrorCode
    {
        NoError = 0,
        FunctionError = 1,
        PortError = 2,
        BaudRateError = 3,
        DataError = 4,
        StopError = 5,
        ParityError = 6,
        CheckSumError = 7,
        ComPortNotOpen = 8,
        SendThreadCreateError = 9,
        SendCmdError = 10,
        ReadComStatusError = 11,
        ResultStrCheckError = 12,
        CmdError = 13,
        /// <summary>
        /// Values 14 and 16 have no name, so casting those integers gives an ErrorCode that
        /// Enum.IsDefined rejects.
        /// </summary>
        TimeOut = 15,
        ModuleIdError = 17,
        AdChannelError = 18,
        UnderInputRange = 19,
        ExceedInputRange = 20,
        InvalidateCounterNo = 21,

        InvalidateCounterValue = 22,
        InvalidateGateMode = 23,
        InvalidateChannelNo = 24
    };

    public enum ModuleType { i8K = 1, normalIO = -1 };
    public enum InterfaceType : short { COMPORT = 0, TCP = 1, UDP = 2 };

    public enum RegType
    {
        /// <summary>
        /// The numbering skips 2, so _HOLD is 3 and _INPUT is 4.
        /// </summary>
        _COIL = 0, 
        _DISCRET = 1, 
        _HOLD = 3,
        _INPUT = 4
    };

    public enum ErrorGrade { NoError, Warnning, Critical }; 

    /// <summary>
    /// Counting starts at 1, so typeInt is 2 and default(UseDataType) is the unnamed value 0.
    /// </summary>
    public enum UseDataType { typeByte = 1, typeInt, typeLong, typeFloat };

    public struct AI_AlarmStruc
    {
        public string alarmMode;
        public float alarmLimit;
        public short alarmDOCh;
    };

    public enum ConfigGrade 
    {
        /// <summary>
        /// At -1, pollingOK is numerically below every other grade, and default(ConfigGrade) is
        /// normalConfigOK.
        /// </summary>
        pollingOK = -1,
        normalConfigOK = 0,
        normalConfigError = 1,
        communicationConfigOK = 2,
        communicationConfigError = 3,
        pollingError = 4,
        possibleInitConfig = 5,
        zbConfig = 6
    };
}
