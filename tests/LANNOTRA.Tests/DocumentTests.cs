/*
 * Round-trip tests for the shared library: each test writes through Document, Log, TextUtil or
 * ModTable, reads back through it, and compares. The static state these calls touch is snapshotted
 * by field initializers when xUnit creates the instance, and Dispose puts it back. That state
 * covers Document's paths and configArr, Utility.Language and sOption, and
 * IOAPI.InterfaceContainer. Dispose also replays, in reverse, the undo actions tests register for
 * app-folder files, registry values and folders. Each test works in its own random temp folder,
 * which Dispose deletes. Files the library keeps in the app folder are removed first through
 * AppFile and restored afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace LANNOTRA.Tests
{
    /// <summary>
    /// The shared library's own files: Document, Log, TextUtil, ModTable. In the stand-in collection,
    /// because Document's paths are static and the stand-in tests read modulePath.
    /// </summary>
    [Collection("stand-in")]
    public class DocumentTests : IDisposable
    {
        static readonly string app = Platform.GetAppPath();
        static readonly char sep = Path.DirectorySeparatorChar;
        /// <summary>
        /// A fresh random folder for each test instance; Dispose deletes it with everything in it.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        readonly string modulePath = Document.modulePath, logPath = Document.logPath, autoConfigPath = Document.autoConfigPath;
        readonly string language = Utility.Language;
        readonly SearchComportOption option = Utility.sOption;
        readonly AutoConfigStruct[] configArr = Document.configArr;
        /// <summary>
        /// The container is copied, because tests clear it and Dispose refills it from this copy.
        /// </summary>
        readonly List<ClientInterface> interfaces = new List<ClientInterface>(IOAPI.InterfaceContainer);
        readonly List<Action> undo = new List<Action>();

        public void Dispose()
        {
            Document.modulePath = modulePath;
            Document.logPath = logPath;
            Document.autoConfigPath = autoConfigPath;
            Document.configArr = configArr;
            Utility.Language = language;
            Utility.sOption = option;
            IOAPI.InterfaceContainer.Clear();
            IOAPI.InterfaceContainer.AddRange(interfaces);
            // Undo runs last-in-first-out. For example, the language files restored by AppFile are
            // handled before the language folder they sit in is deleted.
            undo.Reverse();
            undo.ForEach(a => a());
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A file of the app folder (where Document's private paths point): removed now, put back afterwards.
        /// </summary>
        string AppFile(string name)
        {
            string f = Path.Combine(app, name);
            // old is null when the file did not exist; the undo then deletes whatever the test
            // wrote there instead of restoring bytes.
            byte[] old = File.Exists(f) ? File.ReadAllBytes(f) : null;
            File.Delete(f);
            undo.Add(() => { if (old == null) File.Delete(f); else File.WriteAllBytes(f, old); });
            return f;
        }

        static CIO Module(string id, short protocol, short netId)
        {
            // Builds a CIO with four AI channels, an "<id> module" description and a timeout of
            // 300, so loaded copies can be compared field by field.
            CIO io = new CIO();
            io.module.ID = id;
            io.module.ioDescr = id + " module";
            io.module.aiCh = 4;
            io.useProtocol = protocol;
            io.netAddress = netId;
            io.useTimeout = 300;
            return io;
        }

        [Fact]
        public void SearchOptionsSavedAndLoadedBack()
        {
            AppFile("system/config.ini");
            Utility.sOption = new SearchComportOption { startAddress = 2, endAddress = 5, useTimeout = 500, baudrate = new List<int> { 0x0A, 6 } };
            Utility.sOption.noChecksum = Utility.sOption.useRTU = Utility.sOption.useOdd = false;
            Utility.sOption.needRTSToggle = true;
            Document.SaveSearchOption();
            Utility.sOption = new SearchComportOption();
            // Language is set to Deutsch before loading, yet UseLanguage is expected to read
            // "English" after LoadSearchOption.
            Utility.Language = "Deutsch";
            Document.LoadSearchOption();
            SearchComportOption o = Utility.sOption;
            Assert.Equal(new object[] { (short)2, (short)5, (short)500, false, false, false, true, false, "English" },
                new object[] { o.startAddress, o.endAddress, o.useTimeout, o.noChecksum, o.useRTU, o.useOdd, o.needRTSToggle, o.needSetRTS, Utility.UseLanguage });
            Assert.Equal(new[] { 0x0A, 6 }, o.baudrate);

            // A start address of 9 above the end address of 5 is saved. Loading then gives the
            // full 0 to 255 range instead.
            o.startAddress = 9;
            Document.SaveSearchOption();
            Document.LoadSearchOption();
            Assert.Equal(new[] { 0, 255 }, new int[] { o.startAddress, o.endAddress });

            // start-up: the saved options, and the folders from a registry key that has no Path value
            string remote = Document.remoteConfigPath, remoteDir = Path.Combine(app, "remote_config");
            bool hadRemoteDir = Directory.Exists(remoteDir);
            // remote_config is deleted afterwards only if it was absent before and exists now.
            undo.Add(() => { Document.remoteConfigPath = remote; if (!hadRemoteDir && Directory.Exists(remoteDir)) Directory.Delete(remoteDir, true); });
            RegistryKey key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Apps\\Dcon_Utility");
            // A null old value means the value was absent, so the undo deletes it instead of
            // writing it back.
            object[] old = { key.GetValue("Path"), key.GetValue("Remote") };
            undo.Add(() =>
            {
                RegistryKey k = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Apps\\Dcon_Utility");
                if (old[0] == null) k.DeleteValue("Path", false); else k.SetValue("Path", old[0]);
                if (old[1] == null) k.DeleteValue("Remote", false); else k.SetValue("Remote", old[1]);
                k.Close();
            });
            // With no Path value and Remote set to the temp folder, Init must keep the app's
            // auto_Config folder and take Remote as remoteConfigPath.
            key.DeleteValue("Path", false);
            key.SetValue("Remote", dir + sep);
            key.Close();
            Utility.sOption = new SearchComportOption();
            Document.Init();
            Assert.Equal(new object[] { 255, app + "\\auto_Config\\", dir + sep },
                new object[] { (int)Utility.sOption.endAddress, Document.autoConfigPath, Document.remoteConfigPath });
        }

        [Fact]
        public void ModuleListWithTcpAndComModuleSavedAndLoadedBack()
        {
            AppFile("system/io.ini");
            IOAPI.InterfaceContainer.Clear();
            // Creates the COM interface at index 0: port 3, 19200 baud, 8 data bits, even parity,
            // two stop bits.
            IOAPI.uart_Create(3, 19200, 8, (byte)Parities.Even, 2);
            IOAPI.InterfaceContainer[0].Add(Module("7017", (short)Var.PROTOCOL.DCON, 5));
            // A TCP interface has no serial port; after loading, its _IOPort is expected to be
            // null.
            ClientInterface tcp = new ClientInterface((short)Var.INTERFACE.INTERNET_TCP, 0, null);
            tcp.Add(Module("DL-302-WF", (short)Var.PROTOCOL.MTCP, 1));
            IOAPI.InterfaceContainer.Add(tcp);
            Assert.True(Document.SaveSearchIOInfo());

            IOAPI.InterfaceContainer.Clear();
            Assert.True(Document.LoadSearchIOInfo());
            ClientInterface com = IOAPI.InterfaceContainer[0];
            tcp = IOAPI.InterfaceContainer[1];
            Assert.Equal(new object[] { (short)0, 3, 19200, Parity.Even, StopBits.Two, (short)1, null },
                new object[] { com.interfaceType, com.portIndex, com._IOPort.BaudRate, com._IOPort.Parity, com._IOPort.StopBits, tcp.interfaceType, tcp._IOPort });
            CIO c = com[0], t = tcp[0];
            // The COM module comes back with its port in usePort (3) and the port settings as the
            // numbers 7, 2 and 2.
            Assert.Equal(new object[] { "7017", "7017 module", (short)5, (short)3, 7, (short)2, (short)2, (short)300 },
                new object[] { c.module.ID, c.module.ioDescr, c.netAddress, c.usePort, c.useBaudrate, c.useParity, c.useStopBit, c.useTimeout });
            Assert.Equal(new object[] { "DL-302-WF", "DL-302-WF module", (short)1, (short)4 },
                new object[] { t.module.ID, t.module.ioDescr, t.netAddress, t.module.aiCh });
        }

        [Fact]
        public void ModuleIniSavedAndListed()
        {
            Document.modulePath = dir + sep;
            // SaveModuleINI needs the module's ini file to exist already: it succeeds for 7017 and
            // returns false for 7018.
            File.WriteAllText(Path.Combine(dir, "7017.ini"), "[7017]\r\nDESCRIPTION=0\r\n");
            CIO io = Module("7017", 0, 1);
            io.module.moduleDLL = "AI_VC";
            io.module.moduleNameSpace = "LANNOTRA";
            io.module.moduleClass = "AI_VC";
            Assert.True(Document.SaveModuleINI("7017", io));
            // Saving twice must not add a second entry: TOTAL stays 1 and M000 is 7017.
            Assert.True(Document.SaveModuleINI("7017", io));
            Assert.False(Document.SaveModuleINI("7018", io));

            CIO back = new CIO();
            Assert.True(Document.LoadModuleINI("7017", ref back));
            Assert.Equal(new object[] { (short)4, "7017 module", "AI_VC", "LANNOTRA", "AI_VC" },
                new object[] { back.module.aiCh, back.module.ioDescr, back.module.moduleDLL, back.module.moduleNameSpace, back.module.moduleClass });
            string total = null, first = null;
            INI ini = new INI(Path.Combine(dir, "7017.ini"));
            ini.ReadINI("MODULE", "TOTAL", "0", ref total);
            ini.ReadINI("MODULE", "M000", "0", ref first);
            Assert.Equal("1 7017", total + " " + first);

            // TOTAL is hex: 0B = 11 entries, ID00 to ID0A, so cnt is 11, ids[0] is "87000" and
            // ids[10] is "87010".
            File.WriteAllText(Path.Combine(dir, "module_list.ini"), "[87K]\r\nTOTAL=0B\r\n" + string.Concat(Enumerable.Range(0, 11).Select(i => "ID" + i.ToString("X2") + "=87" + i.ToString("000") + "\r\n")));
            string[] ids = new string[16];
            int cnt = 0;
            Assert.True(Document.LoadModuleList(ids, ref cnt));
            Assert.Equal(new object[] { 11, "87000", "87010" }, new object[] { cnt, ids[0], ids[10] });
        }

        [Fact]
        public void AutoConfigFileLoadedSlotReadSavedAndReadBack()
        {
            Document.autoConfigPath = dir + sep;
            File.WriteAllText(Path.Combine(dir, "rack.ini"), "[SYSTEM]\r\nUNIT=8\r\n[COMMENTS]\r\nDescription=Line 2\r\n[Slot3]\r\nID=87017\r\nTOTAL=0C\r\n"
                + string.Concat(Enumerable.Range(0, 12).Select(i => "C" + i.ToString("X2") + "=250108" + i.ToString("X2") + "0021S\r\n")));
            Assert.Equal(new[] { "SYSTEM_UNIT = 8", "COMMENTS = Line 2", "Slot3=87017" }, Document.LoadConfigComments("rack.ini"));
            string id = null;
            string[] cmds = new string[16];
            Assert.Equal(12, Document.GetSlotAutoConfigCmd("rack.ini", 3, ref id, cmds));

            AutoConfigStruct slot = new AutoConfigStruct { ConfigID = id };
            slot.ConfigCmd.AddRange(cmds.Take(12));
            slot.ConfigCmd[11] = "250108FF0021S";
            slot.ConfigDescrName.Add("Range");
            slot.ConfigDescr.Add("+/-10V");
            // configArr is sized to the platform's slot count and only slot 3 is filled before
            // saving.
            Document.configArr = new AutoConfigStruct[Platform.GetSlotCount()];
            Document.configArr[3] = slot;
            Document.SaveSlotAutoConfigCmd("rack.ini");
            cmds = new string[16];
            Assert.Equal(12, Document.GetSlotAutoConfigCmd("rack.ini", 3, ref id, cmds));
            // After the save the first command is unchanged and the last one carries the edit.
            Assert.Equal(new[] { "87017", "250108000021S", "250108FF0021S" }, new[] { id, cmds[0], cmds[11] });
        }

        [Fact]
        public void LanguageFileListedLoadedAndSaved()
        {
            Document.modulePath = dir + sep;
            File.WriteAllText(Path.Combine(dir, "7017.ini"), "[7017]\r\nDESCRIPTION=AI\r\n");
            string lang = Path.Combine(app, "language");
            // The language folder is created only if missing, and only then removed afterwards.
            if (!Directory.Exists(lang))
            {
                Directory.CreateDirectory(lang);
                undo.Add(() => Directory.Delete(lang, true));
            }
            AppFile("language/List.ini");
            AppFile("language/7017.ini");
            AppFile("language/UI_Deutsch.ini");
            // config.ini names Deutsch as the current language, so LoadLanguageList reports it at
            // index 0.
            new INI(AppFile("system/config.ini"), true).WriteINI("OS", "language", "Deutsch");

            ArrayList keys = new ArrayList { "Open", "Close" }, vals = new ArrayList { "Öffnen", "Schließen" };
            Assert.True(Document.SaveUILanguage("7017", "Deutsch", keys, vals, true));
            ArrayList list = new ArrayList();
            int current = -1;
            Assert.True(Document.LoadLanguageList(ref list, ref current));
            Assert.Equal(new object[] { "Deutsch", 0 }, new object[] { list.Cast<string>().Single(), current });

            vals[0] = "Auf";
            // Saving again with false leaves the stored values as they were: the load still
            // returns "Öffnen", not "Auf".
            Assert.True(Document.SaveUILanguage("7017", "Deutsch", keys, vals, false));
            ArrayList k = new ArrayList(), v = new ArrayList();
            Assert.True(Document.LoadLanguage("7017", "Deutsch", ref k, ref v));
            Assert.Equal(new object[] { "Open", "Close", "Öffnen", "Schließen" }, k.ToArray().Concat(v.ToArray()));
        }

        [Fact]
        public void LogKeysAppendedReadAndWritten()
        {
            Log log = new Log(dir, "keys.csv");
            Assert.True(log.OpenAppend("Keys"));
            log.Append("10,1", true);
            log.Append("11,2", false);
            string v = null;
            Assert.Equal(2, log.ReadKey("11", ref v));
            Assert.Equal("2", v);
            // WriteKey changes the value of an existing key in place and appends a key that is
            // missing.
            log.WriteKey("10", "5");
            log.WriteKey("12", "7");
            Assert.Equal(new[] { "Keys", "10,5", "11,2", "12,7" }, log.ReadAll(-1, ',', 0, false));
            // For a missing key, ReadKey sets the value to "0". Read matches a column value and
            // returns the line index, or -1 when nothing matches.
            log.ReadKey("13", ref v);
            Assert.Equal("0", v);
            Assert.Equal(2, log.Read(',', 1, "2", ref v));
            Assert.Equal("11,2", v);
            Assert.Equal(-1, log.Read(',', 0, "13", ref v));
            // While another handle holds the file with no sharing, OpenAppend returns false and
            // Read returns 0, and WriteKey leaves the file unchanged.
            using (new FileStream(Path.Combine(dir, "keys.csv"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Assert.False(new Log(dir, "keys.csv").OpenAppend("Keys"));
                Assert.Equal(0, new Log(dir, "keys.csv").Read(',', 0, "10", ref v));
                new Log(dir, "keys.csv").WriteKey("11", "9");
            }
            Assert.Equal(new[] { "Keys", "10,5", "11,2", "12,7" }, log.ReadAll(-1, ',', 0, false));

            Log order = new Log(dir, "order.csv");
            File.WriteAllText(Path.Combine(dir, "order.csv"), "b,2\r\na,1\r\n");
            // ReadSaveAsOrder returns the rows sorted and rewrites the file in that order.
            Assert.Equal(new[] { "a,1", "b,2" }, order.ReadSaveAsOrder(0, ',', 1, false));
            Assert.Equal(new[] { "a,1", "b,2" }, File.ReadAllLines(Path.Combine(dir, "order.csv")));
            File.WriteAllText(Path.Combine(dir, "order.csv"), "Head\r\nb,2\r\nc,x\r\n");
            // With the header flag set, the "x" row throws FormatException, and the file is left
            // exactly as it was.
            Assert.Throws<FormatException>(() => order.ReadSaveAsOrder(0, ',', 1, true));
            Assert.Equal(new[] { "Head", "b,2", "c,x" }, File.ReadAllLines(Path.Combine(dir, "order.csv")));

            Document.logPath = dir + sep;
            // TLog writes a T_Log_ file under logPath that ends with "-> started".
            Document.TLog("T", "started");
            Assert.EndsWith("-> started", File.ReadAllText(Directory.GetFiles(dir, "T_Log_*").Single()).Trim());
        }

        [Fact]
        public void TextUtilReadsKeyOfItsSectionOnly()
        {
            List<string> lines = new List<string> { "[SYSTEM]", "port=9", "[COM]", "port=3", "end=5", "[OS]", "timeout=7" };
            // A key is looked up only inside its own section: port under [COM] is 3, not the 9
            // under [SYSTEM]. A missing key or section returns the default.
            Assert.Equal("3", TextUtil.GetINI(lines, "[COM]", "port", "1"));
            Assert.Equal("300", TextUtil.GetINI(lines, "[COM]", "timeout", "300"));
            Assert.Equal("1", TextUtil.GetINI(lines, "[USB]", "port", "1"));
        }

        [Fact]
        public void ModTableUpdatesRegisterSupportList()
        {
            Document.modulePath = Directory.CreateDirectory(Path.Combine(dir, "module")).FullName + sep;
            Document.logPath = Directory.CreateDirectory(Path.Combine(dir, "log")).FullName + sep;
            foreach (string f in new[] { "module/7017.ini", "module/7024.ini", "module/87K.ini", "log/7017.cs" })
                File.WriteAllText(Path.Combine(dir, f), "");
            // Three module ini files give three rows. 7017 is Supported because log holds 7017.cs,
            // and its row carries that file's last-write date; 7024 has no such file and is Not
            // Supported.
            ModTable.UpdateModbusRegisterSupportModuleList();
            string[] rows = File.ReadAllLines(Path.Combine(dir, "log", "modbus_support_table.csv"));
            Assert.Equal(3, rows.Length);
            Assert.Contains("7017, Supported ," + File.GetLastWriteTime(Path.Combine(dir, "log", "7017.cs")).ToShortDateString(), rows);
            Assert.Contains("7024, Not Supported ,", rows);
        }
    }
}
