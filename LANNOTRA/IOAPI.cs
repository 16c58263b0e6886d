/*
 * Manages serial connections and runs request/response exchanges over them for DCON ASCII commands
 * and for Modbus RTU, ASCII and TCP. Each serial connection is a ClientInterface in the shared
 * InterfaceContainer list, keyed by interface type and port index. uart_Open and uart_Create add
 * entries, the other uart_ methods reconfigure or close them, and GetClient finds them, so a port
 * must be registered before a command can run on it. doDCONCmd, doDCONBinary and doModbusCmd frame
 * a request, write it, pass the reply to a Read method, retry on failure and report through
 * EventCenter and Document.TLog. LogDCON and LogDCONResp only listen on an open port and time the
 * traffic they see.
 */
using System;
using System.IO.Ports;
using System.Net.Sockets;
using System.Reflection;
using System.Collections.Generic;

namespace LANNOTRA
{
    public static class IOAPI
    {
        /// <summary>
        /// Returns the serial port names of the form COM followed by one to three digits. A name
        /// containing backslashes is cut to its last segment first, so a device path ending in
        /// COM12 yields COM12. A five-character name whose last two characters are not both digits
        /// keeps its first four characters, so COM1x becomes COM1. A six-character name keeps its
        /// leading digits, so COM12x becomes COM12. Names of any other length are dropped. Two
        /// names that shorten to the same text both appear in the result.
        /// </summary>
        public static List<string> GetPortList()
        {
            // GetPortNames supplies the raw names. The filtering below decides which of them reach
            // the caller, and keeps their order.
            string[] _comList = SerialPort.GetPortNames();
            List<int> _portList = new List<int>();
            List<String> _ser232CList = new List<string>();
            string _fullName = string.Empty;

            for (int i = 0; i < _comList.Length; i++)
            {
                string fullName = _comList[i];
                // Splitting on backslash: a plain name such as COM3 gives one part and takes the
                // else branch, while a path-like name gives several parts and only the last one is
                // tested.
                string[] tmp_com_list = fullName.Split('\\');
                if (tmp_com_list.Length > 1)
                {
                    _fullName = tmp_com_list[tmp_com_list.Length - 1];
                    // ToUpper makes the prefix test case-insensitive. A name such as com5 passes,
                    // but it is added with its original case.
                    if (_fullName.Substring(0, 3).ToUpper() == "COM")
                    {
                        // Only names of 4, 5 and 6 characters are handled. A name such as COM1234
                        // matches no case and is skipped.
                        switch (_fullName.Length)
                        {
                            case 4:
                                // Four characters: the name is kept only when its fourth character
                                // is a digit, as in COM7.
                                if (Var.IsNumeric(_fullName.Substring(3,1)))
                                    _ser232CList.Add(_fullName);
                                break;
                            case 5:
                                // Five characters: the name is kept whole when both trailing
                                // characters are digits, as in COM15. Otherwise the first four
                                // characters are kept without checking the fourth, so COM1a gives
                                // COM1.
                                if ( (Var.IsNumeric(_fullName.Substring(3,1)))&&(Var.IsNumeric(_fullName.Substring(4,1))))
                                {
                                    _ser232CList.Add(_fullName);
                                }
                                else
                                {
                                    _ser232CList.Add(_fullName.Substring(0,4));
                                }
                                break;
                            case 6:
                                // Six characters: the longest run of digits after COM is kept.
                                // COM123 stays whole, COM12a gives COM12 and COM1ab gives COM1.
                                // When the fourth character is not a digit, nothing is added.
                                if ((Var.IsNumeric(_fullName.Substring(3, 1)))&&(Var.IsNumeric(_fullName.Substring(4, 1)))&&(Var.IsNumeric(_fullName.Substring(5, 1))))
                                {
                                    _ser232CList.Add(_fullName);
                                }
                                else if ((Var.IsNumeric(_fullName.Substring(3, 1))) && (Var.IsNumeric(_fullName.Substring(4, 1))))
                                {
                                    _ser232CList.Add(_fullName.Substring(0, 5));
                                }
                                else if ((Var.IsNumeric(_fullName.Substring(3, 1))))
                                {
                                    _ser232CList.Add(_fullName.Substring(0, 4));
                                }
                                break;
                        }
                    }
                }
                else
                {
                    // Names without a backslash go through the same length rules, applied to the
                    // full name.
                    _fullName = _comList[i];
                    if (_fullName.Substring(0, 3).ToUpper() == "COM")
                    {
                        switch (_fullName.Length)
                        {
                            case 4:
                                if (Var.IsNumeric(_fullName.Substring(3, 1)))
                                    _ser232CList.Add(_fullName);
                                break;
                            case 5:
                                if ((Var.IsNumeric(_fullName.Substring(3, 1))) && (Var.IsNumeric(_fullName.Substring(4, 1))))
                                {
                                    _ser232CList.Add(_fullName);
                                }
                                else
                                {
                                    _ser232CList.Add(_fullName.Substring(0, 4));
                                }
                                break;
                            case 6:
                                if ((Var.IsNumeric(_fullName.Substring(3, 1))) && (Var.IsNumeric(_fullName.Substring(4, 1))) && (Var.IsNumeric(_fullName.Substring(5, 1))))
                                {
                                    _ser232CList.Add(_fullName);
                                }
                                else if ((Var.IsNumeric(_fullName.Substring(3, 1))) && (Var.IsNumeric(_fullName.Substring(4, 1))))
                                {
                                    _ser232CList.Add(_fullName.Substring(0, 5));
                                }
                                else if ((Var.IsNumeric(_fullName.Substring(3, 1))))
                                {
                                    _ser232CList.Add(_fullName.Substring(0, 4));
                                }
                                break;
                        }
                    }
                }
            }
            // The list is built fresh on each call and is empty when no name qualifies.
            return _ser232CList;
        }
        
        /// <summary>
        /// Reads the version of the assembly this code is compiled into, formatted by
        /// Version.ToString as dot-separated numbers.
        /// </summary>
        public static string GetVersion()
        {

            Assembly asm = Assembly.GetExecutingAssembly();
            AssemblyName an = asm.GetName();
            return an.Version.ToString();

        }

        #region CommuIO Functions
        /// <summary>
        /// Configures and opens the serial port with number port, reusing any registered COMPORT
        /// entry with that index. The loop does not stop at the first match, so every matching
        /// entry gets the settings, is opened if closed and has its buffers cleared. When nothing
        /// matches, a new SerialPort named COM plus the number is opened and registered. Returns
        /// ERR_OpenPort when an IOException occurs and ERR_NoError otherwise.
        /// </summary>
        public static short uart_Open(short port, int baudrate, byte databit, byte parity, byte stopbit)
        {
            try
            {
                bool _done = false;
                for (int i = 0; i < InterfaceContainer.Count; i++)
                {
                    ClientInterface _clienIO = InterfaceContainer[i];
                    if (_clienIO != null)
                    {
                        if ((_clienIO.interfaceType == (int)Var.INTERFACE.COMPORT) && (_clienIO.portIndex == port))
                        {
                            _done = true;
                            // Baud rate and data bits go straight onto the port. SerialPort
                            // accepts these changes whether or not the port is already open.
                            _clienIO._IOPort.BaudRate = baudrate;
                            _clienIO._IOPort.DataBits = databit;

                            // Stop-bit code: 2 selects two stop bits, and every other value,
                            // including 0, selects one.
                            if (stopbit == 1)
                                _clienIO._IOPort.StopBits = StopBits.One;
                            else if (stopbit == 2)
                                _clienIO._IOPort.StopBits = StopBits.Two;
                            else
                                _clienIO._IOPort.StopBits = StopBits.One;

                            // Parity code: 0 is none, 1 odd and 2 even. Any other value falls back
                            // to none.
                            if (parity == 0)
                                _clienIO._IOPort.Parity = Parity.None;
                            else if (parity == 1)
                                _clienIO._IOPort.Parity = Parity.Odd;
                            else if (parity == 2)
                                _clienIO._IOPort.Parity = Parity.Even;
                            else
                                _clienIO._IOPort.Parity = Parity.None;

                            // An already open port is left open, so this call can also just
                            // reapply settings to a live connection.
                            if (!_clienIO._IOPort.IsOpen)
                            {
                                try
                                {
                                    _clienIO._IOPort.Open();
                                }
                                catch (System.IO.IOException e)
                                {
                                    // The failure is reported through EventCenter and the method
                                    // returns at once, so any later matching entries are left
                                    // untouched.
                                    EventCenter.Raise("Open COM Port " + port.ToString() + " Error", e.Message);
                                    return (short)Var.ERR_CODE.ERR_OpenPort;
                                }
                            }

                            // Clearing both buffers drops bytes left from earlier traffic. Without
                            // it, the next read could take those bytes as the reply to a new
                            // request.
                            _clienIO._IOPort.DiscardInBuffer();
                            _clienIO._IOPort.DiscardOutBuffer();

                        }
                    }
                }

                if (!_done)
                {
                    SerialPort newPort = new SerialPort();
                    // The port name comes from the number: port 3 becomes COM3.
                    newPort.PortName = "COM" + port.ToString();
                    if (newPort.IsOpen)
                        newPort.Close();

                    newPort.BaudRate = baudrate;
                    newPort.DataBits = databit;
                    // In this branch the stop-bit and parity codes are cast straight to the
                    // StopBits and Parity enums instead of going through the mapping used for
                    // existing entries. The enum values therefore decide: stop bits 1 is One and 2
                    // is Two, parity 0 is None, 1 Odd and 2 Even.
                    newPort.StopBits = (StopBits)stopbit;
                    newPort.Parity = (Parity)parity;
                    try
                    {
                        newPort.Open();
                        // Waits 20 ms after opening before the buffers are discarded.
                        System.Threading.Thread.Sleep(20);
                    }
                    catch (System.IO.IOException e)
                    {
                        EventCenter.Raise("Open COM Port " + newPort.PortName + " Error", e.Message);
                        return (short)Var.ERR_CODE.ERR_OpenPort;
                    }
                    newPort.DiscardInBuffer();
                    newPort.DiscardOutBuffer();
                    // The entry is added only after Open succeeded, so a failed attempt leaves
                    // nothing in InterfaceContainer. connectedState is not set on this path.
                    ClientInterface newClient = new ClientInterface((short)Var.INTERFACE.COMPORT, port, newPort);
                    InterfaceContainer.Add(newClient);
                }

            }
            catch (System.IO.IOException e)
            {
                // IOExceptions not caught by the inner handlers, such as from setting properties
                // or discarding buffers, land here. The message carries the full requested format:
                // port 3 at 9600 baud, 8 data bits, parity 0 and 1 stop bit reads Exception to
                // open Comport 3(9600,8,0,1) Error.
                EventCenter.Raise("Exception to open Comport " + port.ToString() + "(" + baudrate.ToString() + "," + databit.ToString()
                                + "," + parity.ToString() + "," + stopbit.ToString()
                                + ") Error\n  " + e.Message,
                        "Open Comport Failed ");
                return (short)Var.ERR_CODE.ERR_OpenPort;
            }
            return (short)Var.ERR_CODE.ERR_NoError;
        }


        /// <summary>
        /// Opens port number port without changing its settings when a COMPORT entry with that
        /// index exists, stopping at the first match. Otherwise it creates, opens and registers a
        /// new port at 115200 baud, 8 data bits, no parity and one stop bit, and marks it
        /// connected. This is the overload that opens entries prepared by uart_Create, using their
        /// stored format. Returns ERR_OpenPort on an IOException and ERR_NoError otherwise.
        /// </summary>
        public static short uart_Open(short port)
        {
           
            try
            {
                bool _done = false;
                ClientInterface _clienIO;
                
                for (int i = 0; i < InterfaceContainer.Count; i++)
                {
                    _clienIO = InterfaceContainer[i];
                    if ((_clienIO.interfaceType == (int)Var.INTERFACE.COMPORT) && (_clienIO.portIndex == port))
                    {
                         if (!_clienIO._IOPort.IsOpen)
                         {
                            // An IOException from this Open is not caught here. The outer handler
                            // reports it as a client-interface failure and returns ERR_OpenPort.
                            _clienIO._IOPort.Open();
                         }
               
                        _done = true;
                        break;
                    }
                }

                if (!_done)
                {
                    SerialPort newPort = new SerialPort();
                    newPort.PortName = "COM" + port.ToString();
                    if (newPort.IsOpen)
                        newPort.Close();

                    // Default format for a port opened without parameters: 115200 baud, 8 data
                    // bits, no parity, one stop bit.
                    newPort.BaudRate = 115200;
                    newPort.DataBits = 8;
                    newPort.StopBits = (StopBits.One);
                    newPort.Parity = (Parity.None);
                    try
                    {
                        newPort.Open();
                        newPort.DiscardInBuffer();
                        newPort.DiscardOutBuffer();

                        _clienIO = new ClientInterface((short)Var.INTERFACE.COMPORT, port, newPort);
                        // This overload marks a newly created entry as connected before adding it
                        // to the registry.
                        _clienIO.connectedState = true;
                        InterfaceContainer.Add(_clienIO);

                    }
                    catch (System.IO.IOException e)
                    {
                        EventCenter.Raise("Exception to open Comport " + port.ToString() + "  " + e.Message,
                        "Open Comport Failed ");
                        return (short)Var.ERR_CODE.ERR_OpenPort;
                    }
                }
            }
            catch (System.IO.IOException e)
            {
                EventCenter.Raise("Exception to get client interface" + e.Message,
                "Get Client Interface failed");
                return (short)Var.ERR_CODE.ERR_OpenPort;
            }
 
            return (short)Var.ERR_CODE.ERR_NoError;
        }

        /// <summary>
        /// Registers a serial port with the given format without opening it. A later
        /// uart_Open(port) call finds the entry and opens it with these settings. Returns false and
        /// adds nothing when any COMPORT entry with the same index already exists, open or not.
        /// Returns true after adding the new entry. The stop-bit and parity codes are cast directly
        /// to the StopBits and Parity enums.
        /// </summary>
        public static bool uart_Create(short port, int baudrate, byte databit, byte parity, byte stopbit)
        {
            bool _done = false;
            ClientInterface _clienIO;
            for (int i = 0; i < InterfaceContainer.Count; i++)
            {
                _clienIO = InterfaceContainer[i];
                if ((_clienIO.interfaceType == (int)Var.INTERFACE.COMPORT) && (_clienIO.portIndex == port))
                {
                    // Duplicate index: the existing entry keeps its own settings, and the
                    // requested format is dropped.
                    return false;
                }
            }

            if (!_done)
            {
                // SerialPort properties can be set on a closed port. Nothing reaches the hardware
                // until Open is called.
                SerialPort newPort = new SerialPort();
                newPort.PortName = "COM" + port.ToString();
                newPort.BaudRate = baudrate;
                newPort.DataBits = databit;
                newPort.StopBits = (StopBits)stopbit;
                newPort.Parity = (Parity)parity;
                
                _clienIO = new ClientInterface((short)Var.INTERFACE.COMPORT, port, newPort);
                InterfaceContainer.Add(_clienIO);

            }
            return true;
        }

        /// <summary>
        /// Changes only the baud rate of the registered COMPORT entry for port, whether it is open
        /// or closed. A port without an entry is silently ignored and still gives ERR_NoError. An
        /// IOException gives ERR_ChangeFormat.
        /// </summary>
        public static short uart_ChangeBaudrate(short port, int baudrate)
        {
            try
            {
                ClientInterface _clienIO = GetClient((short)Var.INTERFACE.COMPORT, port);

                if (_clienIO != null)
                {
                    _clienIO._IOPort.BaudRate = baudrate;
                    // Pauses 2 ms after the change before returning.
                    System.Threading.Thread.Sleep(2);
                }
            }
            catch (System.IO.IOException e)
            {
                EventCenter.Raise("Exception to change Comport " + port.ToString() + "Baud Rate " + baudrate.ToString() +
                " " + e.Message,
                "Change baud rate failed");
                return (short)Var.ERR_CODE.ERR_ChangeFormat;

            }
            return (short)Var.ERR_CODE.ERR_NoError;

        }

        /// <summary>
        /// Changes data bits, stop bits and parity of a registered COMPORT entry, using the same
        /// code mapping as uart_Open. Stop-bit code 2 means two stop bits and anything else one.
        /// Parity 1 means odd, 2 even and anything else none. A missing entry returns ERR_NoError
        /// without doing anything, and an IOException returns ERR_ChangeFormat.
        /// </summary>
        public static short uart_ChangeFormat(short port, byte databit, byte parity, byte stopbit)
        {

            try
            {
                ClientInterface _clienIO = GetClient((short)Var.INTERFACE.COMPORT, port);

                if (_clienIO != null)
                {
                    // ParityReplace makes SerialPort put the byte F in place of any received byte
                    // that fails the parity check, so such bytes show up as F in replies.
                    _clienIO._IOPort.ParityReplace = (byte)'F';
                    _clienIO._IOPort.DataBits = databit;

                    if (stopbit == 1)
                        _clienIO._IOPort.StopBits = StopBits.One;
                    else if (stopbit == 2)
                        _clienIO._IOPort.StopBits = StopBits.Two;
                    else
                        _clienIO._IOPort.StopBits = StopBits.One;

                    if (parity == 0)
                        _clienIO._IOPort.Parity = Parity.None;
                    else if (parity == 1)
                        _clienIO._IOPort.Parity = Parity.Odd;
                    else if (parity == 2)
                        _clienIO._IOPort.Parity = Parity.Even;
                    else
                        _clienIO._IOPort.Parity = Parity.None;

                    // Waits 10 ms after the new format is applied.
                    System.Threading.Thread.Sleep(10);
                }
            }
            catch (System.IO.IOException e)
            {
                EventCenter.Raise("Change Data Format of COM" + port.ToString() + "(," + databit.ToString() + "," + parity.ToString() +
                    "," + stopbit.ToString() + ") Error " + e.Message,
                "Change communication dataformat failed");
                return (short)Var.ERR_CODE.ERR_ChangeFormat;
            }
            return (short)Var.ERR_CODE.ERR_NoError;
        }

        /// <summary>
        /// Closes every open COMPORT entry with index port and marks it disconnected. The entries
        /// stay in InterfaceContainer with their settings, so uart_Open(port) can reopen them
        /// later. Returns true if at least one port was actually closed. Returns false when no
        /// entry exists or every matching one was already closed.
        /// </summary>
        public static bool uart_Close(short port)
        {
            bool _portState = false;

            if (InterfaceContainer.Count > 0)
            {
                for (int i = 0; i < InterfaceContainer.Count; i++)
                {

                    ClientInterface _clienIO = InterfaceContainer[i];

                    if ((_clienIO.interfaceType == (int)Var.INTERFACE.COMPORT) && (_clienIO.portIndex == port))
                    {

                        if (_clienIO._IOPort.IsOpen)
                        {
                           _clienIO.connectedState = false;
                           _clienIO._IOPort.Close();
                           _portState = true;
                        }
                    }
                }
            }
            return _portState;
        }
        #endregion

        #region  Command Functions
        /// <summary>
        /// Sends a DCON command given as raw bytes and waits for its reply, making up to io.retry
        /// attempts and at least one. Three checks run in this order: a registered client for io
        /// (else -2), an open port (else ComPortNotOpen) and the DCON protocol (else
        /// ERR_PassingParameter). Each attempt appends an optional checksum and a carriage return,
        /// writes the frame and calls ReadResp. A usable reply ends the call with its status. When
        /// every attempt fails, the last status is returned after an event chosen by command type.
        /// p.rec receives the raw reply text, and rec receives the reply with its checksum removed.
        /// </summary>
        public static short doDCONBinary(CIO io, CmdDebug p, ref short readCnt, byte[] cmd, ref string rec, ref short wT)
        {
            short status = 0;
            byte chkSum1 = 0;
            byte chkSum2 = 0;
            byte chkSum3 = 0;
            int len = 0;
            // The attempt count is copied from io.retry before the slow-module block below may
            // raise io.retry to 3, so a raised value only counts from the next call.
            int retry = io.retry;
            // The buffers hold 128 bytes. With checksums on, cmd may be at most 124 bytes, leaving
            // room for two checksum digits, the carriage return and a trailing zero. Without
            // checksums the limit is 126.
            byte[] cmdBuf = new byte[128];
            byte[] sendBuf = new byte[128];
            byte[] recBuf = new byte[1024];
            char[] seps = {'=', ' ', '_', '+', '-'};
           
            ClientInterface _clientIO = GetClient(io);

 
            // Builds the log label from the command type, followed by p.cmdName: -1 gives READ_, 1
            // and 11 give SET_, 2 gives OUTPUT_, 10 and 100 give GET_, and 20 gives CLEAR_. Type 0
            // and any unlisted type keep whatever p.logName already holds.
            switch (p.cmdType)
            {
                case -1:
                    p.logName = "READ_" + p.cmdName;
                    break;
                case 0:
                    break;
                case 1:
                    p.logName = "SET_" + p.cmdName;
                    break;
                case 2:
                    p.logName = "OUTPUT_" + p.cmdName;
                    break;
                case 10:
                    p.logName = "GET_" + p.cmdName;
                    break;
                case 11:
                    p.logName = "SET_" + p.cmdName;
                    break;
                case 20:
                    p.logName = "CLEAR_" + p.cmdName;
                    break;
                case 100:
                    p.logName = "GET_" + p.cmdName;
                    break;
            }

            // A port that was never registered through uart_Open or uart_Create has no client and
            // yields -2 before anything is sent.
            if (_clientIO == null)
            {
                return -2;
            }

            if (_clientIO._IOPort.IsOpen)
            {
                // rec is cleared up front, so a call that gets no reply returns an empty rec.
                rec = string.Empty;

                #region Longer timeout for slow modules
                // Some module series answer too slowly for the normal timeout.
                if (io.module.ID != null)
                {
                if (io.module.ID.Length > 0)
                {
                    // Module IDs starting with 20 or Z get a 250 ms reply timeout and three
                    // retries. The pre-send delay is 50 ms for IDs starting with Z and 150 ms for
                    // the others. These values are written into io and stay in effect for later
                    // calls on the same io.
                    if (io.module.ID.Substring(0, 2) == "20" || io.module.ID.Substring(0, 1) == "Z")
                    {
                        io.useTimeout = 250;
                        if (io.module.ID.Substring(0,1) == "Z")
                            io.delayTime = 50;
                        else 
                            io.delayTime = 150;
                        io.retry = 3;
                    }
                }
            }
                #endregion

                if (io.useProtocol == (short)Var.PROTOCOL.DCON)
                {
                    if (_clientIO != null)
                    {
                        // A retry count of zero or less still allows one attempt.
                        if (retry <= 0) retry = 1;

                        do
                        {
                            // The command is copied again on every pass, so each retry sends
                            // exactly the same frame.
                            for (int i = 0; i < cmd.Length; i++)
                                cmdBuf[i] = cmd[i];
                            len = cmd.Length;
                            // With checksums on, the frame is the command, then two uppercase hex
                            // digits of the byte sum modulo 256 (high nibble first), then a
                            // carriage return. Example: $01M sums to 0x24+0x30+0x31+0x4D = 0xD2,
                            // so $01MD2 and a CR go out and len becomes 7.
                            if (io.useChecksum == (byte)Var.CHECKSUM.ENABLE)
                            {
                                chkSum1 = 0;
                                for (int i = 0; i < len; i++)
                                {
                                    chkSum1 = (byte)(chkSum1 + cmdBuf[i]);
                                    sendBuf[i] = cmdBuf[i];
                                }
                                chkSum1 = (byte)(chkSum1 & 0xFF);
                                // chkSum2 takes the low nibble of the sum, and chkSum3 takes the
                                // high nibble once the shift has moved it down.
                                chkSum2 = (byte)(chkSum1 & 0x0F);
                                chkSum1 = (byte)(chkSum1 >> 4);
                                chkSum3 = (byte)(chkSum1 & 0x0F);
                                // Nibble to ASCII hex: values 10 to 15 become A to F through 0x41,
                                // and 0 to 9 become digits through 0x30. A nibble of 13 gives 13 -
                                // 10 + 0x41 = D.
                                if (chkSum3 >= 0x0A)
                                    sendBuf[len] = (byte)(chkSum3 - 0x0A + 0x41);
                                else
                                    sendBuf[len] = (byte)(chkSum3 + 0x30);
                                if (chkSum2 >= 0x0A)
                                    sendBuf[len + 1] = (byte)(chkSum2 - 0x0A + 0x41);
                                else
                                    sendBuf[len + 1] = (byte)(chkSum2 + 0x30);
                                // The zero byte after the carriage return lies outside len and is
                                // not written. Only the command, the checksum and the CR go out.
                                sendBuf[len + 2] = 0x0D;
                                sendBuf[len + 3] = 0x00;
                                len = len + 3;
                            }
                            else
                            {
                                // Without checksums the frame is just the command and a carriage
                                // return, so len is the command length plus 1.
                                for (int i = 0; i < len; i++)
                                {
                                    sendBuf[i] = cmdBuf[i];
                                }
                                sendBuf[len] = 0x0D;
                                sendBuf[len + 1] = 0x00;
                                len = len + 1;
                            }

                            // Before each serial write the method waits io.delayTime ms and
                            // discards both buffers. Without the discard, a late reply to an
                            // earlier attempt could be read as the answer to this one.
                            if (io.useInterface == (byte)Var.INTERFACE.COMPORT)
                            {
                                try
                                {
                                    if (_clientIO._IOPort.IsOpen)
                                    {
                                        System.Threading.Thread.Sleep(io.delayTime);
                                        _clientIO._IOPort.DiscardOutBuffer();
                                        _clientIO._IOPort.DiscardInBuffer();
                                        _clientIO._IOPort.Write(sendBuf, 0, len);
                                    }
                                }
                                catch (System.IO.IOException e)
                                {
                                    // The error message shows the frame without its final byte,
                                    // that is, without the carriage return.
                                    byte[] buf = new byte[len - 1];

                                    for (int i = 0; i < (len - 1); i++)
                                        buf[i] = sendBuf[i];
                                    EventCenter.Raise("Send Command[" + AscArr2Str(buf) + "] to COM" + io.usePort.ToString() + " Error",
                                        e.Message);
                                    return (short)Var.ERR_CODE.ERR_SendPipe;
                                }

                            }
                            else if (io.useInterface == (byte)Var.INTERFACE.INTERNET_TCP)
                            {

                                // For TCP the frame goes to io.netStream. A stream that cannot be
                                // written ends the call at once with ERR_SendPipe.
                                if (io.netStream.CanWrite)
                                    io.netStream.Write(sendBuf, 0, len);
                                else
                                { return (short)Var.ERR_CODE.ERR_SendPipe; }
                            }

                            try
                            {
                                // ReadResp collects one reply up to its carriage return into
                                // recBuf. It sets readCnt to the length without the CR and wT to
                                // the elapsed milliseconds.
                                status = ReadResp(_clientIO, io, ref readCnt, recBuf, ref wT);

                                // A failed read costs one attempt. Any bytes that did arrive
                                // become rec and are logged when Utility.Debug or
                                // Utility.LogProtocol is on. The loop then sends again if attempts
                                // remain.
                                if (status != (short)Var.ERR_CODE.ERR_NoError)
                                {
                                    if (readCnt != 0)
                                    {
                                        rec = AscArr2Str(recBuf).TrimEnd('\0');
                                        if ((Utility.Debug) || (Utility.LogProtocol == true))
                                        {
                                            Document.TLog("", Var.protocolStr[io.useProtocol] + " " + p.logName + ",B[" +
                                                  Var.BaudRateSelection[io.useBaudrate] + "],F[" +
                                                  Var.parityString[io.useParity] + "], C[" +
                                                  Var.checksumStr[io.useChecksum] + "], Cmd [" + cmd +
                                                  "], Rec [" + rec + "]");
                                        }


                                    }
                                    retry--;
                                }
                                else
                                {

                                    // A successful read with data: rec and p.rec get the reply
                                    // text with trailing zero characters removed.
                                    if (readCnt != 0)
                                    {
                                        chkSum1 = 0;
                                        rec = AscArr2Str(recBuf).TrimEnd('\0');
                                        p.rec = rec;
                                            if (Utility.Debug)
                                            {
                                                Document.TLog("", Var.protocolStr[io.useProtocol] + " " + p.logName + ",B[" +
                                                      Var.BaudRateSelection[io.useBaudrate] + "],F[" +
                                                      Var.parityS[io.parityIndex] + "], C[" +
                                                      Var.checksumStr[io.useChecksum] + "], Cmd [" + cmd +
                                                      "], Rec [" + rec + "]");
                                            }

                                        if (rec.Substring(0, 1) == "?")
                                        {
                                            if (Utility.Debug)
                                            {
                                                Document.TLog("", Var.protocolStr[io.useProtocol] + "  CmdError_" + p.logName + ",B[" +
                                                      Var.BaudRateSelection[io.useBaudrate] + "],F[" +
                                                      Var.parityS[io.parityIndex] + "], C[" +
                                                      Var.checksumStr[io.useChecksum] + "], Cmd [" + cmd +
                                                      "], Rec [" + rec + "]");
                                            }

                                            int retValue = (int)Var.ERR_CODE.ERR_CmdOK;
                                            EventCenter.ConfigEvent(retValue,
                                                                    DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + p.cmd + " ]; [ " + p.rec + " ]; [ " + wT.ToString() + " ms]",
                                                                    "Command Error");
                                            return (short)Var.ERR_CODE.ERR_CmdError;
                                        }
                                        else
                                        {
                                            // The reply checksum is the byte sum of everything
                                            // except the last two characters, compared with those
                                            // two characters as uppercase hex. Example: !0182 has
                                            // readCnt 5, and 0x21+0x30+0x31 = 0x82 matches 82. On
                                            // a match the two digits are cut off rec, giving !01,
                                            // while p.rec keeps them.
                                            if (io.useChecksum == (byte)Var.CHECKSUM.ENABLE)
                                            {

                                                for (int i = 0; i < (readCnt - 2); i++)
                                                    chkSum1 = (byte)(chkSum1 + recBuf[i]);
                                                chkSum1 = (byte)(chkSum1 & 0xFF);

                                                if (String.Format("{0:X2}", chkSum1) == rec.Substring(readCnt - 2, 2))
                                                {
                                                    rec = rec.Substring(0, readCnt - 2);
                                                }
                                                else
                                                {
                                                    // A mismatch costs one attempt. In a do-while,
                                                    // continue jumps to the loop test, so the command is
                                                    // sent again only while attempts remain. status
                                                    // carries the value 17 out of the loop.
                                                    retry--;
                                                    if (Utility.Debug)
                                                    {
                                                        Document.TLog("", Var.protocolStr[io.useProtocol] + "  ChecksumError_" + p.logName + "Cmd [" + cmd + "]Rec [" + rec + "]");
                                                    }
                                                    status = 17;
                                                    continue;
                                                }
                                            }

                                            // Type 1 returns the read status without raising an
                                            // event on success.
                                            if (p.cmdType == 1)
                                            {
                                            }
                                            else
                                            {

                                                // DIRECTCMD and WDT_Cmd replies raise no event.
                                                if ((p.cmdType == (short)Var.CMD.DIRECTCMD) || (p.cmdType == (short)Var.CMD.WDT_Cmd))
                                                {

                                                }
                                                else if (p.cmdType == (short)Var.CMD.GET)
                                                {
                                                    // GET replies must keep at least four characters
                                                    // after checksum removal. A shorter one is returned
                                                    // as ERR_ResponseFormat without another attempt, and
                                                    // is reported with that error's text from
                                                    // Var.ErrorCodeStr.
                                                    if (rec.Length < 4)
                                                    {
                                                        status = (short)Var.ERR_CODE.ERR_ResponseFormat;
                                                        if (Utility.Debug)
                                                        {
                                                            Document.TLog("", Var.protocolStr[io.useProtocol] + "  ResponseLengthError_" + p.logName + "Cmd [" + cmd + "]Rec [" + rec + "]");
                                                        }
                                                        int retValue = (int)Var.ERR_CODE.ERR_CmdOK;
                                                        EventCenter.ConfigEvent(retValue,
                                                                        DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                                        " (" + Var.ErrorCodeStr[status] + ")");
                                                    }
                                                    else
                                                    {
                                                        // A GET reply of four or more characters is reported
                                                        // as OK and returns ERR_NoError.
                                                        status = (short)Var.ERR_CODE.ERR_NoError;
                                                        int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                                        EventCenter.ConfigEvent(retValue,
                                                                                DateTime.Now.ToShortTimeString() + " ::" + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                                                "OK");
                                                    }
                                                }
                                                else if ((p.cmdType == (short)Var.CMD.SET) || (p.cmdType == (short)Var.CMD.SETCLEAR))
                                                {

                                                    
                                                    // SET, SETCLEAR, OUTPUT and CREATE replies are
                                                    // reported as OK with the command, the reply and the
                                                    // wait time. The status from ReadResp is returned
                                                    // unchanged.
                                                    int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                                    EventCenter.ConfigEvent(retValue,
                                                                            DateTime.Now.ToShortTimeString() + " ::" + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                                            "OK");
                                                }
                                                else if (p.cmdType == (short)Var.CMD.OUTPUT) 
                                                {


                                                    int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                                    EventCenter.ConfigEvent(retValue,
                                                                            DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                                            "OK");

                                                }
                                                else if (p.cmdType == (short)Var.CMD.CREATE) 
                                                {


                                                    int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                                    EventCenter.ConfigEvent(retValue,
                                                                            DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                                            "OK");

                                                }
                                            }
                                            // Every reply that reaches this point ends the call,
                                            // whatever its type.
                                            return status;
                                        }
                                    }
                                    else
                                    {
                                        // An empty line counts as success for DIRECTCMD, which
                                        // accepts an empty answer. Any other type spends an
                                        // attempt and sends again.
                                        if (p.cmdType == (short)Var.CMD.DIRECTCMD)
                                            return (short)Var.ERR_CODE.ERR_NoError;
                                        retry--;
                                    }
                                }
                            }
                            catch (System.IO.IOException e)
                            {
                                // An IOException while reading is reported and ends the call with
                                // -3. No further attempts are made.
                                EventCenter.Raise("Exception Receive DCON Response from COM" + io.usePort.ToString() + " Failed", e.Message);
                                return -3;
                            }

                        } while (retry > 0);
                        // All attempts are used up. In debug mode the last frame and reply are
                        // logged, and then the failure is reported according to command type.
                        if (Utility.Debug)
                        {
                            Document.TLog("", Var.protocolStr[io.useProtocol] + " Error_" + p.logName + ",B[" +
                                      Var.BaudRateSelection[io.useBaudrate] + "],F[" +
                                      Var.parityS[io.parityIndex] + "], C[" +
                                      Var.checksumStr[io.useChecksum] + "], Cmd [" + cmd +
                                      "], Rec [" + rec + "]");
                        }
                        // A type 1 failure on a local io becomes a communicationConfigError event.
                        // When io.isRemote is set, it is raised with the Var.remoteINIConfigError
                        // text and the command instead.
                        if (p.cmdType == 1)
                        {
                            if (io.isRemote == false)
                            {
                                int retValue = (int)ConfigGrade.communicationConfigError;
                                EventCenter.ConfigEvent(retValue,
                                                        DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                        " (" + Var.ErrorCodeStr[status] + ")");
                            }
                            else
                                EventCenter.Raise(Var.remoteINIConfigError, Var.ErrorCodeStr[status] + " for Command " + p.cmd);

                        }
                        else if (p.cmdType == (short)Var.CMD.READ)
                        {
                            // A READ failure is reported as pollingError with the last status
                            // text.
                            int retValue = (int)ConfigGrade.pollingError;
                            EventCenter.ConfigEvent(retValue,
                                                        DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                        " (" + Var.ErrorCodeStr[status] + ")");
                        }
                        else
                        {
                            if ((p.cmdType == (short)Var.CMD.DIRECTCMD) || (p.cmdType == (short)Var.CMD.WDT_Cmd))
                            {

                            }
                            else if ((p.cmdType == (short)Var.CMD.OUTPUT) || (p.cmdType == (short)Var.CMD.SETCLEAR) 
                                    || (p.cmdType == (short)Var.CMD.GET) || (p.cmdType == (short)Var.CMD.SET))
                            {
                                // OUTPUT, SETCLEAR, GET and SET failures raise an event unless
                                // io.wdtTimeout is set. DIRECTCMD and WDT_Cmd stay silent.
                                if (io.wdtTimeout == false)
                                {
                                    int retValue = (int)Var.ERR_CODE.ERR_CmdOK;
                                    EventCenter.ConfigEvent(retValue,
                                                            DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                            " (" + Var.ErrorCodeStr[status] + ")");
                                }
                            }

                         }
                        // The return value is the status of the last attempt, for example
                        // ERR_ResponseTimeout from ReadResp, or 17 after a checksum mismatch.
                        return status;
                    }
                    else
                    {
                        return (short)Var.ERR_CODE.ERR_SendPipe;
                    }

                }
                else
                {
                    // Any protocol other than DCON is refused with ERR_PassingParameter.
                    return (short)Var.ERR_CODE.ERR_PassingParameter;
                }
            }
            else
                return (short)ErrorCode.ComPortNotOpen;
        }
        /// <summary>
        /// Text form of doDCONBinary, with the same checks, framing, retry loop, checksum handling
        /// and event reporting. There are three differences. Commas in cmd become dots before
        /// sending. The text is turned into ASCII bytes with Str2AscArr on each pass. The raw bytes
        /// of every reply are written to p.binaryRec as hex. Debug log lines also show the time
        /// since the previous debug line of this method.
        /// </summary>
        public static short doDCONCmd(CIO io, CmdDebug p, ref short readCnt, string cmd, ref string rec, ref short wT)
        {
            short status = 0;
            byte chkSum1 = 0;
            byte chkSum2 = 0;
            byte chkSum3 = 0;
            int len = 0;
            // As in doDCONBinary, the attempt count is taken from io.retry before the slow-module
            // block can change it.
            int retry = io.retry;
            byte[] cmdBuf = new byte[128];
            byte[] sendBuf = new byte[128];
            byte[] recBuf = new byte[1024];
            char[] seps = {'=', ' ', '_', '+', '-'};

            ClientInterface _clientIO = GetClient(io);

            string cmdStr = cmd;

            // Decimal commas become dots, so #01+12,5 is sent as #01+12.5. cmdStr keeps the
            // original text.
            if (!(cmdStr.IndexOf(",") < 0))
                cmd = cmdStr.Replace(',', '.');

            switch (p.cmdType)
            {
                case -1:
                    p.logName = "READ_" + p.cmdName;
                    break;
                case 0:
                    break;
                case 1:
                    p.logName = "SET_" + p.cmdName;
                    break;
                case 2:
                    p.logName = "OUTPUT_" + p.cmdName;
                    break;
                case 10:
                    p.logName = "GET_" + p.cmdName;
                    break;
                case 11:
                    p.logName = "SET_" + p.cmdName;
                    break;
                case 20:
                    p.logName = "CLEAR_" + p.cmdName;
                    break;
                case 100:
                    p.logName = "GET_" + p.cmdName;
                    break;
            }
            // When no client is registered for io.useInterface and io.usePort, the call returns
            // -2.
            if (_clientIO == null)
            {
                return -2;
            }

            if (_clientIO._IOPort.IsOpen)
            {
                // rec starts empty on every call, so it stays empty when no reply arrives.
                rec = string.Empty;

                #region Longer timeout for slow modules
                // Some module series answer too slowly for the normal timeout.
                if (io.module.ID != null)
                {
                if (io.module.ID.Length > 0)
                {
                    // IDs beginning with 20 or Z raise the timeout to 250 ms and io.retry to 3.
                    // The pre-send delay becomes 50 ms for Z and 150 ms otherwise. The changes
                    // persist on io.
                    if (io.module.ID.Substring(0, 2) == "20" || io.module.ID.Substring(0, 1) == "Z")
                    {
                        io.useTimeout = 250;
                        if (io.module.ID.Substring(0,1) == "Z")
                            io.delayTime = 50;
                        else 
                            io.delayTime = 150;
                        io.retry = 3;
                    }
                }
            }
                #endregion
               
                if (io.useProtocol == (short)Var.PROTOCOL.DCON)
                {
                    if (_clientIO != null)
                    {
                        // At least one attempt is made even when io.retry is zero or negative.
                        if (retry <= 0) retry = 1;

                        do
                        {
                            // Str2AscArr gives one byte per character and replaces any non-ASCII
                            // character with ?, so len equals cmd.Length. The 128-byte send buffer
                            // allows 124 characters with checksum and 126 without.
                            cmdBuf = Str2AscArr(cmd);
                            len = cmd.Length;
                            // Checksum frame: the command, two uppercase hex digits of the byte
                            // sum modulo 256, then a CR. Example: #01 sums to 0x23+0x30+0x31 =
                            // 0x84, so #0184 and a CR are sent with len 6.
                            if (io.useChecksum == (byte)Var.CHECKSUM.ENABLE)
                            {
                                chkSum1 = 0;
                                for (int i = 0; i < len; i++)
                                {
                                    chkSum1 = (byte)(chkSum1 + cmdBuf[i]);
                                    sendBuf[i] = cmdBuf[i];
                                }
                                chkSum1 = (byte)(chkSum1 & 0xFF);
                                chkSum2 = (byte)(chkSum1 & 0x0F);
                                chkSum1 = (byte)(chkSum1 >> 4);
                                chkSum3 = (byte)(chkSum1 & 0x0F);
                                // High nibble first: a nibble of 12 becomes C (12 - 10 + 0x41) and
                                // a nibble of 4 becomes 4 (4 + 0x30).
                                if (chkSum3 >= 0x0A)
                                    sendBuf[len] = (byte)(chkSum3 - 0x0A + 0x41);
                                else
                                    sendBuf[len] = (byte)(chkSum3 + 0x30);
                                if (chkSum2 >= 0x0A)
                                    sendBuf[len + 1] = (byte)(chkSum2 - 0x0A + 0x41);
                                else
                                    sendBuf[len + 1] = (byte)(chkSum2 + 0x30);
                                // The trailing zero lies past len and never goes on the wire.
                                sendBuf[len + 2] = 0x0D;
                                sendBuf[len + 3] = 0x00;
                                len = len + 3;
                            }
                            else
                            {
                                // No checksum: the frame is the command plus a CR only.
                                for (int i = 0; i < len; i++)
                                {
                                    sendBuf[i] = cmdBuf[i];
                                }
                                sendBuf[len] = 0x0D;
                                sendBuf[len + 1] = 0x00;
                                len = len + 1;
                            }

                            if (io.useInterface == (byte)Var.INTERFACE.COMPORT)
                            {
                                try
                                {
                                    if (_clientIO._IOPort.IsOpen)
                                    {
                                        // The method waits, then clears both directions of the
                                        // port, so leftovers from a previous attempt are not taken
                                        // as this reply.
                                        System.Threading.Thread.Sleep(io.delayTime);
                                        _clientIO._IOPort.DiscardOutBuffer();
                                        _clientIO._IOPort.DiscardInBuffer();
                                        _clientIO._IOPort.Write(sendBuf, 0, len);
                                    }
                                }
                                catch (System.IO.IOException e)
                                {
                                    // The message text leaves out the final CR byte of the frame.
                                    byte[] buf = new byte[len - 1];

                                    for (int i = 0; i < (len - 1); i++)
                                        buf[i] = sendBuf[i];
                                    EventCenter.Raise("Send Command[" + AscArr2Str(buf) + "] to COM" + io.usePort.ToString() + " Error",
                                        e.Message);
                                    return (short)Var.ERR_CODE.ERR_SendPipe;
                                }

                            }
                            else if (io.useInterface == (byte)Var.INTERFACE.INTERNET_TCP)
                            {

                                // TCP write: a stream that cannot be written returns ERR_SendPipe
                                // at once.
                                if (io.netStream.CanWrite)
                                    io.netStream.Write(sendBuf, 0, len);
                                else
                                { return (short)Var.ERR_CODE.ERR_SendPipe; }
                            }

                            try
                            {
                                // ReadResp waits until a CR-terminated reply arrives, a format
                                // error occurs or io.useTimeout ms have passed.
                                status = ReadResp(_clientIO, io, ref readCnt, recBuf, ref wT);

                                // Raw bytes are logged as hex pairs, each followed by a space, so
                                // !01 shows as 21 30 31. This is filled in whether or not the read
                                // succeeded, so failed replies can be inspected too.
                                p.binaryRec = string.Empty;
                                for (int i = 0; i < readCnt; i++)
                                {
                                    p.binaryRec = p.binaryRec + recBuf[i].ToString("X2") + " ";
                                }

                                // Failed read: whatever arrived is logged when logging is on, one
                                // attempt is spent, and the command is sent again while attempts
                                // remain.
                                if (status != (short)Var.ERR_CODE.ERR_NoError)
                                {
                                    if (readCnt != 0)
                                    {
                                        rec = AscArr2Str(recBuf).TrimEnd('\0');

                                        if ((Utility.Debug) || (Utility.LogProtocol == true))
                                        {
                                            Document.TLog("", Var.protocolStr[io.useProtocol] + " " + p.logName + ",B[" +
                                                  Var.BaudRateSelection[io.useBaudrate] + "],F[" +
                                                  Var.parityString[io.useParity] + "], C[" +
                                                  Var.checksumStr[io.useChecksum] + "], Cmd [" + cmd +
                                                  "], Rec [" + rec + "]Raw [" + p.binaryRec + "]");
                                        }
                                    }
                                    retry--;
                                }
                                else
                                {

                                    if (readCnt != 0)
                                    {
                                        chkSum1 = 0;
                                        // rec is the reply text for the caller. p.rec keeps the
                                        // same text, including the checksum digits.
                                        rec = AscArr2Str(recBuf).TrimEnd('\0');
                                        p.rec = rec;
                                            if (Utility.Debug)
                                            {
                                                // Time since the last debug log line, in
                                                // Platform.TicksCount units. gTicks is reset right
                                                // after logging, so each line shows the gap to the
                                                // line before it.
                                                ulong dT = Platform.TicksCount() - gTicks;

                                                Document.TLog("", "[" + dT + "]" + Var.protocolStr[io.useProtocol] + " " + p.logName + ",B[" +
                                                      Var.BaudRateSelection[io.useBaudrate] + "],F[" +
                                                      Var.parityS[io.parityIndex] + "], C[" +
                                                      Var.checksumStr[io.useChecksum] + "], Cmd [" + cmd +
                                                      "], Rec [" + rec + "]Raw [" + p.binaryRec + "]");
                                                gTicks = Platform.TicksCount();
                                            }

                                        if (rec.Substring(0, 1) == "?")
                                        {
                                            if (Utility.Debug)
                                            {
                                                Document.TLog("", Var.protocolStr[io.useProtocol] + "  CmdError_" + p.logName + ",B[" +
                                                      Var.BaudRateSelection[io.useBaudrate] + "],F[" +
                                                      Var.parityS[io.parityIndex] + "], C[" +
                                                      Var.checksumStr[io.useChecksum] + "], Cmd [" + cmd +
                                                      "], Rec [" + rec + "]Raw [" + p.binaryRec + "]");
                                            }

                                            int retValue = (int)Var.ERR_CODE.ERR_CmdOK;
                                            EventCenter.ConfigEvent(retValue,
                                                                    DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + p.cmd + " ]; [ " + p.rec + " ]; [ " + wT.ToString() + " ms]",
                                                                    "Command Error");
                                            return (short)Var.ERR_CODE.ERR_CmdError;
                                        }
                                        else
                                        {
                                            // Received checksum: the sum of all bytes except the
                                            // last two must equal those two characters read as
                                            // uppercase hex. Example: >0AAF has readCnt 5, and
                                            // 0x3E+0x30+0x41 = 0xAF, so rec becomes >0A.
                                            if (io.useChecksum == (byte)Var.CHECKSUM.ENABLE)
                                            {

                                                for (int i = 0; i < (readCnt - 2); i++)
                                                    chkSum1 = (byte)(chkSum1 + recBuf[i]);
                                                chkSum1 = (byte)(chkSum1 & 0xFF);

                                                if (String.Format("{0:X2}", chkSum1) == rec.Substring(readCnt - 2, 2))
                                                {
                                                    rec = rec.Substring(0, readCnt - 2);
                                                }
                                                else
                                                {
                                                    // Mismatch: one attempt is spent, and continue goes
                                                    // to the loop test. Status 17 is what the call
                                                    // returns if no attempts remain.
                                                    retry--;
                                                    if (Utility.Debug)
                                                    {
                                                        Document.TLog("", Var.protocolStr[io.useProtocol] + "  ChecksumError_" + p.logName + "Cmd [" + cmd + "]Rec [" + rec + "]Raw [" + p.binaryRec + "]");
                                                    }
                                                    status = 17;
                                                    continue;
                                                }
                                            }

                                            // Type 1 ends silently with the read status.
                                            if (p.cmdType == 1)
                                            {
                                            }
                                            else
                                            {
                                                if ((p.cmdType == (short)Var.CMD.DIRECTCMD) || (p.cmdType == (short)Var.CMD.WDT_Cmd))
                                                {

                                                }
                                                else if (p.cmdType == (short)Var.CMD.GET)
                                                {
                                                    // A GET reply shorter than four characters ends the
                                                    // call as ERR_ResponseFormat and is reported with
                                                    // that error's text. A longer one is reported as OK
                                                    // and returns ERR_NoError.
                                                    if (rec.Length < 4)
                                                    {
                                                        status = (short)Var.ERR_CODE.ERR_ResponseFormat;
                                                        if (Utility.Debug)
                                                        {
                                                            Document.TLog("", Var.protocolStr[io.useProtocol] + "  ResponseLengthError_" + p.logName + "Cmd [" + cmd + "]Rec [" + rec + "]Raw [" + p.binaryRec + "]");                                                      
                                                        }
                                                        int retValue = (int)Var.ERR_CODE.ERR_CmdOK;
                                                        EventCenter.ConfigEvent(retValue,
                                                                        DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                                        " (" + Var.ErrorCodeStr[status] + ")");
                                                    }
                                                    else
                                                    {
                                                        status = (short)Var.ERR_CODE.ERR_NoError;
                                                        int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                                        EventCenter.ConfigEvent(retValue,
                                                                                DateTime.Now.ToShortTimeString() + " ::" + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                                                "OK");
                                                    }
                                                }
                                                else if ((p.cmdType == (short)Var.CMD.SET) || (p.cmdType == (short)Var.CMD.SETCLEAR))
                                                {

                                                    // SET and SETCLEAR, OUTPUT and CREATE are each
                                                    // reported as OK with the command, the reply and the
                                                    // wait time.
                                                    int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                                    EventCenter.ConfigEvent(retValue,
                                                                            DateTime.Now.ToShortTimeString() + " ::" + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                                            "OK");
                                                }
                                                else if (p.cmdType == (short)Var.CMD.OUTPUT)
                                                {

                                                    int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                                    EventCenter.ConfigEvent(retValue,
                                                                            DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                                            "OK");

                                                }
                                                else if (p.cmdType == (short)Var.CMD.CREATE)
                                                {

                                                    int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                                    EventCenter.ConfigEvent(retValue,
                                                                            DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                                            "OK");

                                                }
                                            }

                                            // A reply that passed the checks always leaves the
                                            // method here.
                                            return status;
                                        }
                                    }
                                    else
                                    {
                                        // An empty reply is a success only for DIRECTCMD. Other
                                        // types spend an attempt and try again.
                                        if (p.cmdType == (short)Var.CMD.DIRECTCMD)
                                            return (short)Var.ERR_CODE.ERR_NoError;
                                        retry--;
                                    }
                                }
                            }
                            catch (System.IO.IOException e)
                            {
                                // A read IOException is reported and ends the call with -3, with
                                // no further attempts.
                                EventCenter.Raise("Exception Receive DCON Response from COM" + io.usePort.ToString() + " Failed", e.Message);
                                return -3;
                            }

                        } while (retry > 0);
                        // Attempts are exhausted. In debug mode the last frame is logged with its
                        // raw bytes, and then the failure is reported by type.
                        if (Utility.Debug)
                        {
                            Document.TLog("", Var.protocolStr[io.useProtocol] + " Error_" + p.logName + ",B[" +
                                      Var.BaudRateSelection[io.useBaudrate] + "],F[" +
                                      Var.parityS[io.parityIndex] + "], C[" +
                                      Var.checksumStr[io.useChecksum] + "], Cmd [" + cmd +
                                      "], Rec [" + rec + "]Raw [" + p.binaryRec + "]");
                        }
                        if (p.cmdType == 1)
                        {
                            // Local type 1 failures become communicationConfigError events. Remote
                            // ones are raised with the remote INI error text and the command.
                            if (io.isRemote == false)
                            {
                                int retValue = (int)ConfigGrade.communicationConfigError;
                                EventCenter.ConfigEvent(retValue,
                                                        DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                        " (" + Var.ErrorCodeStr[status] + ")");
                            }
                            else
                                EventCenter.Raise(Var.remoteINIConfigError, Var.ErrorCodeStr[status] + " for Command " + p.cmd);

                        }
                        else if (p.cmdType == (short)Var.CMD.READ)
                        {
                            // A failed READ poll is reported as pollingError.
                            int retValue = (int)ConfigGrade.pollingError;
                            EventCenter.ConfigEvent(retValue,
                                                        DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                        " (" + Var.ErrorCodeStr[status] + ")");
                        }
                        else
                        {
                            if ((p.cmdType == (short)Var.CMD.DIRECTCMD) || (p.cmdType == (short)Var.CMD.WDT_Cmd))
                            {

                            }
                            else if ((p.cmdType == (short)Var.CMD.OUTPUT) || (p.cmdType == (short)Var.CMD.SETCLEAR) 
                                    || (p.cmdType == (short)Var.CMD.GET) || (p.cmdType == (short)Var.CMD.SET))
                            {
                                // When io.wdtTimeout is set, no failure event is raised for
                                // OUTPUT, SETCLEAR, GET or SET.
                                if (io.wdtTimeout == false)
                                {
                                    int retValue = (int)Var.ERR_CODE.ERR_CmdOK;
                                    EventCenter.ConfigEvent(retValue,
                                                            DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + cmd + " ]; [ " + rec + " ]; [ " + wT.ToString() + " ms]",
                                                            " (" + Var.ErrorCodeStr[status] + ")");
                                }
                            }

                         }


                        // Returns the status of the final attempt.
                        return status;
                    }
                    else
                    {
                        return (short)Var.ERR_CODE.ERR_SendPipe;
                    }

                }
                else
                {
                    // Only the DCON protocol is accepted here.
                    return (short)Var.ERR_CODE.ERR_PassingParameter;
                }
            }
            else
                return (short)ErrorCode.ComPortNotOpen;
        }

        /// <summary>
        /// Sends one Modbus request built from the first sendCnt bytes of cmdByte and copies the
        /// reply into recBuf, trying again while io.retry lasts. On a serial interface it adds a
        /// CRC for RTU, or builds an ASCII frame with LRC, and reads with ReadModbus or ReadASCII.
        /// On any other interface it wraps the bytes in a Modbus TCP header and reads with
        /// ReadMTCP. p.cmd and p.rec get both frames as text. Returns ERR_NoError on a good reply,
        /// -2 or ComPortNotOpen when the serial port is unusable, and otherwise the last read
        /// status.
        /// </summary>
        public static short doModbusCmd(CIO io, CmdDebug p, short sendCnt, byte[] cmdByte, ref short readCnt, byte[] recBuf, ref short wT)
        {
            bool _portState = false;
            short status = -1;
            byte chkSum1 = 0;
            byte chkSum2 = 0;
            byte chkSum3 = 0;
            byte[] cmdBuf = new byte[1024];
            byte[] sendBuf = new byte[1024];
            byte[] respBuf = new byte[1024];
            byte[] crc = new byte[(sendCnt + 2)];
            string rec = string.Empty;
            string[] resultBuf = new string[5];
            char[] seps = {'=', ' ', '_', '+', '-'};


            // Log label from the command type, built the same way as in the DCON methods.
            switch (p.cmdType)
            {
                case -1:
                    p.logName = "READ_" + p.cmdName;
                    break;
                case 0:
                    break;
                case 1:
                    p.logName = "SET_" + p.cmdName;
                    break;
                case 2:
                    p.logName = "OUTPUT_" + p.cmdName;
                    break;
                case 10:
                    p.logName = "GET_" + p.cmdName;
                    break;
                case 11:
                    p.logName = "SET_" + p.cmdName;
                    break;
                case 20:
                    p.logName = "CLEAR_" + p.cmdName;
                    break;
                case 100:
                    p.logName = "GET_" + p.cmdName;
                    break;
            }

            // Serial path: the client must be registered (else -2) and its port open (else
            // ComPortNotOpen).
            if (io.useInterface == (short)Var.INTERFACE.COMPORT)
            {

                ClientInterface _clientIO = GetClient(io);
                if (_clientIO == null)
                    return -2;
                if (_clientIO._IOPort.IsOpen)
                {
                   
                    p.rec = string.Empty;

                    if (io.module.ID != null)
                    {
                        if (io.module.ID.Length > 0)
                        {
                            // IDs starting with 20 or Z get a 500 ms reply timeout, twice the DCON
                            // value, plus the same pre-send delays and three retries, all stored
                            // on io.
                            if (io.module.ID.Substring(0, 2) == "20" || io.module.ID.Substring(0, 1) == "Z")
                            {
                                io.useTimeout = 500;
                                if (io.module.ID.Substring(0,1) == "Z")
                                    io.delayTime = 50;
                                else 
                                    io.delayTime = 150;
                                io.retry = 3;
                            }
                        }
                    }

                    p.cmd = string.Empty;
                    // The retry budget lives in io.retry and is used up by this loop, so a later
                    // call starts from whatever is left. A value of zero or less is raised to 1.
                    if (io.retry <= 0)
                    {
                        io.retry = 1;
                    }

                    do
                    {
                       
                        p.cmd = string.Empty;
                        // The count drops at the top of each pass, so with io.retry 3 the request
                        // is sent at most three times.
                        io.retry--;

                        if (io.useProtocol == (short)Var.PROTOCOL.RTU)
                        {

                            // RTU frame: the request bytes followed by the two CRC bytes from
                            // Modbus.CalculateCrc, in the order crc[0], crc[1]. A 6-byte request
                            // goes out as 8 bytes. p.cmd shows every byte as two hex digits and a
                            // space.
                            cmdBuf = new byte[sendCnt];
                            crc = new byte[2];

                            for (int i = 0; i < sendCnt; i++)
                            {
                                sendBuf[i] = cmdByte[i];
                                cmdBuf[i] = cmdByte[i];
                                p.cmd = p.cmd + sendBuf[i].ToString("X2") + " ";
                            }
                            crc = Modbus.CalculateCrc(cmdBuf, sendCnt);

                            p.cmd += String.Format("{0:X2} {1:X2}", crc[0], crc[1]);
                            sendBuf[sendCnt] = crc[0];
                            sendBuf[sendCnt + 1] = crc[1];

                            // Both buffers are cleared right before the write, so old bytes are
                            // not read as this reply.
                            if (_clientIO._IOPort.IsOpen)
                            {
                                _clientIO._IOPort.DiscardOutBuffer();
                                _clientIO._IOPort.DiscardInBuffer();
                                _clientIO._IOPort.Write(sendBuf, 0, sendCnt + 2);
                            }



                        }
                        else if (io.useProtocol == (short)Var.PROTOCOL.ASCII)
                        {
                            // ASCII frame: a colon, each request byte as two uppercase hex digits,
                            // the LRC from Modbus.CalculateLrc as two more digits, then CR LF.
                            // Example: bytes 01 03 become :0103 followed by the LRC digits and CR
                            // LF. p.cmd gets the frame without CR LF.
                            int numBytes = 0;
                            string frame = ":";
                            cmdBuf = new byte[sendCnt];
                            for (int i = 0; i < sendCnt; i++)
                            {
                                frame = frame + String.Format("{0:X2}", cmdByte[i]);
                                cmdBuf[i] = cmdByte[i];
                            }

                            string sendCmd = frame + String.Format("{0:X2}", Modbus.CalculateLrc(cmdBuf));
                            p.cmd = sendCmd;

                            sendCmd = sendCmd + "\r\n";
                            // sendBuf now holds the ASCII text, one byte per character, and the
                            // whole text is written.
                            sendBuf = new byte[sendCmd.Length];
                            sendBuf = Str2AscArr(sendCmd);
                            numBytes = sendCmd.Length;

                            if (_clientIO._IOPort.IsOpen)
                            {
                                _clientIO._IOPort.DiscardOutBuffer();
                                _clientIO._IOPort.DiscardInBuffer();
                                _clientIO._IOPort.Write(sendBuf, 0, sendCmd.Length);
                               
                            }

                        }
                        // Short 2 ms pause between writing the request and reading the reply.
                        System.Threading.Thread.Sleep(2);

                        // RTU replies are read by ReadModbus, which uses the request in sendBuf to
                        // check the function code and expected length. ASCII replies are read by
                        // ReadASCII.
                        if (io.useProtocol == (short)Var.PROTOCOL.RTU)
                            status = ReadModbus(_clientIO, io, sendBuf, ref readCnt, respBuf, ref wT);
                         else if (io.useProtocol == (short)Var.PROTOCOL.ASCII)
                        {
                             status = ReadASCII(_clientIO, io, sendBuf, ref readCnt, respBuf, ref wT);
                        }

                        // No bytes at all: the pass counts as ERR_ResponseTimeout and the loop
                        // tries again while io.retry remains.
                        if (readCnt == 0)
                        {
                            if (Utility.Debug)
                            {
                                Document.TLog("", Var.protocolStr[io.useProtocol] + " Timeout  " + p.logName + ",B[" +
                                      Var.BaudRateSelection[io.useBaudrate] + "],F[" +
                                      Var.parityS[io.parityIndex] + "], , CmdType [" +
                                      p.cmdType.ToString() + "], Cmd [" + p.cmd +
                                      "], wT = " + wT.ToString());
                            }
                              status = (short)Var.ERR_CODE.ERR_ResponseTimeout;
                        }
                        else
                        {
                            p.rec = string.Empty;
                            if (io.useProtocol == (short)Var.PROTOCOL.RTU)
                            {
                                // RTU: the raw reply bytes, CRC included, are copied to the caller
                                // and shown as hex in p.rec.
                                for (int i = 0; i < readCnt; i++)
                                {
                                    recBuf[i] = respBuf[i];
                                    p.rec += String.Format("{0:X2} ",recBuf[i]);
                                }
                            }
                            else if (io.useProtocol == (short)Var.PROTOCOL.ASCII)
                            {
                                // ASCII: respBuf holds the line without CR LF, that is, a colon,
                                // the data hex pairs and two LRC characters. Pairs are decoded
                                // from index 1 and the last two characters are left out. Example:
                                // :0103 plus two LRC characters is 7 long, the loop runs for i = 1
                                // and 3, and it yields bytes 01 and 03 with readCnt 2.
                                p.rec = AscArr2Str(respBuf).TrimEnd('\0');
                                int k = 0;

                                for (int i = 1; i < (p.rec.Length - 3); i += 2)
                                {
                                    recBuf[k] = Convert.ToByte(p.rec.Substring(i, 2), 16);
                                    k++;
                                }
                                readCnt = (short) k;
                            }
                            // A reply that arrived but failed validation is only logged in debug
                            // mode. The loop then sends the request again.
                            if (status != (short)Var.ERR_CODE.ERR_NoError)
                            {
                                if (Utility.Debug)
                                {
                                    Document.TLog("", Var.protocolStr[io.useProtocol] + " Cmd Error  " + status.ToString() + "," + p.logName + ",B[" +
                                          Var.BaudRateSelection[io.useBaudrate] + "],F[" +
                                          Var.parityS[io.parityIndex] + "], , CmdType [" +
                                          p.cmdType.ToString() + "], Cmd [" + p.cmd +
                                          "], Rec [" + p.rec + "]wT = " + wT.ToString());

                                }
                            }
                            else
                            {
                                if (Utility.Debug)
                                {
                                    Document.TLog("", Var.protocolStr[io.useProtocol] + " OK  " + p.logName + ",B[" +
                                          Var.BaudRateSelection[io.useBaudrate] + "],F[" +
                                          Var.parityS[io.parityIndex] + "], , CmdType [" +
                                          p.cmdType.ToString() + "], Cmd [" + p.cmd +
                                          "], Rec [" + p.rec + "]wT = " + wT.ToString());
                                }

                                // Valid reply: the event depends on the command type, as in the
                                // DCON methods, and every type other than DIRECTCMD and WDT_Cmd
                                // returns ERR_NoError here.
                                if ((p.cmdType == (short)Var.CMD.DIRECTCMD) || (p.cmdType == (short)Var.CMD.WDT_Cmd)) { }
                                else
                                {
                                    if (p.cmdType == (short)Var.CMD.GET)
                                    {

                                        int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                        EventCenter.ConfigEvent(retValue,
                                                                DateTime.Now.ToShortTimeString() + " ::" + p.logName + "[ " + p.cmd + " ]; [ " + p.rec + " ]; [ " + wT.ToString() + " ms]",
                                                                "OK");
                                    }
                                    else if ((p.cmdType == (short)Var.CMD.SET) || (p.cmdType == (short)Var.CMD.SETCLEAR))
                                    {

                                        int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                        EventCenter.ConfigEvent(retValue,
                                                                DateTime.Now.ToShortTimeString() + " ::" + p.logName + "[ " + p.cmd + " ]; [ " + p.rec + " ]; [ " + wT.ToString() + " ms]",
                                                                "OK");
                                    }
                                    else if (p.cmdType == (short)Var.CMD.OUTPUT)
                                    {

                                        int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                        EventCenter.ConfigEvent(retValue,
                                                                DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + p.cmd + " ]; [ " + p.rec + " ]; [ " + wT.ToString() + " ms]",
                                                                "OK");

                                    }
                                    else if (p.cmdType == (short)Var.CMD.CREATE)
                                    {

                                        int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                        EventCenter.ConfigEvent(retValue,
                                                                DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + p.cmd + " ]; [ " + p.rec + " ]; [ " + wT.ToString() + " ms]",
                                                                "OK");

                                    }

                                    return (short)Var.ERR_CODE.ERR_NoError;
                                }
                            }
                        }

                    } while (io.retry > 0);

                    // Attempts are used up. Type 1 failures on a local io are reported as
                    // communicationConfigError. Remote ones raise nothing on this path.
                    if (p.cmdType == 1)
                    {
                        if (io.isRemote == false)
                        {
                            int retValue = (int)ConfigGrade.communicationConfigError;
                            EventCenter.ConfigEvent(retValue,
                                                   DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + p.cmd + " ]; [ " + p.rec + " ]; [ " + wT.ToString() + " ms]",
                                                    " (" + Var.ErrorCodeStr[status] + ")");
                        }
                    }
                    else
                    {
                        if ((p.cmdType == (short)Var.CMD.DIRECTCMD) || (p.cmdType == (short)Var.CMD.WDT_Cmd))
                        {

                        }
                        else if (p.cmdType == (short)Var.CMD.READ)
                        {
                            // READ failures are reported as pollingError with the last status
                            // text.
                            int retValue = (int)ConfigGrade.pollingError;
                            EventCenter.ConfigEvent(retValue,
                                DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + p.cmd + " ]; [ " + p.rec + " ]; [ " + wT.ToString() + " ms]",
                                " (" + Var.ErrorCodeStr[status] + ")");
                        }
                        else if ((p.cmdType == (short)Var.CMD.OUTPUT) || (p.cmdType == (short)Var.CMD.SETCLEAR) 
                                || (p.cmdType == (short)Var.CMD.GET) || (p.cmdType == (short)Var.CMD.SET))
                        {
                            // OUTPUT, SETCLEAR, GET and SET failures are reported unless
                            // io.wdtTimeout is set.
                            if (io.wdtTimeout == false)
                            {
                                int retValue = (int)Var.ERR_CODE.ERR_CmdOK;
                                EventCenter.ConfigEvent(retValue,
                                    DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + p.cmd + " ]; [ " + p.rec + " ]; [ " + wT.ToString() + " ms]",
                                    " (" + Var.ErrorCodeStr[status] + ")");
                            }
                        }
                    }
                    // Returns the status of the last pass, which is ERR_ResponseTimeout when
                    // nothing came back.
                    return status;

                }
                else
                    return (short)ErrorCode.ComPortNotOpen;

            }

            else // Remote option
            {
                // Network path: a missing retry budget defaults to 3 here, not 1 as on the serial
                // path. io.retry is used up the same way.
                if (io.retry <= 0)
                {
                    io.retry = 3;
                }

                do
                {
                    io.retry--;
                    if (io.useProtocol == (short)Var.PROTOCOL.MTCP)
                    {
                        // Modbus TCP frame: a 6-byte header followed by the request bytes. Bytes
                        // 0-1 are the transaction id 0x0102, bytes 2-3 the protocol id 0, and
                        // bytes 4-5 the request length, big-endian. A 6-byte request gives the
                        // header 01 02 00 00 00 06 and 12 bytes in total.
                        sendBuf = new byte[(sendCnt + 6)];
                        sendBuf[0] = 0x01;
                        sendBuf[1] = 0x02;
                        sendBuf[2] = 0x00;
                        sendBuf[3] = 0x00;
                        // The length high byte is sendCnt / 256 and the low byte sendCnt % 256, so
                        // 300 gives 01 2C.
                        sendBuf[4] = (byte)(sendCnt / 256);
                        sendBuf[5] = (byte)(sendCnt % 256);
                        p.cmd = string.Empty;
                        for (int i = 0; i < sendCnt; i++)
                        {
                            sendBuf[(i + 6)] = cmdByte[i];
                        }

                        for (int i = 0; i < (6 + sendCnt); i++)
                        {
                            p.cmd = p.cmd + sendBuf[i].ToString("X2") + " ";
                        }

                        if (io.netStream.CanWrite)
                        {
                            io.netStream.Write(sendBuf, 0, sendCnt + 6);
                        }
                        else
                        {
                            // An unwritable stream is reset by waiting 3 s and reconnecting. The
                            // read below still runs for this pass.
                            System.Threading.Thread.Sleep(3000);
                            io.CloseTCP();
                            io.OpenTCP();
                        }

                        // ReadMTCP reads the reply and checks it against the request, with offsets
                        // shifted past the header.
                        if (io.useProtocol == (short)Var.PROTOCOL.MTCP)
                            status = ReadMTCP(io, sendBuf, ref readCnt, respBuf, ref wT);
                   
                        // Nothing received: the method waits 3 s, reconnects, counts the pass as a
                        // timeout and tries again while io.retry remains.
                        if (readCnt == 0)
                        {
                            System.Threading.Thread.Sleep(3000);
                            io.CloseTCP();
                            io.OpenTCP();
                            if (Utility.Debug)
                            {
                                Document.TLog("", Var.protocolStr[io.useProtocol] + " Timeout  " + p.logName + ",IP[" +
                                      io.IP + "],, CmdType [" +
                                      p.cmdType.ToString() + "], Cmd [" + p.cmd +
                                      "], wT = " + wT.ToString());
                            }
                            status = (short)Var.ERR_CODE.ERR_ResponseTimeout;
                        }
                        else
                        {
                            // Reply bytes after the 6-byte header go to recBuf. p.rec shows every
                            // byte, header included.
                            p.rec = string.Empty;
                            for (int i = 0; i < readCnt; i++)
                            {
                                if (i >= 6)
                                    recBuf[i - 6] = respBuf[i];
                                p.rec += String.Format("{0:X2} ", respBuf[i]);

                            }
                            // readCnt becomes the low byte of the reply's length field, which is
                            // the number of bytes after the header. A reply starting 01 02 00 00
                            // 00 07 gives 7. Only that low byte is used.
                            readCnt = respBuf[5];
                            // Validation failures are only logged in debug mode, and the request
                            // is sent again.
                            if (status != (short)Var.ERR_CODE.ERR_NoError)
                            {
                                if (Utility.Debug)
                                {
                                    Document.TLog("", Var.protocolStr[io.useProtocol] + " Cmd Error  " + status.ToString() + "," + p.logName + ",IP[" +
                                          io.IP + "],, CmdType [" +
                                          p.cmdType.ToString() + "], Cmd [" + p.cmd +
                                          "], Rec [" + p.rec + "]wT = " + wT.ToString());
                                }
                            }
                            else
                            {
                                if (Utility.Debug)
                                {

                                    Document.TLog("", Var.protocolStr[io.useProtocol] + " OK  " + p.logName + ",IP[" +
                                          io.IP + "],, CmdType [" +
                                          p.cmdType.ToString() + "], Cmd [" + p.cmd +
                                          "], Rec [" + p.rec + "]wT = " + wT.ToString());
                                }

                                // Valid reply: an OK event by type and ERR_NoError, as on the
                                // serial path.
                                if ((p.cmdType == (short)Var.CMD.DIRECTCMD) || (p.cmdType == (short)Var.CMD.WDT_Cmd)) { }
                                else
                                {
                                    if (p.cmdType == (short)Var.CMD.GET)
                                    {

                                        int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                        EventCenter.ConfigEvent(retValue,
                                                                DateTime.Now.ToShortTimeString() + " ::" + p.logName + "[ " + p.cmd + " ]; [ " + p.rec + " ]; [ " + wT.ToString() + " ms]",
                                                                "OK");
                                    }
                                    else if ((p.cmdType == (short)Var.CMD.SET) || (p.cmdType == (short)Var.CMD.SETCLEAR))
                                    {

                                        int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                        EventCenter.ConfigEvent(retValue,
                                                                DateTime.Now.ToShortTimeString() + " ::" + p.logName + "[ " + p.cmd + " ]; [ " + p.rec + " ]; [ " + wT.ToString() + " ms]",
                                                                "OK");
                                    }
                                    else if (p.cmdType == (short)Var.CMD.OUTPUT)
                                    {

                                        int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                        EventCenter.ConfigEvent(retValue,
                                                                DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + p.cmd + " ]; [ " + p.rec + " ]; [ " + wT.ToString() + " ms]",
                                                                "OK");

                                    }
                                    else if (p.cmdType == (short)Var.CMD.CREATE)
                                    {

                                        int retValue = (int)Var.ERR_CODE.ERR_NoError;
                                        EventCenter.ConfigEvent(retValue,
                                                                DateTime.Now.ToShortTimeString() + " :: " + p.logName + "[ " + p.cmd + " ]; [ " + p.rec + " ]; [ " + wT.ToString() + " ms]",
                                                                "OK");

                                    }

                                    return (short)Var.ERR_CODE.ERR_NoError;
                                }
                            }
                        }
                    }

                } while (io.retry > 0);
                // After the last pass the final status is returned. This path raises no failure
                // event.
                return status;
            }


        }
        /// <summary>
        /// Collects one Modbus RTU reply from the serial port for the request in sendBuf. A frame
        /// counts as finished when no byte arrives for a gap that depends on the baud rate. At each
        /// such gap with at least 4 bytes, it checks the function code, compares the length with
        /// what the request implies and verifies the CRC. A decision ends the wait with
        /// ERR_NoError, ERR_ErrorResponse or ERR_FunctionCode. When io.useTimeout ms pass first,
        /// the last result set is returned: CheckSumError after a bad CRC, otherwise
        /// ERR_ResponseTimeout. recCnt gets the number of bytes read and wT the elapsed ms.
        /// </summary>
        public static short ReadModbus(ClientInterface client, CIO io, byte[] sendBuf, ref short recCnt, byte[] recBuf, ref short wT)
        {
            HiResTimer myTimer = new HiResTimer();
            uint tStart = 0;
            uint lastByteTime = 0;
            uint tNow = 0;
            short buffPos = 0;
            short PollResult = (short)(Var.ERR_CODE.ERR_ResponseTimeout);

            uint interval = 0;
            int lengthChecked = 0;
            byte bSlaveAddr = 0;
            byte fCode = 0;
            short bReadLen = 0;
            short dataReceived = 0;

            // Silence threshold in milliseconds by baud-rate selection: 8 at 115200, rising to 65
            // at 1200, and 16 for any selection not listed.
            switch (io.useBaudrate)
            {
                case (int)Var.SPEED.Bd115200:
                    interval = 8;
                    break;
                case (int)Var.SPEED.Bd57600:
                    interval = 12;
                    break;
                case (int)Var.SPEED.Bd38400:
                    interval = 15;
                    break;
                case (int)Var.SPEED.Bd28800:
                    interval = 17;
                    break;
                case (int)Var.SPEED.Bd19200:
                    interval = 20;
                    break;
                case (int)Var.SPEED.Bd9600:
                    interval = 40;
                    break;
                case (int)Var.SPEED.Bd4800:
                    interval = 50;
                    break;
                case (int)Var.SPEED.Bd1200:
                    interval = 65;
                    break;
                default:
                    interval = 16;
                    break;
            }

        
            buffPos = 0;
            recBuf[0] = (byte)'\0';

            tStart = myTimer.Value;
            tNow = myTimer.Value; ;
            PollResult = (short)(Var.ERR_CODE.ERR_ResponseTimeout);
            // Without a client the method returns -1 and leaves recCnt and wT untouched.
            if (client != null)
            {
                // The loop runs until io.useTimeout ms have passed. The unsigned subtraction stays
                // correct when the 32-bit millisecond value wraps.
                while ((tNow - tStart) <= io.useTimeout)
                {
                    int receivedNumBytes = 0;
                    try
                    {
                        if (client._IOPort.IsOpen)
                        {

                            tNow = myTimer.Value;
                            byte[] chunk = new byte[receivedNumBytes];
                            String result = String.Empty;
                            byte[] crc = new byte[2];
                            bSlaveAddr = sendBuf[0];
                            fCode = sendBuf[1];
                            // Reads no more than the space left in recBuf, so a long burst cannot
                            // run past its end.
                            receivedNumBytes = Math.Min(client._IOPort.BytesToRead, recBuf.Length - buffPos);

                            chunk = new byte[receivedNumBytes];
                            if (receivedNumBytes > 0)
                            {
                                if (client._IOPort.IsOpen)
                                {
                                    client._IOPort.Read(chunk, 0, receivedNumBytes);
                                }
                                else
                                {
                                    return -1;
                                }
                                for (int i = 0; i < receivedNumBytes; i++)
                                {
                                    recBuf[buffPos] = chunk[i];
                                    result += String.Format("{0}:{1:X2}_", buffPos, chunk[i]);
                                    buffPos++;

                                    // lastByteTime is refreshed for each byte, so the gap check
                                    // below measures the silence since the newest byte.
                                    lastByteTime = myTimer.Value;
                                    dataReceived = 1;
                                }
                            }
                            else
                            {
                                // Nothing is waiting and the line has been quiet longer than
                                // interval, so the bytes received so far are judged.
                                if ((myTimer.Value - lastByteTime) > interval)
                                {
                                    // With fewer than 4 bytes, including none, the result stays
                                    // ERR_ResponseTimeout and the quiet timer restarts, so waiting
                                    // goes on.
                                    if (buffPos >= 4)
                                    {
                                        // The expected length is worked out only at the first
                                        // qualifying gap. If only 4 or 5 bytes are present then,
                                        // bReadLen stays 0 for the rest of the call.
                                        if (lengthChecked == 0)
                                        {
                                            lengthChecked = 1;
                                            if (dataReceived == 1)
                                            {
                                                // A function code equal to the request's code plus
                                                // 0x80 marks a Modbus exception response and ends
                                                // the wait with ERR_ErrorResponse. Any other
                                                // mismatch ends it with ERR_FunctionCode.
                                                if (recBuf[1] != fCode)
                                                {
                                                    if (recBuf[1] == (fCode + 0x80))
                                                        PollResult = (short)Var.ERR_CODE.ERR_ErrorResponse;
                                                    else
                                                    {
                                                        PollResult = (short)Var.ERR_CODE.ERR_FunctionCode;
                                                    }
                                                    break;
                                                }

                                                short byteCnt = 0;
                                                switch (fCode)
                                                {
                                                    // Codes 01 and 02 carry a bit count in request bytes
                                                    // 4-5. The answer is address, code and byte count,
                                                    // then the data bytes, then a 2-byte CRC. Example:
                                                    // 10 bits gives BitsToBytes(10) = 2 and bReadLen 3 +
                                                    // 2 + 2 = 7.
                                                    case 0x01:
                                                    case 0x02:
                                                        if (buffPos >= 6)
                                                        {
                                                            byteCnt = (short)(sendBuf[4] * 256 + sendBuf[5]);
                                                            bReadLen = (short)(3 + BitsToBytes(byteCnt) + 2);
                                                        }
                                                        break;
                                                    // Codes 03 and 04 carry a register count. Each
                                                    // register takes two bytes, so 2 registers give 3 +
                                                    // 4 + 2 = 9.
                                                    case 0x03:
                                                    case 0x04:
                                                        if (buffPos >= 6)
                                                        {
                                                            byteCnt = (short)(2 * (sendBuf[4] * 256 + sendBuf[5]));
                                                            bReadLen = (short)(3 + byteCnt + 2);
                                                        }
                                                        break;
                                                    // Write codes 05, 06, 0F and 10 expect an 8-byte
                                                    // answer.
                                                    case 0x05:
                                                    case 0x06:
                                                    case 0x0F:
                                                    case 0x10:
                                                        bReadLen = 8;
                                                        break;
                                                    // Code 0x46 marks the length as unknown (-1), so
                                                    // only the CRC decides. Unlisted codes leave
                                                    // bReadLen at 0, with the same effect.
                                                    case 0x46:
                                                        bReadLen = -1;
                                                        break;

                                                }
                                            }

                                        }
                                        // With Utility.USB set, each gap only re-checks the
                                        // function code, and a mismatch ends the wait.
                                        if (Utility.USB)
                                        {
                                            byte[] buf = new byte[(buffPos - 2)];
                                            for (int i = 0; i < (buffPos - 2); i++)
                                            {
                                                buf[i] = recBuf[i];
                                            }
                                            if (recBuf[1] != fCode)
                                            {
                                                if (recBuf[1] == (fCode + 0x80))
                                                    PollResult = (short)Var.ERR_CODE.ERR_ErrorResponse;
                                                else
                                                {
                                                    PollResult = (short)Var.ERR_CODE.ERR_FunctionCode;
                                                }

                                                break;
                                            }

                                        }
                                        else
                                        {
                                            if (bReadLen > 0)
                                            {

                                                // Exactly the expected length: the CRC over all
                                                // bytes except the last two must equal those two
                                                // bytes, in the order they were sent. A match ends
                                                // the wait with ERR_NoError.
                                                if (buffPos == bReadLen)
                                                {


                                                    byte[] buf = new byte[(buffPos - 2)];
                                                    for (int i = 0; i < (buffPos - 2); i++)
                                                    {
                                                        buf[i] = recBuf[i];
                                                    }
                                                    crc = Modbus.CalculateCrc(buf, buffPos - 2);
                                                    if ((recBuf[buffPos - 2] != crc[0]) || (recBuf[buffPos - 1] != crc[1]))
                                                    {
                                                        // A bad CRC sets CheckSumError and restarts the
                                                        // quiet timer. Reading continues in case more bytes
                                                        // follow, and this result stands if time runs out.
                                                        PollResult = (short)ErrorCode.CheckSumError;
                                                        lastByteTime = myTimer.Value;
                                                    }
                                                    else
                                                    {
                                                        if (recBuf[1] == (recBuf[1] + 0x80))
                                                            PollResult = (short)Var.ERR_CODE.ERR_ErrorResponse;
                                                        else
                                                        {
                                                            PollResult = (short)Var.ERR_CODE.ERR_NoError;
                                                        }
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    // The length differs from the expected one. A frame
                                                    // whose CRC still checks out is taken as
                                                    // ERR_ErrorResponse and ends the wait. A bad CRC
                                                    // keeps waiting with CheckSumError.
                                                    byte[] buf = new byte[(buffPos - 2)];
                                                    for (int i = 0; i < (buffPos - 2); i++)
                                                    {
                                                        buf[i] = recBuf[i];
                                                    }
                                                    crc = Modbus.CalculateCrc(buf, buffPos - 2);
                                                    if ((recBuf[buffPos - 2] != crc[0]) || (recBuf[buffPos - 1] != crc[1]))
                                                    {
                                                        PollResult = (short)ErrorCode.CheckSumError;
                                                        lastByteTime = myTimer.Value;
                                                    }
                                                    else
                                                    {
                                                        PollResult = (short)Var.ERR_CODE.ERR_ErrorResponse;
                                                        break;
                                                    }

                                                }
                                            }
                                            else
                                            {
                                                // No expected length: the CRC alone decides between
                                                // ending with ERR_NoError and waiting on with
                                                // CheckSumError.
                                                byte[] buf = new byte[(buffPos - 2)];
                                                for (int i = 0; i < (buffPos - 2); i++)
                                                {
                                                    buf[i] = recBuf[i];
                                                }
                                                crc = Modbus.CalculateCrc(buf, buffPos - 2);
                                                if ((recBuf[buffPos - 2] != crc[0]) || (recBuf[buffPos - 1] != crc[1]))
                                                {
                                                    lastByteTime = myTimer.Value;
                                                    PollResult = (short)ErrorCode.CheckSumError;
                                                }
                                                else
                                                {
                                                    PollResult = (short)Var.ERR_CODE.ERR_NoError;
                                                    break;
                                                }
                                            }

                                        }
                                    }
                                    else
                                    {
                                        PollResult = (short)Var.ERR_CODE.ERR_ResponseTimeout;
                                        lastByteTime = myTimer.Value;
                                    }

                                }
                            }
                        }
                        tNow = myTimer.Value;
                    }
                    catch (System.IO.IOException e)
                    {
                        // An IOException is reported and the loop keeps polling until the timeout.
                        EventCenter.Raise("Exception to Read Comport data " + e.Message,
                        "Read Comport read bytes Error");
                    }
                }

                // wT is the elapsed milliseconds cut to a short. recCnt is the raw byte count, CRC
                // included.
                wT = (short)(myTimer.Value - tStart);
                recCnt = buffPos;
                buffPos = 0;

                return PollResult;
            }

            else
                return -1;
        }

        /// <summary>
        /// Reads a Modbus TCP reply from io.netStream for the request in sendBuf, where the unit id
        /// and function code follow the 6-byte header. A chunk of fewer than 9 bytes ends the call.
        /// The function code at offset 7 is checked. The reply counts as complete when a single
        /// read holds exactly the header plus the PDU length the request implies. Timeout gives
        /// ERR_ResponseTimeout. An IOException leads to a reconnect and -15.
        /// </summary>
        public static short ReadMTCP(CIO io, byte[] sendBuf, ref short recCnt, byte[] recBuf, ref short wT)
        {
            HiResTimer myTimer = new HiResTimer();
            uint tStart = 0;
            uint tNow = 0;
            short buffPos = 0;
            short PollResult = (short)(Var.ERR_CODE.ERR_ResponseTimeout);

            int lengthChecked = 0;
            byte bSlaveAddr = 0;
            byte fCode = 0;
            short bReadLen = 0;
            short bReadPos = 0;

            buffPos = 0;
            recBuf[0] = (byte)'\0';

            tStart = myTimer.Value;
            tNow = myTimer.Value; ;
            PollResult = (short)(Var.ERR_CODE.ERR_ResponseTimeout);

            while ((tNow - tStart) <= io.useTimeout)
            {
                tNow = myTimer.Value;
                int receivedNumBytes = 0;
                try
                {
                    // The method reads only when the stream reports data, so it polls without
                    // blocking in Read.
                    if (io.netStream.CanRead && io.netStream.DataAvailable)
                    {
                        byte[] chunk = new byte[256];
                        String result = String.Empty;
                        byte[] respBytes = new byte[256];
                        // Offsets are shifted by the 6-byte header: the unit id is at sendBuf[6]
                        // and the function code at sendBuf[7].
                        bReadPos = 6;
                        bSlaveAddr = sendBuf[0 + bReadPos];
                        fCode = sendBuf[1 + bReadPos];

                        // Each read takes at most 200 bytes, or fewer if recBuf has less room
                        // left.
                        receivedNumBytes = io.netStream.Read(chunk, 0, Math.Min(200, recBuf.Length - buffPos));

                        if (receivedNumBytes > 0)
                        {

                            // A chunk shorter than 9 bytes ends the call with the value 4, without
                            // setting recCnt or wT.
                            if (receivedNumBytes < 9)
                                return 4;
                                 

                            for (int i = 0; i < receivedNumBytes; i++)
                            {
                                recBuf[buffPos] = chunk[i];
                                result += String.Format("{0}:{1:X2}_", buffPos, chunk[i]);
                                buffPos++;
                            }

                            // The function code plus 0x80 at offset 7 means an exception response
                            // (ERR_ErrorResponse). Any other mismatch is ERR_FunctionCode. The
                            // break goes to the common exit, which sets wT and recCnt.
                            if (fCode != recBuf[1 + bReadPos])
                            {
                                if (recBuf[1 + bReadPos] == (fCode + 0x80))
                                    PollResult = (short)Var.ERR_CODE.ERR_ErrorResponse;
                                else
                                {
                                    PollResult = (short)Var.ERR_CODE.ERR_FunctionCode;
                                }
                                break;
                            }
                            short byteCnt = 0;
                            // These PDU lengths carry no CRC. Codes 01/02 give 3 plus the bytes
                            // for the bit count, 03/04 give 3 plus 2 per register, writes give 6
                            // and 0x46 gives -1. Example: reading 2 registers expects 3 + 4 = 7,
                            // so a 13-byte read succeeds.
                            switch (fCode)
                            {
                                case 0x01:
                                case 0x02:
                                    byteCnt = (short)(sendBuf[4 + bReadPos] * 256 + sendBuf[5 + bReadPos]);
                                    bReadLen = (short)(3 + BitsToBytes(byteCnt));
                                    break;
                                case 0x03:
                                case 0x04:
                                    byteCnt = (short)(2 * (sendBuf[4 + bReadPos] * 256 + sendBuf[5 + bReadPos]));
                                    bReadLen = (short)(3 + byteCnt);
                                    break;
                                case 0x05:
                                case 0x06:
                                case 0x0F:
                                case 0x10:
                                    bReadLen = 6;
                                    break;
                                case 0x46:
                                    bReadLen = -1;
                                    break;

                            }
                            recCnt = buffPos;
                            // Success requires the last read alone to equal the header plus the
                            // expected PDU. Otherwise reading goes on.
                            if ((bReadLen + bReadPos) == receivedNumBytes)
                                return (short)Var.ERR_CODE.ERR_NoError;

                        }

                    }
                }
                catch (System.IO.IOException e)
                {
                    // On an IOException the event is raised, the connection is reopened after 3 s,
                    // recCnt is zeroed and -15 is returned.
                    EventCenter.Raise("Exception to TCP data " + e.Message, "Read TCP bytes Error");
                    System.Threading.Thread.Sleep(3000);
                    io.CloseTCP();
                    io.OpenTCP();
                    recCnt = 0;
                    return -15;
                }
            }

            // Timeout exit: the elapsed milliseconds and every byte collected so far are handed
            // back.
            wT = (short)(myTimer.Value - tStart);
            recCnt = buffPos;
            

            return PollResult;
        }
        /// <summary>
        /// Reads one Modbus ASCII line from the serial port. Bytes are gathered until a line feed,
        /// and the line must start with a colon. On the line feed, the text before CR LF is copied
        /// into recBuf with its length in recCnt. A first character other than a colon ends the
        /// call at once with ERR_ResponseFormat. Zero bytes are ignored. The result is
        /// ERR_ResponseTimeout when io.useTimeout ms pass, the port is closed or the interface is
        /// not serial.
        /// </summary>
        public static short ReadASCII(ClientInterface client, CIO io, byte[] sendBuf, ref short recCnt, byte[] recBuf, ref short wT)
        {
            HiResTimer myTimer = new HiResTimer();
            uint tStart = 0;
            uint tNow = 0;
            short buffPos = 0;
            short PollResult = (short)(Var.ERR_CODE.ERR_ResponseTimeout);
            string line = string.Empty;

            buffPos = 0;
            recBuf[0] = (byte)'\0';

            tStart = myTimer.Value;
            tNow = myTimer.Value; ;
           if (client != null)
            {
                if (io.useInterface == (short)Var.INTERFACE.COMPORT)
                {
                    // Bytes are gathered in a local 1024-byte buffer, and each read takes no more
                    // than its free space.
                    byte[] Buf = new byte[1024];
                    while ((tNow - tStart) <= io.useTimeout)
                    {

                        int receivedNumBytes = 0;
                        try
                        {
                            if (client._IOPort.IsOpen)
                            {

                                tNow = myTimer.Value;
                                receivedNumBytes = Math.Min(client._IOPort.BytesToRead, Buf.Length - buffPos);

                                byte[] chunk = new byte[receivedNumBytes];
                                string result = string.Empty;
                                if (receivedNumBytes > 0)
                                {
                                    if (client._IOPort.IsOpen)
                                    {
                                        client._IOPort.Read(chunk, 0, receivedNumBytes);
                                    }
                                    else
                                    {
                                        return -1;
                                    }
                                    for (int i = 0; i < chunk.Length; i++)
                                    {
                                        if (chunk[i] != 0)
                                        {

                                            Buf[buffPos] = chunk[i];

                                            // Line feed: recCnt is its position minus 1, which
                                            // drops the CR and the LF. Example: :0103 plus two LRC
                                            // characters, CR and LF puts the LF at index 8, so 7
                                            // characters are copied.
                                            if (chunk[i] == 10)
                                            {
                                                recCnt = (short)(buffPos - 1);
                                                for (int i1 = 0; (i1 < recCnt) && (i1 < recBuf.Length); i1++)
                                                    recBuf[i1] = Buf[i1];
                                                buffPos = 0;
                                                wT = (short)(myTimer.Value - tStart);
                                                if (recBuf[0] != ':')
                                                    return (short)Var.ERR_CODE.ERR_ResponseFormat;
                                                else
                                                    return (short)(Var.ERR_CODE.ERR_NoError);
                                            }
                                            // This is checked after every stored byte, so a line
                                            // that does not start with a colon is rejected at its
                                            // first byte and the buffer is reset.
                                            if (Buf[0] != ':')
                                            {
                                                Buf[0] = (byte)'\0';
                                                buffPos = 0;
                                                wT = (short)(myTimer.Value - tStart);
                                                return (short)Var.ERR_CODE.ERR_ResponseFormat;
                                            }
                                            buffPos++;
                                        }

                                    }

                                }
                                else
                                {
                                    tNow = myTimer.Value;
                                }
                                tNow = myTimer.Value;

                            }
                            else
                            {
                                // A closed port ends the wait, and the method returns
                                // ERR_ResponseTimeout.
                                break;
                            }
                        }
                        catch (System.IO.IOException e)
                        {
                            // IOExceptions are reported and reading goes on until the timeout.
                            EventCenter.Raise("Exception to Read Comport data " + e.Message,
                            "Read Comport read bytes Error");
                        }
                    }

                    wT = (short)(myTimer.Value - tStart);

                    return PollResult;
                }
            }
            return PollResult;
        }
        /// <summary>
        /// Number of bytes needed to hold bitCnt bits, rounded up. 1 to 6 bits give 1, 7 gives (7 +
        /// 7) / 8 = 1, 10 gives 2, 16 gives 2 and 0 gives 0.
        /// </summary>
        public static short BitsToBytes(short bitCnt)
        {
            if ((bitCnt < 7) && (bitCnt > 0))
                return 1;
            else
            {
                if ((bitCnt % 8) != 0)
                {
                    return ((short)((bitCnt + 7) / 8));
                }
                else
                {
                    return (short)(bitCnt / 8);
                }
            }
        }

        /// <summary>
        /// Linear search for the first entry whose interfaceType and portIndex equal
        /// io.useInterface and io.usePort. Returns null when nothing matches, including when the
        /// list is empty. When several entries share a pair, the earliest registration wins.
        /// </summary>
        public static ClientInterface GetClient(CIO io)
        {
            ClientInterface clientIO = null;
            if (InterfaceContainer.Count > 0)
            {

                for (int i = 0; i < InterfaceContainer.Count; i++)
                {
                    clientIO = InterfaceContainer[i];

                    if ((clientIO.interfaceType == io.useInterface) && (clientIO.portIndex == io.usePort))
                    {

                        return clientIO;
                    }
                }


            }
            return null;

        }

        /// <summary>
        /// Same lookup with explicit values. The uart_Change methods pass the COMPORT type here.
        /// </summary>
        public static ClientInterface GetClient(short interfaceType, short portIndex)
        {
            ClientInterface clientIO = null;
            if (InterfaceContainer.Count > 0)
            {

                for (int i = 0; i < InterfaceContainer.Count; i++)
                {
                    clientIO = InterfaceContainer[i];

                    if ((clientIO.interfaceType == interfaceType) && (clientIO.portIndex == portIndex))
                    {

                        return clientIO;
                    }
                }


            }
            return null;

        }

        /// <summary>
        /// Reads one reply from the serial port of client and frames it by protocol. DCON and
        /// Modbus ASCII replies end at a line terminator, and RTU replies end at a pause after the
        /// last byte. Results go into recBuf, with the length in recCnt and the elapsed ms in wT.
        /// For a null client or a non-serial interface it returns ERR_ResponseTimeout at once
        /// without touching recCnt or wT. On a timeout or a closed port, recCnt keeps the value the
        /// caller passed in.
        /// </summary>
        public static short ReadResp(ClientInterface client, CIO io, ref short recCnt, byte[] recBuf, ref short wT)
        {
            HiResTimer myTimer = new HiResTimer();
            uint tStart = 0;
            uint lastByteTime = 0;
            uint tNow = 0;
            short buffPos = 0;
            short PollResult = (short)(Var.ERR_CODE.ERR_ResponseTimeout);
            // interval stays 0 in this method, so an RTU reply is taken as complete at the first
            // poll at least 1 ms after its last byte.
            uint interval = 0;
            short dataReceived = 0;

            string line = string.Empty;

            buffPos = 0;
            recBuf[0] = (byte)'\0';

            tStart = myTimer.Value;
            tNow = myTimer.Value;
            if (client != null)
            {
                if (io.useInterface == (short)Var.INTERFACE.COMPORT)
                {
                    while ((tNow - tStart) <= io.useTimeout)
                    {
                        int receivedNumBytes = 0;
                        try
                        {
                            if (client._IOPort.IsOpen)
                            {

                                tNow = myTimer.Value;

                                // Reads at most the free room left in recBuf.
                                receivedNumBytes = Math.Min(client._IOPort.BytesToRead, recBuf.Length - buffPos);
                                byte[] chunk = new byte[receivedNumBytes];
                                String result = String.Empty;


                                if (receivedNumBytes > 0)
                                {
                                    if (client._IOPort.IsOpen)
                                    {
                                        client._IOPort.Read(chunk, 0, receivedNumBytes);
                                    }
                                    else
                                    {
                                        return -1;
                                    }
                                    for (int i = 0; i < chunk.Length; i++)
                                    {
                                            if (io.useProtocol == (short)Var.PROTOCOL.DCON)
                                            {
                                                // DCON: zero bytes are dropped and never stored.
                                                if (chunk[i] != 0)
                                                {

                                                    recBuf[buffPos] = chunk[i];

                                                    // A CR ends the reply. recCnt is the number of bytes
                                                    // before it, and the CR is overwritten with a zero
                                                    // terminator.
                                                    if (chunk[i] == (byte)'\r')
                                                    {

                                                        recCnt = buffPos;
                                                        recBuf[buffPos] = (byte)'\0';
                                                        // Every byte before the CR must lie between 0x0D and
                                                        // 0x7E, or the reply is ERR_ResponseFormat.
                                                        for (int j = 0; j < recCnt; j++)
                                                        {
                                                            if ((recBuf[j] >= 0x0D) &&
                                                                (recBuf[j] <= 0x7E))
                                                            {
                                                            }
                                                            else
                                                                return (short)(Var.ERR_CODE.ERR_ResponseFormat);
                                                        }
                                                        buffPos = 0;
                                                        wT = (short)(myTimer.Value - tStart);
                                                        // A reply starting with ? is returned as
                                                        // ERR_ResponseFormat. Anything else that reaches
                                                        // this point is ERR_NoError.
                                                        if (recBuf[0] == (byte)'?')
                                                            return (short)Var.ERR_CODE.ERR_ResponseFormat;
                                                        else
                                                            return (short)(Var.ERR_CODE.ERR_NoError);
                                                    }

                                                    // In terminal or debug mode any first character is
                                                    // accepted. Otherwise the reply must start with !, >
                                                    // or ?, and anything else is rejected as
                                                    // ERR_ResponseFormat as soon as that byte arrives.
                                                    if (io.useTerminal || (io.ifDebug != 0))
                                                        buffPos++;
                                                    else
                                                    {
                                                        if ((recBuf[0] != (byte)'!') && (recBuf[0] != (byte)'>') && (recBuf[0] != (byte)'?'))
                                                        {
                                                            recBuf[0] = (byte)'\0';
                                                            buffPos = 0;
                                                            wT = (short)(myTimer.Value - tStart);
                                                            return (short)Var.ERR_CODE.ERR_ResponseFormat;
                                                        }
                                                        buffPos++;
                                                    }
                                                }
                                            }
                                            else if (io.useProtocol == (short)Var.PROTOCOL.RTU)
                                            {

                                                // RTU: every byte, zeros included, is stored, and
                                                // the time of the newest byte is noted for the gap
                                                // check.
                                                recBuf[buffPos] = chunk[i];
                                                result += String.Format("{0}:{1:X2}_", buffPos,  chunk[i]);
                                                buffPos++;

                                                lastByteTime = myTimer.Value;
                                                dataReceived = 1;
                                            }
                                            else if (io.useProtocol == (short)Var.PROTOCOL.ASCII)
                                            {
                                                // Modbus ASCII: zero bytes are skipped. A line feed
                                                // ends the line: recCnt becomes the line length
                                                // without CR LF and the CR is replaced with a zero.
                                                // Example: :0103 with two LRC characters, CR and LF
                                                // gives recCnt 7.
                                                if (chunk[i] != 0)
                                                {

                                                    recBuf[buffPos] = chunk[i];
                                                    if (chunk[i] == 10)
                                                    {
                                                        recCnt = (short)(buffPos - 1);
                                                        if (buffPos > 0)
                                                            recBuf[buffPos-1] = (byte)'\0';
                                                        buffPos = 0;
                                                        wT = (short)(myTimer.Value - tStart);
                                                        if (recBuf[0] != ':')
                                                            return (short)Var.ERR_CODE.ERR_ResponseFormat;
                                                        else
                                                            return (short)(Var.ERR_CODE.ERR_NoError);
                                                    }
                                                    // The first character must be a colon, and this is
                                                    // checked after each stored byte.
                                                    if (recBuf[0] != ':')
                                                    {
                                                        recBuf[0] = (byte)'\0';
                                                        buffPos = 0;
                                                        wT = (short)(myTimer.Value - tStart);
                                                        return (short)Var.ERR_CODE.ERR_ResponseFormat;
                                                    }
                                                    buffPos++;
                                                }

                                            }
                                    }
                                }
                                else
                                {

                                    // Idle time on an RTU read: once bytes have arrived and the
                                    // gap since the last one exceeds interval, the reply is
                                    // returned with the value 0 and its length in recCnt.
                                    if (io.useProtocol == (short)Var.PROTOCOL.RTU)
                                    {
                                        if (dataReceived == 1)
                                        {
                                            if ((myTimer.Value - lastByteTime) > interval)
                                            {
                                                recCnt = buffPos;
                                                buffPos = 0;
                                                wT = (short)(myTimer.Value - tStart);
                                                return 0;
                                            }
                                            tNow = myTimer.Value;
                                        }
                                        tNow = myTimer.Value;
                                    }
                                    tNow = myTimer.Value;
                                }
                                tNow = myTimer.Value;
                            }
                            else
                            {
                                break;
                            }

                        }
                        catch (System.IO.IOException e)
                        {
                            // IOExceptions are reported and the loop keeps polling.
                            EventCenter.Raise("Exception to Read Comport data " + e.Message,
                            "Read Comport read bytes Error");
                        }

                    }
                    // Timeout or closed port: ERR_ResponseTimeout is returned with the elapsed ms.
                    wT = (short)(myTimer.Value - tStart);


                    return PollResult;
                }
            }
            return PollResult;
        }

        /// <summary>
        /// Listens on an open serial port and logs each DCON query together with the answer that
        /// follows it, with timings. A byte among # $ % @ ~ starts a query. The line it starts is
        /// the command, and the next CR-terminated line is the answer, timed from the end of the
        /// command. A query that arrives while the previous command is still unanswered logs that
        /// command as a timeout. Quiet periods longer than timeout ms are logged and counted, and
        /// the method returns 1 after timeoutLimitCnt of them or when the port closes.
        /// </summary>
        public static short LogDCONResp(CIO io, int timeout, int timeoutLimitCnt)
        {
            HiResTimer myTimer = new HiResTimer();
            uint tStart = 0;
            short dt = 0;
            DateTime now;
            int errorCount = 0;
            string devAsk = string.Empty;
            uint delay0 = 0;
            uint delay1 = 0;
            short t = 0;
            short PollResult = (short)(Var.ERR_CODE.ERR_ResponseTimeout);
            uint tNow = 0;
            short buffPos = 0;
            byte[] Buf = new byte[1024];
            bool queryDone = false;
            bool receiveData = false;
            bool beginCount = false;
            bool cmdDone = false;
            string cmd = string.Empty;
            int timeoutCount = 0;
            string response = string.Empty;
            int firstCmd = 0;
            int timeOutCnt = 0;
            bool readyDelay = false;

            ClientInterface _clientIO = GetClient(io);

            t = 0;
            Buf[0] = (byte)'\0';

            tStart = myTimer.Value;
            delay1 = myTimer.Value;
            if (_clientIO != null)
            {
                if (io.useInterface == (short)Var.INTERFACE.COMPORT)
                {
                    // Runs as long as the port stays open. When no bytes are waiting, it checks
                    // the idle timer and polls again.
                    while (_clientIO._IOPort.IsOpen)
                    {
                        int receivedNumBytes = 0;
                        try
                        {
                            receivedNumBytes = _clientIO._IOPort.BytesToRead;
                            byte[] buf = new byte[receivedNumBytes];
                            string result = string.Empty;
                            if (receivedNumBytes > 0)
                            {
                                _clientIO._IOPort.Read(buf, 0, receivedNumBytes);
                                for (int i = 0; i < receivedNumBytes; i++)
                                {
                                    // Bytes are interpreted only for the DCON protocol. Under
                                    // other protocols they are read and discarded.
                                    if (io.useProtocol == (short)Var.PROTOCOL.DCON)
                                    {
                                        if (buf[i] != (byte)'\0')
                                        {
                                            if ((buf[i] == (byte)'#') ||	// Extra Response from LCD
                                                (buf[i] == (byte)'$') ||	// Extra Response from 742/3780P2
                                                (buf[i] == (byte)'%') ||	// When Polling mode, The query string 
                                                (buf[i] == (byte)'@') ||	// Extra Response from PS9 / QX5
                                                (buf[i] == (byte)'~'))  	// Extra Response from 742/4080P2		
                                            {
                                                // A new query arrived while the last command still
                                                // waits for its answer. The pending text is logged
                                                // as Timeout with the current time, and readyDelay
                                                // makes the next console answer end with a newline.
                                                if ((cmdDone == true) && (firstCmd == 1))
                                                {
                                                    now = System.DateTime.Now;
                                                    devAsk = devAsk + now.ToLongTimeString();
                                                    Console.WriteLine("Timeout \n");
                                                    Document.TLog("Timeout", devAsk);
                                                    tStart = myTimer.Value;
                                                    devAsk = string.Empty;
                                                    response = string.Empty;
                                                    firstCmd = 0;
                                                    timeOutCnt = 0;
                                                    readyDelay = true;
                                                }
                                                // Every query marker restarts the timer and is added
                                                // to the current line.
                                                firstCmd = 0;
                                                cmdDone = true;
                                                tStart = myTimer.Value;
                                                // t is kept below Buf.Length - 1, so the terminator
                                                // written at the CR always fits.
                                                if (t < Buf.Length - 1)
                                                {
                                                    Buf[t] = buf[i];
                                                    t++;
                                                }
                                                queryDone = true;

                                            }
                                            else if ((buf[i] == (byte)'?') || (buf[i] == (byte)'!'))	// Command Error or Nagetive response to command
                                            {
                                                // ? and ! are stored like other characters and flag
                                                // that answer data has arrived.
                                                if (t < Buf.Length - 1)
                                                {
                                                    Buf[t] = buf[i];
                                                    t++;
                                                }
                                                receiveData = true;
                                            }
                                            else if (buf[i] == (byte)'\r')
                                            {
                                                // A CR turns the gathered bytes into a line, and Buf
                                                // is replaced with a fresh zeroed array for the next
                                                // one.
                                                buffPos = t;
                                                string line0 = string.Empty;
                                                Buf[t] = (byte)'\0';
                                                string s = AscArr2Str(Buf);
                                                string line = s.TrimEnd('\0');
                                                Buf = new byte[1024];

                                                // A line that began with a query marker is the
                                                // command. Its dt is the time from the marker to the
                                                // CR, and the timer restarts to measure the answer.
                                                if (queryDone == true)
                                                {
                                                    firstCmd = 1;
                                                    dt = (short)(myTimer.Value - tStart);
                                                    tStart = myTimer.Value;
                                                    cmd = line;
                                                    // The line ~** is logged as HostOK at once and
                                                    // expects no answer, so firstCmd goes back to 0 and
                                                    // no timeout can be logged for it.
                                                    if (line == "~**")
                                                    {
                                                        now = System.DateTime.Now;

                                                        beginCount = false;
                                                        devAsk = now.ToLongTimeString() + "  ==> " + cmd + ",HostOK," + dt.ToString() + " ms";
                                                        Document.TLog("OK", devAsk);
                                                        Console.Write("Send Cmd = " + now.ToLongTimeString() + "  ==> " + cmd + ",HostOK," + dt.ToString() + " ms\r");
                                                        timeOutCnt = 0;
                                                        firstCmd = 0;
                                                        response = string.Empty;
                                                        devAsk = string.Empty;
                                                    }
                                                    else
                                                    {
                                                        // Any other command opens a pending entry. devAsk
                                                        // holds the command and a comma, and the console
                                                        // line is left open for the answer.
                                                        now = System.DateTime.Now;
                                                        devAsk = cmd + ",";
                                                        if (readyDelay == true)
                                                        {
                                                            Console.Write("Send Cmd = " + now.ToLongTimeString() + "  ==> " + cmd + ",");
                                                        }
                                                        else
                                                        {
                                                            Console.Write("Send Cmd = " + now.ToLongTimeString() + "  ==> " + cmd + ",");
                                                        }
                                                        response = string.Empty;
                                                        beginCount = true;
                                                        timeOutCnt = 1;
                                                    }

                                                    queryDone = false;
                                                }
                                                else
                                                {
                                                    // Any other line is the answer. It resets the idle
                                                    // timeout count and is logged with the time since
                                                    // the command ended, for example $01M,!01,12 ms.
                                                    timeoutCount = 0;
                                                    response = line;
                                                    now = System.DateTime.Now;
                                                    dt = (short)(myTimer.Value - tStart);
                                                    devAsk = devAsk + response + "," + dt.ToString() + " ms";
                                                    // An answer starting with ? is logged as Error
                                                    // Response. The first error of a run is printed
                                                    // after a newline, because OK answers end with a
                                                    // carriage return that leaves the cursor on their
                                                    // console line.
                                                    if ((response.Length > 0) && (response[0] == '?'))
                                                    {
                                                        Document.TLog("Error Response", devAsk);
                                                        if (errorCount == 0)
                                                        {
                                                            Console.WriteLine("\nError Response ==> " + cmd + "," + response + "," + dt.ToString() + " ms");
                                                        }
                                                        else
                                                        {
                                                            Console.WriteLine("Error Response ==> " + cmd + "," + response + "," + dt.ToString() + " ms");
                                                        }
                                                        errorCount++;

                                                    }
                                                    else
                                                    {
                                                        errorCount = 0;
                                                        Document.TLog("OK", devAsk);
                                                        // OK answers end with a carriage return, so the next
                                                        // one overwrites the console line. Right after a
                                                        // timeout, readyDelay asks for a newline instead.
                                                        if (readyDelay == true)
                                                        {
                                                            Console.Write("==>" + response + "\n");
                                                            readyDelay = false;
                                                        }
                                                        else
                                                        {
                                                            Console.Write("==>" + response + "\r");
                                                        }

                                                    }
                                                    devAsk = string.Empty;
                                                    response = string.Empty;
                                                    firstCmd = 0;
                                                    timeOutCnt = 0;
                                                    if (queryDone == false)
                                                        beginCount = false;
                                                    receiveData = false;
                                                }
                                                t = 0;
                                            }
                                            else
                                            {
                                                // Characters before the first query marker are
                                                // thrown away. After that they are appended to the
                                                // current line while there is room.
                                                if (cmdDone == false)
                                                {
                                                    t = 0;
                                                    Buf[0] = (byte)'\0';
                                                }
                                                else if (t < Buf.Length - 1)
                                                {
                                                    Buf[t] = buf[i];
                                                    t++;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // No bytes have arrived for more than timeout ms since the timer
                                // last restarted. The pending text is logged as Timeout, the count
                                // grows and the loop sleeps 1 s.
                                if ((myTimer.Value - tStart) > timeout)
                                {
                                    now = System.DateTime.Now;
                                    if (timeoutCount == 0) Console.WriteLine("\nTimeout " + now.ToLongTimeString() + " ==> " + devAsk);
                                    else Console.WriteLine("Timeout " + now.ToLongTimeString() + " ==> " + devAsk);
                                    Document.TLog("Timeout", devAsk);
                                    tStart = myTimer.Value;
                                    timeoutCount++;
                                    System.Threading.Thread.Sleep(1000);
                                }
                            }
                        }
                        catch (System.IO.IOException e)
                        {
                            EventCenter.Raise("Exception to Read Comport data " + e.Message,
                            "Read Comport read bytes Error");
                        }

                        // timeoutLimitCnt idle timeouts with no answer in between end the
                        // monitoring.
                        if (timeoutCount >= timeoutLimitCnt)
                            break;
                    }
                }
            }
            // The result is always 1.
            return 1;
        }

        /// <summary>
        /// Listens on an open serial port and groups DCON traffic by query. Everything from one
        /// query marker (# $ % @ ~) to the next is collected in cmdItem as lines separated by two
        /// spaces. When the next marker arrives, the previous group is logged with dT0, the time
        /// from its marker until its answer line ended, and dT1, the time between the two markers.
        /// Groups are classed as a command timeout, a timeout between commands or an error answer,
        /// and plain ones are logged only when logAll is set. Runs until the port closes and
        /// returns 1.
        /// </summary>
        public static short LogDCON(CIO io, int cmdTimeout, int timeoutBetweenCmds, bool logAll)
        {
            HiResTimer myTimer = new HiResTimer();
            uint tNow = 0;
            short t = 0;
            uint tStart = 0;
            uint dTB = 0;
            uint dT0 = 0;
            short buffPos = 0;
            byte[] Buf = new byte[1024];
            bool cmdDone = false;
            bool receiveData = false;
            string cmd = string.Empty;
            bool firstCmd = false;
            string cmdItem = string.Empty;

            ClientInterface _clientIO = GetClient(io);

            t = 0;
            Buf[0] = (byte)'\0';

            tNow = myTimer.Value;
            tStart = myTimer.Value;
            if (_clientIO != null)
            {
                if (io.useInterface == (short)Var.INTERFACE.COMPORT)
                {
                    while (_clientIO._IOPort.IsOpen)
                    {
                        int receivedNumBytes = 0;
                        try
                        {
                            receivedNumBytes = _clientIO._IOPort.BytesToRead;
                            byte[] buf = new byte[receivedNumBytes];
                            string result = string.Empty;
                            if (receivedNumBytes > 0)
                            {
                                _clientIO._IOPort.Read(buf, 0, receivedNumBytes);
                                for (int i = 0; i < receivedNumBytes; i++)
                                {

                                    if (buf[i] != (byte)'\0')
                                    {
                                        if ((buf[i] == (byte)'#') ||	// Extra Response from LCD
                                            (buf[i] == (byte)'$') ||	// Extra Response from 742/3780P2
                                            (buf[i] == (byte)'%') ||	// When Polling mode, The query string 
                                            (buf[i] == (byte)'@') ||	// Extra Response from PS9 / QX5
                                            (buf[i] == (byte)'~'))  	// Extra Response from 742/4080P2		
                                        {
                                            // If the group had no ! or > answer, cmdDone is still
                                            // true and tStart moves to now, so dT0 covers the
                                            // whole gap. Otherwise tStart holds the time the
                                            // answer line ended.
                                            if (cmdDone == true)
                                            {
                                                tStart = myTimer.Value;
                                            }

                                            // dTB takes the previous marker's time and tNow the
                                            // current one, so dT0 = tStart - dTB.
                                            dTB = tNow;
                                            tNow = myTimer.Value;

                                            dT0 = tStart - dTB;

                                            // The marker starts a new line and the answer flag is
                                            // cleared.
                                            t = 0;
                                            Buf[0] = buf[i];

                                            t++;
                                            receiveData = false;
                                            cmdDone = true;
                                            // The very first marker only starts timing, because
                                            // there is no earlier group to report.
                                            if (firstCmd == false)
                                            {

                                                firstCmd = true;
                                                tNow = myTimer.Value;
                                                dTB = tNow;
                                            }
                                            else
                                            {
                                                string[] cmds = cmdItem.Split(' ');
                                                // Worked example: a marker at 1000 ms, command $01M,
                                                // answer !01 ending at 1030 ms, and the next marker
                                                // at 1100 ms. cmdItem is then $01M  !01, with
                                                // dT0[30ms] and dT1[100ms].
                                                string ss = cmdItem + ",dT0[" + dT0.ToString() + "ms], dT1[" + ((myTimer.Value) - dTB).ToString() + "ms]";
                                                cmd = ss;
                                                // A group is a command timeout when dT0 exceeds
                                                // cmdTimeout, or when a group other than ~**
                                                // contains neither ! nor >. A ~** group needs no
                                                // answer.
                                                if ((dT0 > cmdTimeout) || ((cmds[0] != "~**") && ((cmdItem.IndexOf("!") < 0) && (cmdItem.IndexOf(">") < 0))))
                                                {

                                                    Console.WriteLine("Cmd Timeout " + cmd);
                                                    Document.TLog("Cmd_Timeout_DCON", cmd);
                                                }
                                                else if ((myTimer.Value - dTB) > timeoutBetweenCmds)
                                                {
                                                    // The answer came in time, but the gap between the
                                                    // markers exceeded timeoutBetweenCmds.
                                                    Console.WriteLine("Timeout Between Cmds " + cmd);
                                                    Document.TLog("Timeout_Between_Cmds_DCON", cmd);

                                                }
                                                else
                                                {
                                                    // A ? anywhere in the group marks an error answer.
                                                    // Groups without errors are written only when logAll
                                                    // is set.
                                                    if (cmd.IndexOf("?") >= 0)
                                                    {
                                                        Console.WriteLine("Result String Error Cmds " + cmd);
                                                        Document.TLog("Result_String_Error_Cmd_DCON", cmd);
                                                    }
                                                    else
                                                    {
                                                        if (logAll)
                                                        {
                                                            Console.WriteLine(cmd);
                                                            Document.TLog("DCON", cmd);
                                                        }
                                                    }

                                                }
                                            }
                                            // The group text is cleared for the new query.
                                            cmdItem = string.Empty;
                                        }
                                        else if ((buf[i] == (byte)'!') || (buf[i] == (byte)'>'))
                                        {
                                            // ! and > begin an answer. The character is stored,
                                            // and cmdDone is cleared so the next marker keeps the
                                            // answer's end time.
                                            if (t < Buf.Length - 1)
                                            {
                                                Buf[t] = buf[i];
                                                t++;
                                            }
                                            cmdDone = false;
                                            receiveData = true;
                                        }
                                        else if (buf[i] == (byte)'\r')
                                        {
                                            // A CR closes a line and appends it to cmdItem with
                                            // two spaces. After an answer line, its end time is
                                            // recorded in tStart.
                                            buffPos = t;
                                            Buf[t] = (byte)'\0';
                                            string s = AscArr2Str(Buf);
                                            string line = s.TrimEnd('\0');
                                            Buf = new byte[1024];

                                            cmdItem = cmdItem + line + "  ";
                                            t = 0;
                                            if (receiveData == true)
                                            {
                                                tStart = myTimer.Value;
                                                receiveData = false;
                                            }

                                        }
                                        else if (t < Buf.Length - 1)
                                        {
                                            // Other characters are appended while there is room,
                                            // always leaving one byte for the terminator.
                                            Buf[t] = buf[i];
                                            t++;
                                        }


                                    }
                                }
                            }
                        }
                        catch (System.IO.IOException e)
                        {
                            // Read IOExceptions are reported and listening continues.
                            EventCenter.Raise("Exception to Read Comport data " + e.Message,
                            "Read Comport read bytes Error");
                        }

                    }
                }
            }
            // Returns 1 once the port is closed.
            return 1;

        }
        #endregion

        #region Utility subroutines Interfaces
        /// <summary>
        /// UTF-16 little-endian bytes of s, two per character, so AB gives 41 00 42 00.
        /// </summary>
        public static byte[] Str2Arr(string s)
        {
            System.Text.UnicodeEncoding encoding = new System.Text.UnicodeEncoding();
            return encoding.GetBytes(s);
        }

        /// <summary>
        /// Inverse of Str2Arr: reads the whole array as UTF-16 little-endian text.
        /// </summary>
        public static string Arr2Str(byte[] buffer)
        {
            System.Text.UnicodeEncoding encoding = new System.Text.UnicodeEncoding();
            return encoding.GetString(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// ASCII bytes of s, one per character. Characters outside ASCII become ? through the
        /// encoder's default replacement.
        /// </summary>
        public static byte[] Str2AscArr(string s)
        {
            return System.Text.UnicodeEncoding.Convert(System.Text.Encoding.Unicode,
                                                         System.Text.Encoding.ASCII, Str2Arr(s));
        }

        /// <summary>
        /// Turns ASCII bytes into a string of the same length, one character per byte with zeros
        /// included, which is why callers strip trailing zeros with TrimEnd. A 1024-byte buffer
        /// holding a 3-byte reply gives 3 characters followed by 1021 zero characters.
        /// </summary>
        public static string AscArr2Str(byte[] b)
        {
            return System.Text.Encoding.Unicode.GetString(
                       System.Text.UnicodeEncoding.Convert(System.Text.Encoding.ASCII, System.Text.Encoding.Unicode
                       , b), 0, b.Length * 2);
        }
        #endregion

        /// <summary>
        /// The assembly name and version are read once, when the class is first initialised.
        /// </summary>
        private static Assembly assem = Assembly.GetExecutingAssembly();
        private static AssemblyName assemN = assem.GetName();
        public static string assemName = assemN.Name;
        public static string assemVer = assemN.Version.ToString();
        /// <summary>
        /// Starting point for the debug-log gap in doDCONCmd. It is taken when the class
        /// initialises and reset after each debug line there.
        /// </summary>
        public static uint gTicks = Platform.TicksCount();

        /// <summary>
        /// Shared registry of serial connections. uart_Open and uart_Create add entries, GetClient
        /// looks them up, and entries stay in the list after uart_Close.
        /// </summary>
        public static List<ClientInterface> InterfaceContainer = new List<ClientInterface>();
    }
}
