/*
 * Static holder of the application's file paths and of the INI and registry routines that read and
 * write them. Init resolves the auto-config and remote-config folders from config.ini and then the
 * current-user registry, and loads or seeds the port-search options in Utility.sOption. Later
 * calls read module descriptor files, language tables, the module list and per-slot auto-config
 * command sets from folders under those paths. SaveSearchIOInfo and LoadSearchIOInfo round-trip
 * the discovered interfaces and devices through io.ini. LoadAutoConfigCmd reallocates configArr
 * with one null entry per slot, and SaveSlotAutoConfigCmd writes whichever entries are non-null
 * when it runs.
 */
using System;
using System.IO;
using System.IO.Ports;

using System.Data;
using System.Text;
using System.Diagnostics;

using System.Collections;
using System.Collections.Generic;

using Microsoft.Win32; //window registry class


namespace LANNOTRA
{
    public static class Document
    {
        /// <summary>
        /// One entry per platform slot. SaveSlotAutoConfigCmd skips null entries, so only filled
        /// slots are written.
        /// </summary>
        public static AutoConfigStruct[] configArr;
        /// <summary>
        /// All paths are built once, when the type is first used, from the application folder.
        /// </summary>
        public static String icoPath = Platform.GetAppPath() + "\\ico\\utility.ico";

        //[INI System Path]
        private static String configPath = Platform.GetAppPath() + "\\system\\config.ini";
        public static String modulePath = Platform.GetAppPath() + "\\system\\module\\";
        private static String dconPath = Platform.GetAppPath() + "\\system\\dcon.ini";
        private static String modbusPath = Platform.GetAppPath() + "\\system\\modbus.ini";
        private static String searchIOPath = Platform.GetAppPath() + "\\system\\io.ini";
        public static String logPath = Platform.GetAppPath() + "\\log_report\\";
        private static String languagePath = Platform.GetAppPath() + "\\language\\";
        /// <summary>
        /// Starts at the application's auto_config folder; Init may replace it from config.ini or
        /// the registry.
        /// </summary>
        public static String autoConfigPath = Platform.GetAppPath() + "\\auto_config\\";
        public static String remoteConfigPath = Platform.GetAppPath() + "\\remote_config\\";
        public static String imgPath = Platform.GetAppPath() + "\\system\\image\\";
        /// <summary>
        /// When true, the missing-module message leaves out its contact line.
        /// </summary>
        public static bool OEM = false;

        //[INI path of INI file]
        private static String autoConfigINI = "autoConfig.ini";

        public static void Init()
        {
            // With nTrace false, the TLog trace lines in this method never run.
            bool nTrace = false;
            String remote = remoteConfigPath;
            String local = Platform.GetAppPath() + "\\auto_Config\\";
            String registryPath = "SOFTWARE\\Apps\\Dcon_Utility";

            // The remote folder is created before the registry can be seeded with it.
            FileUtil.MKDir(Document.remoteConfigPath);

            RegistryKey rLocal = Registry.CurrentUser;
            RegistryKey rSubKey;

            INI iniFile;
            String sPath = string.Empty;
            FileInfo config = new FileInfo(configPath);

            if (nTrace) Document.TLog("OEM", "configPath " + configPath);

            // GetAutoConfigPath returns "\\" when config.ini has no AUTOCONFIG path. That value,
            // an empty string, or a missing folder all fall back to the application's auto_config
            // folder.
            autoConfigPath = Document.GetAutoConfigPath();
            if (autoConfigPath == "\\" || autoConfigPath == "" || !FileUtil.DirectoryExists(autoConfigPath))
                autoConfigPath = Platform.GetAppPath() + "\\auto_config\\";

            // A fresh options object is created every time. If config.ini does not exist, its
            // defaults are written out by SaveSearchOption instead of being read.
            Utility.sOption = new SearchComportOption();
            if (config.Exists)
            {
                iniFile = new INI(configPath, true);

                try
                {
                    // A read failure is reported but Init goes on, leaving whatever options were
                    // set before the exception.
                    LoadSearchOption();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message + " Exception when tring to load search options");
                    EventCenter.Raise(e.Message, "Exception when tring to load search options");
                }
            }
            else
            {
                try
                {
                    SaveSearchOption();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message + " Exception when tring to save search options");
                    EventCenter.Raise(e.Message, "Exception when tring to save search options");
                }
            }

            // Whenever the registry key exists, its Path value overrides the folder chosen from
            // config.ini just above.
            rSubKey = rLocal.OpenSubKey(registryPath);

            if (rSubKey != null)
            {
                // A missing Path value is seeded with the local default folder and used.
                autoConfigPath = (string)rSubKey.GetValue("Path");
                if (autoConfigPath == null)
                {
                    rSubKey = rLocal.CreateSubKey(registryPath);
                    rSubKey.SetValue("Path", local);
                    autoConfigPath = local;
                }
                // Remote is handled the same way: a missing value is written with the remote
                // folder and used.
                remoteConfigPath = (string)rSubKey.GetValue("Remote");
                if (remoteConfigPath == null)
                {
                    rSubKey = rLocal.CreateSubKey(registryPath);
                    rSubKey.SetValue("Remote", remote);
                    remoteConfigPath = remote;
                    rSubKey.Close();
                }
                if (nTrace) Document.TLog("OEM", (string)rSubKey.GetValue("Path"));
            }
            else
            {
                // First run with no key at all: both values are created with the defaults.
                // autoConfigPath keeps the config.ini result and remoteConfigPath keeps its
                // initial value.
                rSubKey = rLocal.CreateSubKey(registryPath);
                rSubKey.SetValue("Path", local);
                rSubKey.SetValue("Remote", remote);
                rSubKey.Close();
            }

        }

        /// <summary>
        /// load module d0011210.ini
        /// </summary>
        /// <param name="id">id of module</param>
        public static bool LoadModuleINI(string id, ref CIO o)
        {
            try
            {
                String sPath = string.Empty;
                INI iniFile;

                // The descriptor file name is the module ID plus ".ini" under system\module.
                FileInfo moduleIni = new FileInfo(modulePath + id + ".ini");
                if (o.module.moduleType == (int)IOType.Remote)
                {
                    // Remote modules look up the ID with "7" inserted after its first character.
                    // "8017" becomes "87017", and the adjusted ID is also used as the INI section
                    // name.
                    moduleIni = new FileInfo(modulePath + id.Substring(0, 1) + "7" + id.Substring(1) + ".ini");
                    id = id.Substring(0, 1) + "7" + id.Substring(1);
                }
                else
                {
                    // "/" cannot appear in a file name, so this ID is mapped to its underscore
                    // form.
                    if (id == "8017H/HS") id = "8017H_HS";
                    moduleIni = new FileInfo(modulePath + id + ".ini");
                }

                if (moduleIni.Exists)
                {
                    iniFile = new INI(modulePath + id + ".ini");
                    iniFile.ReadINI(id, "DI_CHANNEL_COUNT", "0", ref sPath);
                    // Channel counts default to "0". A non-numeric value makes Convert.ToInt16
                    // throw, which the catch below turns into false.
                    o.module.diCh = Convert.ToInt16(sPath);
                    iniFile.ReadINI(id, "DO_CHANNEL_COUNT", "0", ref sPath);
                    o.module.doCh = Convert.ToInt16(sPath);
                    iniFile.ReadINI(id, "AI_CHANNEL_COUNT", "0", ref sPath);
                    o.module.aiCh = Convert.ToInt16(sPath);
                    iniFile.ReadINI(id, "AO_CHANNEL_COUNT", "0", ref sPath);
                    o.module.aoCh = Convert.ToInt16(sPath);
                    iniFile.ReadINI(id, "COUNT_FREQ_CHANNEL_COUNT", "0", ref sPath);
                    o.module.cfCh = Convert.ToInt16(sPath);
                    iniFile.ReadINI(id, "PWM_CHANNEL_COUNT", "0", ref sPath);
                    o.module.pwmCh = Convert.ToInt16(sPath);

                    // DESCRIPTION's default "0" doubles as the "not supported" marker. The channel
                    // counts have already been written into o.module when false is returned.
                    iniFile.ReadINI(id, "DESCRIPTION", "0", ref sPath);
                    o.module.ioDescr = sPath;

                    if (sPath == "0")
                    {
                        o.module.ioDescr = "NOT SUPPORTED Module";
                        return false;
                    }

                    // remote8K modules take their DLL and class from the REMOTE8K keys instead of
                    // FORMDLL and CLASS; NAMESPACE is shared.
                    if(o.module.remote8K)
                        iniFile.ReadINI(id, "REMOTE8KDLL", "0", ref sPath);
                    else
                        iniFile.ReadINI(id, "FORMDLL", "0", ref sPath);
    
                    o.module.moduleDLL = sPath;

                    iniFile.ReadINI(id, "NAMESPACE", "0", ref sPath);
                    o.module.moduleNameSpace = sPath;
                    if(o.module.remote8K)
                        iniFile.ReadINI(id, "REMOTE8KCLASS", "0", ref sPath);
                    else
                        iniFile.ReadINI(id, "CLASS", "0", ref sPath);

                    o.module.moduleClass = sPath;
                    return true;
                }
                else
                {
                    // If the file is missing, the message names the expected file and folder and
                    // is raised through EventCenter.
                    string sCFG = "Can not find " + id + ".ini at path" + modulePath + "\n";
                    if(!OEM)sCFG += "Please mail to service@vendor.example";
                    EventCenter.Raise(sCFG, "Not Supported Module " + id);
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any exception, including bad numbers or a too-short Remote ID, is reported under
                // the same title and returns false. o may be partly filled.
                EventCenter.Raise(e.Message, "Not Supported Module " + id);
                return false;
            }
        }

        public static bool SaveModuleINI(string id, CIO o)
        {
            String sPath = string.Empty;
            INI iniFile;

            FileInfo moduleIni = new FileInfo(modulePath + id + ".ini");
            // Only an existing descriptor file is updated; a missing one is reported and nothing
            // is created.
            if (moduleIni.Exists)
            {
                Boolean isExistIdInList = false;
                iniFile = new INI(modulePath + id + ".ini", true);
                // The MODULE section lists IDs as M000, M001 and so on. When id is absent it is
                // appended: with TOTAL 3, it is written as M003 and TOTAL becomes 4.
                iniFile.ReadINI("MODULE", "TOTAL", "0", ref sPath);
                int sCnt = Convert.ToInt32(sPath);
                for (int i = 0; i < sCnt; i++)
                {
                    iniFile.ReadINI("MODULE", "M" + String.Format("{0:000}", i), "0", ref sPath);
                    if (sPath == id)
                    {
                        isExistIdInList = true;
                    }
                }
                if (!isExistIdInList)
                {
                    iniFile.WriteINI("MODULE", "TOTAL", (sCnt + 1).ToString());
                    iniFile.WriteINI("MODULE", "M" + String.Format("{0:000}", sCnt), id);
                }
                // Writes always use FORMDLL and CLASS, never the REMOTE8K keys that LoadModuleINI
                // reads for remote8K modules.
                iniFile.WriteINI(id, "DI_CHANNEL_COUNT", o.module.diCh.ToString());
                iniFile.WriteINI(id, "DI_CHANNEL_COUNT", o.module.diCh.ToString());
                iniFile.WriteINI(id, "DO_CHANNEL_COUNT", o.module.doCh.ToString());
                iniFile.WriteINI(id, "AI_CHANNEL_COUNT", o.module.aiCh.ToString());
                iniFile.WriteINI(id, "AO_CHANNEL_COUNT", o.module.aoCh.ToString());
                iniFile.WriteINI(id, "COUNT_FREQ_CHANNEL_COUNT", o.module.cfCh.ToString());
                iniFile.WriteINI(id, "PWM_CHANNEL_COUNT", o.module.pwmCh.ToString());

                iniFile.WriteINI(id, "DESCRIPTION", o.module.ioDescr);
                iniFile.WriteINI(id, "FORMDLL", o.module.moduleDLL);
                iniFile.WriteINI(id, "NAMESPACE", o.module.moduleNameSpace);
                iniFile.WriteINI(id, "CLASS", o.module.moduleClass);

                return true;
            }
            else
            {
                EventCenter.Raise("Can not save " + id + ".ini at path" + modulePath, "Save module ini file failed");
                return false;
            }
        }

        public static bool FileExist(String file)
        {
            FileInfo moduleIni = new FileInfo(file);
            return moduleIni.Exists;
        }

        public static bool SetAutoConfigPath(string path)
        {
            INI iniFile = new INI(configPath, true);
            // The path is written to config.ini and true is returned; the return value never
            // reports a failure.
            iniFile.WriteINI("AUTOCONFIG", "path", path);
            return true;
        }

        public static string GetAutoConfigPath()
        {
            String sPath = string.Empty;
            INI iniFile = new INI(configPath);

            // "\\" is the "not set" value that Init checks for.
            iniFile.ReadINI("AUTOCONFIG", "path", "\\", ref sPath);
            return sPath;
        }

        public static bool LoadSearchOption()
        {
            bool nTrace = false;
            bool bHasEasyPort = false;
            String sPath = string.Empty;
            INI iniFile = new INI(configPath);

            // Convert.ToBoolean accepts "True" or "False" in any case. Other text throws, and Init
            // catches and reports it.
            iniFile.ReadINI("SYSTEM", "debug", "False", ref sPath);
            Utility.Debug = Convert.ToBoolean(sPath);

            iniFile.ReadINI("SYSTEM", "usb", "False", ref sPath);
            Utility.USB = Convert.ToBoolean(sPath);

            iniFile.ReadINI("SYSTEM", "language", "English", ref sPath);
            Utility.Language = sPath;
            // The saved port is kept only if "COM" plus that number is in the current port list.
            iniFile.ReadINI("COM", "port", "1", ref sPath);
            List<String> PL = IOAPI.GetPortList();
            if (PL.Count > 0)
            {
                bool isSameWithComPort = false;
                foreach (string item in PL)
                {
                    if (nTrace) Document.TLog("LoadSearchOption", "PortList " + item + "  StrLen:" + item.Length.ToString());
                    if (item == "COM" + sPath)
                    {
                        isSameWithComPort = true;
                        Utility.sOption.portNumber = Convert.ToInt16(sPath);
                        break;
                    }
                }
                // Otherwise the first listed port is used, with its "COM" prefix removed: "COM7"
                // gives 7. With no ports at all the number is 1.
                if (!isSameWithComPort)
                    Utility.sOption.portNumber = Convert.ToInt16(PL[0].Substring(3));
            }
            else
                Utility.sOption.portNumber = 1;

            iniFile.ReadINI("COM", "start", "1", ref sPath);
            if (nTrace) Document.TLog("LoadSearchOption", "start " + sPath);
            Utility.sOption.startAddress = Convert.ToInt16(sPath);

            iniFile.ReadINI("COM", "end", "1", ref sPath);
            if (nTrace) Document.TLog("LoadSearchOption", "end " + sPath);
            Utility.sOption.endAddress = Convert.ToInt16(sPath);
            // An end below the start is replaced by the full 0..255 address range.
            if (Utility.sOption.endAddress < Utility.sOption.startAddress)
            {
                Utility.sOption.startAddress = 0;
                Utility.sOption.endAddress = 255;
            }

            iniFile.ReadINI("COM", "timeout", "300", ref sPath);
            if (nTrace) Document.TLog("LoadSearchOption", "timeout " + sPath);
            Utility.sOption.useTimeout = Convert.ToInt16(sPath);

            Utility.sOption.baudrate.Clear();
            // Keys cc3 through ccA each flag one baud index, with {0:X} giving "ccA" for 10. The
            // loop runs from 10 down to 3, so the list is highest first. A missing key defaults to
            // "1" and includes that index.
            for (int i = 0x0A; i > 0x02; i--)
            {
                iniFile.ReadINI("COM", "cc" + String.Format("{0:X}", i), "1", ref sPath);
                if (sPath == "1")
                {
                    bHasEasyPort = true;
                    Utility.sOption.baudrate.Add(i);
                }
            }
            // If every flag is off, indices 0x0A and 0x06 are used so the search always has at
            // least one rate.
            if (!bHasEasyPort)
            {
                Utility.sOption.baudrate.Add(0x0A);
                Utility.sOption.baudrate.Add(0x06);
            }

            iniFile.ReadINI("COM", "check0", "True", ref sPath);
            Utility.sOption.noChecksum = Convert.ToBoolean(sPath);
            iniFile.ReadINI("COM", "check1", "True", ref sPath);
            Utility.sOption.needChecksum = Convert.ToBoolean(sPath);
            // If both checksum options are off, no-checksum is forced on.
            if (!Utility.sOption.noChecksum && !Utility.sOption.needChecksum)
                Utility.sOption.noChecksum = true;

            iniFile.ReadINI("COM", "dcon", "True", ref sPath);
            Utility.sOption.useDCON = Convert.ToBoolean(sPath);
            iniFile.ReadINI("COM", "rtu", "True", ref sPath);
            Utility.sOption.useRTU = Convert.ToBoolean(sPath);
            iniFile.ReadINI("COM", "ascii", "True", ref sPath);
            Utility.sOption.useASCII = Convert.ToBoolean(sPath);
            // If no protocol is enabled, DCON is forced on; the frame formats below get the same
            // treatment with N81.
            if (!Utility.sOption.useDCON && !Utility.sOption.useRTU && !Utility.sOption.useASCII)
                Utility.sOption.useDCON = true;

            iniFile.ReadINI("COM", "n81", "True", ref sPath);
            Utility.sOption.useN81 = Convert.ToBoolean(sPath);
            iniFile.ReadINI("COM", "n82", "True", ref sPath);
            Utility.sOption.useN82 = Convert.ToBoolean(sPath);
            iniFile.ReadINI("COM", "even", "True", ref sPath);
            Utility.sOption.useEven = Convert.ToBoolean(sPath);
            iniFile.ReadINI("COM", "odd", "True", ref sPath);
            Utility.sOption.useOdd = Convert.ToBoolean(sPath);
            if (!Utility.sOption.useN81 && !Utility.sOption.useN82 && !Utility.sOption.useEven && !Utility.sOption.useOdd)
                Utility.sOption.useN81 = true;

            // RTS options default to off when missing.
            iniFile.ReadINI("COM", "rts_toggle", "False", ref sPath);
            Utility.sOption.needRTSToggle = Convert.ToBoolean(sPath);
            iniFile.ReadINI("COM", "set_rts", "False", ref sPath);
            Utility.sOption.needSetRTS = Convert.ToBoolean(sPath);

            return true;
        }

        public static bool SaveSearchOption()
        {
            INI iniFile = new INI(configPath, true);

            // Language is always written as English, whatever Utility.Language holds; debug and
            // usb are not written.
            iniFile.WriteINI("SYSTEM", "language", "English");

            iniFile.WriteINI("COM", "port", Utility.sOption.portNumber.ToString());
            iniFile.WriteINI("COM", "start", Utility.sOption.startAddress.ToString());
            iniFile.WriteINI("COM", "end", Utility.sOption.endAddress.ToString());
            iniFile.WriteINI("COM", "timeout", Utility.sOption.useTimeout.ToString());
            // Every cc flag is cleared first, so a baud index removed from the list does not stay
            // "1" in the file.
            for (int i = 3; i <= 0xA; i++)
            {
                iniFile.WriteINI("COM", "cc" + String.Format("{0:X}", i), "0");
            }
            for (int i = 0; i < Utility.sOption.baudrate.Count; i++)
            {
                // Each entry goes through ToString and Int16, then is written as cc plus its hex
                // digit, matching the keys LoadSearchOption reads.
                int n = Convert.ToInt16(Utility.sOption.baudrate[i].ToString());
                iniFile.WriteINI("COM", "cc" + String.Format("{0:X}", n), "1");
            }
            iniFile.WriteINI("COM", "check0", Utility.sOption.noChecksum.ToString());
            iniFile.WriteINI("COM", "check1", Utility.sOption.needChecksum.ToString());

            iniFile.WriteINI("COM", "dcon", Utility.sOption.useDCON.ToString());
            iniFile.WriteINI("COM", "rtu", Utility.sOption.useRTU.ToString());
            iniFile.WriteINI("COM", "ascii", Utility.sOption.useASCII.ToString());
            iniFile.WriteINI("COM", "n81", Utility.sOption.useN81.ToString());
            iniFile.WriteINI("COM", "n82", Utility.sOption.useN82.ToString());
            iniFile.WriteINI("COM", "even", Utility.sOption.useEven.ToString());
            iniFile.WriteINI("COM", "odd", Utility.sOption.useOdd.ToString());

            iniFile.WriteINI("COM", "rts_toggle", Utility.sOption.needRTSToggle.ToString());
            iniFile.WriteINI("COM", "set_rts", Utility.sOption.needSetRTS.ToString());

            return true;
        }

        /// <summary>
        /// SaveSearchIOInfo()
        /// </summary>
        /// <returns></returns>
        public static bool SaveSearchIOInfo()
        {
            // Only indices 0 to 3 of the platform table have names.
            String[] pf = new String[10];
            pf[0] = "PC";
            pf[1] = "WINPAC";
            pf[2] = "XPE";
            pf[3] = "CE_XPE";
            INI iniFile = new INI(searchIOPath);
            iniFile.WriteINI("System", "Hardware", pf[(int)Utility.OSPlatform]);
            iniFile.WriteINI("System", "Utility", Utility.GetVersion());
            iniFile.WriteINI("System", "Date", DateTime.Now.ToShortDateString());
            // Sections are Interface_00, Interface_01, and so on, numbered by position in
            // InterfaceContainer.
            int Interfaces = IOAPI.InterfaceContainer.Count;
            iniFile.WriteINI("Driver", "InterfaceCount", Interfaces.ToString());
            short nIndex = 0;
            for (int j = 0; j < Interfaces; j++)
            {
                ClientInterface IF = IOAPI.InterfaceContainer[j];
                int Devices = IF.Count;
                iniFile.WriteINI("Interface_" + String.Format("{0:00}", j), "DeviceCount", Devices.ToString());
                iniFile.WriteINI("Interface_" + String.Format("{0:00}", j), "InterfaceType", IF.interfaceType.ToString());
                iniFile.WriteINI("Interface_" + String.Format("{0:00}", j), "Port", IF.portIndex.ToString());
                // Serial settings are written only for interfaces that have a port object. Parity
                // and stop bits are stored as enum names such as "None" or "One".
                if (IF._IOPort != null)
                {
                    iniFile.WriteINI("Interface_" + String.Format("{0:00}", j), "Baudrate", IF._IOPort.BaudRate.ToString());
                    iniFile.WriteINI("Interface_" + String.Format("{0:00}", j), "Databit", IF._IOPort.DataBits.ToString());
                    iniFile.WriteINI("Interface_" + String.Format("{0:00}", j), "Parity", IF._IOPort.Parity.ToString());
                    iniFile.WriteINI("Interface_" + String.Format("{0:00}", j), "Stopbit", IF._IOPort.StopBits.ToString());
                }

                for (int i = 0; i < Devices; i++)
                {

                    // A device section looks like Interface_01_Device_002, and its services add
                    // _Service_00 onward.
                    string devName = "Interface_" + String.Format("{0:00}", j) + "_Device_" + String.Format("{0:000}", i);
                    CIO o = IF[i];

                    // DCON devices get an "I-" prefix and all others "M-". LoadSearchIOInfo strips
                    // everything up to the first '-'.
                    if (o.useProtocol == (int)Protocols.DCON) iniFile.WriteINI(devName, "DeviceName", "I-" + o.module.ID);
                    else iniFile.WriteINI(devName, "DeviceName", "M-" + o.module.ID);

                    iniFile.WriteINI(devName, "IOType", o.module.moduleType.ToString());
                    iniFile.WriteINI(devName, "ServiceCount", o.module.serviceCnt.ToString());
                    iniFile.WriteINI(devName, "NetID", o.netAddress.ToString());
                    iniFile.WriteINI(devName, "Slot", o.slotLocate.ToString());
                    iniFile.WriteINI(devName, "Description", o.module.ioDescr);
                    iniFile.WriteINI(devName, "AICh", o.module.aiCh.ToString());
                    iniFile.WriteINI(devName, "AOCh", o.module.aoCh.ToString());
                    iniFile.WriteINI(devName, "DICh", o.module.diCh.ToString());
                    iniFile.WriteINI(devName, "DOCh", o.module.doCh.ToString());
                    iniFile.WriteINI(devName, "CFCh", o.module.cfCh.ToString());
                    iniFile.WriteINI(devName, "Timeout", o.useTimeout.ToString());
                    CmdStruct CmdList = o.module.cmdList;
                    // Service sections are written from cmdList.Count, but LoadSearchIOInfo reads
                    // back ServiceCount sections. serviceCnt must match the list for a full round
                    // trip.
                    int CmdCnt = CmdList.Count;

                    for (int k = 0; k < CmdCnt; k++)
                    {
                        string serName = devName + "_Service_" + String.Format("{0:00}", k);
                        ServiceCmd cmd = o.module.cmdList[k];

                        iniFile.WriteINI(serName, "ServiceType", cmd.serviceType.ToString());
                        iniFile.WriteINI(serName, "ReadCmd", cmd.readCmd);
                        iniFile.WriteINI(serName, "ReadRegType", cmd.readRegType.ToString());
                        iniFile.WriteINI(serName, "ReadRegOffset", cmd.readRegOffset.ToString());
                        iniFile.WriteINI(serName, "ReadDataSize", cmd.readRegDataSize.ToString());
                        iniFile.WriteINI(serName, "ReadRegCount", cmd.readRegCount.ToString());
                        // Type codes are written as two hex digits and parsed back with base 16.
                        iniFile.WriteINI(serName, "ReadTypeCode", String.Format("{0:X2}", cmd.readTypeCode));
                        iniFile.WriteINI(serName, "WriteCmd", cmd.writeCmd);
                        iniFile.WriteINI(serName, "WriteRegType", cmd.writeRegType.ToString());
                        iniFile.WriteINI(serName, "WriteRegOffset", cmd.writeRegOffset.ToString());
                        iniFile.WriteINI(serName, "WriteDataSize", cmd.writeRegDataSize.ToString());
                        iniFile.WriteINI(serName, "WriteRegCount", cmd.writeRegCount.ToString());
                        iniFile.WriteINI(serName, "WriteTypeCode", String.Format("{0:X2}", cmd.writeTypeCode));
                        iniFile.WriteINI(serName, "UpdateInterval", cmd.updateInterval.ToString());
                    }
                }
            }
            // The file is saved after all keys are written.
            iniFile.Save(searchIOPath);
            return true;
        }

        /// <summary>
        /// LoadSearchIOInfo()
        /// </summary>
        /// <returns></returns>
        public static bool LoadSearchIOInfo()
        {
            String[] pf = { "PC", "WINPAC", "XPE", "CE_XPE" };
            String sPath = string.Empty;
            // Reading happens only when no interfaces are loaded; otherwise it returns true
            // without touching the file.
            if (IOAPI.InterfaceContainer.Count == 0)
            {
                INI ioData = new INI(searchIOPath);
                IOAPI.InterfaceContainer.Clear();

                int nInterface = 0;
                ioData.ReadINI("Driver", "InterfaceCount", "0", ref sPath);
                nInterface = Convert.ToInt32(sPath);
                // A file with no interfaces, or no io.ini at all, returns false.
                if (nInterface == 0)
                    return false;
                short id = 0;
                for (int l = 0; l < nInterface; l++)
                {
                    short Port = 0;
                    short TCPPort = 0;
                    short InterfaceType = 0;
                    int Baudrate = 115200;
                    byte Databit = (byte)Databits.Eight;
                    byte Parity = (byte)Parities.None;
                    byte Stopbit = (byte)StopBits.One;

                    ioData.ReadINI("Interface_" + String.Format("{0:00}", l), "InterfaceType", "0", ref sPath);
                    InterfaceType = Convert.ToInt16(sPath);
                    // Interface type 0 is serial, and its port settings are read back from the
                    // names SaveSearchIOInfo wrote.
                    if (InterfaceType == 0)
                    {
                        ioData.ReadINI("Interface_" + String.Format("{0:00}", l), "Port", "0", ref sPath);
                        Port = Convert.ToInt16(sPath);
                        ioData.ReadINI("Interface_" + String.Format("{0:00}", l), "Baudrate", "115200", ref sPath);
                        Baudrate = Convert.ToInt32(sPath);
                        ioData.ReadINI("Interface_" + String.Format("{0:00}", l), "Databit", "8", ref sPath);
                        Databit = Convert.ToByte(sPath);
                        ioData.ReadINI("Interface_" + String.Format("{0:00}", l), "Parity", "0", ref sPath);
                        // Parity names other than None, Odd or Even fall back to None; stop bits
                        // other than One or Two fall back to One.
                        if (sPath == "None")
                            Parity = (byte)Parities.None;
                        else if (sPath == "Odd")
                            Parity = (byte)Parities.Odd;
                        else if (sPath == "Even")
                            Parity = (byte)Parities.Even;
                        else
                            Parity = (byte)Parities.None;
                        ioData.ReadINI("Interface_" + String.Format("{0:00}", l), "Stopbit", "1", ref sPath);
                        if (sPath == "One")
                            Stopbit = (byte)StopBits.One;
                        else if (sPath == "Two")
                            Stopbit = (byte)StopBits.Two;
                        else
                            Stopbit = (byte)StopBits.One;

                        // InterfaceContainer[l] is read just after this, so each pass must add
                        // exactly one interface, here through uart_Create.
                        IOAPI.uart_Create(Port, Baudrate, Databit, Parity, Stopbit);
                    }
                    else
                    {
                        ioData.ReadINI("Interface_" + String.Format("{0:00}", l), "IP", "192.168.0.1", ref sPath);
                        string IP_Address = sPath;
                        // Non-serial interfaces are added with Port 0 and no port object.
                        IOAPI.InterfaceContainer.Add(new ClientInterface(InterfaceType, Port, null));
                    }
                    ClientInterface IF = IOAPI.InterfaceContainer[l];
                    ioData.ReadINI("Interface_" + String.Format("{0:00}", l), "DeviceCount", "0", ref sPath);
                    int nCount = Convert.ToInt32(sPath);
                    for (int i = 0; i < nCount; i++)
                    {

                        string devName = "Interface_" + String.Format("{0:00}", l) + "_Device_" + String.Format("{0:000}", i);
                        CIO o = new CIO();

                        o.usePort = Port;
                        // The stored baud rate is turned back into the baud index that CIO uses.
                        o.useBaudrate = Var.GetBaudIndex(Baudrate);
                        o.useDataBit = Databit;
                        o.useParity = Parity;
                        o.useStopBit = Stopbit;

                        ioData.ReadINI(devName, "DeviceName", "0", ref sPath);
                        // Drops the protocol prefix: "I-7017" gives "7017". An ID without '-' is
                        // kept whole, because IndexOf returns -1.
                        o.module.ID = sPath.Substring(sPath.IndexOf('-') + 1); //without the "I-"/"M-" of SaveSearchIOInfo
                        ioData.ReadINI(devName, "Description", "0", ref sPath);
                        o.module.ioDescr = sPath;
                        ioData.ReadINI(devName, "IOType", "0", ref sPath);
                        o.module.moduleType = Convert.ToInt16(sPath);
                        ioData.ReadINI(devName, "ServiceCount", "0", ref sPath);
                        o.module.serviceCnt = Convert.ToInt16(sPath);
                        ioData.ReadINI(devName, "NetID", "0", ref sPath);
                        o.netAddress = Convert.ToInt16(sPath);
                        ioData.ReadINI(devName, "Slot", "0", ref sPath);
                        o.slotLocate = Convert.ToInt16(sPath);
                        ioData.ReadINI(devName, "AICh", "0", ref sPath);
                        o.module.aiCh = Convert.ToInt16(sPath);
                        ioData.ReadINI(devName, "AOCh", "0", ref sPath);
                        o.module.aoCh = Convert.ToInt16(sPath);
                        ioData.ReadINI(devName, "DICh", "0", ref sPath);
                        o.module.diCh = Convert.ToInt16(sPath);
                        ioData.ReadINI(devName, "DOCh", "0", ref sPath);
                        o.module.doCh = Convert.ToInt16(sPath);
                        ioData.ReadINI(devName, "CFCh", "0", ref sPath);
                        o.module.cfCh = Convert.ToInt16(sPath);
                        ioData.ReadINI(devName, "Timeout", "0", ref sPath);
                        o.useTimeout = Convert.ToInt16(sPath);

                        // The command list is rebuilt from exactly ServiceCount service sections.
                        o.module.cmdList.Clear();
                        CmdStruct CmdList = o.module.cmdList;
                        int CmdCnt = o.module.serviceCnt;

                        for (int k = 0; k < CmdCnt; k++)
                        {
                            string serName = devName + "_Service_" + String.Format("{0:00}", k);
                            ServiceCmd cmd = new ServiceCmd();

                            ioData.ReadINI(serName, "ServiceType", "0", ref sPath);
                            cmd.serviceType = Convert.ToInt16(sPath);
                            ioData.ReadINI(serName, "ReadCmd", "0", ref sPath);
                            cmd.readCmd = sPath;
                            ioData.ReadINI(serName, "ReadRegType", "0", ref sPath);
                            cmd.readRegType = Convert.ToInt16(sPath);
                            ioData.ReadINI(serName, "ReadRegOffset", "0", ref sPath);
                            cmd.readRegOffset = Convert.ToInt16(sPath);
                            ioData.ReadINI(serName, "ReadDataSize", "0", ref sPath);
                            cmd.readRegDataSize = Convert.ToInt16(sPath);
                            ioData.ReadINI(serName, "ReadRegCount", "0", ref sPath);
                            cmd.readRegCount = Convert.ToInt16(sPath);
                            ioData.ReadINI(serName, "ReadTypeCode", "0", ref sPath);
                            // Type codes are read as hex, matching the {0:X2} form they were
                            // written in.
                            cmd.readTypeCode = Convert.ToInt16(sPath, 16);
                            ioData.ReadINI(serName, "WriteCmd", "0", ref sPath);
                            cmd.writeCmd = sPath;
                            ioData.ReadINI(serName, "WriteRegType", "0", ref sPath);
                            cmd.writeRegType = Convert.ToInt16(sPath);
                            ioData.ReadINI(serName, "WriteRegOffset", "0", ref sPath);
                            cmd.writeRegOffset = Convert.ToInt16(sPath);
                            ioData.ReadINI(serName, "WriteDataSize", "0", ref sPath);
                            cmd.writeRegDataSize = Convert.ToInt16(sPath);
                            ioData.ReadINI(serName, "WriteRegCount", "0", ref sPath);
                            cmd.writeRegCount = Convert.ToInt16(sPath);
                            ioData.ReadINI(serName, "WriteTypeCode", "0", ref sPath);
                            cmd.writeTypeCode = Convert.ToInt16(sPath, 16);
                            ioData.ReadINI(serName, "UpdateInterval", "0", ref sPath);
                            cmd.updateInterval = Convert.ToUInt32(sPath);

                            CmdList.Add(cmd);
                        }
                        /********** Load Device Configuration ***********/
                        int nConfig = 0;
                        string cfName = devName + "_Config";
                        ioData.ReadINI(cfName, "TOTAL", "0", ref sPath);
                        int cfCnt = Convert.ToInt32(sPath);
                        // The device is added to its interface only after all its services are
                        // loaded.
                        IF.Add(o);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Write Log File
        /// </summary>
        /// <param name="eventStr"></param>
        public static void TLog(string id, string eventStr)
        {
            // One log file per id and per hour. The name holds month, day and hour but no year,
            // and a file of the same name is appended to.
            string filename = logPath + id + "_Log_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + ".txt";
            StreamWriter Logger;
            string str = string.Empty;

            try
            {
                // The file is opened in append mode with the system default encoding and closed
                // after one line.
                Logger = new StreamWriter(filename, true, Encoding.Default);
                if (Logger != null)
                {
                    str = DateTime.Now.ToLongTimeString() + "-> " + eventStr;
                    Logger.WriteLine(DateTime.Now.ToLongTimeString() + "-> " + eventStr);
                }
                Logger.Close();
            }
            catch (IOException ex)
            {
                Console.WriteLine("ei0 {0}", ex.Message);
                Console.WriteLine("ei file = {0}", filename);
                Console.WriteLine("ei msg = {0}", str);
            }
        }

        public static bool LoadLanguage(string id, string language, ref ArrayList key, ref ArrayList val)
        {
            String sPath = string.Empty;
            String strKey = string.Empty;
            String esgFile = languagePath + "UI_English.ini";
            String langFile = string.Empty;
            INI iniFile;
            FileInfo cfg = new FileInfo(configPath);
            // If config.ini has no OS/language key, English is forced whatever the caller passed;
            // if the key exists, the argument is kept.
            if (cfg.Exists)
            {
                iniFile = new INI(configPath, true);
                iniFile.ReadINI("OS", "language", "0", ref sPath);
                if (sPath == "0")
                    language = "English";
            }

            if (language == "")
                language = "English";
            // The UI table is language\UI_<language>.ini, falling back to UI_English.ini when that
            // file is missing.
            langFile = languagePath + "UI_" + language + ".ini";
            cfg = new FileInfo(langFile);
            if (!cfg.Exists)
                langFile = esgFile;
            /*** Load module INI ***/
            cfg = new FileInfo(modulePath + id + ".ini");
            // The module descriptor must exist, but the key list comes from language\<id>.ini.
            if (cfg.Exists)
            {
                INI mod = new INI(modulePath + id + ".ini");
                INI lng = new INI(languagePath + id + ".ini");
                lng.ReadINI(id, "TOTAL", "0", ref sPath);
                // A key list with TOTAL missing or 0 returns false and adds nothing.
                if (sPath == "0") return false;
                int cnt = Convert.ToInt32(sPath);

                String langkey = string.Empty;
                String langvalue = string.Empty;
                INI sLang = new INI(langFile);
                for (int i = 0; i < cnt; i++)
                {
                    lng.ReadINI(id, "U" + String.Format("{0:000}", i), "0", ref sPath);
                    langkey = sPath;
                    // Keys are read from U000 onward, and "0" entries are skipped. key and val
                    // grow in step, with a missing translation stored as "0".
                    if (langkey != "0")
                    {
                        key.Add(langkey);
                        sLang.ReadINI("LANGUAGE", langkey, "0", ref langvalue);
                        val.Add(langvalue);
                    }
                }
                return true;
            }
            else
                return false;
        }

        public static bool LoadLanguageList(ref ArrayList list, ref int currentIndex)
        {
            String sPath = string.Empty;
            String listLanguage = string.Empty;

            INI iniFile = new INI(configPath, true);
            // currentIndex ends at the last entry equal to the configured language and is left
            // unchanged if none match.
            iniFile.ReadINI("OS", "language", "0", ref listLanguage);

            INI iniLangFile = new INI(languagePath + "List.ini", true);
            iniLangFile.ReadINI("LANGUAGE", "TOTAL", "0", ref sPath);
            int cnt = Convert.ToInt32(sPath);
            for (int i = 0; i < cnt; i++)
            {
                iniLangFile.ReadINI("LANGUAGE", "L" + String.Format("{0:000}", i), "0", ref sPath);
                if (sPath == listLanguage)
                {
                    currentIndex = i;
                }
                // Entries are appended to list, which is not cleared first.
                list.Add(sPath);
            }
            return true;
        }

        public static bool SaveUILanguage(string id, string language, ArrayList key, ArrayList val, bool needSave)
        {
            String sPath = string.Empty;
            String langFile = string.Empty;
            bool isLangInLangList = false;

            // An empty language becomes English and is not added to List.ini.
            if (language == "")
            {
                language = "English";
            }
            else
            {
                INI listIniFile = new INI(languagePath + "List.ini", true);
                listIniFile.ReadINI("LANGUAGE", "TOTAL", "0", ref sPath);
                int cnt = Convert.ToInt32(sPath);
                for (int i = 0; i < cnt; i++)
                {
                    listIniFile.ReadINI("LANGUAGE", "L" + String.Format("{0:000}", i), "0", ref sPath);
                    if (sPath == language)
                    {
                        isLangInLangList = true;
                        break;
                    }
                }
                // Any other language not yet listed is appended as the next L entry, with TOTAL
                // raised by one.
                if (!isLangInLangList)
                {
                    listIniFile.WriteINI("LANGUAGE", "TOTAL", (cnt + 1).ToString());
                    listIniFile.WriteINI("LANGUAGE", "L" + String.Format("{0:000}", cnt), language);
                }
            }

            bool isModExist = FileUtil.IsFileExist(modulePath + id + ".ini");
            FileInfo cfg = new FileInfo(modulePath + id + ".ini");

            if (isModExist)
            {
                INI moduleIniFile = new INI(modulePath + id + ".ini", true);
                moduleIniFile.ReadINI(id, "LANGUAGE", "NOTSAVED", ref sPath);
                // Once a module is marked SAVED, later calls skip writing unless needSave is true.
                if (!needSave && sPath == "SAVED")
                    return true;

                INI iniLangFile = new INI(languagePath + id + ".ini");
                // The module's key list is rewritten as TOTAL plus U000 onward.
                iniLangFile.WriteINI(id, "TOTAL", key.Count.ToString());
                for (int i = 0; i < key.Count; i++)
                {
                    iniLangFile.WriteINI(id, "U" + String.Format("{0:000}", i), (String)key[i]);
                }
                iniLangFile.Save("");

                INI uIniLangFile = new INI(languagePath + "UI_" + language + ".ini");
                for (int i = 0; i < key.Count; i++)
                {
                    // Each key's text goes into the chosen language's UI file, so val needs at
                    // least key.Count entries.
                    uIniLangFile.WriteINI("LANGUAGE", (String)key[i], (String)val[i]);
                }
                uIniLangFile.Save("");

                // The SAVED mark is set only after both language files are written.
                moduleIniFile.WriteINI(id, "LANGUAGE", "SAVED");
                return true;
            }
            else
                return false;
        }

        public static bool LoadModuleList(string[] idList, ref int cnt)
        {
            String sPath = string.Empty;
            FileInfo moduleIni = new FileInfo(modulePath + "module_list.ini");
            if (moduleIni.Exists)
            {
                INI iniFile = new INI(modulePath + "module_list.ini");
                iniFile.ReadINI("87K", "TOTAL", "0", ref sPath);
                if (sPath != "0")
                {
                    // TOTAL is hex: "1A" gives 26 entries, ID00 to ID19. idList must hold at least
                    // that many, and cnt stays unchanged when TOTAL is missing.
                    cnt = Convert.ToInt32(sPath, 16);
                    for (int i = 0; i < cnt; i++)
                    {
                        iniFile.ReadINI("87K", "ID" + String.Format("{0:X2}", i), "0", ref sPath);
                        idList[i] = sPath;
                    }
                }
                // Returns true whenever the list file exists, even if it lists no modules.
                return true;
            }
            else
                return false;
        }

        public static short GetSlotAutoConfigCmd(String file, int slot, ref String ID, String[] configCmd)
        {
            short pCmdCnt = 0;
            String sPath = string.Empty;

            if (file == string.Empty)
                file = autoConfigINI;

            INI iniFile;

            FileInfo fileInfo = new FileInfo(autoConfigPath + file);
            // A missing file, or a slot with no ID, returns 0 and leaves ID and configCmd
            // unchanged.
            if (fileInfo.Exists)
            {
                AutoConfigStruct mConfig = new AutoConfigStruct();
                iniFile = new INI(autoConfigPath + file);

                iniFile.ReadINI("Slot" + slot.ToString(), "ID", "0", ref sPath);
                if (sPath != "0")
                {
                    ID = sPath;
                    iniFile.ReadINI("Slot" + slot.ToString(), "TOTAL", "0", ref sPath);
                    // TOTAL is hex, and commands are keys C00 onward. configCmd must hold at least
                    // that many entries.
                    pCmdCnt = Convert.ToInt16(sPath, 16);
                    for (int i = 0; i < pCmdCnt; i++)
                    {
                        iniFile.ReadINI("Slot" + slot.ToString(), "C" + String.Format("{0:X2}", i), "0", ref sPath);
                        configCmd[i] = sPath;
                    }
                }
            }
            return pCmdCnt;
        }

        /// <summary>
        /// get auto config file and:
        /// 1.check slot status(exist,ultility support,plug devices)
        /// 2.send slot auto configuration command
        /// 3.compare the result with expection value, return the comparation to main window
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static bool LoadAutoConfigCmd(String file)
        {
            if (file == string.Empty)
                return false;

            // configArr is reallocated on every call, and this method leaves every entry null.
            configArr = new AutoConfigStruct[Platform.GetSlotCount()];

            short retval;
            short ConfigCmdCnt = 0;
            string sPath = string.Empty;
            short nResult = 0;

            INI iniFile;

            short nPort = 0;

            // The PC uses port 0; WINPAC, XPE and CE3 use port 1; any other platform keeps 0.
            if (Utility.OSPlatform == (int)OSPlatformType.PC)
            {
                nPort = 0;
            }
            else if (Utility.OSPlatform == (int)OSPlatformType.WINPAC)
            {
                nPort = 1;
            }
            else if (Utility.OSPlatform == (int)OSPlatformType.XPE)
            {
                nPort = 1;
            }
            else if (Utility.OSPlatform == (int)OSPlatformType.CE3)
            {
                nPort = 1;
            }

            FileInfo fileInfo = new FileInfo(autoConfigPath + file);
            if (fileInfo.Exists)
            {
                try
                {
                    // The slot bus is opened at a fixed 115200 baud, 8 data bits, no parity, 1
                    // stop bit.
                    nResult = IOAPI.uart_Open(nPort, 115200, (byte)Databits.Eight, (byte)Parities.None, (byte)StopBits.One);
                    if (nResult == (int)OPStatus.S_OK)
                    {
                        iniFile = new INI(autoConfigPath + file);

                        for (short i = 0; i < Platform.GetSlotCount(); i++)
                        {
                            System.Threading.Thread.Sleep(20);
                            AutoConfigStruct configInfo = new AutoConfigStruct();

                            // -1 means "no verdict yet". Any slot still at -1 when it is reported
                            // becomes SLOTOK.
                            configInfo.SlotStatus = -1;

                            iniFile.ReadINI("Slot" + i.ToString(), "ID", "0", ref sPath);
                            if (sPath != "0")
                            {
                                configInfo.ConfigID = sPath;

                                iniFile.ReadINI("Slot" + i.ToString(), "TOTAL", "0", ref sPath);
                                // ConfigCmdCnt keeps its value from the previous slot when this
                                // slot has no ID, and it decides below whether commands are run.
                                ConfigCmdCnt = Convert.ToInt16(sPath, 16);
                                for (int j = 0; j < ConfigCmdCnt; j++)
                                {
                                    iniFile.ReadINI("Slot" + i.ToString(), "C" + String.Format("{0:X2}", j), "0", ref sPath);
                                    configInfo.ConfigCmd.Add(sPath);
                                    string checkEndChar = string.Empty;
                                    string checkCmdType = string.Empty;
                                    string checkDebugCmd = configInfo.ConfigCmd[j];
                                    // A stored command has the form: two hex digits for the first
                                    // character, then the body, then two hex digits for the last
                                    // character, then a one-letter type. The last character must
                                    // be '!' or '>'.
                                    checkEndChar = Convert.ToChar(Convert.ToInt16(checkDebugCmd.Substring(checkDebugCmd.Length - 3, 2), 16)).ToString();
                                    //SIPProtocol for check packet format
                                    if (checkEndChar != "!" && checkEndChar != ">")
                                        configInfo.SlotStatus = (int)AutoConfig.SLOTCMDFORMATERR;
                                    string checkFirstChar = Convert.ToChar(Convert.ToInt16(checkDebugCmd.Substring(0, 2), 16)).ToString();
                                    // The first character must be one of @ # $ ~ %. Otherwise the
                                    // whole slot is marked SLOTCMDFORMATERR.
                                    if (checkFirstChar != "@"
                                        && checkFirstChar != "#"
                                        && checkFirstChar != "$"
                                        && checkFirstChar != "~"
                                        && checkFirstChar != "%")
                                        configInfo.SlotStatus = (int)AutoConfig.SLOTCMDFORMATERR;
                                    configInfo.CmdType.Add(checkDebugCmd.Substring(checkDebugCmd.Length - 1, 1));
                                    // The command sent is the decoded first character, the address
                                    // "00", and the body between the first and last hex pairs.
                                    string sendCmd = Convert.ToChar(Convert.ToInt16(checkDebugCmd.Substring(0, 2), 16)).ToString() + "00" + checkDebugCmd.Substring(2, checkDebugCmd.Length - 5);
                                    configInfo.DebugCmd.Add(sendCmd);
                                    configInfo.DebugRec.Add("");
                                    // Commands in a badly formatted slot are marked NOT_ANALYZED;
                                    // otherwise they start as CMDNOEXECUTE.
                                    if (configInfo.SlotStatus == (int)AutoConfig.SLOTCMDFORMATERR)
                                        configInfo.CmdExecuteStatus.Add((short)CmdResult.NOT_ANALYZED);
                                    else
                                        configInfo.CmdExecuteStatus.Add((int)AutoConfig.CMDNOEXECUTE);
                                }
                            }

                            // Only slots that Platform reports as present are probed.
                            if (Platform.IsSlot(i)) //if exist in search list
                            {
                                try
                                {
                                    string ID = string.Empty;
                                    CIO pSlot = new CIO();

                                    // The probe goes to address 0 at 115200 baud, with one retry
                                    // and a 100 ms timeout.
                                    pSlot.useBaudrate = (byte)Baudrates.ID_115200;
                                    pSlot.useDataBit = (byte)Databits.Eight;
                                    pSlot.useParity = (int)Parities.None;
                                    pSlot.useStopBit = (int)StopBits.One;

                                    pSlot.netAddress = 0x00;
                                    pSlot.retry = 1;
                                    pSlot.useTimeout = 100;
                                    pSlot.slotLocate = i;
                                    pSlot.usePort = nPort;
                                    Platform.ChangeToSlot((byte)i);

                                    // A failed name read leaves the slot status as set so far,
                                    // usually -1 and so SLOTOK.
                                    retval = Protocol.GetModuleName(i, ref pSlot);
                                    if (retval == (int)OPStatus.S_OK)
                                    {
                                        ID = pSlot.module.ID;
                                        configInfo.ScanedID = pSlot.module.ID;
                                        if (configInfo.ConfigID == ID)
                                        {
                                            if (ConfigCmdCnt > 0)
                                            {
                                                bool IsCmdEcho = false;
                                                pSlot.module.ID = ID;
                                                pSlot.slotLocate = i;
                                                pSlot.usePort = nPort;
                                                pSlot.useProtocol = (int)Protocols.DCON;
                                                // Configuration commands use DCON, a 200 ms timeout
                                                // and no checksum.
                                                pSlot.useTimeout = 200;
                                                pSlot.useChecksum = 0;
                                                for (int j = 0; j < ConfigCmdCnt; j++)
                                                {
                                                    string sRes = string.Empty;
                                                    short nCheckSum = 0;
                                                    short recvSize = 0;
                                                    CmdDebug dMsg = new CmdDebug("Slot_" + i.ToString() + "_Cmd_" + j.ToString());

                                                    try
                                                    {
                                                        // While IsCmdEcho is set, command j is not sent and
                                                        // its status keeps its initial value.
                                                        if (!IsCmdEcho)
                                                        {
                                                            Platform.ChangeToSlot((byte)i);
                                                            retval = IOAPI.doDCONCmd(pSlot, dMsg, ref recvSize, configInfo.DebugCmd[j], ref sRes, ref nCheckSum);
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        // An exception sets retval to -1, which matches no
                                                        // case below, so the status stays unchanged and the
                                                        // stored reply is empty.
                                                        retval = -1;
                                                        string excepMsg = "SendCmd Exception " + j + "  " + configInfo.DebugCmd[j] + "  " + IsCmdEcho + "  " + e.Message;
                                                        Console.WriteLine(excepMsg);
                                                    }
                                                    if (!IsCmdEcho)
                                                    {
                                                        configInfo.DebugRec[j] = sRes;
                                                        switch (retval)
                                                        {
                                                            case (int)OPStatus.S_OK:
                                                                // A reply starting with '?', or a bare "!", marks
                                                                // both the command and the slot as failed; any other
                                                                // reply marks the command OK.
                                                                if (sRes.Substring(0, 1) == "?")
                                                                {
                                                                    configInfo.CmdExecuteStatus[j] = (int)AutoConfig.CMDFAILED;
                                                                    configInfo.SlotStatus = (int)AutoConfig.SLOTCMDFAIL;
                                                                }
                                                                else if (sRes.Substring(0, 1) == "!" && sRes.Length == 1)
                                                                {
                                                                    configInfo.SlotStatus = (int)AutoConfig.SLOTCMDFAIL;
                                                                    configInfo.CmdExecuteStatus[j] = (int)AutoConfig.CMDFAILED;
                                                                }
                                                                else//command success
                                                                {
                                                                    configInfo.CmdExecuteStatus[j] = (int)AutoConfig.CMDOK;
                                                                }
                                                                break;
                                                            case (int)OPStatus.S_NackCmd:
                                                                configInfo.CmdExecuteStatus[j] = (int)AutoConfig.CMDFAILED;
                                                                configInfo.SlotStatus = (int)AutoConfig.SLOTCMDFAIL;
                                                                break;
                                                            case (int)OPStatus.E_TimeOut:
                                                                configInfo.CmdExecuteStatus[j] = (int)AutoConfig.CMDNORESPONSE;
                                                                configInfo.SlotStatus = (int)AutoConfig.SLOTCMDFAIL;
                                                                break;
                                                            case (int)OPStatus.E_ChecksumFails:
                                                                configInfo.CmdExecuteStatus[j] = (int)AutoConfig.CMDCHECKSUMERROR;
                                                                configInfo.SlotStatus = (int)AutoConfig.SLOTCMDFAIL;
                                                                break;
                                                            case (int)OPStatus.S_Echo: //sRes is ""
                                                                break;
                                                        }
                                                    }

                                                    // Sequencing starts at j = 1. After an "R" command
                                                    // the next command is not sent, and the previous
                                                    // reply minus its first character is compared with
                                                    // that command from index 3. If they match, j jumps
                                                    // by 4 and the loop adds 1, so with the check at j =
                                                    // 3, commands 4 to 7 are skipped.
                                                    if (j > 0)
                                                    {
                                                        if (configInfo.CmdType[j] == "R" && !IsCmdEcho)
                                                        {
                                                            IsCmdEcho = true;
                                                        }
                                                        else if (IsCmdEcho)
                                                        {
                                                            IsCmdEcho = false;
                                                            string sEcho = configInfo.DebugRec[j - 1].Substring(1);
                                                            string sCmd = configInfo.DebugCmd[j].Substring(3);
                                                            if (sEcho == sCmd) //is an echo message
                                                            {
                                                                j += 4;//jump unfollow commands 
                                                            }
                                                        }
                                                        else if (configInfo.CmdType[j] == "P" && !IsCmdEcho)
                                                        {
                                                            if (retval == (int)OPStatus.S_OK)
                                                            {
                                                                j += 2;//jump unfollow commands
                                                            }
                                                        }
                                                        else
                                                        {
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        { 
                                            // On an ID mismatch the slot is SLOTEMPTY if no ID is
                                            // configured, otherwise SLOTWRONGID.
                                            if (configInfo.ConfigID == string.Empty)
                                                configInfo.SlotStatus = (int)AutoConfig.SLOTEMPTY;
                                            else
                                                configInfo.SlotStatus = (int)AutoConfig.SLOTWRONGID;
                                        }
                                    }
                                }
                                catch (IOException)
                                {
                                    // Only IOException is caught here. Any other exception reaches
                                    // the outer catch, which ends the loop over the remaining
                                    // slots.
                                    Console.WriteLine("Exception ccxxffgg");
                                }
                            }
                            else
                            {
                                // If the slot is absent, a configured ID means SLOTLOSTIO and no
                                // ID means SLOTOK.
                                if (configInfo.ConfigID != string.Empty)
                                {
                                    configInfo.SlotStatus = (int)AutoConfig.SLOTLOSTIO;// ID in config file but no module!
                                }
                                else if (configInfo.ConfigID == string.Empty)
                                {
                                    configInfo.SlotStatus = (int)AutoConfig.SLOTOK;
                                }
                            }
                            try
                            {
                                System.Threading.Thread.Sleep(20);
                                if (configInfo.SlotStatus == -1) configInfo.SlotStatus = (int)AutoConfig.SLOTOK;
                                // Each slot's result goes to EventCenter.OnAutoConfig as soon as
                                // it is known. An exception from a listener is written to the
                                // console and the loop continues.
                                EventCenter.OnAutoConfig(i, configInfo);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("OnAutoConfig Exception " + ex.Message);
                            }
                        }//end for Slot
                    }
                    else
                    {
                        Console.WriteLine("Open Comport {0} failed ",nPort);
                        // If the port fails to open, it is closed and false is returned without
                        // reporting any slot.
                        IOAPI.uart_Close(nPort);
                        return false;
                    }
                }
                catch (Exception e)
                {
                    EventCenter.Raise("Exception to load " + autoConfigPath + file + e.Message, "Can not load auto configuration commands ");
                }

                // The port is closed after the loop or after an exception caught above.
                IOAPI.uart_Close(nPort);
            }

            // Returns true whenever the file exists, even if commands or slots failed.
            return fileInfo.Exists;
        }

        /// <summary>
        /// Just load all descriptions from configure file for combINED USE
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static List<string> LoadConfigComments(String file)
        {
            string sPath = string.Empty;

            List<String> configComments = new List<string>();

            FileInfo fileInfo = new FileInfo(autoConfigPath + file);
            if (fileInfo.Exists)
            {
                try
                {
                    INI iniFile = new INI(autoConfigPath + file);
                    // Missing keys appear as "0": for example, "SYSTEM_UNIT = 0".
                    iniFile.ReadINI("SYSTEM", "UNIT", "0", ref sPath);
                    configComments.Add("SYSTEM_UNIT = " + sPath);
                    iniFile.ReadINI("COMMENTS", "Description", "0", ref sPath);
                    configComments.Add("COMMENTS = " + sPath);

                    for (short i = 0; i < Platform.GetSlotCount(); i++)
                    {
                        System.Threading.Thread.Sleep(20);
                        AutoConfigStruct configInfo = new AutoConfigStruct();

                        configInfo.SlotStatus = -1;
                        iniFile.ReadINI("Slot" + i.ToString(), "ID", "0", ref sPath);
                        // Only configured slots are listed, as "Slot3=<ID>". A missing file gives
                        // an empty list.
                        if (sPath != "0")
                        {
                            configComments.Add("Slot" + i.ToString() + "=" + sPath);
                        }
                    }
                }
                catch (Exception e)
                {
                    EventCenter.Raise("Exception to load " + autoConfigPath + file + e.Message, "Can not load auto configuration commands ");
                }
            }
            return configComments;
        }

        public static void SaveSlotAutoConfigCmd(String file)
        {
            int ConfigCmdCnt;

            if (file == string.Empty)
                file = autoConfigINI;
            try
            {
                INI iniFile = new INI(autoConfigPath + file);

                // configArr is null until LoadAutoConfigCmd runs; the resulting exception is
                // caught below and reported.
                for (int i = 0; i < configArr.Length; i++)
                {
                    if (configArr[i] != null)
                    {
                        // Only slots with at least one command are written; other slot sections in
                        // the file are left as they are.
                        if (configArr[i].ConfigCmd.Count > 0)
                        {
                            for (int j = 0; j < configArr[i].ConfigDescrName.Count; j++)
                            {
                                // Comments go to the Slot<n>_Comments section, keyed by
                                // ConfigDescrName with the ConfigDescr text. The two lists are
                                // read at the same index.
                                iniFile.WriteINI("Slot" + i.ToString() + "_Comments", configArr[i].ConfigDescrName[j], configArr[i].ConfigDescr[j]);
                            }

                            iniFile.WriteINI("Slot" + i.ToString(), "ID", configArr[i].ConfigID);
                            // TOTAL is written as two hex digits, so 12 commands give "0C", which
                            // the base-16 readers parse back.
                            iniFile.WriteINI("Slot" + i.ToString(), "TOTAL", String.Format("{0:X2}", configArr[i].ConfigCmd.Count));

                            for (int j = 0; j < configArr[i].ConfigCmd.Count; j++)
                            {
                                iniFile.WriteINI("Slot" + i.ToString(), "C" + String.Format("{0:X2}", j), configArr[i].ConfigCmd[j]);
                            }
                        }
                    }
                }
                // The file is saved to the same path it was opened from.
                iniFile.Save(autoConfigPath + file);
            }
            catch (Exception e)
            {
                EventCenter.Raise("Exception to save " + autoConfigPath + file + " " + e.Message, "SaveSlotAutoConfigCmd failed");
            }
        }
    }
}
