/*
 * Runs a Windows Forms dialog that configures and monitors one gas, humidity and temperature
 * module through a shared CIO object. Channel indices, visible controls and tabs are chosen from
 * substrings of the module ID. The constructor subscribes to EventCenter and builds the layout,
 * and Load reads alarm limits, system settings and offsets from the device. The first Activated
 * event enables timer1, whose first Tick enters RunMonitor, a loop on the UI thread that polls
 * readings, alarm flags, DO states, watchdog and logger status and calls DoEvents so button
 * handlers run between passes. The shared switches are runFlag, which ends the loop, and
 * activated, which gates the event and DO-write handlers; Closing clears both and unsubscribes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;


namespace LANNOTRA
{
    public class frmDL302 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Module communication settings page. ConfigID creates it only when useProtocol is not 2,
        /// and btnSetting_Click calls it only on that same path.
        /// </summary>
        private ConfigCtrl ioConfig;
        private WDTCtrl wdt;
        private CIO gIO;

        /// <summary>
        /// Created only when useProtocol is 2 and the module ID contains "WF". It then fills the
        /// configuration tab in place of ioConfig.
        /// </summary>
        private wifiConfig wifiCtrl;
        private logCtrl log;
        /// <summary>
        /// Created for IDs containing "BLE" only. It goes on the configuration tab when useProtocol
        /// is 2, or on the Bluetooth tab when useProtocol is 1.
        /// </summary>
        private bleCtrl ble;

        private System.Windows.Forms.TabPage tbDO;

        private System.Windows.Forms.TabControl tabAI;
        private System.Windows.Forms.TabPage tbConfiguration;
        private System.Windows.Forms.Button btnSetting;
        private System.Windows.Forms.TabPage tbWDT;
        private System.Windows.Forms.TabPage tbEvent;
        private System.Windows.Forms.CheckBox ckLogOption;
        private System.Windows.Forms.Button btnSaveEvent;
        private System.Windows.Forms.ListBox lstEvent;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.TabPage tbAbout;
        private System.Windows.Forms.ListBox lstAbout;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.RadioButton rdo_SA;
        private System.Windows.Forms.RadioButton rdo_PO;
        private System.Windows.Forms.RadioButton rdo_DO;
        private System.Windows.Forms.Button btnSafeValue;
        private System.Windows.Forms.Button btnPowerOn;
        private System.Windows.Forms.TabPage tbSystem;
        private System.Windows.Forms.Label lbLCD;
        private System.Windows.Forms.CheckBox ckBaseLine;
        private System.Windows.Forms.Label lbBackLigh;
        private System.Windows.Forms.TextBox txtBackLight;
        private System.Windows.Forms.TrackBar trkBackLight;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Panel panelSys;
        private System.Windows.Forms.Panel panelDO;
        private System.Windows.Forms.CheckBox cKDO0;
        private System.Windows.Forms.Label lbDO0;
        private System.Windows.Forms.Label lbSec;
        private System.Windows.Forms.TextBox txtBuzzer;
        private System.Windows.Forms.Label lbAlmBuzzer;
        private System.Windows.Forms.TrackBar trkBuzzer;
        private System.Windows.Forms.TabPage tbAlarm;
        private System.Windows.Forms.TabPage tbAI;
        private System.Windows.Forms.Button btnHClearCO2;
        private System.Windows.Forms.Label lbHAlarmDew;
        private System.Windows.Forms.Button btnHClearDew;
        private System.Windows.Forms.Label lbHAlarmHumid;
        private System.Windows.Forms.Button btnHClearHumid;
        private System.Windows.Forms.Label lbHAlarmTemp;
        private System.Windows.Forms.Button btnHClearTemp;
        private System.Windows.Forms.Label lbHAlarmCO2;
        private System.Windows.Forms.Button btnHClearCO;
        private System.Windows.Forms.Label lbHAlarmCO;
        private System.Windows.Forms.Label lbHAlm;
        private System.Windows.Forms.Label lbCO2;
        private System.Windows.Forms.TextBox txtAICO2;
        private System.Windows.Forms.PictureBox picDTF;
        private System.Windows.Forms.Button btnHumidityUp;
        private System.Windows.Forms.TextBox txtAIHumid;
        private System.Windows.Forms.Button btnHumidityDown;
        private System.Windows.Forms.PictureBox picTF;
        private System.Windows.Forms.TextBox txtHumidityOffset;
        private System.Windows.Forms.PictureBox picDT;
        private System.Windows.Forms.Label lbHumidity;
        private System.Windows.Forms.TextBox txtAIDew;
        private System.Windows.Forms.Label lbDew;
        private System.Windows.Forms.Button btnTemperatureUp;
        private System.Windows.Forms.PictureBox picT;
        private System.Windows.Forms.Button btnTemperatureDown;
        private System.Windows.Forms.TextBox txtTemperatureOffset;
        private System.Windows.Forms.TextBox txtAITemp;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lbCO;
        private System.Windows.Forms.TextBox txtAICO;
        private System.Windows.Forms.RadioButton rdo1th;
        private System.Windows.Forms.RadioButton rdo1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lbDegree;
        private System.Windows.Forms.Label lbCO2ppm;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label lbCOppm;
        private System.Windows.Forms.TextBox txtLLimitHumid;
        private System.Windows.Forms.ComboBox cboModeDew;
        private System.Windows.Forms.TextBox txtHLimitDew;
        private System.Windows.Forms.TextBox txtLLimitDew;
        private System.Windows.Forms.ComboBox cboModeCO2;
        private System.Windows.Forms.TextBox txtHLimitCO2;
        private System.Windows.Forms.TextBox txtLLimitTemp;
        private System.Windows.Forms.ComboBox cboModeHumid;
        private System.Windows.Forms.TextBox txtHLimitHumid;
        private System.Windows.Forms.ComboBox cboModeTemp;
        private System.Windows.Forms.TextBox txtHLimitTemp;
        private System.Windows.Forms.ComboBox cboModeCO;
        private System.Windows.Forms.TextBox txtHLimitCO;
        private System.Windows.Forms.Button btnSetAlarm;
        private System.Windows.Forms.Label lbLowLimit;
        private System.Windows.Forms.Label lbAlarmMode;
        private System.Windows.Forms.Label lbHighLimit;
        private System.Windows.Forms.Label lbLAlarmDew;
        private System.Windows.Forms.Button btnLClearDew;
        private System.Windows.Forms.Label lbLAlarmHumid;
        private System.Windows.Forms.Button btnLClearHumid;
        private System.Windows.Forms.Label lbLAlarmTemp;
        private System.Windows.Forms.Button btnLClearTemp;
        private System.Windows.Forms.Label lbLAlm;
        private System.Windows.Forms.TabPage tbLogger;
        private System.Windows.Forms.RadioButton rdoC;
        private System.Windows.Forms.RadioButton rdoF;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox cKDO3;
        private System.Windows.Forms.Label lbDO3;
        private System.Windows.Forms.CheckBox cKDO2;
        private System.Windows.Forms.Label lbDO2;
        private System.Windows.Forms.CheckBox cKDO1;
        private System.Windows.Forms.Label lbDO1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TabPage tbBlueTooth;

        /// <summary>
        /// Set once RunMonitor has returned, so later timer ticks do not re-enter it. Closing
        /// resets it.
        /// </summary>
        private bool timerActived = false;
        private byte useTT = 0;
        private byte useFF = 0;
        private bool hasWDT = false;
        private bool multiTypeCode = false;
        /// <summary>
        /// Low two bits of gIO.FF, stored by LoadConfig.
        /// </summary>
        private short useDataFormat = 0;

        public string assemName = string.Empty;
        public string assemVer = string.Empty;

        /// <summary>
        /// Makes frmDL302_Activated start monitoring only on the first activation after the form
        /// opens or after Closing resets it.
        /// </summary>
        private bool frmActivated = false;
        /// <summary>
        /// Gate for the event and DO handlers: while false, OnConfigEvent and OnExceptionMessage
        /// show nothing and WriteDOBit returns at once. The first activation sets it and closing
        /// clears it. GetAlarmDIOStatus and getDOAlarmON also clear it around their device reads
        /// and set it true afterwards.
        /// </summary>
        private bool activated = false;
        /// <summary>
        /// Loop condition of RunMonitor. Any of these clears it: Exit, closing, a grade 2 config
        /// event, a nonzero result from the module update, or any exception inside the loop.
        /// </summary>
        private bool runFlag = false;
        /// <summary>
        /// Copy of the constructor's offline argument, handed to every child control that ConfigID
        /// creates.
        /// </summary>
        private bool OfflineFlag = false;

        /// <summary>
        /// Capability flags passed to the ConfigCtrl constructor. ConfigID sets
        /// supportModuleTypeCode to false just before that call, so its initial true never reaches
        /// the control.
        /// </summary>
        private bool supportParity = true;
        private bool supportDelay = true;
        private bool supportModbusEngineer = false;
        private bool supportModuleTypeCode = true;
        /// <summary>
        /// True while the System tab is in edit mode, between the Edit and Apply clicks of btnEdit.
        /// </summary>
        private bool editable = false;

        /// <summary>
        /// Device channel number for each measured quantity, used in every read, alarm and latch
        /// call. The defaults match the seven-channel DL303/CL203 layout, and ConfigID shifts them
        /// to six channels for the other models. An ID matching no model keeps these defaults.
        /// </summary>
        private short ChCO = 0;
        private short ChCO2 = 1;
        private short ChHumid = 2;
        private short ChTempC = 3;
        private short ChTempF = 4;
        private short ChDewC = 5;
        private short ChDewF = 6;

        /// <summary>
        /// One byte per DO channel, holding 0 or 1. GetAlarmDIOStatus fills it from the device,
        /// WriteDOBit changes it, and the Set buttons copy it into powerOnBit or safeBit. Its
        /// length of 4 matches the four DO check boxes, so doCh must not exceed 4.
        /// </summary>
        private byte[] doBit = new byte[4];

        /// <summary>
        /// Packed power-on and safe DO patterns, with channel i in bit i. GetPowerOnSafeConfig
        /// stores what it reads, and SetPowerOnSafeValue stores what it has written successfully.
        /// </summary>
        private ushort powerONValue = 0;
        private ushort safeValue = 0;
        /// <summary>
        /// Unpacked forms of those two patterns, one 0/1 byte per DO channel.
        /// </summary>
        public byte[] powerOnBit = new byte[4];
        public byte[] safeBit = new byte[4];
        private bool useDegreeF = false;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ifOffline">Is the user configure offline?</param>
        public frmDL302(CIO io, Boolean ifOffline)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The name and version of the executing assembly are exposed through the public
            // assemName and assemVer fields.
            Assembly assem = Assembly.GetExecutingAssembly();
            AssemblyName assemName1 = assem.GetName();

            assemName = assemName1.Name;
            assemVer = assemName1.Version.ToString();

            // isOffline is stored on the shared CIO before ConfigID runs, because every child
            // control built there receives this same object.
            gIO = io;
            gIO.isOffline = ifOffline;

            // EventCenter's events are reached through the type itself, so these handlers stay
            // attached until frmDL302_Closing removes them. Until activated is set, they show
            // nothing.
            EventCenter.doConfigEvent += new EventCenter.ConfigEventHandler(OnConfigEvent);
            EventCenter.ExceptionEvent += new EventCenter.ExceptionHandler(OnExceptionMessage);
            EventCenter.ProtocolChangedEvent += new EventCenter.ProtocolChangedHandler(OnProtocolChanged);

            // A failure anywhere in ConfigID is reported through EventCenter.Raise rather than
            // thrown. The form is still constructed, possibly with only part of its layout set up.
            try
            {
                OfflineFlag = ifOffline;

                ConfigID();
            }
            catch (Exception exc)
            {
                EventCenter.Raise(exc.Message, "Init UI failed ");
            }
        }

        /************************************************************************/
        /* Configure and show UI elements due to module ID                      */
        /************************************************************************/
        private void ConfigID()
        {
            // Index of the configuration page; tbConfiguration is the first page the designer adds
            // to tabAI.
            int tbIndex = 0;

            // Only IDs containing "IP65" show DO1 to DO3; every other model shows DO0 alone.
            if (ID.IndexOf("IP65") >= 0)
            {
                lbDO1.Visible = true;
                lbDO2.Visible = true;
                lbDO3.Visible = true;
                cKDO1.Visible = true;
                cKDO2.Visible = true;
                cKDO3.Visible = true;
            }
            else
            {
                lbDO1.Visible = false;
                lbDO2.Visible = false;
                lbDO3.Visible = false;
                cKDO1.Visible = false;
                cKDO2.Visible = false;
                cKDO3.Visible = false;
            }

            // DL301/CL201 have no CO2 sensor, so its controls and the baseline check box are
            // hidden. The remaining channels start with CO at 0, which makes humidity 1 and
            // Fahrenheit dew point 5.
            if ( ID.IndexOf("DL301") >= 0 || ID.IndexOf("CL201") >= 0)
            {
                lbCO2.Visible = false;
                txtAICO2.Visible = false;
                lbHAlarmCO2.Visible = false;
                btnHClearCO2.Visible = false;
                lbCO2ppm.Visible = false;
                cboModeCO2.Visible = false;
                txtHLimitCO2.Visible = false;
                ckBaseLine.Visible = false;

                ChCO = 0;
                ChHumid = 1;
                ChTempC = 2;
                ChTempF = 3;
                ChDewC = 4;
                ChDewF = 5;
            }
            else if (ID.IndexOf("DL302") >= 0 || ID.IndexOf("CL202") >= 0)
            {
                lbHAlm.Top = lbCO.Top;
                lbLAlm.Top = lbCO.Top;
                lbAlarmMode.Top = lbCOppm.Top;
                lbLowLimit.Top = lbCOppm.Top;
                lbHighLimit.Top = lbCOppm.Top;

                lbCO.Visible = false;
                txtAICO.Visible = false;
                lbHAlarmCO.Visible = false;
                btnHClearCO.Visible = false;
                lbCOppm.Visible = false;
                cboModeCO.Visible = false;
                txtHLimitCO.Visible = false;

                ChCO2 = 0;
                ChHumid = 1;
                ChTempC = 2;
                ChTempF = 3;
                ChDewC = 4;
                ChDewF = 5;
            }
            else if (ID.IndexOf("DL303") >= 0 || ID.IndexOf("CL203") >= 0)
            {
                ChCO = 0;
                ChCO2 = 1;
                ChHumid = 2;
                ChTempC = 3;
                ChTempF = 4;
                ChDewC = 5;
                ChDewF = 6;
            }

            // check if supports type code
            supportModuleTypeCode = false;

            // Protocol 2 puts a WiFi or BLE page on the configuration tab instead of ConfigCtrl,
            // which leaves ioConfig null. An ID with neither substring gets only the Set button
            // there.
            if (gIO.useProtocol == 2)
            {
                // In configuration mode, add configuration module
                if (gIO.module.ID.IndexOf("WF") >= 0)
                {
                    wifiCtrl = new wifiConfig(gIO, OfflineFlag);
                    tabAI.TabPages[tbIndex].Controls.Add(wifiCtrl);
                    // The WiFi settings are loaded only after the control has been added to the
                    // page.
                    wifiCtrl.LoadConfig();
                }
                else if (gIO.module.ID.IndexOf("BLE") >= 0)
                {
                    ble = new bleCtrl(gIO, OfflineFlag);
                    tabAI.TabPages[tbIndex].Controls.Add(ble);
                    // The BLE page is applied without this button, so it is hidden.
                    btnSetting.Visible = false;
                }
            }
            else
            {
                // Create configuation page tbIndex = 0
                ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
                tabAI.TabPages[tbIndex].Controls.Add(ioConfig);
            }
            // Create WDT page 
            wdt = new WDTCtrl(gIO, OfflineFlag);
            // Pages are found by Name rather than by a fixed index, so the lookup holds whatever
            // the tab order. If no page had that name, the index would equal the page count and
            // the indexer would throw, which the constructor's catch then reports.
            int tb_wdt_index = 0;
            foreach (TabPage t in tabAI.TabPages)
            {
                if (t.Name == "tbWDT")
                    break;
                tb_wdt_index++;
            }
            tabAI.TabPages[tb_wdt_index].Controls.Add(wdt);
            wdt.Top = 0;

            //Data Logger
            log = new logCtrl(gIO, OfflineFlag);
            tbLogger.Controls.Add(log);

            // The Bluetooth tab is filled only for BLE modules on protocol 1; in every other case
            // it is removed.
            if (gIO.module.ID.IndexOf("BLE") >= 0 && gIO.useProtocol == 1)
            {
                //BLE
                ble = new bleCtrl(gIO, OfflineFlag);
                tbBlueTooth.Controls.Add(ble);
            }
            else
            {
                int tb_blueTooth_index = 0;
                foreach (TabPage t in tabAI.TabPages)
                {
                    if (t.Name == "tbBlueTooth")
                        break;
                    tb_blueTooth_index++;
                }

                // Each removal shifts the pages after it, which is why the event page below is
                // searched again by name instead of using an index computed earlier.
                tabAI.TabPages.RemoveAt(tb_blueTooth_index);
            }
            // With ifDebug at 0 the Event Log page is removed. lstEvent still exists and
            // OnConfigEvent keeps adding to it; it is just not shown.
            if (gIO.ifDebug == 0)
            {
                int tb_event_index = 0;
                foreach (TabPage t in tabAI.TabPages)
                {
                    if (t.Name == "tbEvent")
                        break;
                    tb_event_index++;
                }
                tabAI.TabPages.RemoveAt(tb_event_index);
            }
        }

        private void OnProtocolChanged(int protocol)
        {
            if (gIO.isRemote)
            {
            }
        }

        /************************************************************************/
        /* Start of Main Form                                                   */
        /************************************************************************/
        private void frmDL302_Load(object sender, System.EventArgs e)
        {
            // The designer starts with rdoF checked. Checking rdoC here raises its CheckedChanged,
            // so SelectDisplayFormat reads the Celsius alarm channels before LoadConfig reads them
            // again.
            rdoC.Checked = true;
            LoadConfig(gIO);
            // System settings and both offsets are read once here; after that, only their own
            // buttons refresh them.
            LoadSystem();
                GetTemperatureOffset();
                GetHumidityOffset();


            // Firmware is shown as four uppercase hex digits, so 0x012A appears as "012A". Plain
            // offline configuration shows no firmware at all.
            if (gIO.isRemote)
                this.Text = ID + " Firmware[" + String.Format("{0:X4}", Firmware) + "] [Offline Configuration]";
            else if (gIO.isOffline && !gIO.isRemote)
                this.Text = ID + " [Offline Configuration]";
            else
                this.Text = ID + " Firmware[" + String.Format("{0:X4}", Firmware) + "]";

            // Places the Set button 30 pixels in from the page's right and bottom edges. With the
            // designer sizes, 784 − 224 − 30 gives x = 530. Bottom is the page's top of 25 plus
            // its height of 339, so 364 − 28 − 30 gives y = 306.
            btnSetting.Location = new Point(tbConfiguration.Width - btnSetting.Width - 30, tbConfiguration.Bottom - btnSetting.Height - 30);
        }

        /// <summary>
        /// Polling loop that runs on the UI thread, entered from timer1_Tick, until runFlag is
        /// cleared. Each pass reads the measurements, refreshes the DO check boxes and alarm
        /// labels, then the watchdog and logger controls, with 2 ms pauses between device steps.
        /// </summary>
        private void RunMonitor()
        {
            int i = 0;

            while (runFlag)
            {
                try
                {
                    ReadAI();

                        i = 0;
                        System.Threading.Thread.Sleep(2);

                        // UpdateAlarmDO runs before getDOAlarmON, and both clear and then set
                        // activated around their reads.
                        UpdateAlarmDO();

                        getDOAlarmON();
                        i = 1;
                        System.Threading.Thread.Sleep(2);


                    i = 2;
                    System.Threading.Thread.Sleep(2);

                    i = 3;
                    System.Threading.Thread.Sleep(2);
                    // The watchdog and logger controls are refreshed on every pass, whichever tab
                    // is showing.
                    wdt.UpdateWDT();

                    i = 4;

                    log.UpdateLogStatus();

                    //Only Simulation sleep 
                    if (gIO.isOffline)
                        System.Threading.Thread.Sleep(10);

                    // The loop blocks the message queue, so DoEvents is what lets clicks,
                    // repainting and Close run between passes. A handler that clears runFlag ends
                    // the loop at the next check.
                    System.Windows.Forms.Application.DoEvents();

                }
                catch (Exception)
                {
                    // Any exception stops monitoring for good. timer1 is already disabled and
                    // timerActived becomes true once this returns, so only closing and reopening
                    // restarts it.
                    runFlag = false;
                }
            }
        }

        /// <summary>
        /// MessageBox.Show takes the text first and the caption second, so the source appears as
        /// the body and msg as the title. Nothing is shown before the first activation or while a
        /// poll has activated cleared.
        /// </summary>
        private void OnExceptionMessage(string exceptionSource, string msg)
        {
            if (activated) {
                MessageBox.Show(exceptionSource, msg);
            }
        }

        /// <summary>
        /// Dispatches configuration events by grade. Grades 0 and 4 only update the status bar, and
        /// 0 is also logged when Log All Commands is checked. Grades 1 and 5 show a dialog and log;
        /// 2 logs if enabled, informs the user and closes the form; 3 logs and shows the error
        /// text. Other grades are ignored.
        /// </summary>
        private void OnConfigEvent(int grade, string title, string message)
        {
            if (activated)
            {
                switch (grade)
                {
                    case 0:
                    case 4:
                        if (ckLogOption.Checked)
                        {
                            if (grade == 0)
                                lstEvent.Items.Add(title + "==>" + message);
                        }

                        statusBar.Text = title + "==>" + message;
                        break;
                    case 1:
                        MessageBox.Show(message, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                    case 2:
                        if (ckLogOption.Checked)
                            lstEvent.Items.Add(title + "==>" + message);

                        // After the message, runFlag is cleared before Close so RunMonitor stops
                        // polling the closing form.
                        MessageBox.Show(Var.communicationConfigInfo, message);
                        runFlag = false;
                        Close();
                        break;
                    case 3:
                        lstEvent.Items.Add(title + "==>" + message);
                        MessageBox.Show(Var.communicationConfigError, message);
                        break;
                    case 5:
                        MessageBox.Show(Var.possibleInitConfigInfo, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                }

                // DoEvents lets the status bar and list repaint at once, since these events can
                // arrive while RunMonitor holds the UI thread.
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// Applies the configuration page. For protocol 2 only the WiFi page is applied, and its
        /// result is not acted on. Otherwise ConfigCtrl writes the settings with a delay of 0. Any
        /// nonzero result stops monitoring and closes the form, while success re-reads the alarm
        /// configuration.
        /// </summary>
        private void btnSetting_Click(object sender, System.EventArgs e)
        {
            try
            {
                byte iDelay = 0;
                short ret = 0;

                if (gIO.useProtocol == 2)
                {
                    if (gIO.module.ID.IndexOf("WF") >= 0)
                    {
                        ret = wifiCtrl.UpdateWiFiConfig();
                    }

                }
                else 
                {
                    //Parity & Delay
                    ret = ioConfig.UpdateModuleConfig(iDelay);
                    if (ret != 0)
                    {
                        runFlag = false;
                        Close();
                    }
                    else
                    {
                        LoadConfig(gIO);
                    }
                }

            }
            catch (Exception exc)
            {
                EventCenter.Raise(exc.Message, "Show type code error");
            }
        }

        /// <summary>
        /// Takes io as the form's CIO, keeps its data-format bits and refreshes the Alarm tab from
        /// the device.
        /// </summary>
        private void LoadConfig(CIO io)
        {
            gIO = io;

            int protocol = 0;

            if (gIO.isRemote)
                protocol = gIO.wantSetProtocol;
            else
                protocol = gIO.useProtocol;

            // Only the low two bits of FF are kept, so an FF of 0x07 gives 3.
            useDataFormat = (short)(gIO.FF & 0x3);

            GetAlarmConfig();

        }

        /// <summary>
        /// Writes each event-list line through Document.TLog, tagged with the module ID. An
        /// exception stops at that line, leaving later lines unsaved, and is reported through
        /// EventCenter.
        /// </summary>
        private void btnSaveEvent_Click(object sender, System.EventArgs e)
        {
            try
            {
                for (int i = 0; i < lstEvent.Items.Count; i++)
                {
                    Document.TLog(ID, lstEvent.Items[i].ToString());
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at SaveEventMessage");
            }
        }

        private void btnClear_Click(object sender, System.EventArgs e)
        {
            lstEvent.Items.Clear();
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            runFlag = false;
            Close();
        }

        /// <summary>
        /// Module firmware as an integer for the hex title and log file name, converted by
        /// Utility.ToFirmware.
        /// </summary>
        private int Firmware
        {
            get
            {
                return Utility.ToFirmware(gIO.module.Firmware);
            }
        }

        /// <summary>
        /// Module ID, read fresh from gIO on each use. Every model check in this form is a
        /// substring test on it, so any ID containing "DL303" takes the seven-channel branches.
        /// </summary>
        private string ID
        {
            get
            {
                return gIO.module.ID;
            }
        }

        /// <summary>
        /// Number of AI channels; it sizes the per-channel alarm flag arrays in getDOAlarmON.
        /// </summary>
        private short AICh
        {
            get
            {
                return gIO.module.aiCh;
            }
        }

        /// <summary>
        /// Number of DO channels. It bounds every loop over doBit, powerOnBit and safeBit, so it
        /// must not exceed their length of 4.
        /// </summary>
        private short DOCh
        {
            get
            {
                return gIO.module.doCh;
            }
        }

        /// <summary>
        /// Writes every alarm mode and limit on the Alarm tab to the device and then re-reads them.
        /// </summary>
        private void btnSetAlarm_Click(object sender, System.EventArgs e)
        {
            UpdateAlarmConfig();
        }

        /// <summary>
        /// Reads each measurement the model has into its text box. A read that fails shows "Error"
        /// in its own box, while the other boxes still update. Temperature and dew point come from
        /// the Celsius or Fahrenheit channel chosen by rdoC.
        /// </summary>
        private void ReadAI()
        {
            short ret = -1;
            short dataFormat = 0;
            float floatValue = 0;
            short hex = 0;
            CmdDebug dbg = new CmdDebug("ReadAI");

            // Keeps the unit icons in step with rdoC on every poll.
            ChangeTempDisp();

            if (ID.IndexOf("DL301") >= 0 || ID.IndexOf("CL201") >= 0 || ID.IndexOf("DL303") >= 0 || ID.IndexOf("CL203") >= 0)
            {
                // CO and CO2 are shown exactly as returned, without scaling.
                ret = AIProtocol.ReadAI(gIO, ref dbg, ChCO, dataFormat, 14, ref floatValue, ref hex);

               if(ret == (short)Error.NO_ERROR)
                   txtAICO.Text = floatValue.ToString();
               else
                   txtAICO.Text = "Error";
            }
            if (ID.IndexOf("DL302") >= 0 || ID.IndexOf("CL202") >= 0 || ID.IndexOf("DL303") >= 0 || ID.IndexOf("CL203") >= 0)
            {
                ret = AIProtocol.ReadAI(gIO, ref dbg, ChCO2, dataFormat, 14, ref floatValue, ref hex);

                if (ret == (short)Error.NO_ERROR)
                    txtAICO2.Text = floatValue.ToString();
                else
                    txtAICO2.Text = "Error";
            }

            ret = AIProtocol.ReadAI(gIO, ref dbg, ChHumid, dataFormat, 14, ref floatValue, ref hex);
            if (ret == (short)Error.NO_ERROR)
            {
                // With useProtocol above 0 the value is divided by 100, so a raw 4567 shows as
                // 45.67; protocol 0 values are formatted unscaled.
                if (gIO.useProtocol > 0)
                    txtAIHumid.Text = Utility.Float2Str(floatValue/100, 3, 2);
                else
                    txtAIHumid.Text = Utility.Float2Str(floatValue, 3, 2);
            }
            else
            {
                txtAIHumid.Text = "Error";
            }
            
            // Only the selected unit's channels are read, so switching rdoC takes effect on the
            // next poll.
            if (rdoC.Checked)
            {
                ret = AIProtocol.ReadAI(gIO, ref dbg, ChTempC, dataFormat, 14, ref floatValue, ref hex);
                if (ret == (short)Error.NO_ERROR)
                {
                    if (gIO.useProtocol > 0)
                        txtAITemp.Text = Utility.Float2Str(floatValue / 100, 3, 2);
                    else
                        txtAITemp.Text = Utility.Float2Str(floatValue, 3, 2);
                }
                else
                {
                    txtAITemp.Text = "Error";
                }

                ret = AIProtocol.ReadAI(gIO, ref dbg, ChDewC, dataFormat, 14, ref floatValue, ref hex);
                if (ret == (short)Error.NO_ERROR)
                {
                    if (gIO.useProtocol > 0)
                        txtAIDew.Text = Utility.Float2Str(floatValue / 100, 3, 2);
                    else
                        txtAIDew.Text = Utility.Float2Str(floatValue, 3, 2);
                }
                else
                {
                    txtAIDew.Text = "Error";
                }
            }
            else
            {
                ret = AIProtocol.ReadAI(gIO, ref dbg, ChTempF, dataFormat, 14, ref floatValue, ref hex);
                if (ret == (short)Error.NO_ERROR)
                {
                    if (gIO.useProtocol > 0)
                        txtAITemp.Text = Utility.Float2Str(floatValue / 100, 3, 2);
                    else
                        txtAITemp.Text = Utility.Float2Str(floatValue, 3, 2);
                }
                else
                {
                    txtAITemp.Text = "Error";
                }

                ret = AIProtocol.ReadAI(gIO, ref dbg, ChDewF, dataFormat, 14, ref floatValue, ref hex);
                if (ret == (short)Error.NO_ERROR)
                {
                    if (gIO.useProtocol > 0)
                        txtAIDew.Text = Utility.Float2Str(floatValue / 100, 3, 2);
                    else
                        txtAIDew.Text = Utility.Float2Str(floatValue, 3, 2);
                }
                else
                {
                    txtAIDew.Text = "Error";
                }
            }
        }

        /// <summary>
        /// Sends the Alarm tab to the device channel by channel: CO, CO2, humidity, temperature,
        /// then dew point. Return codes are overwritten rather than checked, so each step runs even
        /// if an earlier call failed. The final GetAlarmConfig shows what the device actually
        /// holds.
        /// </summary>
        private void UpdateAlarmConfig()
        {
            float fLimit1 = 0;
            float fLimit2 = 0;

            short mode, nRet;
            // Maps a mode combo index to the letter sent to the device: index 1 (Momentary) sends
            // "M" and index 2 (Latch) sends "L". Index 0 calls DisableAI_ChAlarm instead, so "D"
            // is never sent from here.
            string[] cs ={ "D", "M", "L" };

            CmdDebug dbg;

            nRet = -1;
            dbg = new CmdDebug("");

            //CO
            if (ID.IndexOf("DL301") >= 0 || ID.IndexOf("CL201") >= 0 || ID.IndexOf("DL303") >= 0 || ID.IndexOf("CL203") >= 0)
            {
                mode = (short)cboModeCO.SelectedIndex;
                // A SelectedIndex of -1 (nothing chosen) matches neither branch, so the mode is
                // left unchanged, but the limit below is still written.
                if (mode == 0)
                {
                    dbg = new CmdDebug("DisableAI_ChAlarm");
                    nRet = AIProtocol.DisableAI_ChAlarm(gIO, ref dbg, ChCO);
                }
                else if (mode > 0)
                {
                    dbg = new CmdDebug("EnableAI_ChAlarmMode");
                    nRet = AIProtocol.EnableAI_ChAlarmMode(gIO, ref dbg, ChCO, cs[mode]);
                }
                // CO and CO2 get only a high limit, written with limit selector 1.
                fLimit1 = Utility.Str2Float(txtHLimitCO.Text);
                dbg = new CmdDebug("Set_High_AlarmLimit");
                nRet = AIProtocol.SetDL30xAlarmLimit(gIO, ref dbg, ChCO, 1, fLimit1);
            }

            //CO2
            if (ID.IndexOf("DL302") >= 0 || ID.IndexOf("CL202") >= 0 || ID.IndexOf("DL303") >= 0 || ID.IndexOf("CL203") >= 0)
            {
                mode = (short)cboModeCO2.SelectedIndex;
                if (mode == 0)
                {
                    dbg = new CmdDebug("DisableAI_ChAlarm");
                    nRet = AIProtocol.DisableAI_ChAlarm(gIO, ref dbg, ChCO2);
                }
                else if (mode > 0)
                {
                    dbg = new CmdDebug("EnableAI_ChAlarmMode");
                    nRet = AIProtocol.EnableAI_ChAlarmMode(gIO, ref dbg, ChCO2, cs[mode]);
                }
                fLimit1 = Utility.Str2Float(txtHLimitCO2.Text);
                dbg = new CmdDebug("Set_High_AlarmLimit");
                nRet = AIProtocol.SetDL30xAlarmLimit(gIO, ref dbg, ChCO2, 1, fLimit1);
            }


            //Humidity
            mode = (short)cboModeHumid.SelectedIndex;
            if (mode == 0)
            {
                dbg = new CmdDebug("DisableAI_ChAlarm");
                nRet = AIProtocol.DisableAI_ChAlarm(gIO, ref dbg, ChHumid);
            }
            else if (mode > 0)
            {
                dbg = new CmdDebug("EnableAI_ChAlarmMode");
                nRet = AIProtocol.EnableAI_ChAlarmMode(gIO, ref dbg, ChHumid, cs[mode]);
            }
            fLimit1 = Utility.Str2Float(txtHLimitHumid.Text);
            dbg = new CmdDebug("Set_High_AlarmLimit");
            nRet = AIProtocol.SetDL30xAlarmLimit(gIO, ref dbg, ChHumid, 1, fLimit1);

            // Selector 0 writes the low limit; humidity, temperature and dew point have both
            // limits.
            fLimit2 = Utility.Str2Float(txtLLimitHumid.Text);
            dbg = new CmdDebug("Set_Low_AlarmLimit");
            nRet = AIProtocol.SetDL30xAlarmLimit(gIO, ref dbg, ChHumid, 0, fLimit2);


            //Temperature
            mode = (short)cboModeTemp.SelectedIndex;
            // Temperature and dew-point settings go to the Celsius or Fahrenheit channel according
            // to rdoC, so the limits typed are taken in the selected unit.
            if (rdoC.Checked)
            {
                if (mode == 0)
                {
                    dbg = new CmdDebug("DisableAI_ChAlarm");
                    nRet = AIProtocol.DisableAI_ChAlarm(gIO, ref dbg, ChTempC);
                }
                else if (mode > 0)
                {
                    dbg = new CmdDebug("EnableAI_ChAlarmMode");
                    nRet = AIProtocol.EnableAI_ChAlarmMode(gIO, ref dbg, ChTempC, cs[mode]);
                }
                fLimit1 = Utility.Str2Float(txtHLimitTemp.Text);
                dbg = new CmdDebug("Set_High_AlarmLimit");
                nRet = AIProtocol.SetDL30xAlarmLimit(gIO, ref dbg, ChTempC, 1, fLimit1);

                fLimit2 = Utility.Str2Float(txtLLimitTemp.Text);
                dbg = new CmdDebug("Set_Low_AlarmLimit");
                nRet = AIProtocol.SetDL30xAlarmLimit(gIO, ref dbg, ChTempC, 0, fLimit2);
            }
            else
            {
                if (mode == 0)
                {
                    dbg = new CmdDebug("DisableAI_ChAlarm");
                    nRet = AIProtocol.DisableAI_ChAlarm(gIO, ref dbg, ChTempF);
                }
                else if (mode > 0)
                {
                    dbg = new CmdDebug("EnableAI_ChAlarmMode");
                    nRet = AIProtocol.EnableAI_ChAlarmMode(gIO, ref dbg, ChTempF, cs[mode]);
                }
                fLimit1 = Utility.Str2Float(txtHLimitTemp.Text);
                dbg = new CmdDebug("Set_High_AlarmLimit");
                nRet = AIProtocol.SetDL30xAlarmLimit(gIO, ref dbg, ChTempF, 1, fLimit1);

                fLimit2 = Utility.Str2Float(txtLLimitTemp.Text);
                dbg = new CmdDebug("Set_Low_AlarmLimit");
                nRet = AIProtocol.SetDL30xAlarmLimit(gIO, ref dbg, ChTempF, 0, fLimit2);
            }

            //Dew
            mode = (short)cboModeDew.SelectedIndex;
            if (rdoC.Checked)
            {
                if (mode == 0)
                {
                    dbg = new CmdDebug("DisableAI_ChAlarm");
                    nRet = AIProtocol.DisableAI_ChAlarm(gIO, ref dbg, ChDewC);
                }
                else if (mode > 0)
                {
                    dbg = new CmdDebug("EnableAI_ChAlarmMode");
                    nRet = AIProtocol.EnableAI_ChAlarmMode(gIO, ref dbg, ChDewC, cs[mode]);
                }
                fLimit1 = Utility.Str2Float(txtHLimitDew.Text);
                dbg = new CmdDebug("Set_High_AlarmLimit");
                nRet = AIProtocol.SetDL30xAlarmLimit(gIO, ref dbg, ChDewC, 1, fLimit1);

                fLimit2 = Utility.Str2Float(txtLLimitDew.Text);
                dbg = new CmdDebug("Set_Low_AlarmLimit");
                nRet = AIProtocol.SetDL30xAlarmLimit(gIO, ref dbg, ChDewC, 0, fLimit2);
            }
            else
            {
                if (mode == 0)
                {
                    dbg = new CmdDebug("DisableAI_ChAlarm");
                    nRet = AIProtocol.DisableAI_ChAlarm(gIO, ref dbg, ChDewF);
                }
                else if (mode > 0)
                {
                    dbg = new CmdDebug("EnableAI_ChAlarmMode");
                    nRet = AIProtocol.EnableAI_ChAlarmMode(gIO, ref dbg, ChDewF, cs[mode]);
                }
                fLimit1 = Utility.Str2Float(txtHLimitDew.Text);
                dbg = new CmdDebug("Set_High_AlarmLimit");
                nRet = AIProtocol.SetDL30xAlarmLimit(gIO, ref dbg, ChDewF, 1, fLimit1);

                fLimit2 = Utility.Str2Float(txtLLimitDew.Text);
                dbg = new CmdDebug("Set_Low_AlarmLimit");
                nRet = AIProtocol.SetDL30xAlarmLimit(gIO, ref dbg, ChDewF, 0, fLimit2);
            }

            GetAlarmConfig();
        }

        /// <summary>
        /// Reads every alarm limit and mode for the model's channels into the Alarm tab. A box is
        /// updated only when its read succeeds, so a failed read leaves the old text. Returns the
        /// result of the last read, the dew-point mode.
        /// </summary>
        public short GetAlarmConfig() 
        {
            short nRet = 0;
            short mode = 0;
            float fLimit1 = 0;
            float fLimit2 = 0;
            CmdDebug dbg = new CmdDebug("");
            bool bActive = false;

            if (ID.IndexOf("DL301") >= 0 || ID.IndexOf("DL303") >= 0 || ID.IndexOf("CL203") >= 0 || ID.IndexOf("CL201") >= 0)
            {
                dbg = new CmdDebug("Get_CO_High_AlarmLimit");
                // Selector 1 reads the high limit and 0 the low limit.
                nRet = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref dbg, ChCO, 1, ref fLimit1);  //1 for Limit 0 for Limit2
                if (nRet == (short)Error.NO_ERROR)
                {
                    txtHLimitCO.Text = fLimit1.ToString();
                }

                dbg = new CmdDebug("GetCO_ChAlarmMode");
                nRet = AIProtocol.GetAI_ChAlarmMode(gIO, ref dbg, ChCO, ref mode);
                if (nRet == (short)Error.NO_ERROR)
                {
                    // The device mode is used directly as the combo index, so it must be 0 to 2
                    // (Disable, Momentary, Latch); any other value makes the SelectedIndex setter
                    // throw.
                    cboModeCO.SelectedIndex = mode;
                    if (mode != (short)Constant.ALARM_MODE_DISABLE)
                        bActive = true;
                }
            }

            if (ID.IndexOf("DL302") >= 0 || ID.IndexOf("DL303") >= 0 || ID.IndexOf("CL203") >= 0 || ID.IndexOf("CL202") >= 0)
            {
                dbg = new CmdDebug("Get_CO2_High_AlarmLimit");
                nRet = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref dbg, ChCO2, 1, ref fLimit1);  //1 for Limit 0 for Limit2
                if (nRet == (short)Error.NO_ERROR)
                {
                    txtHLimitCO2.Text = fLimit1.ToString();
                }

                dbg = new CmdDebug("Get_CO2_ChAlarmMode");
                nRet = AIProtocol.GetAI_ChAlarmMode(gIO, ref dbg, ChCO2, ref mode);
                if (nRet == (short)Error.NO_ERROR)
                {
                    cboModeCO2.SelectedIndex = mode;
                    if (mode != (short)Constant.ALARM_MODE_DISABLE)
                        bActive = true;
                }
            }

            // Humidity is read for every model and has both limits.
            dbg = new CmdDebug("Get_Humidity_High_AlarmLimit");
            nRet = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref dbg, ChHumid, 1, ref fLimit1);  //1 for Limit 0 for Limit2
            if (nRet == (short)Error.NO_ERROR)
            {
                txtHLimitHumid.Text = fLimit1.ToString();
            }

            dbg = new CmdDebug("Get_Humidity_Low_AlarmLimit");
            nRet = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref dbg, ChHumid, 0, ref fLimit2);  //1 for Limit 0 for Limit2
            if (nRet == (short)Error.NO_ERROR)
            {
                txtLLimitHumid.Text = fLimit2.ToString();
            }

            dbg = new CmdDebug("Get_Humidity_ChAlarmMode");
            nRet = AIProtocol.GetAI_ChAlarmMode(gIO, ref dbg, ChHumid, ref mode);
            if (nRet == (short)Error.NO_ERROR)
            {
                cboModeHumid.SelectedIndex = mode;
                if (mode != (short)Constant.ALARM_MODE_DISABLE)
                    bActive = true;
            }

            // This debug label is set before the branch, so the Fahrenheit high-limit read below
            // uses it too.
            dbg = new CmdDebug("Get_Temperature_High_AlarmLimit");
            if (rdoC.Checked)
            {
                nRet = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref dbg, ChTempC, 1, ref fLimit1);  //1 for Limit 0 for Limit2
                if (nRet == (short)Error.NO_ERROR)
                {
                    txtHLimitTemp.Text = fLimit1.ToString();
                }

                dbg = new CmdDebug("Get_Temperature_Low_AlarmLimit");
                nRet = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref dbg, ChTempC, 0, ref fLimit2);  //1 for Limit 0 for Limit2
                if (nRet == (short)Error.NO_ERROR)
                {
                    txtLLimitTemp.Text = fLimit2.ToString();
                }

                dbg = new CmdDebug("Get_Temperature_ChAlarmMode");
                nRet = AIProtocol.GetAI_ChAlarmMode(gIO, ref dbg, ChTempC, ref mode);
                if (nRet == (short)Error.NO_ERROR)
                {
                    cboModeTemp.SelectedIndex = mode;
                    if (mode != (short)Constant.ALARM_MODE_DISABLE)
                        bActive = true;
                }

            }
            else
            {
                nRet = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref dbg, ChTempF, 1, ref fLimit1);  //1 for Limit 0 for Limit2
                if (nRet == (short)Error.NO_ERROR)
                {
                    txtHLimitTemp.Text = fLimit1.ToString();
                }

                dbg = new CmdDebug("Get_Temperature_Low_AlarmLimit");
                nRet = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref dbg, ChTempF, 0, ref fLimit2);  //1 for Limit 0 for Limit2
                if (nRet == (short)Error.NO_ERROR)
                {
                    txtLLimitTemp.Text = fLimit2.ToString();
                }

                dbg = new CmdDebug("Get_Temperature_ChAlarmMode");
                nRet = AIProtocol.GetAI_ChAlarmMode(gIO, ref dbg, ChTempF, ref mode);
                if (nRet == (short)Error.NO_ERROR)
                {
                    cboModeTemp.SelectedIndex = mode;
                    if (mode != (short)Constant.ALARM_MODE_DISABLE)
                        bActive = true;
                }


            }

            dbg = new CmdDebug("Get_Dew_High_AlarmLimit");
            if (rdoC.Checked)
            {
                nRet = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref dbg, ChDewC, 1, ref fLimit1);  //1 for Limit 0 for Limit2
                if (nRet == (short)Error.NO_ERROR)
                {
                    txtHLimitDew.Text = fLimit1.ToString();
                }

                dbg = new CmdDebug("Get_Temperature_Low_AlarmLimit");
                nRet = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref dbg, ChDewC, 0, ref fLimit2);  //1 for Limit 0 for Limit2
                if (nRet == (short)Error.NO_ERROR)
                {
                    txtLLimitDew.Text = fLimit2.ToString();
                }

                dbg = new CmdDebug("Get_Temperature_ChAlarmMode");
                nRet = AIProtocol.GetAI_ChAlarmMode(gIO, ref dbg, ChDewC, ref mode);
                if (nRet == (short)Error.NO_ERROR)
                {
                    cboModeDew.SelectedIndex = mode;
                    if (mode != (short)Constant.ALARM_MODE_DISABLE)
                        bActive = true;
                }

            }
            else
            {
                nRet = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref dbg, ChDewF, 1, ref fLimit1);  //1 for Limit 0 for Limit2
                if (nRet == (short)Error.NO_ERROR)
                {
                    txtHLimitDew.Text = fLimit1.ToString();
                }

                dbg = new CmdDebug("Get_Dew_Low_AlarmLimit");
                nRet = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref dbg, ChDewF, 0, ref fLimit2);  //1 for Limit 0 for Limit2
                if (nRet == (short)Error.NO_ERROR)
                {
                    txtLLimitDew.Text = fLimit2.ToString();
                }

                dbg = new CmdDebug("Get_Dew_ChAlarmMode");
                nRet = AIProtocol.GetAI_ChAlarmMode(gIO, ref dbg, ChDewF, ref mode);
                if (nRet == (short)Error.NO_ERROR)
                {
                    cboModeDew.SelectedIndex = mode;
                    if (mode != (short)Constant.ALARM_MODE_DISABLE)
                        bActive = true;
                }

            }

            // If any channel's alarm is enabled, the DO panel is disabled, and WriteDOBit then
            // ignores clicks. Manual DO writes are therefore possible only when every alarm read
            // here is disabled.
            if (bActive)
                panelDO.Enabled = false;
            else
                panelDO.Enabled = true;

            return nRet;
        }

        /// <summary>
        /// Chooses, on each poll, what the DO check boxes show. Under Read DO they show the live
        /// outputs and the Set buttons are enabled. Under the power-on or safe radio they show that
        /// stored pattern and the Set buttons are disabled. With no radio button checked, the live
        /// outputs are still read.
        /// </summary>
        public void UpdateAlarmDO()
        {
            if (rdo_DO.Checked)//Read DO
            {
                btnPowerOn.Enabled = true;
                btnSafeValue.Enabled = true;

                GetAlarmDIOStatus();
            }
            else if (rdo_PO.Checked || rdo_SA.Checked)
            {
                btnPowerOn.Enabled = false;
                btnSafeValue.Enabled = false;

                GetPowerOnSafeConfig();
            }
            else
            {
                GetAlarmDIOStatus();
            }
        }


        /// <summary>
        /// Reads the alarm/DIO status and copies the DO states, the second returned word, into
        /// doBit and the check boxes. activated is cleared for the read and set true afterwards,
        /// whatever it was before.
        /// </summary>
        public short GetAlarmDIOStatus()
        {
            CheckBox[] doCheckBox = { cKDO0, cKDO1, cKDO2, cKDO3 };

            short wValue1, wValue2, wValue3;
            CmdDebug dbg;
            short ret;
            int i;
            
            wValue1 = 0;
            wValue2 = 0;
            wValue3 = 0;

            dbg = new CmdDebug("GetAlarmStatus_DIO");
            
           // write the private variable, don't trigger checkbox change event
            activated = false;
            ret = AIProtocol.GetSimpleAI_AlarmStatus_DIO(gIO, ref dbg, ref wValue1, ref wValue2, ref wValue3);
            if (ret == (short)Error.NO_ERROR)
            {
                // Spreads the packed word over doCh bytes of doBit; only the first doCh check
                // boxes are touched.
                Protocol.toBinary((ushort)wValue2, gIO.module.doCh, doBit);

                for (i = 0; i < gIO.module.doCh; i++)
                {
                    if (doBit[i] > 0)
                    {
                        doCheckBox[i].Checked = true;
                    }
                    else
                    {
                        doCheckBox[i].Checked = false;
                    }
                }
            }
            activated = true;

            return ret;
        }

        /// <summary>
        /// Colours each alarm label red while the device reports that channel's high or low flag as
        /// nonzero, and white otherwise. On a failed read, every label keeps its colour.
        /// </summary>
        private void getDOAlarmON()
        {
            short ch = 0;
            short mode = 0;
            short aiConfig = 0;
            short aiStatus = 0;
            // One flag byte per AI channel, so every Ch index used below must be less than AICh.
            byte[] alarmHi = new byte[AICh];
            byte[] alarmLo = new byte[AICh];

            short ret = 0;

            CmdDebug dbg = new CmdDebug("GetAIAlarmON_HiLo");

            //write the private variables, don't check for false positive alarm
            activated = false;

            ret = AIProtocol.GetAIAlarmON_HiLo(gIO, ref dbg,
                -1,
                ref aiConfig,
                ref aiStatus,
                alarmHi,
                alarmLo);

            if (ret == (short)Error.NO_ERROR)
            {
                if (ID.IndexOf("DL301") >= 0 || ID.IndexOf("DL303") >= 0 || ID.IndexOf("CL203") >= 0 || ID.IndexOf("CL201") >= 0)
                {
                    if (alarmHi[ChCO] > 0)//CO
                    {
                        lbHAlarmCO.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lbHAlarmCO.BackColor = System.Drawing.Color.White;
                    }
                }

                if (ID.IndexOf("DL302") >= 0 || ID.IndexOf("DL303") >= 0 || ID.IndexOf("CL203") >= 0 || ID.IndexOf("CL202") >= 0)
                {
                    if (alarmHi[ChCO2] > 0)//CO2
                    {
                        lbHAlarmCO2.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lbHAlarmCO2.BackColor = System.Drawing.Color.White;
                    }
                }

                // Humidity shows both high and low flags, while CO and CO2 have only a high label.
                if (alarmHi[ChHumid] > 0)//Humid
                {
                    lbHAlarmHumid.BackColor = System.Drawing.Color.Red;
                }
                else
                {
                    lbHAlarmHumid.BackColor = System.Drawing.Color.White;
                }

                if (alarmLo[ChHumid] > 0)//Humid
                {
                    lbLAlarmHumid.BackColor = System.Drawing.Color.Red;
                }
                else
                {
                    lbLAlarmHumid.BackColor = System.Drawing.Color.White;
                }

                // Temperature and dew-point labels follow the flags of the selected unit's
                // channels.
                if (rdoC.Checked)
                {
                    if (alarmHi[ChTempC] > 0)//Temp
                    {
                        lbHAlarmTemp.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lbHAlarmTemp.BackColor = System.Drawing.Color.White;
                    }

                    if (alarmLo[ChTempC] > 0)//Temp
                    {
                        lbLAlarmTemp.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lbLAlarmTemp.BackColor = System.Drawing.Color.White;
                    }

                    if (alarmHi[ChDewC] > 0)//Dew
                    {
                        lbHAlarmDew.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lbHAlarmDew.BackColor = System.Drawing.Color.White;
                    }

                    if (alarmLo[ChDewC] > 0)//Dew
                    {
                        lbLAlarmDew.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lbLAlarmDew.BackColor = System.Drawing.Color.White;
                    }
                }
                else
                {
                    if (alarmHi[ChTempF] > 0)//Temp
                    {
                        lbHAlarmTemp.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lbHAlarmTemp.BackColor = System.Drawing.Color.White;
                    }

                    if (alarmLo[ChTempF] > 0)//Temp
                    {
                        lbLAlarmTemp.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lbLAlarmTemp.BackColor = System.Drawing.Color.White;
                    }

                    if (alarmHi[ChDewF] > 0)//Dew
                    {
                        lbHAlarmDew.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lbHAlarmDew.BackColor = System.Drawing.Color.White;
                    }

                    if (alarmLo[ChDewF] > 0)//Dew
                    {
                        lbLAlarmDew.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lbLAlarmDew.BackColor = System.Drawing.Color.White;
                    }
                }
            }
            activated = true;
        }

        /// <summary>
        /// Mirrors the buzzer track bar into its text box.
        /// </summary>
        private void trkBuzzer_ValueChanged(object sender, EventArgs e)
        {
            txtBuzzer.Text = trkBuzzer.Value.ToString();
        }

        /// <summary>
        /// Parses the box back into the track bar. Setting a track bar to the Value it already has
        /// raises no ValueChanged, so the two handlers do not loop. Text that is not a number, or
        /// lies outside the bar's range, makes this throw.
        /// </summary>
        private void txtBuzzer_TextChanged(object sender, EventArgs e)
        {
            trkBuzzer.Value = Convert.ToInt16(txtBuzzer.Text);
        }

        /// <summary>
        /// Mirrors the back-light track bar, range 0 to 255 as set in the designer, into its text
        /// box.
        /// </summary>
        private void trkBackLight_ValueChanged(object sender, EventArgs e)
        {
            txtBackLight.Text = trkBackLight.Value.ToString();
        }

        /// <summary>
        /// Back-light counterpart of txtBuzzer_TextChanged, with the same round trip and range
        /// rule.
        /// </summary>
        private void txtBackLight_TextChanged(object sender, EventArgs e)
        {
            trkBackLight.Value = Convert.ToInt16(txtBackLight.Text);
        }

        private void tbConfiguration_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Two-step Edit/Apply toggle for the System tab. The first click unlocks panelSys. The
        /// second writes it with UpdateSystem and, only if that returns true, relocks it and
        /// reloads the device values. Otherwise the tab stays in edit mode so Apply can be clicked
        /// again.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (editable == false)
            {
                editable = true;
                btnEdit.Text = "Apply";
                panelSys.Enabled = editable;
            }
            else
            {
                if (UpdateSystem())
                {
                    btnEdit.Text = "Edit";
                    editable = false;
                    panelSys.Enabled = editable;
                    LoadSystem();
                }
            }

        }

        #region System Edition

        /// <summary>
        /// Writes the baseline, back-light and buzzer settings. The return value depends only on
        /// the buzzer write.
        /// </summary>
        private bool UpdateSystem()
        {
            bool bRet = false;
            short ret = 0;
            short status = 0;
            short backLight = 0;
            CmdDebug dbg;


            // Auto-baseline applies only to models with CO2, so it is skipped for DL301/CL201.
            if (ID.IndexOf("DL301") < 0 && ID.IndexOf("CL201") < 0)
            {
                dbg = new CmdDebug("SetBaseLineStatus");
                if (ckBaseLine.Checked)
                    status = 1;
                else
                    status = 0;
                ret = AIProtocol.SetDL30xAutoBaseline(gIO, ref dbg, status);
            }

            backLight = (short)trkBackLight.Value;
            dbg = new CmdDebug("SetDL30xBackLight");
            ret = AIProtocol.SetDL30xBackLight(gIO, ref dbg, backLight);
            if (ret == (short)Error.NO_ERROR)
            {
                trkBackLight.Value = backLight;
            }

            dbg = new CmdDebug("SetBuzzerInterval");
            ret = AIProtocol.SetDL30xBuzzer(gIO, ref dbg, (short)trkBuzzer.Value);
            if (ret == (short)Error.NO_ERROR)
            {
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Reads the baseline, back-light and buzzer settings into the System tab. The back light
        /// is applied only on a successful read, but the buzzer is applied regardless, so its
        /// initial 0 is shown if that read fails.
        /// </summary>
        private void LoadSystem()
        {
            short ret = 0;
            short baseline = 0;
            short backLight = 0;
            short buzzer = 0;

            CmdDebug dbg;

            if (ID.IndexOf("DL301") < 0 && ID.IndexOf("CL201") < 0)
            {
                dbg = new CmdDebug("GetBaseLineStatus");
                ret = AIProtocol.GetDL30xAutoBaseline(gIO, ref dbg, ref baseline);
                if (ret == (short)Error.NO_ERROR)
                {
                    if (baseline == 0)
                        ckBaseLine.Checked = false;
                    else
                        ckBaseLine.Checked = true;
                }
            }

            dbg = new CmdDebug("GetDL30xBackLight");
            ret = AIProtocol.GetDL30xBackLight(gIO, ref dbg, ref backLight);
            if (ret == (short)Error.NO_ERROR)
            {
                // Device values must lie within the track bars' ranges, 0–255 for back light and
                // 0–251 for buzzer, or the Value setter throws.
                trkBackLight.Value = backLight;
            }

            dbg = new CmdDebug("GetBuzzerInterval");
            ret = AIProtocol.GetDL30xBuzzer(gIO, ref dbg, ref buzzer);
            trkBuzzer.Value = buzzer;
            txtBuzzer.Text = buzzer.ToString();
        }

        #endregion
        #region PowerON / SafeValue

        /// <summary>
        /// Saves the live DO pattern as the power-on value. GetPowerOnSafeConfig first reloads both
        /// stored patterns, then only powerOnBit is replaced by doBit. SetPowerOnSafeValue
        /// therefore writes the new power-on pattern with the safe pattern unchanged.
        /// </summary>
        private void btnPowerOn_Click(object sender, EventArgs e)
        {
            int i;

            GetPowerOnSafeConfig();
            for (i = 0; i < DOCh; i++)
                powerOnBit[i] = doBit[i];

             SetPowerOnSafeValue();
        }

        /// <summary>
        /// Mirror of btnPowerOn_Click: the live DO pattern replaces safeBit, while the power-on
        /// pattern just read back is written unchanged.
        /// </summary>
        private void btnSafeValue_Click(object sender, EventArgs e)
        {
            int i; 

            GetPowerOnSafeConfig();
            for (i = 0; i < DOCh; i++)
                safeBit[i] = doBit[i];

             SetPowerOnSafeValue();
        }

        /// <summary>
        /// Packs both bit arrays, channel i into bit i, and writes them in one call. With
        /// powerOnBit {1,0,1,1} and 4 channels, the power-on word is 1 + 4 + 8 = 13 (0x0D).
        /// </summary>
        private short SetPowerOnSafeValue()
        {
            short ret = 0;
            CmdDebug dbg = new CmdDebug("SetPower_Safe_AI");
            // These locals shadow the fields, hence the this. prefix when the written values are
            // stored after success.
            ushort powerONValue = 0;
            ushort safeValue = 0;
            int i;

            for (i = 0; i < DOCh; i++)
            {
                powerONValue = (ushort)(powerONValue + (powerOnBit[i] << i));
            }

            for (i = 0; i < DOCh; i++)
            {
                safeValue = (ushort)(safeValue + (safeBit[i] << i));
            }

            ret = AIProtocol.SetPower_Safe_AI(gIO, ref dbg, powerONValue, safeValue);
            if (ret == (short)Error.NO_ERROR)
            {
                this.powerONValue = powerONValue;
                this.safeValue = safeValue;
            }
            return ret;
        }

        /// <summary>
        /// Reads both stored patterns, unpacks them into powerOnBit and safeBit, and shows the one
        /// whose radio button is checked. Under Read DO the check boxes are left alone. The fields
        /// take the returned words even when the read fails.
        /// </summary>
        private short GetPowerOnSafeConfig()
        {
            CheckBox[] doChekBox = { cKDO0, cKDO1, cKDO2, cKDO3 };
            
            short ret;
            ushort wValue1, wValue2;
            CmdDebug dbg;
            int i;
            
            ret = 0;
            wValue1 = 0;
            wValue2 = 0;

            dbg = new CmdDebug("GetPower_Safe_AI");
            ret = AIProtocol.GetPower_Safe_AI(gIO, ref dbg, ref wValue1, ref wValue2);
            powerONValue = wValue1;
            safeValue = wValue2;

            Protocol.toBinary(wValue1, gIO.module.doCh, powerOnBit);
            Protocol.toBinary(wValue2, gIO.module.doCh, safeBit);

            for (i = 0; i < DOCh; i++)
            {
                if (rdo_PO.Checked)
                {
                    if (powerOnBit[i] == 1)
                        doChekBox[i].Checked = true;
                    else
                        doChekBox[i].Checked = false;
                }
                else if (rdo_SA.Checked)
                {
                    if (safeBit[i] == 1)
                        doChekBox[i].Checked = true;
                    else
                        doChekBox[i].Checked = false;
                }
            }
            return ret;
        }

        #endregion

        #region Average , Offset

        /// <summary>
        /// Adds one step to the humidity offset shown in the box and writes it. The step is 1 when
        /// rdo1 is checked (its designer default) and 0.1 otherwise, so "1.50" becomes 2.5 or 1.6.
        /// The box is then refreshed from the device, not from the computed value.
        /// </summary>
        private void btnHumidityUp_Click(object sender, EventArgs e)
        {
            double offset = Utility.Str2Float(txtHumidityOffset.Text);
            short ret;
            CmdDebug dbg;

            if (rdo1.Checked)
                offset += 1;//always integral.
            else
                offset += 0.1;

            ret = 0;
            dbg = new CmdDebug("SetHumidityOffset");

            ret = AIProtocol.SetDL30xHumidityOffset(gIO, ref dbg, offset);
            if (ret == (short)Error.NO_ERROR)
            {
                GetHumidityOffset();
            }
        }

        /// <summary>
        /// Shows the device's humidity offset. On a failed read the box keeps its text, so the next
        /// step starts from that text.
        /// </summary>
        private void GetHumidityOffset()
        {
            short ret = 0;
            double offset = 0;
            CmdDebug dbg = new CmdDebug("");

            ret = AIProtocol.GetDL30xHumidityOffset(gIO, ref dbg, ref offset);
            if (ret == (short)Error.NO_ERROR)
                txtHumidityOffset.Text = Utility.Double2Str(offset, 3, 2);
        }

        /// <summary>
        /// Same as btnHumidityUp_Click but subtracting the step, so 1.50 becomes 0.5 or 1.4.
        /// </summary>
        private void btnHumidityDown_Click(object sender, EventArgs e)
        {
            double offset = Utility.Str2Float(txtHumidityOffset.Text);
            short ret;
            CmdDebug dbg;

            if (rdo1.Checked)
                offset -= 1;
            else
                offset -= 0.1;

            ret = 0;
            dbg = new CmdDebug("SetHumidityOffset");
            ret = AIProtocol.SetDL30xHumidityOffset(gIO, ref dbg, offset);
            if (ret == (short)Error.NO_ERROR)
            {
                GetHumidityOffset();
            }
        }

        /// <summary>
        /// Temperature counterpart of btnHumidityUp_Click, writing through
        /// SetDL30xTemperatureOffset and then re-reading.
        /// </summary>
        private void btnTemperatureUp_Click(object sender, EventArgs e)
        {
            double offset = Utility.Str2Float(txtTemperatureOffset.Text);
            short ret;
            CmdDebug dbg;

            if (rdo1.Checked)
                offset += 1;//always integral.
            else
                offset += 0.1;

            ret = 0;
            dbg = new CmdDebug("SetHumidityOffset");
            ret = AIProtocol.SetDL30xTemperatureOffset(gIO, ref dbg, offset);
            if (ret == (short)Error.NO_ERROR)
            {
                GetTemperatureOffset();
            }
        }

        /// <summary>
        /// Shows the device's temperature offset, keeping the old text if the read fails.
        /// </summary>
        private void GetTemperatureOffset()
        {
            short ret = 0;
            double offset = 0;
            CmdDebug dbg = new CmdDebug("GetTemperatureOffset");

            ret = AIProtocol.GetDL30xTemperatureOffset(gIO, ref dbg, ref offset);
            if (ret == (short)Error.NO_ERROR)
                txtTemperatureOffset.Text = Utility.Double2Str(offset, 3, 2);
        }

        /// <summary>
        /// Subtracts one step from the temperature offset, writes it and re-reads it.
        /// </summary>
        private void btnTemperatureDown_Click(object sender, EventArgs e)
        {
            double offset = Utility.Str2Float(txtTemperatureOffset.Text);
            short ret;
            CmdDebug dbg;

            if (rdo1.Checked)
                offset -= 1;
            else
                offset -= 0.1;

            ret = 0;
            dbg = new CmdDebug("SetHumidityOffset");
            ret = AIProtocol.SetDL30xTemperatureOffset(gIO, ref dbg, offset);
            if (ret == (short)Error.NO_ERROR)
            {
                GetTemperatureOffset();
            }
        }
        #endregion //Average , Offset

        #region Latch

        /// <summary>
        /// Clears the high-alarm latch of the channel named by the button's Tag: CO, CO2, Humidity,
        /// Temperature or Dew. Selector 1 means high, as with the limits. Temperature and dew pick
        /// the Celsius or Fahrenheit channel from rdoC. Any other Tag does nothing, and the result
        /// is not checked.
        /// </summary>
        private void Clear_High_Latch(object sender, System.EventArgs e)
        {
            string type = ((Button)sender).Tag.ToString();
            short ret = 0;
            CmdDebug dbg = new CmdDebug("");

            switch (type)
            {
                case "CO":
                    dbg = new CmdDebug("Clear_CO_High_Latch");
                    ret = AIProtocol.ClearAI_AlarmLatch(gIO, ref dbg, 1, ChCO);
                    break;
                case "CO2":
                    dbg = new CmdDebug("Clear_CO2_High_Latch");
                    ret = AIProtocol.ClearAI_AlarmLatch(gIO, ref dbg, 1, ChCO2);
                    break;
                case "Humidity":
                    dbg = new CmdDebug("Clear_Humidity_High_Latch");
                    ret = AIProtocol.ClearAI_AlarmLatch(gIO, ref dbg, 1, ChHumid);
                    break;
                case "Temperature":
                    if (rdoC.Checked)
                    {
                        dbg = new CmdDebug("Clear_Temperature_High_Latch");
                        ret = AIProtocol.ClearAI_AlarmLatch(gIO, ref dbg, 1, ChTempC);
                    }
                    else
                    {
                        dbg = new CmdDebug("Clear_Temperature_High_Latch");
                        ret = AIProtocol.ClearAI_AlarmLatch(gIO, ref dbg, 1, ChTempF);
                    }
                    break;
                case "Dew":
                    if (rdoC.Checked)
                    {
                        dbg = new CmdDebug("Clear_Dew_High_Latch");
                        ret = AIProtocol.ClearAI_AlarmLatch(gIO, ref dbg, 1, ChDewC);
                    }
                    else
                    {
                        dbg = new CmdDebug("Clear_Dew_High_Latch");
                        ret = AIProtocol.ClearAI_AlarmLatch(gIO, ref dbg, 1, ChDewF);
                    }
                    break;
            }
        }

        /// <summary>
        /// Low-alarm counterpart of Clear_High_Latch, using selector 0 with the same Tag names and
        /// unit choice.
        /// </summary>
        private void Clear_Low_Latch(object sender, System.EventArgs e)
        {
            string type = ((Button)sender).Tag.ToString();
            short ret = 0;
            CmdDebug dbg = new CmdDebug("");

            switch (type)
            {
                case "CO":
                    dbg = new CmdDebug("Clear_CO_Low_Latch");
                    ret = AIProtocol.ClearAI_AlarmLatch(gIO, ref dbg, 0, ChCO);
                    break;
                case "CO2":
                    dbg = new CmdDebug("Clear_CO2_Low_Latch");
                    ret = AIProtocol.ClearAI_AlarmLatch(gIO, ref dbg, 0, ChCO2);
                    break;
                case "Humidity":
                    dbg = new CmdDebug("Clear_Humidity_Low_Latch");
                    ret = AIProtocol.ClearAI_AlarmLatch(gIO, ref dbg, 0, ChHumid);
                    break;
                case "Temperature":
                    if (rdoC.Checked)
                    {
                        dbg = new CmdDebug("Clear_Temperature_Low_Latch");
                        ret = AIProtocol.ClearAI_AlarmLatch(gIO, ref dbg, 0, ChTempC);
                    }
                    else
                    {
                        dbg = new CmdDebug("Clear_Temperature_Low_Latch");
                        ret = AIProtocol.ClearAI_AlarmLatch(gIO, ref dbg, 0, ChTempF);
                    }
                    break;
                case "Dew":
                    if (rdoC.Checked)
                    {
                        dbg = new CmdDebug("Clear_Dew_Low_Latch");
                        ret = AIProtocol.ClearAI_AlarmLatch(gIO, ref dbg, 0, ChDewC);
                    }
                    else
                    {
                        dbg = new CmdDebug("Clear_Dew_Low_Latch");
                        ret = AIProtocol.ClearAI_AlarmLatch(gIO, ref dbg, 0, ChDewF);
                    }
                    break;
            }
        }

        #endregion    

        /// <summary>
        /// Handler for rdoC.CheckedChanged, which fires on both checking and unchecking. It shows
        /// either the Celsius or the Fahrenheit icons, which share positions. It then re-reads the
        /// alarm settings so the Alarm tab shows the limits of the newly chosen unit's channels.
        /// </summary>
        private void SelectDisplayFormat(object sender, EventArgs e)
        {
            if (rdoC.Checked)
            {
                picDT.Visible = true;
                picDTF.Visible = false;
                picT.Visible = true;
                picTF.Visible = false;
            }
            else
            {
                picDT.Visible = false;
                picDTF.Visible = true;
                picT.Visible = false;
                picTF.Visible = true;
            }
            GetAlarmConfig();
        }

        /// <summary>
        /// The designer wires this handler, not trkBuzzer_ValueChanged, to trkBuzzer.ValueChanged.
        /// </summary>
        private void trkBuzzer_ValueChanged_1(object sender, EventArgs e)
        {
            txtBuzzer.Text = trkBuzzer.Value.ToString();
        }

        /// <summary>
        /// Click handler of the four DO check boxes; it writes the clicked box's new state to the
        /// device. It acts only after activation, while the DO panel is enabled and Read DO is
        /// selected, so clicks while viewing power-on or safe values change nothing on the device.
        /// </summary>
        private void WriteDOBit(object sender, EventArgs e)
        {
            CheckBox[] chekBox = { cKDO0, cKDO1, cKDO2, cKDO3 };

            int i;
            short bitNo, ret;
            short doVal = 0;
            CmdDebug dbg;

            if (activated == false)
                return;

            if (panelDO.Enabled == false)
                return;

            if (rdo_DO.Checked == false)
                return;

            // The Tag holds the channel number, "0" to "3", set in the designer.
            bitNo = Convert.ToInt16(((CheckBox)sender).Tag.ToString());
            ret = 0;
            dbg = new CmdDebug("");
            dbg = new CmdDebug("AI_DOOutput");

            if (chekBox[bitNo].Checked)
                doBit[bitNo] = 1;
            else
                doBit[bitNo] = 0;

            // Protocols above 0 write the single channel, while protocol 0 packs doBit and writes
            // the whole port, so {1,1,0,0} gives 3. doBit is updated before the write and the
            // result is not checked; the next GetAlarmDIOStatus poll replaces it with the device
            // state.
            if (gIO.useProtocol > 0)
                ret = AIProtocol.SetAI_DOOutput(gIO, ref dbg, bitNo, doBit[bitNo]);
            else
            {
                for (i = 0; i < DOCh; i++)
                {
                    doVal = (short)(doVal + (doBit[i] << i));
                }
                ret = AIProtocol.SetAI_DOOutput(gIO, ref dbg, -1, doVal);
            }
        }

        /// <summary>
        /// The timer only defers entry into RunMonitor until the form is shown. It is disabled
        /// before the call, so no further tick fires while the loop runs inside this handler.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (timerActived == false)
            {
                runFlag = true;
                timer1.Enabled = false;
                RunMonitor();
                timerActived = true;
            }
        }

        /// <summary>
        /// Starts monitoring on the first activation: it opens the activated gate for the event and
        /// DO handlers and enables timer1, whose tick enters RunMonitor. Later activations do
        /// nothing until Closing resets frmActivated.
        /// </summary>
        private void frmDL302_Activated(object sender, EventArgs e)
        {
            if (frmActivated == false)
            {
                frmActivated = true;
                runFlag = true;
                activated = true;
                timer1.Enabled = true;
            }
        }

        /// <summary>
        /// Stops the loop and resets all start-up flags, so a later activation would start
        /// monitoring again.
        /// </summary>
        private void frmDL302_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            runFlag = false;

            activated = false;
            frmActivated = false;
            timerActived = false;
            timer1.Enabled = false;

            // With protocol logging on, the recorded service commands are saved in the log path as
            // ID_firmware.csv, for example DL302_012A.csv for firmware 0x012A. The register
            // support list is then refreshed.
            if (Utility.LogProtocol)
            {
                gIO.SaveServiceCmd(Document.logPath, ID + "_" + Firmware.ToString("X4") + ".csv", ID);
                ModTable.UpdateModbusRegisterSupportModuleList();
            }

            // Removing with new delegate instances works because delegates compare equal by target
            // and method. Without this, the EventCenter events would keep calling this closed
            // form.
            EventCenter.doConfigEvent -= new EventCenter.ConfigEventHandler(OnConfigEvent);
            EventCenter.ExceptionEvent -= new EventCenter.ExceptionHandler(OnExceptionMessage);
            EventCenter.ProtocolChangedEvent -= new EventCenter.ProtocolChangedHandler(OnProtocolChanged);
        }

        /// <summary>
        /// Same icon switch as SelectDisplayFormat but without re-reading alarm settings, which
        /// lets ReadAI call it on every pass.
        /// </summary>
        private void ChangeTempDisp()
        {
            if (rdoC.Checked)
            {
                picDT.Visible = true;
                picDTF.Visible = false;
                picT.Visible = true;
                picTF.Visible = false;
            }
            else
            {
                picDT.Visible = false;
                picDTF.Visible = true;
                picT.Visible = false;
                picTF.Visible = true;
            }
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Standard designer cleanup: components are disposed only when called through Dispose,
            // not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDL302));
            this.tbDO = new System.Windows.Forms.TabPage();
            this.panelDO = new System.Windows.Forms.Panel();
            this.cKDO3 = new System.Windows.Forms.CheckBox();
            this.lbDO3 = new System.Windows.Forms.Label();
            this.cKDO2 = new System.Windows.Forms.CheckBox();
            this.lbDO2 = new System.Windows.Forms.Label();
            this.cKDO1 = new System.Windows.Forms.CheckBox();
            this.lbDO1 = new System.Windows.Forms.Label();
            this.cKDO0 = new System.Windows.Forms.CheckBox();
            this.lbDO0 = new System.Windows.Forms.Label();
            this.rdo_SA = new System.Windows.Forms.RadioButton();
            this.rdo_PO = new System.Windows.Forms.RadioButton();
            this.rdo_DO = new System.Windows.Forms.RadioButton();
            this.btnSafeValue = new System.Windows.Forms.Button();
            this.btnPowerOn = new System.Windows.Forms.Button();
            this.tabAI = new System.Windows.Forms.TabControl();
            this.tbConfiguration = new System.Windows.Forms.TabPage();
            this.btnSetting = new System.Windows.Forms.Button();
            this.tbAI = new System.Windows.Forms.TabPage();
            this.rdoC = new System.Windows.Forms.RadioButton();
            this.rdoF = new System.Windows.Forms.RadioButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lbLAlarmDew = new System.Windows.Forms.Label();
            this.btnLClearDew = new System.Windows.Forms.Button();
            this.lbLAlarmHumid = new System.Windows.Forms.Label();
            this.btnLClearHumid = new System.Windows.Forms.Button();
            this.lbLAlarmTemp = new System.Windows.Forms.Label();
            this.btnLClearTemp = new System.Windows.Forms.Button();
            this.lbLAlm = new System.Windows.Forms.Label();
            this.btnHClearCO2 = new System.Windows.Forms.Button();
            this.lbHAlarmDew = new System.Windows.Forms.Label();
            this.btnHClearDew = new System.Windows.Forms.Button();
            this.lbHAlarmHumid = new System.Windows.Forms.Label();
            this.btnHClearHumid = new System.Windows.Forms.Button();
            this.lbHAlarmTemp = new System.Windows.Forms.Label();
            this.btnHClearTemp = new System.Windows.Forms.Button();
            this.lbHAlarmCO2 = new System.Windows.Forms.Label();
            this.btnHClearCO = new System.Windows.Forms.Button();
            this.lbHAlarmCO = new System.Windows.Forms.Label();
            this.lbHAlm = new System.Windows.Forms.Label();
            this.lbCO2 = new System.Windows.Forms.Label();
            this.txtAICO2 = new System.Windows.Forms.TextBox();
            this.picDTF = new System.Windows.Forms.PictureBox();
            this.btnHumidityUp = new System.Windows.Forms.Button();
            this.txtAIHumid = new System.Windows.Forms.TextBox();
            this.btnHumidityDown = new System.Windows.Forms.Button();
            this.picTF = new System.Windows.Forms.PictureBox();
            this.txtHumidityOffset = new System.Windows.Forms.TextBox();
            this.picDT = new System.Windows.Forms.PictureBox();
            this.lbHumidity = new System.Windows.Forms.Label();
            this.txtAIDew = new System.Windows.Forms.TextBox();
            this.lbDew = new System.Windows.Forms.Label();
            this.btnTemperatureUp = new System.Windows.Forms.Button();
            this.picT = new System.Windows.Forms.PictureBox();
            this.btnTemperatureDown = new System.Windows.Forms.Button();
            this.txtTemperatureOffset = new System.Windows.Forms.TextBox();
            this.txtAITemp = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lbCO = new System.Windows.Forms.Label();
            this.txtAICO = new System.Windows.Forms.TextBox();
            this.rdo1th = new System.Windows.Forms.RadioButton();
            this.rdo1 = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbDegree = new System.Windows.Forms.Label();
            this.tbAlarm = new System.Windows.Forms.TabPage();
            this.lbCO2ppm = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.lbCOppm = new System.Windows.Forms.Label();
            this.txtLLimitHumid = new System.Windows.Forms.TextBox();
            this.cboModeDew = new System.Windows.Forms.ComboBox();
            this.txtHLimitDew = new System.Windows.Forms.TextBox();
            this.txtLLimitDew = new System.Windows.Forms.TextBox();
            this.cboModeCO2 = new System.Windows.Forms.ComboBox();
            this.txtHLimitCO2 = new System.Windows.Forms.TextBox();
            this.txtLLimitTemp = new System.Windows.Forms.TextBox();
            this.cboModeHumid = new System.Windows.Forms.ComboBox();
            this.txtHLimitHumid = new System.Windows.Forms.TextBox();
            this.cboModeTemp = new System.Windows.Forms.ComboBox();
            this.txtHLimitTemp = new System.Windows.Forms.TextBox();
            this.cboModeCO = new System.Windows.Forms.ComboBox();
            this.txtHLimitCO = new System.Windows.Forms.TextBox();
            this.btnSetAlarm = new System.Windows.Forms.Button();
            this.lbLowLimit = new System.Windows.Forms.Label();
            this.lbAlarmMode = new System.Windows.Forms.Label();
            this.lbHighLimit = new System.Windows.Forms.Label();
            this.tbWDT = new System.Windows.Forms.TabPage();
            this.tbLogger = new System.Windows.Forms.TabPage();
            this.tbSystem = new System.Windows.Forms.TabPage();
            this.btnEdit = new System.Windows.Forms.Button();
            this.panelSys = new System.Windows.Forms.Panel();
            this.lbSec = new System.Windows.Forms.Label();
            this.txtBuzzer = new System.Windows.Forms.TextBox();
            this.lbAlmBuzzer = new System.Windows.Forms.Label();
            this.trkBuzzer = new System.Windows.Forms.TrackBar();
            this.lbLCD = new System.Windows.Forms.Label();
            this.ckBaseLine = new System.Windows.Forms.CheckBox();
            this.lbBackLigh = new System.Windows.Forms.Label();
            this.txtBackLight = new System.Windows.Forms.TextBox();
            this.trkBackLight = new System.Windows.Forms.TrackBar();
            this.tbEvent = new System.Windows.Forms.TabPage();
            this.ckLogOption = new System.Windows.Forms.CheckBox();
            this.btnSaveEvent = new System.Windows.Forms.Button();
            this.lstEvent = new System.Windows.Forms.ListBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.tbAbout = new System.Windows.Forms.TabPage();
            this.lstAbout = new System.Windows.Forms.ListBox();
            this.btnExit = new System.Windows.Forms.Button();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.timer1 = new System.Windows.Forms.Timer();
            this.tbBlueTooth = new System.Windows.Forms.TabPage();
            this.tbDO.SuspendLayout();
            this.panelDO.SuspendLayout();
            this.tabAI.SuspendLayout();
            this.tbConfiguration.SuspendLayout();
            this.tbAI.SuspendLayout();
            this.tbAlarm.SuspendLayout();
            this.tbSystem.SuspendLayout();
            this.panelSys.SuspendLayout();
            this.tbEvent.SuspendLayout();
            this.tbAbout.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbDO
            // 
            this.tbDO.Controls.Add(this.panelDO);
            this.tbDO.Location = new System.Drawing.Point(4, 25);
            this.tbDO.Name = "tbDO";
            this.tbDO.Size = new System.Drawing.Size(784, 339);
            this.tbDO.Text = "DO";
            // 
            // panelDO
            // 
            this.panelDO.Controls.Add(this.cKDO3);
            this.panelDO.Controls.Add(this.lbDO3);
            this.panelDO.Controls.Add(this.cKDO2);
            this.panelDO.Controls.Add(this.lbDO2);
            this.panelDO.Controls.Add(this.cKDO1);
            this.panelDO.Controls.Add(this.lbDO1);
            this.panelDO.Controls.Add(this.cKDO0);
            this.panelDO.Controls.Add(this.lbDO0);
            this.panelDO.Controls.Add(this.rdo_SA);
            this.panelDO.Controls.Add(this.rdo_PO);
            this.panelDO.Controls.Add(this.rdo_DO);
            this.panelDO.Controls.Add(this.btnSafeValue);
            this.panelDO.Controls.Add(this.btnPowerOn);
            this.panelDO.Location = new System.Drawing.Point(18, 12);
            this.panelDO.Name = "panelDO";
            this.panelDO.Size = new System.Drawing.Size(498, 250);
            // 
            // cKDO3
            // 
            this.cKDO3.Location = new System.Drawing.Point(75, 79);
            this.cKDO3.Name = "cKDO3";
            this.cKDO3.Size = new System.Drawing.Size(26, 22);
            this.cKDO3.TabIndex = 92;
            this.cKDO3.Tag = "3";
            this.cKDO3.Click += new System.EventHandler(this.WriteDOBit);
            // 
            // lbDO3
            // 
            this.lbDO3.Location = new System.Drawing.Point(19, 82);
            this.lbDO3.Name = "lbDO3";
            this.lbDO3.Size = new System.Drawing.Size(37, 22);
            this.lbDO3.Text = "DO3";
            // 
            // cKDO2
            // 
            this.cKDO2.Location = new System.Drawing.Point(75, 57);
            this.cKDO2.Name = "cKDO2";
            this.cKDO2.Size = new System.Drawing.Size(26, 22);
            this.cKDO2.TabIndex = 89;
            this.cKDO2.Tag = "2";
            this.cKDO2.Click += new System.EventHandler(this.WriteDOBit);
            // 
            // lbDO2
            // 
            this.lbDO2.Location = new System.Drawing.Point(19, 60);
            this.lbDO2.Name = "lbDO2";
            this.lbDO2.Size = new System.Drawing.Size(37, 22);
            this.lbDO2.Text = "DO2";
            // 
            // cKDO1
            // 
            this.cKDO1.Location = new System.Drawing.Point(75, 35);
            this.cKDO1.Name = "cKDO1";
            this.cKDO1.Size = new System.Drawing.Size(26, 22);
            this.cKDO1.TabIndex = 86;
            this.cKDO1.Tag = "1";
            this.cKDO1.Click += new System.EventHandler(this.WriteDOBit);
            // 
            // lbDO1
            // 
            this.lbDO1.Location = new System.Drawing.Point(19, 38);
            this.lbDO1.Name = "lbDO1";
            this.lbDO1.Size = new System.Drawing.Size(37, 22);
            this.lbDO1.Text = "DO1";
            // 
            // cKDO0
            // 
            this.cKDO0.Location = new System.Drawing.Point(75, 13);
            this.cKDO0.Name = "cKDO0";
            this.cKDO0.Size = new System.Drawing.Size(26, 22);
            this.cKDO0.TabIndex = 83;
            this.cKDO0.Tag = "0";
            this.cKDO0.Click += new System.EventHandler(this.WriteDOBit);
            // 
            // lbDO0
            // 
            this.lbDO0.Location = new System.Drawing.Point(19, 16);
            this.lbDO0.Name = "lbDO0";
            this.lbDO0.Size = new System.Drawing.Size(37, 22);
            this.lbDO0.Text = "DO0";
            // 
            // rdo_SA
            // 
            this.rdo_SA.Location = new System.Drawing.Point(322, 191);
            this.rdo_SA.Name = "rdo_SA";
            this.rdo_SA.Size = new System.Drawing.Size(165, 23);
            this.rdo_SA.TabIndex = 79;
            this.rdo_SA.Text = "Read Safe Value";
            // 
            // rdo_PO
            // 
            this.rdo_PO.Location = new System.Drawing.Point(324, 173);
            this.rdo_PO.Name = "rdo_PO";
            this.rdo_PO.Size = new System.Drawing.Size(165, 19);
            this.rdo_PO.TabIndex = 78;
            this.rdo_PO.Text = "Read Power ON Value";
            // 
            // rdo_DO
            // 
            this.rdo_DO.Checked = true;
            this.rdo_DO.Location = new System.Drawing.Point(324, 152);
            this.rdo_DO.Name = "rdo_DO";
            this.rdo_DO.Size = new System.Drawing.Size(84, 20);
            this.rdo_DO.TabIndex = 77;
            this.rdo_DO.Text = "Read DO";
            // 
            // btnSafeValue
            // 
            this.btnSafeValue.Location = new System.Drawing.Point(207, 188);
            this.btnSafeValue.Name = "btnSafeValue";
            this.btnSafeValue.Size = new System.Drawing.Size(102, 26);
            this.btnSafeValue.TabIndex = 76;
            this.btnSafeValue.Text = "Set Safe Value";
            this.btnSafeValue.Click += new System.EventHandler(this.btnSafeValue_Click);
            // 
            // btnPowerOn
            // 
            this.btnPowerOn.Location = new System.Drawing.Point(207, 152);
            this.btnPowerOn.Name = "btnPowerOn";
            this.btnPowerOn.Size = new System.Drawing.Size(103, 26);
            this.btnPowerOn.TabIndex = 75;
            this.btnPowerOn.Text = "Set Power On";
            this.btnPowerOn.Click += new System.EventHandler(this.btnPowerOn_Click);
            // 
            // tabAI
            // 
            this.tabAI.Controls.Add(this.tbConfiguration);
            this.tabAI.Controls.Add(this.tbAI);
            this.tabAI.Controls.Add(this.tbAlarm);
            this.tabAI.Controls.Add(this.tbDO);
            this.tabAI.Controls.Add(this.tbWDT);
            this.tabAI.Controls.Add(this.tbBlueTooth);
            this.tabAI.Controls.Add(this.tbLogger);
            this.tabAI.Controls.Add(this.tbSystem);
            this.tabAI.Controls.Add(this.tbEvent);
            this.tabAI.Controls.Add(this.tbAbout);
            this.tabAI.Location = new System.Drawing.Point(3, 3);
            this.tabAI.Name = "tabAI";
            this.tabAI.SelectedIndex = 0;
            this.tabAI.Size = new System.Drawing.Size(792, 368);
            this.tabAI.TabIndex = 132;
            // 
            // tbConfiguration
            // 
            this.tbConfiguration.Controls.Add(this.btnSetting);
            this.tbConfiguration.Location = new System.Drawing.Point(4, 25);
            this.tbConfiguration.Name = "tbConfiguration";
            this.tbConfiguration.Size = new System.Drawing.Size(784, 339);
            this.tbConfiguration.Text = "Configuration";
            this.tbConfiguration.Click += new System.EventHandler(this.tbConfiguration_Click);
            // 
            // btnSetting
            // 
            this.btnSetting.Location = new System.Drawing.Point(412, 234);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(224, 28);
            this.btnSetting.TabIndex = 112;
            this.btnSetting.Text = "Set Module Configurations";
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // tbAI
            // 
            this.tbAI.Controls.Add(this.rdoC);
            this.tbAI.Controls.Add(this.rdoF);
            this.tbAI.Controls.Add(this.pictureBox1);
            this.tbAI.Controls.Add(this.pictureBox2);
            this.tbAI.Controls.Add(this.label5);
            this.tbAI.Controls.Add(this.lbLAlarmDew);
            this.tbAI.Controls.Add(this.btnLClearDew);
            this.tbAI.Controls.Add(this.lbLAlarmHumid);
            this.tbAI.Controls.Add(this.btnLClearHumid);
            this.tbAI.Controls.Add(this.lbLAlarmTemp);
            this.tbAI.Controls.Add(this.btnLClearTemp);
            this.tbAI.Controls.Add(this.lbLAlm);
            this.tbAI.Controls.Add(this.btnHClearCO2);
            this.tbAI.Controls.Add(this.lbHAlarmDew);
            this.tbAI.Controls.Add(this.btnHClearDew);
            this.tbAI.Controls.Add(this.lbHAlarmHumid);
            this.tbAI.Controls.Add(this.btnHClearHumid);
            this.tbAI.Controls.Add(this.lbHAlarmTemp);
            this.tbAI.Controls.Add(this.btnHClearTemp);
            this.tbAI.Controls.Add(this.lbHAlarmCO2);
            this.tbAI.Controls.Add(this.btnHClearCO);
            this.tbAI.Controls.Add(this.lbHAlarmCO);
            this.tbAI.Controls.Add(this.lbHAlm);
            this.tbAI.Controls.Add(this.lbCO2);
            this.tbAI.Controls.Add(this.txtAICO2);
            this.tbAI.Controls.Add(this.picDTF);
            this.tbAI.Controls.Add(this.btnHumidityUp);
            this.tbAI.Controls.Add(this.txtAIHumid);
            this.tbAI.Controls.Add(this.btnHumidityDown);
            this.tbAI.Controls.Add(this.picTF);
            this.tbAI.Controls.Add(this.txtHumidityOffset);
            this.tbAI.Controls.Add(this.picDT);
            this.tbAI.Controls.Add(this.lbHumidity);
            this.tbAI.Controls.Add(this.txtAIDew);
            this.tbAI.Controls.Add(this.lbDew);
            this.tbAI.Controls.Add(this.btnTemperatureUp);
            this.tbAI.Controls.Add(this.picT);
            this.tbAI.Controls.Add(this.btnTemperatureDown);
            this.tbAI.Controls.Add(this.txtTemperatureOffset);
            this.tbAI.Controls.Add(this.txtAITemp);
            this.tbAI.Controls.Add(this.label3);
            this.tbAI.Controls.Add(this.lbCO);
            this.tbAI.Controls.Add(this.txtAICO);
            this.tbAI.Controls.Add(this.panel1);
            this.panel1.Controls.Add(this.rdo1th);
            this.panel1.Controls.Add(this.rdo1);
            this.panel1.Location = new System.Drawing.Point(303, 121);
            this.panel1.Size = new System.Drawing.Size(98, 19);
            this.tbAI.Controls.Add(this.lbDegree);
            this.tbAI.Location = new System.Drawing.Point(4, 25);
            this.tbAI.Name = "tbAI";
            this.tbAI.Size = new System.Drawing.Size(784, 339);
            this.tbAI.Text = "AI";
            // 
            // rdoC
            // 
            this.rdoC.Location = new System.Drawing.Point(153, 119);
            this.rdoC.Name = "rdoC";
            this.rdoC.Size = new System.Drawing.Size(24, 20);
            this.rdoC.TabIndex = 207;
            this.rdoC.TabStop = false;
            this.rdoC.CheckedChanged += new System.EventHandler(this.SelectDisplayFormat);
            // 
            // rdoF
            // 
            this.rdoF.Checked = true;
            this.rdoF.Location = new System.Drawing.Point(231, 119);
            this.rdoF.Name = "rdoF";
            this.rdoF.Size = new System.Drawing.Size(24, 20);
            this.rdoF.TabIndex = 206;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(261, 117);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(23, 23);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(183, 117);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(23, 23);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(7, 121);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(131, 19);
            this.label5.Text = "Temperature Format";
            // 
            // lbLAlarmDew
            // 
            this.lbLAlarmDew.BackColor = System.Drawing.Color.Red;
            this.lbLAlarmDew.Location = new System.Drawing.Point(431, 221);
            this.lbLAlarmDew.Name = "lbLAlarmDew";
            this.lbLAlarmDew.Size = new System.Drawing.Size(69, 23);
            // 
            // btnLClearDew
            // 
            this.btnLClearDew.Location = new System.Drawing.Point(506, 221);
            this.btnLClearDew.Name = "btnLClearDew";
            this.btnLClearDew.Size = new System.Drawing.Size(88, 23);
            this.btnLClearDew.TabIndex = 183;
            this.btnLClearDew.Tag = "Dew";
            this.btnLClearDew.Text = "Clear Latch";
            this.btnLClearDew.Click += new System.EventHandler(this.Clear_Low_Latch);
            // 
            // lbLAlarmHumid
            // 
            this.lbLAlarmHumid.BackColor = System.Drawing.Color.Red;
            this.lbLAlarmHumid.Location = new System.Drawing.Point(431, 149);
            this.lbLAlarmHumid.Name = "lbLAlarmHumid";
            this.lbLAlarmHumid.Size = new System.Drawing.Size(69, 23);
            // 
            // btnLClearHumid
            // 
            this.btnLClearHumid.Location = new System.Drawing.Point(506, 148);
            this.btnLClearHumid.Name = "btnLClearHumid";
            this.btnLClearHumid.Size = new System.Drawing.Size(88, 23);
            this.btnLClearHumid.TabIndex = 182;
            this.btnLClearHumid.Tag = "Humidity";
            this.btnLClearHumid.Text = "Clear Latch";
            this.btnLClearHumid.Click += new System.EventHandler(this.Clear_Low_Latch);
            // 
            // lbLAlarmTemp
            // 
            this.lbLAlarmTemp.BackColor = System.Drawing.Color.Red;
            this.lbLAlarmTemp.Location = new System.Drawing.Point(431, 181);
            this.lbLAlarmTemp.Name = "lbLAlarmTemp";
            this.lbLAlarmTemp.Size = new System.Drawing.Size(69, 23);
            // 
            // btnLClearTemp
            // 
            this.btnLClearTemp.Location = new System.Drawing.Point(506, 181);
            this.btnLClearTemp.Name = "btnLClearTemp";
            this.btnLClearTemp.Size = new System.Drawing.Size(88, 23);
            this.btnLClearTemp.TabIndex = 181;
            this.btnLClearTemp.Tag = "Temperature";
            this.btnLClearTemp.Text = "Clear Latch";
            this.btnLClearTemp.Click += new System.EventHandler(this.Clear_Low_Latch);
            // 
            // lbLAlm
            // 
            this.lbLAlm.Location = new System.Drawing.Point(428, 8);
            this.lbLAlm.Name = "lbLAlm";
            this.lbLAlm.Size = new System.Drawing.Size(76, 19);
            this.lbLAlm.Text = "Low Alarm ";
            // 
            // btnHClearCO2
            // 
            this.btnHClearCO2.Location = new System.Drawing.Point(682, 59);
            this.btnHClearCO2.Name = "btnHClearCO2";
            this.btnHClearCO2.Size = new System.Drawing.Size(88, 23);
            this.btnHClearCO2.TabIndex = 156;
            this.btnHClearCO2.Tag = "CO2";
            this.btnHClearCO2.Text = "Clear Latch";
            this.btnHClearCO2.Click += new System.EventHandler(this.Clear_High_Latch);
            // 
            // lbHAlarmDew
            // 
            this.lbHAlarmDew.BackColor = System.Drawing.Color.Red;
            this.lbHAlarmDew.Location = new System.Drawing.Point(607, 221);
            this.lbHAlarmDew.Name = "lbHAlarmDew";
            this.lbHAlarmDew.Size = new System.Drawing.Size(69, 23);
            // 
            // btnHClearDew
            // 
            this.btnHClearDew.Location = new System.Drawing.Point(682, 221);
            this.btnHClearDew.Name = "btnHClearDew";
            this.btnHClearDew.Size = new System.Drawing.Size(88, 23);
            this.btnHClearDew.TabIndex = 155;
            this.btnHClearDew.Tag = "Dew";
            this.btnHClearDew.Text = "Clear Latch";
            this.btnHClearDew.Click += new System.EventHandler(this.Clear_High_Latch);
            // 
            // lbHAlarmHumid
            // 
            this.lbHAlarmHumid.BackColor = System.Drawing.Color.Red;
            this.lbHAlarmHumid.Location = new System.Drawing.Point(607, 149);
            this.lbHAlarmHumid.Name = "lbHAlarmHumid";
            this.lbHAlarmHumid.Size = new System.Drawing.Size(69, 23);
            // 
            // btnHClearHumid
            // 
            this.btnHClearHumid.Location = new System.Drawing.Point(682, 148);
            this.btnHClearHumid.Name = "btnHClearHumid";
            this.btnHClearHumid.Size = new System.Drawing.Size(88, 23);
            this.btnHClearHumid.TabIndex = 154;
            this.btnHClearHumid.Tag = "Humidity";
            this.btnHClearHumid.Text = "Clear Latch";
            this.btnHClearHumid.Click += new System.EventHandler(this.Clear_High_Latch);
            // 
            // lbHAlarmTemp
            // 
            this.lbHAlarmTemp.BackColor = System.Drawing.Color.Red;
            this.lbHAlarmTemp.Location = new System.Drawing.Point(607, 181);
            this.lbHAlarmTemp.Name = "lbHAlarmTemp";
            this.lbHAlarmTemp.Size = new System.Drawing.Size(69, 23);
            // 
            // btnHClearTemp
            // 
            this.btnHClearTemp.Location = new System.Drawing.Point(682, 181);
            this.btnHClearTemp.Name = "btnHClearTemp";
            this.btnHClearTemp.Size = new System.Drawing.Size(88, 23);
            this.btnHClearTemp.TabIndex = 153;
            this.btnHClearTemp.Tag = "Temperature";
            this.btnHClearTemp.Text = "Clear Latch";
            this.btnHClearTemp.Click += new System.EventHandler(this.Clear_High_Latch);
            // 
            // lbHAlarmCO2
            // 
            this.lbHAlarmCO2.BackColor = System.Drawing.Color.Red;
            this.lbHAlarmCO2.Location = new System.Drawing.Point(607, 61);
            this.lbHAlarmCO2.Name = "lbHAlarmCO2";
            this.lbHAlarmCO2.Size = new System.Drawing.Size(69, 23);
            // 
            // btnHClearCO
            // 
            this.btnHClearCO.Location = new System.Drawing.Point(682, 30);
            this.btnHClearCO.Name = "btnHClearCO";
            this.btnHClearCO.Size = new System.Drawing.Size(88, 23);
            this.btnHClearCO.TabIndex = 152;
            this.btnHClearCO.Tag = "CO";
            this.btnHClearCO.Text = "Clear Latch";
            this.btnHClearCO.Click += new System.EventHandler(this.Clear_High_Latch);
            // 
            // lbHAlarmCO
            // 
            this.lbHAlarmCO.BackColor = System.Drawing.Color.Red;
            this.lbHAlarmCO.Location = new System.Drawing.Point(607, 30);
            this.lbHAlarmCO.Name = "lbHAlarmCO";
            this.lbHAlarmCO.Size = new System.Drawing.Size(69, 23);
            // 
            // lbHAlm
            // 
            this.lbHAlm.Location = new System.Drawing.Point(604, 8);
            this.lbHAlm.Name = "lbHAlm";
            this.lbHAlm.Size = new System.Drawing.Size(76, 19);
            this.lbHAlm.Text = "High Alarm ";
            // 
            // lbCO2
            // 
            this.lbCO2.Location = new System.Drawing.Point(3, 61);
            this.lbCO2.Name = "lbCO2";
            this.lbCO2.Size = new System.Drawing.Size(94, 19);
            this.lbCO2.Text = "CO2 (ppm)";
            // 
            // txtAICO2
            // 
            this.txtAICO2.Location = new System.Drawing.Point(167, 57);
            this.txtAICO2.Name = "txtAICO2";
            this.txtAICO2.Size = new System.Drawing.Size(99, 23);
            this.txtAICO2.TabIndex = 119;
            // 
            // picDTF
            // 
            this.picDTF.Image = ((System.Drawing.Image)(resources.GetObject("picDTF.Image")));
            this.picDTF.Location = new System.Drawing.Point(267, 221);
            this.picDTF.Name = "picDTF";
            this.picDTF.Size = new System.Drawing.Size(23, 23);
            this.picDTF.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // btnHumidityUp
            // 
            this.btnHumidityUp.Location = new System.Drawing.Point(300, 149);
            this.btnHumidityUp.Name = "btnHumidityUp";
            this.btnHumidityUp.Size = new System.Drawing.Size(21, 23);
            this.btnHumidityUp.TabIndex = 10;
            this.btnHumidityUp.Text = "+";
            this.btnHumidityUp.Click += new System.EventHandler(this.btnHumidityUp_Click);
            // 
            // txtAIHumid
            // 
            this.txtAIHumid.Location = new System.Drawing.Point(167, 149);
            this.txtAIHumid.Name = "txtAIHumid";
            this.txtAIHumid.Size = new System.Drawing.Size(99, 23);
            this.txtAIHumid.TabIndex = 7;
            // 
            // btnHumidityDown
            // 
            this.btnHumidityDown.Location = new System.Drawing.Point(321, 149);
            this.btnHumidityDown.Name = "btnHumidityDown";
            this.btnHumidityDown.Size = new System.Drawing.Size(21, 23);
            this.btnHumidityDown.TabIndex = 11;
            this.btnHumidityDown.Text = "-";
            this.btnHumidityDown.Click += new System.EventHandler(this.btnHumidityDown_Click);
            // 
            // picTF
            // 
            this.picTF.Image = ((System.Drawing.Image)(resources.GetObject("picTF.Image")));
            this.picTF.Location = new System.Drawing.Point(267, 185);
            this.picTF.Name = "picTF";
            this.picTF.Size = new System.Drawing.Size(23, 23);
            this.picTF.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // txtHumidityOffset
            // 
            this.txtHumidityOffset.Location = new System.Drawing.Point(342, 149);
            this.txtHumidityOffset.Name = "txtHumidityOffset";
            this.txtHumidityOffset.Size = new System.Drawing.Size(59, 23);
            this.txtHumidityOffset.TabIndex = 12;
            // 
            // picDT
            // 
            this.picDT.Image = ((System.Drawing.Image)(resources.GetObject("picDT.Image")));
            this.picDT.Location = new System.Drawing.Point(267, 221);
            this.picDT.Name = "picDT";
            this.picDT.Size = new System.Drawing.Size(23, 23);
            this.picDT.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lbHumidity
            // 
            this.lbHumidity.Location = new System.Drawing.Point(5, 153);
            this.lbHumidity.Name = "lbHumidity";
            this.lbHumidity.Size = new System.Drawing.Size(90, 19);
            this.lbHumidity.Text = "Humidity (%)";
            // 
            // txtAIDew
            // 
            this.txtAIDew.Location = new System.Drawing.Point(167, 221);
            this.txtAIDew.Name = "txtAIDew";
            this.txtAIDew.Size = new System.Drawing.Size(99, 23);
            this.txtAIDew.TabIndex = 8;
            // 
            // lbDew
            // 
            this.lbDew.Location = new System.Drawing.Point(7, 225);
            this.lbDew.Name = "lbDew";
            this.lbDew.Size = new System.Drawing.Size(149, 19);
            this.lbDew.Text = "Dew Point Temperature";
            // 
            // btnTemperatureUp
            // 
            this.btnTemperatureUp.Location = new System.Drawing.Point(300, 181);
            this.btnTemperatureUp.Name = "btnTemperatureUp";
            this.btnTemperatureUp.Size = new System.Drawing.Size(21, 23);
            this.btnTemperatureUp.TabIndex = 13;
            this.btnTemperatureUp.Text = "+";
            this.btnTemperatureUp.Click += new System.EventHandler(this.btnTemperatureUp_Click);
            // 
            // picT
            // 
            this.picT.Image = ((System.Drawing.Image)(resources.GetObject("picT.Image")));
            this.picT.Location = new System.Drawing.Point(267, 185);
            this.picT.Name = "picT";
            this.picT.Size = new System.Drawing.Size(23, 23);
            this.picT.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // btnTemperatureDown
            // 
            this.btnTemperatureDown.Location = new System.Drawing.Point(321, 181);
            this.btnTemperatureDown.Name = "btnTemperatureDown";
            this.btnTemperatureDown.Size = new System.Drawing.Size(21, 23);
            this.btnTemperatureDown.TabIndex = 14;
            this.btnTemperatureDown.Text = "-";
            this.btnTemperatureDown.Click += new System.EventHandler(this.btnTemperatureDown_Click);
            // 
            // txtTemperatureOffset
            // 
            this.txtTemperatureOffset.Location = new System.Drawing.Point(342, 181);
            this.txtTemperatureOffset.Name = "txtTemperatureOffset";
            this.txtTemperatureOffset.Size = new System.Drawing.Size(59, 23);
            this.txtTemperatureOffset.TabIndex = 15;
            // 
            // txtAITemp
            // 
            this.txtAITemp.Location = new System.Drawing.Point(167, 185);
            this.txtAITemp.Name = "txtAITemp";
            this.txtAITemp.Size = new System.Drawing.Size(99, 23);
            this.txtAITemp.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(3, 185);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(90, 19);
            this.label3.Text = "Temperature";
            // 
            // lbCO
            // 
            this.lbCO.Location = new System.Drawing.Point(3, 26);
            this.lbCO.Name = "lbCO";
            this.lbCO.Size = new System.Drawing.Size(94, 19);
            this.lbCO.Text = "CO (ppm)";
            // 
            // txtAICO
            // 
            this.txtAICO.Location = new System.Drawing.Point(167, 26);
            this.txtAICO.Name = "txtAICO";
            this.txtAICO.Size = new System.Drawing.Size(99, 23);
            this.txtAICO.TabIndex = 82;
            // 
            // rdo1th
            // 
            this.rdo1th.Location = new System.Drawing.Point(50, 0);
            this.rdo1th.Name = "rdo1th";
            this.rdo1th.Size = new System.Drawing.Size(48, 19);
            this.rdo1th.TabIndex = 6;
            this.rdo1th.TabStop = false;
            this.rdo1th.Text = "0.1";
            // 
            // rdo1
            // 
            this.rdo1.Checked = true;
            this.rdo1.Location = new System.Drawing.Point(0, 0);
            this.rdo1.Name = "rdo1";
            this.rdo1.Size = new System.Drawing.Size(44, 19);
            this.rdo1.TabIndex = 5;
            this.rdo1.Text = "1";
            // 
            // lbDegree
            // 
            this.lbDegree.Location = new System.Drawing.Point(300, 99);
            this.lbDegree.Name = "lbDegree";
            this.lbDegree.Size = new System.Drawing.Size(108, 19);
            this.lbDegree.Text = "Degree of offset";
            // 
            // tbAlarm
            // 
            this.tbAlarm.Controls.Add(this.lbCO2ppm);
            this.tbAlarm.Controls.Add(this.label13);
            this.tbAlarm.Controls.Add(this.label14);
            this.tbAlarm.Controls.Add(this.label15);
            this.tbAlarm.Controls.Add(this.lbCOppm);
            this.tbAlarm.Controls.Add(this.txtLLimitHumid);
            this.tbAlarm.Controls.Add(this.cboModeDew);
            this.tbAlarm.Controls.Add(this.txtHLimitDew);
            this.tbAlarm.Controls.Add(this.txtLLimitDew);
            this.tbAlarm.Controls.Add(this.cboModeCO2);
            this.tbAlarm.Controls.Add(this.txtHLimitCO2);
            this.tbAlarm.Controls.Add(this.txtLLimitTemp);
            this.tbAlarm.Controls.Add(this.cboModeHumid);
            this.tbAlarm.Controls.Add(this.txtHLimitHumid);
            this.tbAlarm.Controls.Add(this.cboModeTemp);
            this.tbAlarm.Controls.Add(this.txtHLimitTemp);
            this.tbAlarm.Controls.Add(this.cboModeCO);
            this.tbAlarm.Controls.Add(this.txtHLimitCO);
            this.tbAlarm.Controls.Add(this.btnSetAlarm);
            this.tbAlarm.Controls.Add(this.lbLowLimit);
            this.tbAlarm.Controls.Add(this.lbAlarmMode);
            this.tbAlarm.Controls.Add(this.lbHighLimit);
            this.tbAlarm.Location = new System.Drawing.Point(4, 25);
            this.tbAlarm.Name = "tbAlarm";
            this.tbAlarm.Size = new System.Drawing.Size(784, 339);
            this.tbAlarm.Text = "Alarm";
            // 
            // lbCO2ppm
            // 
            this.lbCO2ppm.Location = new System.Drawing.Point(12, 61);
            this.lbCO2ppm.Name = "lbCO2ppm";
            this.lbCO2ppm.Size = new System.Drawing.Size(94, 19);
            this.lbCO2ppm.Text = "CO2 (ppm)";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(10, 150);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(90, 19);
            this.label13.Text = "Humidity (%)";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(10, 214);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(158, 19);
            this.label14.Text = "Dew Point Temperature";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(10, 184);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(90, 19);
            this.label15.Text = "Temperature";
            // 
            // lbCOppm
            // 
            this.lbCOppm.Location = new System.Drawing.Point(12, 28);
            this.lbCOppm.Name = "lbCOppm";
            this.lbCOppm.Size = new System.Drawing.Size(94, 19);
            this.lbCOppm.Text = "CO (ppm)";
            // 
            // txtLLimitHumid
            // 
            this.txtLLimitHumid.Location = new System.Drawing.Point(284, 150);
            this.txtLLimitHumid.Name = "txtLLimitHumid";
            this.txtLLimitHumid.Size = new System.Drawing.Size(82, 23);
            this.txtLLimitHumid.TabIndex = 146;
            // 
            // cboModeDew
            // 
            this.cboModeDew.Items.Add("Disable");
            this.cboModeDew.Items.Add("Momentary");
            this.cboModeDew.Items.Add("Latch");
            this.cboModeDew.Location = new System.Drawing.Point(189, 210);
            this.cboModeDew.Name = "cboModeDew";
            this.cboModeDew.Size = new System.Drawing.Size(91, 23);
            this.cboModeDew.TabIndex = 144;
            // 
            // txtHLimitDew
            // 
            this.txtHLimitDew.Location = new System.Drawing.Point(372, 210);
            this.txtHLimitDew.Name = "txtHLimitDew";
            this.txtHLimitDew.Size = new System.Drawing.Size(82, 23);
            this.txtHLimitDew.TabIndex = 143;
            // 
            // txtLLimitDew
            // 
            this.txtLLimitDew.Location = new System.Drawing.Point(284, 210);
            this.txtLLimitDew.Name = "txtLLimitDew";
            this.txtLLimitDew.Size = new System.Drawing.Size(82, 23);
            this.txtLLimitDew.TabIndex = 142;
            // 
            // cboModeCO2
            // 
            this.cboModeCO2.Items.Add("Disable");
            this.cboModeCO2.Items.Add("Momentary");
            this.cboModeCO2.Items.Add("Latch");
            this.cboModeCO2.Location = new System.Drawing.Point(189, 57);
            this.cboModeCO2.Name = "cboModeCO2";
            this.cboModeCO2.Size = new System.Drawing.Size(91, 23);
            this.cboModeCO2.TabIndex = 140;
            // 
            // txtHLimitCO2
            // 
            this.txtHLimitCO2.Location = new System.Drawing.Point(372, 56);
            this.txtHLimitCO2.Name = "txtHLimitCO2";
            this.txtHLimitCO2.Size = new System.Drawing.Size(82, 23);
            this.txtHLimitCO2.TabIndex = 139;
            // 
            // txtLLimitTemp
            // 
            this.txtLLimitTemp.Location = new System.Drawing.Point(284, 180);
            this.txtLLimitTemp.Name = "txtLLimitTemp";
            this.txtLLimitTemp.Size = new System.Drawing.Size(82, 23);
            this.txtLLimitTemp.TabIndex = 138;
            // 
            // cboModeHumid
            // 
            this.cboModeHumid.Items.Add("Disable");
            this.cboModeHumid.Items.Add("Momentary");
            this.cboModeHumid.Items.Add("Latch");
            this.cboModeHumid.Location = new System.Drawing.Point(189, 149);
            this.cboModeHumid.Name = "cboModeHumid";
            this.cboModeHumid.Size = new System.Drawing.Size(91, 23);
            this.cboModeHumid.TabIndex = 136;
            // 
            // txtHLimitHumid
            // 
            this.txtHLimitHumid.Location = new System.Drawing.Point(372, 149);
            this.txtHLimitHumid.Name = "txtHLimitHumid";
            this.txtHLimitHumid.Size = new System.Drawing.Size(82, 23);
            this.txtHLimitHumid.TabIndex = 135;
            // 
            // cboModeTemp
            // 
            this.cboModeTemp.Items.Add("Disable");
            this.cboModeTemp.Items.Add("Momentary");
            this.cboModeTemp.Items.Add("Latch");
            this.cboModeTemp.Location = new System.Drawing.Point(189, 180);
            this.cboModeTemp.Name = "cboModeTemp";
            this.cboModeTemp.Size = new System.Drawing.Size(91, 23);
            this.cboModeTemp.TabIndex = 132;
            // 
            // txtHLimitTemp
            // 
            this.txtHLimitTemp.Location = new System.Drawing.Point(372, 179);
            this.txtHLimitTemp.Name = "txtHLimitTemp";
            this.txtHLimitTemp.Size = new System.Drawing.Size(82, 23);
            this.txtHLimitTemp.TabIndex = 131;
            // 
            // cboModeCO
            // 
            this.cboModeCO.Items.Add("Disable");
            this.cboModeCO.Items.Add("Momentary");
            this.cboModeCO.Items.Add("Latch");
            this.cboModeCO.Location = new System.Drawing.Point(189, 28);
            this.cboModeCO.Name = "cboModeCO";
            this.cboModeCO.Size = new System.Drawing.Size(91, 23);
            this.cboModeCO.TabIndex = 128;
            // 
            // txtHLimitCO
            // 
            this.txtHLimitCO.Location = new System.Drawing.Point(372, 28);
            this.txtHLimitCO.Name = "txtHLimitCO";
            this.txtHLimitCO.Size = new System.Drawing.Size(82, 23);
            this.txtHLimitCO.TabIndex = 127;
            // 
            // btnSetAlarm
            // 
            this.btnSetAlarm.Location = new System.Drawing.Point(284, 255);
            this.btnSetAlarm.Name = "btnSetAlarm";
            this.btnSetAlarm.Size = new System.Drawing.Size(175, 28);
            this.btnSetAlarm.TabIndex = 126;
            this.btnSetAlarm.Text = "Set Alarm Configurations";
            this.btnSetAlarm.Click += new System.EventHandler(this.btnSetAlarm_Click);
            // 
            // lbLowLimit
            // 
            this.lbLowLimit.Location = new System.Drawing.Point(286, 5);
            this.lbLowLimit.Name = "lbLowLimit";
            this.lbLowLimit.Size = new System.Drawing.Size(77, 20);
            this.lbLowLimit.Text = "Low Limit";
            this.lbLowLimit.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbAlarmMode
            // 
            this.lbAlarmMode.Location = new System.Drawing.Point(189, 5);
            this.lbAlarmMode.Name = "lbAlarmMode";
            this.lbAlarmMode.Size = new System.Drawing.Size(83, 20);
            this.lbAlarmMode.Text = "Alarm Mode";
            this.lbAlarmMode.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbHighLimit
            // 
            this.lbHighLimit.Location = new System.Drawing.Point(372, 5);
            this.lbHighLimit.Name = "lbHighLimit";
            this.lbHighLimit.Size = new System.Drawing.Size(77, 20);
            this.lbHighLimit.Text = "High Limit";
            this.lbHighLimit.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // tbWDT
            // 
            this.tbWDT.Location = new System.Drawing.Point(4, 25);
            this.tbWDT.Name = "tbWDT";
            this.tbWDT.Size = new System.Drawing.Size(784, 339);
            this.tbWDT.Text = "Host WDT";
            // 
            // tbLogger
            // 
            this.tbLogger.Location = new System.Drawing.Point(4, 25);
            this.tbLogger.Name = "tbLogger";
            this.tbLogger.Size = new System.Drawing.Size(784, 339);
            this.tbLogger.Text = "Data Logger";
            // 
            // tbSystem
            // 
            this.tbSystem.Controls.Add(this.btnEdit);
            this.tbSystem.Controls.Add(this.panelSys);
            this.tbSystem.Location = new System.Drawing.Point(4, 25);
            this.tbSystem.Name = "tbSystem";
            this.tbSystem.Size = new System.Drawing.Size(784, 339);
            this.tbSystem.Text = "System";
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(683, 294);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(89, 42);
            this.btnEdit.TabIndex = 174;
            this.btnEdit.Text = "Edit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // panelSys
            // 
            this.panelSys.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelSys.Controls.Add(this.lbSec);
            this.panelSys.Controls.Add(this.txtBuzzer);
            this.panelSys.Controls.Add(this.lbAlmBuzzer);
            this.panelSys.Controls.Add(this.trkBuzzer);
            this.panelSys.Controls.Add(this.lbLCD);
            this.panelSys.Controls.Add(this.ckBaseLine);
            this.panelSys.Controls.Add(this.lbBackLigh);
            this.panelSys.Controls.Add(this.txtBackLight);
            this.panelSys.Controls.Add(this.trkBackLight);
            this.panelSys.Enabled = false;
            this.panelSys.Location = new System.Drawing.Point(14, 22);
            this.panelSys.Name = "panelSys";
            this.panelSys.Size = new System.Drawing.Size(647, 278);
            // 
            // lbSec
            // 
            this.lbSec.Location = new System.Drawing.Point(241, 147);
            this.lbSec.Name = "lbSec";
            this.lbSec.Size = new System.Drawing.Size(79, 19);
            this.lbSec.Text = "0~250 Sec";
            // 
            // txtBuzzer
            // 
            this.txtBuzzer.Location = new System.Drawing.Point(150, 143);
            this.txtBuzzer.Name = "txtBuzzer";
            this.txtBuzzer.Size = new System.Drawing.Size(75, 23);
            this.txtBuzzer.TabIndex = 184;
            // 
            // lbAlmBuzzer
            // 
            this.lbAlmBuzzer.Location = new System.Drawing.Point(30, 144);
            this.lbAlmBuzzer.Name = "lbAlmBuzzer";
            this.lbAlmBuzzer.Size = new System.Drawing.Size(94, 19);
            this.lbAlmBuzzer.Text = "Alarm Buzzer";
            // 
            // trkBuzzer
            // 
            this.trkBuzzer.Location = new System.Drawing.Point(17, 166);
            this.trkBuzzer.Maximum = 251;
            this.trkBuzzer.Name = "trkBuzzer";
            this.trkBuzzer.Size = new System.Drawing.Size(591, 35);
            this.trkBuzzer.TabIndex = 183;
            this.trkBuzzer.ValueChanged += new System.EventHandler(this.trkBuzzer_ValueChanged_1);
            // 
            // lbLCD
            // 
            this.lbLCD.Location = new System.Drawing.Point(25, 65);
            this.lbLCD.Name = "lbLCD";
            this.lbLCD.Size = new System.Drawing.Size(110, 19);
            this.lbLCD.Text = "LCD Back Light";
            // 
            // ckBaseLine
            // 
            this.ckBaseLine.Location = new System.Drawing.Point(17, 6);
            this.ckBaseLine.Name = "ckBaseLine";
            this.ckBaseLine.Size = new System.Drawing.Size(357, 21);
            this.ckBaseLine.TabIndex = 124;
            this.ckBaseLine.Text = "Automatic baseline correction for CO2 measurement";
            // 
            // lbBackLigh
            // 
            this.lbBackLigh.Location = new System.Drawing.Point(254, 70);
            this.lbBackLigh.Name = "lbBackLigh";
            this.lbBackLigh.Size = new System.Drawing.Size(51, 19);
            this.lbBackLigh.Text = "0~255";
            // 
            // txtBackLight
            // 
            this.txtBackLight.Location = new System.Drawing.Point(162, 66);
            this.txtBackLight.Name = "txtBackLight";
            this.txtBackLight.Size = new System.Drawing.Size(75, 23);
            this.txtBackLight.TabIndex = 123;
            this.txtBackLight.Text = "255";
            // 
            // trkBackLight
            // 
            this.trkBackLight.Location = new System.Drawing.Point(17, 88);
            this.trkBackLight.Maximum = 255;
            this.trkBackLight.Name = "trkBackLight";
            this.trkBackLight.Size = new System.Drawing.Size(591, 48);
            this.trkBackLight.TabIndex = 122;
            this.trkBackLight.ValueChanged += new System.EventHandler(this.trkBackLight_ValueChanged);
            // 
            // tbEvent
            // 
            this.tbEvent.Controls.Add(this.ckLogOption);
            this.tbEvent.Controls.Add(this.btnSaveEvent);
            this.tbEvent.Controls.Add(this.lstEvent);
            this.tbEvent.Controls.Add(this.btnClear);
            this.tbEvent.Location = new System.Drawing.Point(4, 25);
            this.tbEvent.Name = "tbEvent";
            this.tbEvent.Size = new System.Drawing.Size(784, 339);
            this.tbEvent.Text = "Event Log";
            // 
            // ckLogOption
            // 
            this.ckLogOption.Location = new System.Drawing.Point(315, 315);
            this.ckLogOption.Name = "ckLogOption";
            this.ckLogOption.Size = new System.Drawing.Size(147, 15);
            this.ckLogOption.TabIndex = 114;
            this.ckLogOption.Text = "Log All Commands";
            // 
            // btnSaveEvent
            // 
            this.btnSaveEvent.Location = new System.Drawing.Point(3, 313);
            this.btnSaveEvent.Name = "btnSaveEvent";
            this.btnSaveEvent.Size = new System.Drawing.Size(177, 23);
            this.btnSaveEvent.TabIndex = 113;
            this.btnSaveEvent.Text = "Save to path\\log_report\\";
            this.btnSaveEvent.Click += new System.EventHandler(this.btnSaveEvent_Click);
            // 
            // lstEvent
            // 
            this.lstEvent.Location = new System.Drawing.Point(3, 3);
            this.lstEvent.Name = "lstEvent";
            this.lstEvent.Size = new System.Drawing.Size(766, 290);
            this.lstEvent.TabIndex = 109;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(186, 312);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(102, 23);
            this.btnClear.TabIndex = 107;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // tbAbout
            // 
            this.tbAbout.Controls.Add(this.lstAbout);
            this.tbAbout.Location = new System.Drawing.Point(4, 25);
            this.tbAbout.Name = "tbAbout";
            this.tbAbout.Size = new System.Drawing.Size(784, 339);
            this.tbAbout.Text = "About";
            // 
            // lstAbout
            // 
            this.lstAbout.Location = new System.Drawing.Point(11, 8);
            this.lstAbout.Name = "lstAbout";
            this.lstAbout.Size = new System.Drawing.Size(755, 322);
            this.lstAbout.TabIndex = 0;
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(3, 377);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(126, 28);
            this.btnExit.TabIndex = 133;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 411);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(798, 24);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // tbBlueTooth
            // 
            this.tbBlueTooth.Location = new System.Drawing.Point(4, 25);
            this.tbBlueTooth.Name = "tbBlueTooth";
            this.tbBlueTooth.Size = new System.Drawing.Size(784, 339);
            this.tbBlueTooth.Text = "Blue Tooth ";
            // 
            // frmDL302
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(798, 435);
            this.Controls.Add(this.tabAI);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.statusBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDL302";
            this.Text = "frmDL302";
            this.Load += new System.EventHandler(this.frmDL302_Load);
            this.Activated += new System.EventHandler(this.frmDL302_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDL302_Closing);
            this.tbDO.ResumeLayout(false);
            this.panelDO.ResumeLayout(false);
            this.tabAI.ResumeLayout(false);
            this.tbConfiguration.ResumeLayout(false);
            this.tbAI.ResumeLayout(false);
            this.tbAlarm.ResumeLayout(false);
            this.tbSystem.ResumeLayout(false);
            this.panelSys.ResumeLayout(false);
            this.tbEvent.ResumeLayout(false);
            this.tbAbout.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
