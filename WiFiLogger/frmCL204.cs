/*
 * Builds a modal window that configures and monitors a CL204, CL207 or CL208 sensor module reached
 * through a CIO object. The constructor picks the channel numbering from the model name in the
 * module ID and embeds the shared configuration, watchdog and logger controls. Load then reads the
 * alarm, buzzer and offset settings from the module. After the first activation, a one-shot timer
 * starts RunMonitor, a loop on the UI thread that polls readings, alarm flags and DO state until
 * runFlag is cleared. The button handlers write settings through AIProtocol and mostly read them
 * back, so the fields show what the module holds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// Summary description for frmCL204.
    /// </summary>
    public class frmCL204 : System.Windows.Forms.Form
    {
        private TabPage tbDO;
        private TabControl tabAI;
        private TabPage tbConfiguration;
        private Button btnSetting;
        private TabPage tbWDT;
        private TabPage tbEvent;
        private CheckBox ckLogOption;
        private Button btnSaveEvent;
        private ListBox lstEvent;
        private Button btnClear;
        private TabPage tbAbout;
        private ListBox lstAbout;
        private Button btnExit;
        private StatusBar statusBar;
        private RadioButton rdo_SA;
        private RadioButton rdo_PO;
        private RadioButton rdo_DO;
        private Button btnSafeValue;
        private Button btnPowerOn;
        private TabPage tbSystem;
        private Button btnEdit;
        private Panel panelDO;
        private CheckBox cKDO;
        private Label lbDO;
        private TabPage tbAlarm;
        private TabPage tbAI;
        private Button btnHClearHCHO;
        private Label lbHAlarmDew;
        private Button btnHClearDew;
        private Label lbHAlarmHumid;
        private Button btnHClearHumid;
        private Label lbHAlarmTemp;
        private Button btnHClearTemp;
        private Label lbHAlarmHCHO;
        private Label lbHAlm;
        private Label lbTVOC;
        private TextBox txtAIHCHO;
        private PictureBox picDTF;
        private Button btnHumidityUp;
        private TextBox txtAIHumid;
        private Button btnHumidityDown;
        private TextBox txtHumidityOffset;
        private PictureBox picDT;
        private Label lbHumidity;
        private TextBox txtAIDew;
        private Label lbDew;
        private RadioButton rdo1th;
        private RadioButton rdo1;
        private Panel panel1;
        private Label lbDegree;

        private System.ComponentModel.IContainer components =null;

        /// <summary>
        /// Set only after RunMonitor returns from inside timer1_Tick; frmCL204_Closing clears it
        /// along with the other activation flags.
        /// </summary>
        private bool timerActived = false;
        private Label lbHCHOppb;
        private Label label13;
        private Label label14;
        private Label label15;
        private TextBox txtLLimitHumid;
        private ComboBox cboModeDew;
        private TextBox txtHLimitDew;
        private TextBox txtLLimitDew;
        private ComboBox cboModeHCHO;
        private TextBox txtHLimitHCHO;
        private TextBox txtLLimitTemp;
        private ComboBox cboModeHumid;
        private TextBox txtHLimitHumid;
        private ComboBox cboModeTemp;
        private TextBox txtHLimitTemp;
        private Button btnSetAlarm;
        private Label lbLowLimit;
        private Label lbAlarmMode;
        private Label lbHighLimit;
        private Label lbLAlarmDew;
        private Button btnLClearDew;
        private Label lbLAlarmHumid;
        private Button btnLClearHumid;
        private Label lbLAlarmTemp;
        private Button btnLClearTemp;
        private Label lbLAlm;
        private PictureBox picTF;
        private PictureBox picT;
        private TextBox txtAITemp;
        private Label label11;
        private Button btnHCHO_Up_Offset;
        private Button btnHCHO_Down_Offset;
        private TextBox txtHCHOOffset;
        private RadioButton rdoC;
        private RadioButton rdoF;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private Label label5;
        private Button btnTemperatureUp;
        private Button btnTemperatureDown;
        private TextBox txtTemperatureOffset;
        private byte useTT = 0;
        private byte useFF = 0;
        private Label label3;
        private CheckBox ckHDew;
        private CheckBox ckHTem;
        private CheckBox ckHHum;
        private CheckBox ckHHCHO;
        private TabPage tbLogger;
        private Panel panelSys;
        private ComboBox cboBuzzer;
        private Label lbSec;
        private TextBox txtBuzzer;
        private Label lbAlmBuzzer;
        private CheckBox ckBaseLine;
        private Button btnTVOC_Up_Offset;
        private Button btnTVOC_Down_Offset;
        private TextBox txtTVOCOffset;
        private Button btnHClearTVOC;
        private Label lbHAlarmTVOC;
        private Label lbHCHO;
        private TextBox txtAITVOC;
        private CheckBox ckHTVOC;
        private Label lbTVOCppb;
        private ComboBox cboModeTVOC;
        private TextBox txtHLimitTVOC;
        private Timer timer1;

        private bool hasWDT = false;
        private bool multiTypeCode = false;
        /// <summary>
        /// Low two bits of the module's FF value, stored by LoadConfig.
        /// </summary>
        private Int16 useDataFormat=0;

        /// <summary>
        /// Name and version of this assembly, filled in by the constructor.
        /// </summary>
        public string assemName = string.Empty;
        public string assemVer = string.Empty;

        /// <summary>
        /// frmActivated limits start-up to the first Activated event. activated gates
        /// OnConfigEvent, OnExceptionMessage and DO writes, and is briefly cleared while the form
        /// changes cKDO itself.
        /// </summary>
        private bool frmActivated = false;
        private bool activated = false;
        /// <summary>
        /// Keeps RunMonitor looping; clearing it from any handler ends the loop at its next check.
        /// </summary>
        private bool runFlag = false;
        /// <summary>
        /// Copy of the constructor's offline flag, passed to each embedded control.
        /// </summary>
        private bool OfflineFlag = false;
        /// <summary>
        /// Capability options handed to ConfigCtrl; ConfigID forces supportModuleTypeCode to false
        /// before the control is built.
        /// </summary>
        private bool supportParity = true;
        private bool supportDelay = true;
        private bool supportModbusEngineer = false;
        private bool supportModuleTypeCode = true;

        /// <summary>
        /// True while the System tab's panel is unlocked for editing by btnEdit.
        /// </summary>
        private bool editable = false;

        /// <summary>
        /// Module channel numbers. The defaults are the CL204 layout, and ConfigID renumbers them
        /// for CL207 and CL208 before any read or write uses them.
        /// </summary>
        private short ChHCHO = 0;
        private short ChTVOC = 1;
        private short ChHumid = 2;
        private short ChTempC = 3;
        private short ChTempF = 4;
        private short ChDewC = 5;
        private short ChDewF = 6;

        /// <summary>
        /// One-element bit arrays. doBit holds the DO state set with cKDO; powerOnBit and safeBit
        /// hold the unpacked power-on and safe values. Element j stands for DO channel j.
        /// </summary>
        private byte[] doBit = new byte[1];
        /// <summary>
        /// Last power-on and safe masks read from or written to the module.
        /// </summary>
        private UInt16 powerONValue = 0;
        private UInt16 safeValue = 0;
        public byte[] powerOnBit = new byte[1];
        public byte[] safeBit = new byte[1];

        /// <summary>
        /// Shared controls that ConfigID places in the Configuration, Host WDT and Logger tabs.
        /// </summary>
        ConfigCtrl ioConfig;
        WDTCtrl wdt;
        logCtrl log;

        /// <summary>
        /// Communication object for the module; every AIProtocol call in this form goes through it.
        /// </summary>
        private CIO gIO;
        private bool useDegreeF = false;

        public frmCL204(CIO io,bool ifOffline)
        {
            InitializeComponent();

            // Records this plugin assembly's name and version.
            System.Reflection.Assembly assm = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName name = assm.GetName();
            assemName = name.Name;
            assemVer = name.Version.ToString();

            gIO=io;
            // The offline flag is written onto the shared CIO object as well as into OfflineFlag.
            gIO.isOffline = ifOffline;

            // Subscribed before ConfigID runs; frmCL204_Closing removes the same three handlers.
            EventCenter.doConfigEvent += new EventCenter.ConfigEventHandler(this.OnConfigEvent);
            EventCenter.ExceptionEvent += new EventCenter.ExceptionHandler(OnExceptionMessage);
            EventCenter.ProtocolChangedEvent += new EventCenter.ProtocolChangedHandler(OnProtocolChanged);

            // An exception from ConfigID is reported through EventCenter, and the constructor
            // still completes.
            try
            {
                OfflineFlag = ifOffline;

                ConfigID();

            }
            catch (System.Exception msg)
            {
                EventCenter.Raise(msg.Message, "Init UI failed ");
            }
        }
        /// <summary>
        /// Chooses the channel layout by searching the module ID for a model name. The checks run
        /// in the order CL204, CL207, CL208 and the first match wins. An ID matching none of them
        /// keeps the CL204 defaults. Afterwards the shared controls are built and placed, and the
        /// Event Log page is removed outside debug mode.
        /// </summary>
        private void ConfigID()
        {
            if (this.ID.IndexOf("CL204") >= 0)
            {
                ChHCHO = 0;
                ChTVOC = 1;
                ChHumid = 2;
                ChTempC = 3;
                ChTempF = 4;
                ChDewC = 5;
                ChDewF = 6;
            }
            else if (this.ID.IndexOf("CL207") >= 0)
            {
                // CL207 has no TVOC channel, so the remaining channels move down by one and every
                // TVOC control is hidden. ChTVOC keeps its default of 1, but the reads and writes
                // skip TVOC whenever the ID contains CL207.
                ChHCHO = 0;
                ChHumid = 1;
                ChTempC = 2;
                ChTempF = 3;
                ChDewC = 4;
                ChDewF = 5;
                lbTVOC.Visible = false;
                txtAITVOC.Visible = false;
                btnTVOC_Down_Offset.Visible = false;
                btnTVOC_Up_Offset.Visible = false;
                txtTVOCOffset.Visible = false;
                lbHAlarmTVOC.Visible = false;
                btnHClearTVOC.Visible = false;
                lbTVOCppb.Visible = false;
                cboModeTVOC.Visible = false;
                txtHLimitTVOC.Visible = false;
                ckHTVOC.Visible = false;
            }
            else if (this.ID.IndexOf("CL208")>=0)
            {
                // CL208 has TVOC in place of HCHO. TVOC takes channel 0, and each TVOC control is
                // moved onto the position of its HCHO counterpart, which is hidden, so the rows
                // show no gap.
                ChTVOC = 0;
                ChHumid = 1;
                ChTempC = 2;
                ChTempF = 3;
                ChDewC = 4;
                ChDewF = 5;

                lbTVOC.Location = lbHCHO.Location;
                lbHCHO.Visible = false;

                txtAITVOC.Location = txtAIHCHO.Location;
                txtAIHCHO.Visible = false;

                btnTVOC_Down_Offset.Location = btnHCHO_Down_Offset.Location;
                btnHCHO_Down_Offset.Visible = false;

                btnTVOC_Up_Offset.Location = btnHCHO_Up_Offset.Location;
                btnHCHO_Up_Offset.Visible = false;

                txtTVOCOffset.Location = txtHCHOOffset.Location;
                txtHCHOOffset.Visible = false;

                lbHAlarmTVOC.Location = lbHAlarmHCHO.Location;
                lbHAlarmHCHO.Visible = false;

                btnHClearTVOC.Location = btnHClearHCHO.Location;
                btnHClearHCHO.Visible = false;

                lbTVOCppb.Location = lbHCHOppb.Location;
                lbHCHOppb.Visible = false;

                cboModeTVOC.Location = cboModeHCHO.Location;
                cboModeHCHO.Visible = false;

                txtHLimitTVOC.Location = txtHLimitHCHO.Location;
                txtHLimitHCHO.Visible = false;

                ckHTVOC.Location=ckHHCHO.Location;
                ckHHCHO.Visible = false;
            }
            // Overrides the field's initial true before ConfigCtrl receives the flags.
            this.supportModuleTypeCode = false;
            this.ioConfig = new ConfigCtrl(gIO, this.OfflineFlag,
                supportParity, supportDelay,supportModbusEngineer, supportModuleTypeCode);
            // TabPages[0] is the Configuration page, the first page InitializeComponent adds to
            // tabAI.
            this.tabAI.TabPages[0].Controls.Add(this.ioConfig);

            this.wdt = new WDTCtrl(gIO, this.OfflineFlag);

            // Finds the Host WDT page by name. The loop stops at the page named tbWDT, which
            // InitializeComponent adds, so j is its index.
            int j = 0;
            foreach (TabPage tabPage in this.tabAI.TabPages)
            {
                if (tabPage.Name == "tbWDT")
                {
                    break;
                }
                j++;
            }

            this.tabAI.TabPages[j].Controls.Add(this.wdt);
            wdt.Top = 0;

            this.log = new logCtrl(gIO, this.OfflineFlag);
            this.tbLogger.Controls.Add(this.log);

            // Outside debug mode the Event Log page is found by name the same way and removed.
            // lstEvent still exists, so OnConfigEvent can keep adding to it.
            if (this.gIO.ifDebug == 0)
            {
                j = 0;
                foreach (TabPage tabPage in this.tabAI.TabPages)
                {
                    if (tabPage.Name == "tbEvent")
                    {
                        break;
                    }
                    j++;
                }
                this.tabAI.TabPages.RemoveAt(j);
            }
        }



        private void OnProtocolChanged(int protocol)
        {
            if(gIO.isRemote)
            {}
        }
        /// <summary>
        /// Polling loop that runs on the UI thread inside timer1_Tick. Each pass reads the analog
        /// values, refreshes the DO state and alarm indicators, and then updates the logger and
        /// watchdog status, with 2 ms pauses between steps. Application.DoEvents at the end of each
        /// pass lets clicks and closing be handled, and that is how runFlag gets cleared. Any
        /// exception sets runFlag false, and nothing in this form starts the loop again.
        /// </summary>
        private void RunMonitor()
        {
            int stage = 0;

            while (runFlag)
            {
                try
                {
                    ReadAI();
                    stage=0;
                    System.Threading.Thread.Sleep(2);

                    // UpdateAlarmDO runs before getDOAlarmON, so the DO checkbox and buttons
                    // reflect the current radio choice before the alarm indicators are coloured.
                    this.UpdateAlarmDO();
                    this.getDOAlarmON();
                    stage = 1;
                    System.Threading.Thread.Sleep(2);

                    this.log.UpdateLogStatus();
                    stage = 2;
                    System.Threading.Thread.Sleep(2);

                    stage = 3;
                    System.Threading.Thread.Sleep(2);
                    wdt.UpdateWDT();

                    stage = 4;
                    // Offline runs add a further 10 ms pause to each pass.
                    if (gIO.isOffline)
                        System.Threading.Thread.Sleep(10);

                    Application.DoEvents();
                }
                catch (System.Exception)
                {
                    runFlag = false;
                }
            }
        }
        /// <summary>
        /// Shows exception text only while the form is active. MessageBox.Show takes text and then
        /// caption, so exceptionSource is the body and msg the title.
        /// </summary>
        private void OnExceptionMessage(string exceptionSource, string msg)
        {
            if (activated)
            {
                MessageBox.Show(exceptionSource, msg);
            }
        }

        /// <summary>
        /// Routes EventCenter messages by grade while the form is active. Grades 0 and 4 go to the
        /// status bar, and grade 0 also goes into the event list when Log All Commands is checked.
        /// Grades 1, 3 and 5 show a message box and are logged. Grade 2 stops monitoring and closes
        /// the form. Any other grade is ignored.
        /// </summary>
        private void OnConfigEvent(int grade, string title, string message)
        {
            if (activated)
            {
                switch (grade)
                {
                    case 0://Event
                    case 4://Status
                        if (ckLogOption.Checked)
                        {
                            if (grade == 0) lstEvent.Items.Add(title + "==>" + message);
                        }
                        this.statusBar.Text = title + "==>" + message;
                        break;
                    case 1://Alert
                        MessageBox.Show(message, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                    // A grade-2 event ends RunMonitor and closes the dialog; it is added to the
                    // list only when Log All Commands is checked.
                    case 2:
                        if (ckLogOption.Checked) lstEvent.Items.Add(title + "==>" + message);
                        MessageBox.Show(Var.communicationConfigInfo, message);
                        runFlag = false;
                        base.Close();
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

                // Pumps pending UI messages so the status bar and list update at once.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Pushes the Configuration tab's settings to the module with a change code of 0. A nonzero
        /// result stops monitoring and closes the form; success reloads the configuration and the
        /// alarm fields.
        /// </summary>
        private void btnSetting_Click(object sender, System.EventArgs e)
        {
            try
            {
                byte configChange = 0;
                Int16 status = 0;

                status = this.ioConfig.UpdateModuleConfig(configChange);

                if (status != 0)
                {
                    runFlag = false;
                    base.Close();
                }
                else
                {
                    this.LoadConfig(gIO);
                }
            }
            catch (System.Exception msg)
            {
                EventCenter.Raise(msg.Message, "Show type code error");
            }

        }

        /// <summary>
        /// Makes io the current IO object and keeps the low two bits of its FF value in
        /// useDataFormat; for example, FF 0x06 gives 2. It then refreshes the Alarm tab from the
        /// module.
        /// </summary>
        private void LoadConfig(CIO io)
        {
            this.gIO = io;

            int protocalSelect = 0;
            if(gIO.isRemote)
                protocalSelect = gIO.wantSetProtocol;
            else
                protocalSelect = gIO.useProtocol;

            useDataFormat = (Int16)(gIO.FF & 0x03);
            this.GetAlarmConfig();
        }

        /// <summary>
        /// Writes each event-list line in order to the document log under this module's ID. An
        /// exception stops the loop and is reported through EventCenter.
        /// </summary>
        private void btnSaveEvent_Click(object sender, System.EventArgs e)
        {
            try
            {
                for (int j = 0; j < lstEvent.Items.Count; j++)
                {
                    Document.TLog(this.ID, lstEvent.Items[j].ToString());
                }
            }
            catch (System.Exception msg)
            {
                EventCenter.Raise(msg.Message, "Exception at SaveEventMessage");
            }
        }

        private void btnClear_Click(object sender, System.EventArgs e)
        {
            lstEvent.Items.Clear();
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            // Clearing runFlag ends RunMonitor's loop at its next check; Close then raises
            // Closing, which also unsubscribes the event handlers.
            runFlag = false;
            base.Close();
        }


        /// <summary>
        /// Module firmware as an integer; the title and the log file name show it as four hex
        /// digits.
        /// </summary>
        private int Firmware
        {
            get { return Utility.ToFirmware(gIO.module.Firmware); }
        }

        /// <summary>
        /// Module ID string; the model-specific branches test it with IndexOf for CL204, CL207 or
        /// CL208.
        /// </summary>
        private string ID
        {
            get { return gIO.module.ID; }
        }
        /// <summary>
        /// Channel counts reported by the module. AICh sizes the alarm flag arrays in getDOAlarmON,
        /// and DOCh bounds the DO bit loops.
        /// </summary>
        private Int16 AICh
        {
            get { return gIO.module.aiCh; }
        }

        private Int16 DOCh
        {
            get { return gIO.module.doCh; }
        }
        /// <summary>
        /// Reads each channel in turn and writes either its value or the word Error into the
        /// matching text box. HCHO is skipped for CL208 and TVOC for CL207, and both are shown as
        /// returned. Humidity, temperature and dew point are divided by 100 when gIO.useProtocol is
        /// above 0, so a raw 2534 becomes 25.34 before Float2Str formats it.
        /// </summary>
        private void ReadAI()
        {
            Int16 status = -1;
            Int16 dataFormat = 0;
            float aiValue = 0;
            Int16 hex = 0;
            // One CmdDebug object and the dataFormat of 0 are passed to every read in this pass.
            CmdDebug cmd = new CmdDebug("ReadAI");

            if (this.ID.IndexOf("CL208") < 0)
            {
                status = AIProtocol.ReadAI(gIO, ref cmd, ChHCHO, dataFormat, 14, ref aiValue, ref hex);
                if (status == 0)
                    txtAIHCHO.Text = aiValue.ToString();
                else
                    txtAIHCHO.Text = "Error";
            }

            if (this.ID.IndexOf("CL207") < 0)
            {
                status = AIProtocol.ReadAI(gIO, ref cmd, ChTVOC, dataFormat, 14, ref aiValue, ref hex);
                if (status == 0)
                    txtAITVOC.Text = aiValue.ToString();
                else
                    txtAITVOC.Text = "Error";
            }   

            status = AIProtocol.ReadAI(gIO, ref cmd, ChHumid, dataFormat, 14, ref aiValue, ref hex);

            if (status == 0)
            {
                if (gIO.useProtocol > 0)
                    txtAIHumid.Text = Utility.Float2Str(aiValue/100, 3, 2);
                else
                    txtAIHumid.Text = Utility.Float2Str(aiValue, 3, 2);
            }
            else
            {
                txtAIHumid.Text = "Error";
            }

            // Temperature and dew point each have separate C and F channels; only the pair
            // matching the selected unit is read.
            if (rdoC.Checked)
            {
                status = AIProtocol.ReadAI(gIO, ref cmd, ChTempC, dataFormat, 14, ref aiValue, ref hex);

                if (status == 0)
                {
                    if (gIO.useProtocol > 0)
                        txtAITemp.Text = Utility.Float2Str(aiValue/100, 3, 2);
                    else
                        txtAITemp.Text = Utility.Float2Str(aiValue, 3, 2);
                }
                else
                {
                    txtAITemp.Text = "Error";
                }

                status = AIProtocol.ReadAI(gIO, ref cmd, ChDewC, dataFormat, 14, ref aiValue, ref hex);

                if (status == 0)
                {
                    if (gIO.useProtocol > 0)
                        txtAIDew.Text = Utility.Float2Str(aiValue/100, 3, 2);
                    else
                        txtAIDew.Text = Utility.Float2Str(aiValue, 3, 2);
                }
                else
                {
                    txtAIDew.Text = "Error";
                }
            }
            else
            {
                status = AIProtocol.ReadAI(gIO, ref cmd, ChTempF, dataFormat, 14, ref aiValue, ref hex);

                if (status == 0)
                {
                    if (gIO.useProtocol > 0)
                        txtAITemp.Text = Utility.Float2Str(aiValue/100, 3, 2);
                    else
                        txtAITemp.Text = Utility.Float2Str(aiValue, 3, 2);
                }
                else
                {
                    txtAITemp.Text = "Error";
                }

                status = AIProtocol.ReadAI(gIO, ref cmd, ChDewF, dataFormat, 14, ref aiValue, ref hex);

                if (status == 0)
                {
                    if (gIO.useProtocol > 0)
                        txtAIDew.Text = Utility.Float2Str(aiValue/100, 3, 2);
                    else
                        txtAIDew.Text = Utility.Float2Str(aiValue, 3, 2);
                }
                else
                {
                    txtAIDew.Text = "Error";
                }
            }

            

        }

        private void btnSetAlarm_Click(object sender, EventArgs e)
        {
            UpdateAlarmConfig();
        }

        /// <summary>
        /// Writes each channel's alarm mode and limits from the Alarm tab, then the buzzer enable
        /// mask. It then reads everything back through GetAlarmConfig, so the fields show the
        /// module's values even where a write was refused.
        /// </summary>
        private void UpdateAlarmConfig()
        {
            float highLimit = 0;
            float lowLimit = 0;
            int alarmMode = 0;
            // Combo index 1 (Momentary) sends M and index 2 (Latch) sends L. Index 0 disables the
            // alarm instead, so D is never sent. An index of -1 (nothing selected) sends no mode
            // command, but the limits are still written.
            string[] modetag = { "D", "M", "L" };

            Int16 status = -1;
            CmdDebug cmd = new CmdDebug("");

            if (this.ID.IndexOf("CL208") < 0)
            {
                alarmMode = cboModeHCHO.SelectedIndex;
                if (alarmMode == 0)
                {
                    cmd = new CmdDebug("DisableAI_ChAlarm");
                    status = AIProtocol.DisableAI_ChAlarm(gIO, ref cmd, ChHCHO);
                }
                else if (alarmMode > 0)
                {
                    cmd = new CmdDebug("EnableAI_ChAlarmMode");
                    status = AIProtocol.EnableAI_ChAlarmMode(gIO, ref cmd, ChHCHO, modetag[alarmMode]);
                }

                // HCHO and TVOC get only a high limit, sent with limit type 1. Humidity,
                // temperature and dew point also get a low limit, sent with type 0.
                highLimit = Utility.Str2Float(txtHLimitHCHO.Text);
                cmd = new CmdDebug("Set_High_AlarmLimit");
                status = AIProtocol.SetDL30xAlarmLimit(gIO, ref cmd, ChHCHO, 1, highLimit);
            }

            if (this.ID.IndexOf("CL207") < 0)
            {
                alarmMode = cboModeTVOC.SelectedIndex;
                if (alarmMode == 0)
                {
                    cmd = new CmdDebug("DisableAI_ChAlarm");
                    status = AIProtocol.DisableAI_ChAlarm(gIO, ref cmd, ChTVOC);
                }
                else if (alarmMode > 0)
                {
                    cmd = new CmdDebug("EnableAI_ChAlarmMode");
                    status = AIProtocol.EnableAI_ChAlarmMode(gIO, ref cmd, ChTVOC, modetag[alarmMode]);
                }

                highLimit = Utility.Str2Float(txtHLimitTVOC.Text);
                cmd = new CmdDebug("Set_High_AlarmLimit");
                status = AIProtocol.SetDL30xAlarmLimit(gIO, ref cmd, ChTVOC, 1, highLimit);
            }

            alarmMode = cboModeHumid.SelectedIndex;
            if (alarmMode == 0)
            {
                cmd = new CmdDebug("DisableAI_ChAlarm");
                status = AIProtocol.DisableAI_ChAlarm(gIO, ref cmd, ChHumid);
            }
            else if (alarmMode > 0)
            {
                cmd = new CmdDebug("EnableAI_ChAlarmMode");
                status = AIProtocol.EnableAI_ChAlarmMode(gIO, ref cmd, ChHumid, modetag[alarmMode]);
            }

            highLimit = Utility.Str2Float(txtHLimitHumid.Text);
            cmd = new CmdDebug("Set_High_AlarmLimit");
            status = AIProtocol.SetDL30xAlarmLimit(gIO, ref cmd, ChHumid, 1, highLimit);
            lowLimit = Utility.Str2Float(txtLLimitHumid.Text);
            cmd = new CmdDebug("Set_Low_AlarmLimit");
            status = AIProtocol.SetDL30xAlarmLimit(gIO, ref cmd, ChHumid, 0, lowLimit);

            // Temperature mode and limits go to the C or F channel according to the selected unit;
            // the other unit's channel is left as it was.
            alarmMode = cboModeTemp.SelectedIndex;
            if (rdoC.Checked)
            {
                if (alarmMode == 0)
                {
                    cmd = new CmdDebug("DisableAI_ChAlarm");
                    status = AIProtocol.DisableAI_ChAlarm(gIO, ref cmd, ChTempC);
                }
                else if (alarmMode > 0)
                {
                    cmd = new CmdDebug("EnableAI_ChAlarmMode");
                    status = AIProtocol.EnableAI_ChAlarmMode(gIO, ref cmd, ChTempC, modetag[alarmMode]);
                }

                highLimit = Utility.Str2Float(txtHLimitTemp.Text);
                cmd = new CmdDebug("Set_High_AlarmLimit");
                status = AIProtocol.SetDL30xAlarmLimit(gIO, ref cmd, ChTempC, 1, highLimit);
                lowLimit = Utility.Str2Float(txtLLimitTemp.Text);
                cmd = new CmdDebug("Set_Low_AlarmLimit");
                status = AIProtocol.SetDL30xAlarmLimit(gIO, ref cmd, ChTempC, 0, lowLimit);
            }
            else
            {
                if (alarmMode == 0)
                {
                    cmd = new CmdDebug("DisableAI_ChAlarm");
                    status = AIProtocol.DisableAI_ChAlarm(gIO, ref cmd, ChTempF);
                }
                else if (alarmMode > 0)
                {
                    cmd = new CmdDebug("EnableAI_ChAlarmMode");
                    status = AIProtocol.EnableAI_ChAlarmMode(gIO, ref cmd, ChTempF, modetag[alarmMode]);
                }

                highLimit = Utility.Str2Float(txtHLimitTemp.Text);
                cmd = new CmdDebug("Set_High_AlarmLimit");
                status = AIProtocol.SetDL30xAlarmLimit(gIO, ref cmd, ChTempF, 1, highLimit);
                lowLimit = Utility.Str2Float(txtLLimitTemp.Text);
                cmd = new CmdDebug("Set_Low_AlarmLimit");
                status = AIProtocol.SetDL30xAlarmLimit(gIO, ref cmd, ChTempF, 0, lowLimit);
            }

            // Dew point follows the same unit rule as temperature.
            alarmMode = cboModeDew.SelectedIndex;
            if (rdoC.Checked)
            {
                if (alarmMode == 0)
                {
                    cmd = new CmdDebug("DisableAI_ChAlarm");
                    status = AIProtocol.DisableAI_ChAlarm(gIO, ref cmd, ChDewC);
                }
                else if (alarmMode > 0)
                {
                    cmd = new CmdDebug("EnableAI_ChAlarmMode");
                    status = AIProtocol.EnableAI_ChAlarmMode(gIO, ref cmd, ChDewC, modetag[alarmMode]);
                }

                highLimit = Utility.Str2Float(txtHLimitDew.Text);
                cmd = new CmdDebug("Set_High_AlarmLimit");
                status = AIProtocol.SetDL30xAlarmLimit(gIO, ref cmd, ChDewC, 1, highLimit);
                lowLimit = Utility.Str2Float(txtLLimitDew.Text);
                cmd = new CmdDebug("Set_Low_AlarmLimit");
                status = AIProtocol.SetDL30xAlarmLimit(gIO, ref cmd, ChDewC, 0, lowLimit);
            }
            else
            {
                if (alarmMode == 0)
                {
                    cmd = new CmdDebug("DisableAI_ChAlarm");
                    status = AIProtocol.DisableAI_ChAlarm(gIO, ref cmd, ChDewF);
                }
                else if (alarmMode > 0)
                {
                    cmd = new CmdDebug("EnableAI_ChAlarmMode");
                    status = AIProtocol.EnableAI_ChAlarmMode(gIO, ref cmd, ChDewF, modetag[alarmMode]);
                }

                highLimit = Utility.Str2Float(txtHLimitDew.Text);
                cmd = new CmdDebug("Set_High_AlarmLimit");
                status = AIProtocol.SetDL30xAlarmLimit(gIO, ref cmd, ChDewF, 1, highLimit);
                lowLimit = Utility.Str2Float(txtLLimitDew.Text);
                cmd = new CmdDebug("Set_Low_AlarmLimit");
                status = AIProtocol.SetDL30xAlarmLimit(gIO, ref cmd, ChDewF, 0, lowLimit);
            }

            // Builds the buzzer mask, where bit j is set when checkbox j is checked. ckHTem and
            // ckHDew appear twice, so the C and F channels both follow one box. On a CL204 with
            // only Temperature checked, bits 3 and 4 give 24.
            CheckBox[] checkBoxs = new CheckBox[7] { ckHHCHO, ckHTVOC, ckHHum, ckHTem, ckHTem, ckHDew, ckHDew };
            // CL207 and CL208 have six channels that start with their single gas channel, so the
            // array shortens to six. The same Temperature-only case then sets bits 2 and 3, giving
            // 12.
            if (ChHumid == 1) checkBoxs = new CheckBox[6] { this.ID.IndexOf("CL208") < 0 ? ckHHCHO : ckHTVOC, ckHHum, ckHTem, ckHTem, ckHDew, ckHDew };
            Int16 alarmON = 0;
            for (int j = 0; j < checkBoxs.Length; j++)
            {
                if (checkBoxs[j].Checked)
                {
                    alarmON += (Int16)(1 << j);
                }
            }
            cmd = new CmdDebug("EnableBuzzer");
            status = AIProtocol.SetDLBuzzerEnStatus(gIO, ref cmd, alarmON);

            // Reads back what the module now holds, which also sets the DO panel's enabled state
            // from the new modes.
            this.GetAlarmConfig();
        }

        /// <summary>
        /// Reads limits, modes and buzzer flags from the module into the Alarm tab, and updates a
        /// field only when its read returns 0. If any successful mode read returns a nonzero mode,
        /// the DO panel is disabled, so manual DO output is possible only when every channel that
        /// answered has its alarm disabled. Returns the status of the buzzer read.
        /// </summary>
        public Int16 GetAlarmConfig()
        {
 	        Int16 status=0;
            Int16 alarmMode=0;
            byte[] buzzerArray=new byte[7];
            float high=0;
            float low=0;
            Int16 buzzerStatus = 0;
            CmdDebug cmd = new CmdDebug("");
            bool alarmEnable = false;
            // Same checkbox order as UpdateAlarmConfig, so buzzer flag j maps back to the box that
            // set bit j.
            CheckBox[] checkBoxs = new CheckBox[7] { ckHHCHO, ckHTVOC, ckHHum, ckHTem, ckHTem, ckHDew, ckHDew };
            if (ChHumid == 1) checkBoxs = new CheckBox[6] { this.ID.IndexOf("CL208") < 0 ? ckHHCHO : ckHTVOC, ckHHum, ckHTem, ckHTem, ckHDew, ckHDew };

            // HCHO is read only when the ID lacks CL208, and TVOC only when it lacks CL207,
            // matching the skips in ReadAI.
            if (this.ID.IndexOf("CL208") < 0)
            {
                cmd = new CmdDebug("Get_HCHO_High_AlarmLimit");
                status = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref cmd, ChHCHO, 1, ref high);
                if (status == 0)
                {
                    txtHLimitHCHO.Text = high.ToString();
                }

                cmd = new CmdDebug("Get_HCHO_ChAlarmMode");
                status = AIProtocol.GetAI_ChAlarmMode(gIO, ref cmd, ChHCHO, ref alarmMode);
                if (status == 0)
                {
                    cboModeHCHO.SelectedIndex = alarmMode;
                    if (alarmMode != 0) alarmEnable = true;
                }
            }

            if (this.ID.IndexOf("CL207") < 0)
            {
                cmd = new CmdDebug("Get_TVOC_High_AlarmLimit");
                status = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref cmd, ChTVOC, 1, ref high);
                if (status == 0)
                {
                    txtHLimitTVOC.Text = high.ToString();
                }
                cmd = new CmdDebug("Get_TVOC_ChAlarmMode");
                status = AIProtocol.GetAI_ChAlarmMode(gIO, ref cmd, ChTVOC, ref alarmMode);
                if (status == 0)
                {
                    cboModeTVOC.SelectedIndex = alarmMode;
                    if (alarmMode != 0) alarmEnable = true;
                }
            }
            
            cmd = new CmdDebug("Get_Humidity_High_AlarmLimit");
            status = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref cmd, ChHumid, 1, ref high);
            if (status == 0)
            {
                txtHLimitHumid.Text = high.ToString();
            }

            cmd = new CmdDebug("Get_Humidity_Low_AlarmLimit");
            status = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref cmd, ChHumid, 0, ref low);
            if (status == 0)
            {
                txtLLimitHumid.Text = low.ToString();
            }

            cmd = new CmdDebug("Get_Humidity_ChAlarmMode");
            status = AIProtocol.GetAI_ChAlarmMode(gIO, ref cmd, ChHumid, ref alarmMode);
            if (status == 0)
            {
                cboModeHumid.SelectedIndex = alarmMode;
                if (alarmMode != 0) alarmEnable = true;
            }

            // The temperature and dew limits shown depend on the selected unit, which is why
            // rdoC_CheckedChanged calls this method again.
            cmd = new CmdDebug("Get_Temperature_High_AlarmLimit");
            if (rdoC.Checked)
            {
                status = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref cmd, ChTempC, 1, ref high);
                if (status == 0)
                {
                    txtHLimitTemp.Text = high.ToString();
                }
                cmd = new CmdDebug("Get_Temperature_Low_AlarmLimit");
                status = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref cmd, ChTempC, 0, ref low);
                if (status == 0)
                {
                    txtLLimitTemp.Text = low.ToString();
                }

                cmd = new CmdDebug("Get_Temperature_ChAlarmMode");
                status = AIProtocol.GetAI_ChAlarmMode(gIO, ref cmd, ChTempC, ref alarmMode);
                if (status == 0)
                {
                    cboModeTemp.SelectedIndex = alarmMode;
                    if (alarmMode != 0) alarmEnable = true;
                }
            }
            else
            {
                status = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref cmd, ChTempF, 1, ref high);
                if (status == 0)
                {
                    txtHLimitTemp.Text = high.ToString();
                }
                cmd = new CmdDebug("Get_Temperature_Low_AlarmLimit");
                status = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref cmd, ChTempF, 0, ref low);
                if (status == 0)
                {
                    txtLLimitTemp.Text = low.ToString();
                }

                cmd = new CmdDebug("Get_Temperature_ChAlarmMode");
                status = AIProtocol.GetAI_ChAlarmMode(gIO, ref cmd, ChTempF, ref alarmMode);
                if (status == 0)
                {
                    cboModeTemp.SelectedIndex = alarmMode;
                    if (alarmMode != 0) alarmEnable = true;
                }
            }

            cmd = new CmdDebug("Get_Dew_High_AlarmLimit");
            if (rdoC.Checked)
            {
                status = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref cmd, ChDewC, 1, ref high);
                if (status == 0)
                {
                    txtHLimitDew.Text = high.ToString();
                }
                cmd = new CmdDebug("Get_Temperature_Low_AlarmLimit");
                status = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref cmd, ChDewC, 0, ref low);
                if (status == 0)
                {
                    txtLLimitDew.Text = low.ToString();
                }

                cmd = new CmdDebug("Get_Temperature_ChAlarmMode");
                status = AIProtocol.GetAI_ChAlarmMode(gIO, ref cmd, ChDewC, ref alarmMode);
                if (status == 0)
                {
                    cboModeDew.SelectedIndex = alarmMode;
                    if (alarmMode != 0) alarmEnable = true;
                }
            }
            else
            {
                status = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref cmd, ChDewF, 1, ref high);
                if (status == 0)
                {
                    txtHLimitDew.Text = high.ToString();
                }
                cmd = new CmdDebug("Get_Dew_Low_AlarmLimit");
                status = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref cmd, ChDewF, 0, ref low);
                if (status == 0)
                {
                    txtLLimitDew.Text = low.ToString();
                }

                cmd = new CmdDebug("Get_Dew_ChAlarmMode");
                status = AIProtocol.GetAI_ChAlarmMode(gIO, ref cmd, ChDewF, ref alarmMode);
                if (status == 0)
                {
                    cboModeDew.SelectedIndex = alarmMode;
                    if (alarmMode != 0) alarmEnable = true;
                }
            }

            cmd = new CmdDebug("GetBuzzerEnStatus");
 	        status=AIProtocol.GetDLBuzzerEnStatus(gIO,ref cmd,ref buzzerStatus,buzzerArray);
            // Only the first six flags are applied. ckHTem and ckHDew appear twice, so the later
            // index decides their state; on a CL204, flag 4 sets ckHTem.
            for (int j = 0; j < 6; j++)
            {
                if (buzzerArray[j] == 1)
                    checkBoxs[j].Checked = true;
                else
                    checkBoxs[j].Checked = false;
            }
            // Any active alarm mode locks the DO panel, and then cKDO_CheckStateChanged sends
            // nothing.
            if (alarmEnable)
                panelDO.Enabled = false;
            else
                panelDO.Enabled = true;
            return status;
        }

        /// <summary>
        /// Reads the alarm DIO status and ticks cKDO when the high-alarm value is above 0.
        /// activated is cleared around the read so that setting cKDO here does not trigger a DO
        /// write in cKDO_CheckStateChanged. It is set back to true afterwards, whatever it was
        /// before.
        /// </summary>
        public Int16 GetAlarmDIOStatus()
        {
            Int16 status = 0;
            Int16 alarmMode = 0;
            Int16 highAlarmON = 0;
            Int16 lowAlarmON = 0;

            CmdDebug cmd = new CmdDebug("GetAlarmStatus_DIO");
            this.activated = false;

            status = AIProtocol.GetSimpleAI_AlarmStatus_DIO(gIO, ref cmd, ref alarmMode, ref highAlarmON, ref lowAlarmON);

            if (status == 0)
            {
                if (highAlarmON > 0)
                {
                    cKDO.Checked = true;
                }
                else
                {
                    cKDO.Checked = false;
                }
            }

            this.activated = true;

            return status;
        }
        
        /// <summary>
        /// Reads the high and low alarm flag arrays in one call, passing -1 as the channel, and
        /// colours each indicator red when its flag is above 0 and white otherwise. The arrays have
        /// AICh entries and are indexed by the mapped channel numbers. An index at or beyond AICh
        /// throws, and that ends RunMonitor.
        /// </summary>
        private void getDOAlarmON()
        {
            Int16 status = 0;
            Int16 highAlarmMask = 0;
            Int16 alarmMode = 0;

            byte[] highAlarmArray = new byte[AICh];
            byte[] lowAlarmArray = new byte[AICh];

            CmdDebug cmd = new CmdDebug("GetAIAlarmON_HiLo");
            // activated is cleared during the read, as in GetAlarmDIOStatus.
            this.activated = false;

            status = AIProtocol.GetAIAlarmON_HiLo(gIO, ref cmd, -1, ref alarmMode, ref highAlarmMask, highAlarmArray, lowAlarmArray);

            if (status == 0)
            {
                // Gas channels have only high-alarm indicators; humidity, temperature and dew also
                // have low ones.
                if (this.ID.IndexOf("CL208")<0)
                {
                    if (highAlarmArray[ChHCHO] > 0)
                    {
                        lbHAlarmHCHO.BackColor = Color.Red;
                    }
                    else
                    {
                        lbHAlarmHCHO.BackColor = Color.White;
                    }
                }

                if (this.ID.IndexOf("CL207") < 0)
                {
                    if (highAlarmArray[ChTVOC] > 0)
                    {
                        lbHAlarmTVOC.BackColor = Color.Red;
                    }
                    else
                    {
                        lbHAlarmTVOC.BackColor = Color.White;
                    }
                }
                if (highAlarmArray[ChHumid] > 0)
                {
                    lbHAlarmHumid.BackColor = Color.Red;
                }
                else
                {
                    lbHAlarmHumid.BackColor = Color.White;
                }

                if (lowAlarmArray[ChHumid] > 0)
                {
                    lbLAlarmHumid.BackColor = Color.Red;
                }
                else
                {
                    lbLAlarmHumid.BackColor = Color.White;
                }

                // Temperature and dew indicators use the C or F channel flags according to the
                // selected unit.
                if (rdoC.Checked)
                {
                    if (highAlarmArray[ChTempC] > 0)
                    {
                        lbHAlarmTemp.BackColor = Color.Red;
                    }
                    else
                    {
                        lbHAlarmTemp.BackColor = Color.White;
                    }
                    if (lowAlarmArray[ChTempC] > 0)
                    {
                        lbLAlarmTemp.BackColor = Color.Red;
                    }
                    else
                    {
                        lbLAlarmTemp.BackColor = Color.White;
                    }

                    if (highAlarmArray[ChDewC] > 0)
                    {
                        lbHAlarmDew.BackColor = Color.Red;
                    }
                    else
                    {
                        lbHAlarmDew.BackColor = Color.White;
                    }
                    if (lowAlarmArray[ChDewC] > 0)
                    {
                        lbLAlarmDew.BackColor = Color.Red;
                    }
                    else
                    {
                        lbLAlarmDew.BackColor = Color.White;
                    }
                }
                else
                {
                    if (highAlarmArray[ChTempF] > 0)
                    {
                        lbHAlarmTemp.BackColor = Color.Red;
                    }
                    else
                    {
                        lbHAlarmTemp.BackColor = Color.White;
                    }
                    if (lowAlarmArray[ChTempF] > 0)
                    {
                        lbLAlarmTemp.BackColor = Color.Red;
                    }
                    else
                    {
                        lbLAlarmTemp.BackColor = Color.White;
                    }

                    if (highAlarmArray[ChDewF] > 0)
                    {
                        lbHAlarmDew.BackColor = Color.Red;
                    }
                    else
                    {
                        lbHAlarmDew.BackColor = Color.White;
                    }
                    if (lowAlarmArray[ChDewF] > 0)
                    {
                        lbLAlarmDew.BackColor = Color.Red;
                    }
                    else
                    {
                        lbLAlarmDew.BackColor = Color.White;
                    }
                }

            }

            this.activated = true;
        }

        /// <summary>
        /// The first click unlocks panelSys and turns the button into Apply. Apply writes the
        /// buzzer setting. Only on success does it relock the panel, restore the Edit text and
        /// reload the setting from the module; otherwise the panel stays editable.
        /// </summary>
        private void btnEdit_Click(object sender, System.EventArgs e)
        {
            if (!editable)
            {
                editable = true;
                btnEdit.Text = "Apply";
                this.panelSys.Enabled = editable;
            }
            else
            {
                if (UpdateSystem())
                {
                    btnEdit.Text = "Edit";
                    editable = false;
                    this.panelSys.Enabled = editable;
                    this.LoadSystem();
                }
            }
        }
        
        /// <summary>
        /// Sends the buzzer time. When 0~250 Sec is selected it sends the typed seconds cut to a
        /// whole number, so 12.7 sends 12. Otherwise it sends 251, which is above the 250 that
        /// LoadSystem treats as Continuously. Returns true only when the module reports 0.
        /// </summary>
        private bool UpdateSystem()
        {
            bool status = false;
            Int16 result = 0;
            Int16 configStatus = 0;

            CmdDebug cmd = new CmdDebug("SetBuzzerInterval");

            if (cboBuzzer.SelectedIndex == 0)
                result = AIProtocol.SetDL30xBuzzer(gIO, ref cmd, (Int16)Utility.Str2Float(txtBuzzer.Text));
            else
                result = AIProtocol.SetDL30xBuzzer(gIO, ref cmd, 251);

            if (result == 0)
            {
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Reads the buzzer time from the module and sets the System tab to match.
        /// </summary>
        private void LoadSystem()
        {
            Int16 status = 0;
            Int16 interval = 0;
            Int16 config = 0;

            CmdDebug cmd = new CmdDebug("GetBuzzerInterval");
            status = AIProtocol.GetDL30xBuzzer(gIO, ref cmd, ref interval);
            // Values above 250 mean Continuously and hide the seconds box; 250 or less is shown as
            // seconds.
            if (interval > 250)
            {
                txtBuzzer.Visible = false;
                lbSec.Visible = false;
                cboBuzzer.SelectedIndex = 1;
            }
            else
            {
                txtBuzzer.Visible = true;
                lbSec.Visible = true;
                cboBuzzer.SelectedIndex = 0;
                txtBuzzer.Text = interval.ToString();
                
            }
        }

        /// <summary>
        /// Reads the current power-on and safe values first so that the safe value is written back
        /// unchanged. It then copies the DO bits set with cKDO into the power-on bits and writes
        /// both masks.
        /// </summary>
        private void btnPowerOn_Click(object sender, System.EventArgs e)
        {
            int j = 0;

            this.GetPowerOnSafeConfig();
            for (j = 0; j < DOCh; j++)
            {
                powerOnBit[j] = doBit[j];
            }
            this.SetPowerOnSafeValue();
        }

        /// <summary>
        /// Counterpart of btnPowerOn_Click: it stores the DO bits as the safe value and writes the
        /// power-on value back unchanged.
        /// </summary>
        private void btnSafeValue_Click(object sender, System.EventArgs e)
        {
            int j = 0;

            this.GetPowerOnSafeConfig();
            for (j = 0; j < DOCh; j++)
            {
                safeBit[j] = doBit[j];
            }
            this.SetPowerOnSafeValue();
        }

        /// <summary>
        /// Packs each bit array into a mask, with element j as bit j, so powerOnBit {1} gives 1,
        /// and writes both masks in one call. The cached powerONValue and safeValue change only on
        /// success.
        /// </summary>
        private Int16 SetPowerOnSafeValue()
        {
            Int16 status = 0;
            CmdDebug cmd = new CmdDebug("SetPower_Safe_AI");
            UInt16 powerOn = 0;
            // This local hides the field of the same name, which is why the field is written below
            // as this.safeValue.
            UInt16 safeValue = 0;
            int j = 0;

            for (j = 0; j < DOCh; j++)
            {
                powerOn += (UInt16)(powerOnBit[j] << j);
            }
            for (j = 0; j < DOCh; j++)
            {
                safeValue += (UInt16)(safeBit[j] << j);
            }

            status = AIProtocol.SetPower_Safe_AI(gIO, ref cmd, powerOn, safeValue);
            if (status == 0)
            {
                this.powerONValue = powerOn;
                this.safeValue = safeValue;
            }
            return status;
        }

        /// <summary>
        /// Reads both masks, caches them whatever the status, and unpacks them with
        /// Protocol.toBinary into powerOnBit and safeBit for doCh channels.
        /// </summary>
        private Int16 GetPowerOnSafeConfig()
        {
            Int16 status = 0;
            UInt16 powerOn = 0;
            UInt16 safeValue = 0;

            CmdDebug cmd = new CmdDebug("GetPower_Safe_AI");
            status = AIProtocol.GetPower_Safe_AI(gIO, ref cmd, ref powerOn, ref safeValue);
            this.powerONValue = powerOn;
            this.safeValue = safeValue;

            Protocol.toBinary(powerOn, gIO.module.doCh, powerOnBit);
            Protocol.toBinary(safeValue, gIO.module.doCh, safeBit);
            Int16 j = 0;

            // When Read Power ON Value or Read Safe Value is selected, cKDO shows that bit. Each
            // channel overwrites the single checkbox in turn, so the last channel's bit is the one
            // that stays.
            for (j = 0; j < DOCh; j++)
            {
                if (rdo_PO.Checked)
                {
                    if (powerOnBit[j] == 1)
                        cKDO.Checked = true;
                    else
                        cKDO.Checked = false;
                }
                else if (rdo_SA.Checked)
                {
                    if (safeBit[j] == 1)
                        cKDO.Checked = true;
                    else
                        cKDO.Checked = false;
                }
            }
            return status;
        }

        /// <summary>
        /// Sends the checkbox state to DO channel 0. It acts only when the form is active, the DO
        /// panel is enabled (no alarm mode set) and Read DO is selected, so the changes
        /// GetAlarmDIOStatus makes while activated is cleared send nothing.
        /// </summary>
        private void cKDO_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (activated)
            {
                if (panelDO.Enabled)
                {
                    if (this.rdo_DO.Checked)
                    {
                        Int16 j = 0;
                        Int16 status = 0;
                        Int16 powerOn = 0;
                        CmdDebug cmd = new CmdDebug("");

                        cmd = new CmdDebug("AI_DOOutput");

                        if (cKDO.Checked)
                            doBit[j] = 1;
                        else
                            doBit[j] = 0;
                        // With useProtocol above 0, the single bit goes to channel 0. Otherwise
                        // every doBit entry is packed into one mask, with element k as bit k
                        // (doBit {1} gives 1), and sent with -1 as the channel.
                        if (gIO.useProtocol > 0)
                            status = AIProtocol.SetAI_DOOutput(gIO, ref cmd, j, doBit[j]);
                        else
                        {
                            for (int k = 0; k < DOCh; k++)
                            {
                                powerOn += (Int16)(doBit[k] << k);
                            }
                            status = AIProtocol.SetAI_DOOutput(gIO, ref cmd, -1, powerOn);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called on every monitor pass. In Read DO mode the Set buttons are enabled and cKDO
        /// follows the module's alarm DIO status. In the two read-value modes the buttons are
        /// disabled and cKDO shows the stored power-on or safe bit. With no radio button checked,
        /// only the DIO status is read.
        /// </summary>
        public void UpdateAlarmDO()
        {
            if (this.rdo_DO.Checked)
            {
                btnPowerOn.Enabled = true;
                btnSafeValue.Enabled = true;
                this.GetAlarmDIOStatus();
            }
            else if (this.rdo_PO.Checked || this.rdo_SA.Checked)
            {
                btnPowerOn.Enabled = false;
                btnSafeValue.Enabled = false;
                this.GetPowerOnSafeConfig();
            }
            else
            {
                this.GetAlarmDIOStatus();
            }
        }
        /// <summary>
        /// Steps the offset up from the value in the box, by 1 or by 0.1 as rdo1 selects; 2.00 with
        /// 0.1 selected sends 2.1. On success the box is reloaded from the module rather than left
        /// as typed.
        /// </summary>
        private void btnHumidityUp_Click(object sender, EventArgs e)
        {
            double humidOffset = Utility.Str2Float(txtHumidityOffset.Text);

            if (rdo1.Checked) humidOffset++; else humidOffset += 0.1;
            Int16 status = 0;
            CmdDebug cmd = new CmdDebug("SetHumidityOffset");

            status = AIProtocol.SetDL30xHumidityOffset(gIO, ref cmd, humidOffset);
            if (status == 0)
            {
                this.GetHumidityOffset();
            }
        }

        /// <summary>
        /// Reloads the humidity offset box from the module through Utility.Double2Str; a failed
        /// read leaves the box unchanged.
        /// </summary>
        private void GetHumidityOffset()
        {
            Int16 status = 0;
            double offsetValue = 0;

            CmdDebug cmd = new CmdDebug("");

            status = AIProtocol.GetDL30xHumidityOffset(gIO, ref cmd, ref offsetValue);
            if (status == 0)
            {
                txtHumidityOffset.Text = Utility.Double2Str(offsetValue, 3, 2);
            }
        }

        /// <summary>
        /// Steps down by 1 or 0.1 from the box value, then reloads the box on success, as the up
        /// button does.
        /// </summary>
        private void btnHumidityDown_Click(object sender, EventArgs e)
        {
            double humidOffset = Utility.Str2Float(txtHumidityOffset.Text);

            if (rdo1.Checked) humidOffset--; else humidOffset -= 0.1;

            Int16 status = 0;
            CmdDebug cmd = new CmdDebug("SetHumidityOffset");

            status = AIProtocol.SetDL30xHumidityOffset(gIO, ref cmd, humidOffset);
            if (status == 0)
            {
                this.GetHumidityOffset();
            }
        }

        /// <summary>
        /// Temperature counterpart of btnHumidityUp_Click: it steps by 1 or 0.1 and reloads on
        /// success.
        /// </summary>
        private void btnTemperatureUp_Click(object sender, EventArgs e)
        {
            double tempOffset = Utility.Str2Float(txtTemperatureOffset.Text);

            if (rdo1.Checked) tempOffset++; else tempOffset += 0.1;

            Int16 status = 0;
            CmdDebug cmd = new CmdDebug("SetHumidityOffset");

            status = AIProtocol.SetDL30xTemperatureOffset(gIO, ref cmd, tempOffset);
            if (status == 0)
            {
                this.GetTemperatureOffset();
            }

        }

        /// <summary>
        /// Reloads the temperature offset box from the module; a failed read leaves the box
        /// unchanged.
        /// </summary>
        private void GetTemperatureOffset()
        {
            Int16 status = 0;
            double offsetValue = 0;

            CmdDebug cmd = new CmdDebug("GetTemperatureOffset");

            status = AIProtocol.GetDL30xTemperatureOffset(gIO, ref cmd, ref offsetValue);
            if (status == 0)
            {
                txtTemperatureOffset.Text = Utility.Double2Str(offsetValue, 3, 2);
            }
        }

        /// <summary>
        /// Steps the temperature offset down by the selected amount and reloads it on success.
        /// </summary>
        private void btnTemperatureDown_Click(object sender, EventArgs e)
        {
            double tempOffset = Utility.Str2Float(txtTemperatureOffset.Text);

            if (rdo1.Checked) tempOffset--; else tempOffset -= 0.1;

            Int16 status = 0;
            CmdDebug cmd = new CmdDebug("SetHumidityOffset");

            status = AIProtocol.SetDL30xTemperatureOffset(gIO, ref cmd, tempOffset);
            if (status == 0)
            {
                this.GetTemperatureOffset();
            }
        }

        /// <summary>
        /// Clears a high-alarm latch, sending 1 as the first argument, for the channel chosen by
        /// the button's Tag. CO maps to ChTVOC and CO2 to ChHCHO, matching the Tags
        /// InitializeComponent gives btnHClearTVOC and btnHClearHCHO. Temperature and Dew follow
        /// the selected unit. An unknown Tag does nothing, and the result is not shown.
        /// </summary>
        private void Clear_High_Latch(object sender, EventArgs e)
        {
            string senderTag = ((Button)sender).Tag.ToString();
            Int16 state = 0;
            CmdDebug cmd = new CmdDebug("");

            switch (senderTag)
            {
                case "CO":
                    cmd = new CmdDebug("Clear_CO_High_Latch");
                    state = AIProtocol.ClearAI_AlarmLatch(gIO, ref cmd, 1, ChTVOC);
                    break;
                case "CO2":
                    cmd = new CmdDebug("Clear_CO2_High_Latch");
                    state = AIProtocol.ClearAI_AlarmLatch(gIO, ref cmd, 1, ChHCHO);
                    break;
                case "Humidity":
                    cmd = new CmdDebug("Clear_Humidity_High_Latch");
                    state = AIProtocol.ClearAI_AlarmLatch(gIO, ref cmd, 1, ChHumid);
                    break;
                case "Temperature":
                    if (rdoC.Checked)
                    {
                        cmd = new CmdDebug("Clear_Temperature_High_Latch");
                        state = AIProtocol.ClearAI_AlarmLatch(gIO, ref cmd, 1, ChTempC);
                    }
                    else
                    {
                        cmd = new CmdDebug("Clear_Temperature_High_Latch");
                        state = AIProtocol.ClearAI_AlarmLatch(gIO, ref cmd, 1, ChTempF);
                    }
                    break;
                case "Dew":
                    if (rdoC.Checked)
                    {
                        cmd = new CmdDebug("Clear_Dew_High_Latch");
                        state = AIProtocol.ClearAI_AlarmLatch(gIO, ref cmd, 1, ChDewC);
                    }
                    else
                    {
                        cmd = new CmdDebug("Clear_Dew_High_Latch");
                        state = AIProtocol.ClearAI_AlarmLatch(gIO, ref cmd, 1, ChDewF);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Low-latch counterpart that sends 0 as the first argument. Its buttons carry only the
        /// Humidity, Temperature and Dew Tags; a CO2 Tag would map to ChHCHO.
        /// </summary>
        private void Clear_Low_Latch(object sender, EventArgs e)
        {
            string senderTag = ((Button)sender).Tag.ToString();
            Int16 state = 0;
            CmdDebug cmd = new CmdDebug("");

            switch (senderTag)
            {
                case "CO2":
                    cmd = new CmdDebug("Clear_CO2_Low_Latch");
                    state = AIProtocol.ClearAI_AlarmLatch(gIO, ref cmd, 0, ChHCHO);
                    break;
                case "Humidity":
                    cmd = new CmdDebug("Clear_Humidity_Low_Latch");
                    state = AIProtocol.ClearAI_AlarmLatch(gIO, ref cmd, 0, ChHumid);
                    break;
                case "Temperature":
                    if (rdoC.Checked)
                    {
                        cmd = new CmdDebug("Clear_Temperature_Low_Latch");
                        state = AIProtocol.ClearAI_AlarmLatch(gIO, ref cmd, 0, ChTempC);
                    }
                    else
                    {
                        cmd = new CmdDebug("Clear_Temperature_Low_Latch");
                        state = AIProtocol.ClearAI_AlarmLatch(gIO, ref cmd, 0, ChTempF);
                    }
                    break;
                case "Dew":
                    if (rdoC.Checked)
                    {
                        cmd = new CmdDebug("Clear_Dew_Low_Latch");
                        state = AIProtocol.ClearAI_AlarmLatch(gIO, ref cmd, 0, ChDewC);
                    }
                    else
                    {
                        cmd = new CmdDebug("Clear_Dew_Low_Latch");
                        state = AIProtocol.ClearAI_AlarmLatch(gIO, ref cmd, 0, ChDewF);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows picDT and picT when rdoC is checked, and picDTF and picTF otherwise, the same
        /// split the two CheckedChanged handlers make.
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
        }

        /// <summary>
        /// Continuously hides the seconds box and its label; the 0~250 Sec choice shows them.
        /// </summary>
        private void cboBuzzer_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboBuzzer.SelectedIndex == 1)
            {
                txtBuzzer.Visible = false;
                lbSec.Visible = false;
            }
            else
            {
                txtBuzzer.Visible = true;
                lbSec.Visible = true;
            }
        }

        /// <summary>
        /// Reloads the HCHO offset box from the module, passing 1 rather than 2 as Double2Str's
        /// last argument. A failed read leaves the box unchanged.
        /// </summary>
        private void GetHCHOOffset()
        {
            Int16 status = 0;
            double offsetValue = 0;

            CmdDebug cmd = new CmdDebug("");

            status = AIProtocol.GetHCHO_Offset(gIO, ref cmd, ref offsetValue);
            if (status == 0)
            {
                txtHCHOOffset.Text = Utility.Double2Str(offsetValue, 3, 1);
            }
        }

        //TVOC Offset
        private void SetTVOCOffset(object sender, EventArgs e)
        {
            // Shared by both TVOC offset buttons. Tag 0 is the + button and steps up; any other
            // Tag (the - button has 1) steps down, by 1 or 0.1 as rdo1 selects. On success the box
            // is reloaded from the module.
            double tvocOffset = Utility.Str2Float(txtTVOCOffset.Text);
            string senderTag = ((Button)sender).Tag.ToString();

            if (senderTag == "0")
            {
                if (rdo1.Checked) tvocOffset++;
                else tvocOffset += 0.1;
            }
            else
            {
                if (rdo1.Checked) tvocOffset--;
                else tvocOffset -= 0.1;
            }


            Int16 status = 0;
            CmdDebug cmd = new CmdDebug("SetTVOCOffset");

            status = AIProtocol.SetTVOC_Offset(gIO, ref cmd, tvocOffset);
            if (status == 0)
            {
                this.GetTVOCOffset();
            }
        }

        /// <summary>
        /// Reloads the TVOC offset box from the module; a failed read leaves it unchanged.
        /// </summary>
        private void GetTVOCOffset()
        {
            Int16 status = 0;
            double offsetValue = 0;

            CmdDebug cmd = new CmdDebug("");

            status = AIProtocol.GetTVOC_Offset(gIO, ref cmd, ref offsetValue);
            if (status == 0)
            {
                txtTVOCOffset.Text = Utility.Double2Str(offsetValue, 3, 1);
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose call, not when
            // disposing is false.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCL204));
            this.tbDO = new System.Windows.Forms.TabPage();
            this.panelDO = new System.Windows.Forms.Panel();
            this.cKDO = new System.Windows.Forms.CheckBox();
            this.lbDO = new System.Windows.Forms.Label();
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
            this.picTF = new System.Windows.Forms.PictureBox();
            this.picT = new System.Windows.Forms.PictureBox();
            this.txtAITemp = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.btnTVOC_Up_Offset = new System.Windows.Forms.Button();
            this.btnHCHO_Up_Offset = new System.Windows.Forms.Button();
            this.btnTVOC_Down_Offset = new System.Windows.Forms.Button();
            this.btnHCHO_Down_Offset = new System.Windows.Forms.Button();
            this.txtTVOCOffset = new System.Windows.Forms.TextBox();
            this.txtHCHOOffset = new System.Windows.Forms.TextBox();
            this.lbLAlarmDew = new System.Windows.Forms.Label();
            this.btnLClearDew = new System.Windows.Forms.Button();
            this.lbLAlarmHumid = new System.Windows.Forms.Label();
            this.btnLClearHumid = new System.Windows.Forms.Button();
            this.lbLAlarmTemp = new System.Windows.Forms.Label();
            this.btnLClearTemp = new System.Windows.Forms.Button();
            this.lbLAlm = new System.Windows.Forms.Label();
            this.btnHClearTVOC = new System.Windows.Forms.Button();
            this.btnHClearHCHO = new System.Windows.Forms.Button();
            this.lbHAlarmDew = new System.Windows.Forms.Label();
            this.btnHClearDew = new System.Windows.Forms.Button();
            this.lbHAlarmHumid = new System.Windows.Forms.Label();
            this.btnHClearHumid = new System.Windows.Forms.Button();
            this.lbHAlarmTemp = new System.Windows.Forms.Label();
            this.lbHAlarmTVOC = new System.Windows.Forms.Label();
            this.btnHClearTemp = new System.Windows.Forms.Button();
            this.lbHAlarmHCHO = new System.Windows.Forms.Label();
            this.lbHCHO = new System.Windows.Forms.Label();
            this.lbHAlm = new System.Windows.Forms.Label();
            this.txtAITVOC = new System.Windows.Forms.TextBox();
            this.lbTVOC = new System.Windows.Forms.Label();
            this.txtAIHCHO = new System.Windows.Forms.TextBox();
            this.picDTF = new System.Windows.Forms.PictureBox();
            this.btnHumidityUp = new System.Windows.Forms.Button();
            this.txtAIHumid = new System.Windows.Forms.TextBox();
            this.btnHumidityDown = new System.Windows.Forms.Button();
            this.txtHumidityOffset = new System.Windows.Forms.TextBox();
            this.picDT = new System.Windows.Forms.PictureBox();
            this.lbHumidity = new System.Windows.Forms.Label();
            this.txtAIDew = new System.Windows.Forms.TextBox();
            this.lbDew = new System.Windows.Forms.Label();
            this.btnTemperatureUp = new System.Windows.Forms.Button();
            this.btnTemperatureDown = new System.Windows.Forms.Button();
            this.txtTemperatureOffset = new System.Windows.Forms.TextBox();
            this.rdo1th = new System.Windows.Forms.RadioButton();
            this.rdo1 = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbDegree = new System.Windows.Forms.Label();
            this.tbAlarm = new System.Windows.Forms.TabPage();
            this.ckHTVOC = new System.Windows.Forms.CheckBox();
            this.lbTVOCppb = new System.Windows.Forms.Label();
            this.cboModeTVOC = new System.Windows.Forms.ComboBox();
            this.txtHLimitTVOC = new System.Windows.Forms.TextBox();
            this.ckHDew = new System.Windows.Forms.CheckBox();
            this.ckHTem = new System.Windows.Forms.CheckBox();
            this.ckHHum = new System.Windows.Forms.CheckBox();
            this.ckHHCHO = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lbHCHOppb = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.txtLLimitHumid = new System.Windows.Forms.TextBox();
            this.cboModeDew = new System.Windows.Forms.ComboBox();
            this.txtHLimitDew = new System.Windows.Forms.TextBox();
            this.txtLLimitDew = new System.Windows.Forms.TextBox();
            this.cboModeHCHO = new System.Windows.Forms.ComboBox();
            this.txtHLimitHCHO = new System.Windows.Forms.TextBox();
            this.txtLLimitTemp = new System.Windows.Forms.TextBox();
            this.cboModeHumid = new System.Windows.Forms.ComboBox();
            this.txtHLimitHumid = new System.Windows.Forms.TextBox();
            this.cboModeTemp = new System.Windows.Forms.ComboBox();
            this.txtHLimitTemp = new System.Windows.Forms.TextBox();
            this.btnSetAlarm = new System.Windows.Forms.Button();
            this.lbLowLimit = new System.Windows.Forms.Label();
            this.lbAlarmMode = new System.Windows.Forms.Label();
            this.lbHighLimit = new System.Windows.Forms.Label();
            this.tbWDT = new System.Windows.Forms.TabPage();
            this.tbLogger = new System.Windows.Forms.TabPage();
            this.tbSystem = new System.Windows.Forms.TabPage();
            this.panelSys = new System.Windows.Forms.Panel();
            this.cboBuzzer = new System.Windows.Forms.ComboBox();
            this.lbSec = new System.Windows.Forms.Label();
            this.txtBuzzer = new System.Windows.Forms.TextBox();
            this.lbAlmBuzzer = new System.Windows.Forms.Label();
            this.ckBaseLine = new System.Windows.Forms.CheckBox();
            this.btnEdit = new System.Windows.Forms.Button();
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
            this.tbDO.Size = new System.Drawing.Size(784, 355);
            this.tbDO.Text = "DO";
            // 
            // panelDO
            // 
            this.panelDO.Controls.Add(this.cKDO);
            this.panelDO.Controls.Add(this.lbDO);
            this.panelDO.Controls.Add(this.rdo_SA);
            this.panelDO.Controls.Add(this.rdo_PO);
            this.panelDO.Controls.Add(this.rdo_DO);
            this.panelDO.Controls.Add(this.btnSafeValue);
            this.panelDO.Controls.Add(this.btnPowerOn);
            this.panelDO.Location = new System.Drawing.Point(18, 12);
            this.panelDO.Name = "panelDO";
            this.panelDO.Size = new System.Drawing.Size(498, 250);
            // 
            // cKDO
            // 
            this.cKDO.Location = new System.Drawing.Point(75, 16);
            this.cKDO.Name = "cKDO";
            this.cKDO.Size = new System.Drawing.Size(26, 22);
            this.cKDO.TabIndex = 83;
            this.cKDO.CheckStateChanged += new System.EventHandler(this.cKDO_CheckStateChanged);
            // 
            // lbDO
            // 
            this.lbDO.Location = new System.Drawing.Point(19, 16);
            this.lbDO.Name = "lbDO";
            this.lbDO.Size = new System.Drawing.Size(37, 22);
            this.lbDO.Text = "DO";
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
            this.tabAI.Controls.Add(this.tbLogger);
            this.tabAI.Controls.Add(this.tbSystem);
            this.tabAI.Controls.Add(this.tbEvent);
            this.tabAI.Controls.Add(this.tbAbout);
            this.tabAI.Location = new System.Drawing.Point(3, 3);
            this.tabAI.Name = "tabAI";
            this.tabAI.SelectedIndex = 0;
            this.tabAI.Size = new System.Drawing.Size(792, 384);
            this.tabAI.TabIndex = 132;
            // 
            // tbConfiguration
            // 
            this.tbConfiguration.Controls.Add(this.btnSetting);
            this.tbConfiguration.Location = new System.Drawing.Point(4, 25);
            this.tbConfiguration.Name = "tbConfiguration";
            this.tbConfiguration.Size = new System.Drawing.Size(784, 355);
            this.tbConfiguration.Text = "Configuration";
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
            this.tbAI.Controls.Add(this.picTF);
            this.tbAI.Controls.Add(this.picT);
            this.tbAI.Controls.Add(this.txtAITemp);
            this.tbAI.Controls.Add(this.label11);
            this.tbAI.Controls.Add(this.btnTVOC_Up_Offset);
            this.tbAI.Controls.Add(this.btnHCHO_Up_Offset);
            this.tbAI.Controls.Add(this.btnTVOC_Down_Offset);
            this.tbAI.Controls.Add(this.btnHCHO_Down_Offset);
            this.tbAI.Controls.Add(this.txtTVOCOffset);
            this.tbAI.Controls.Add(this.txtHCHOOffset);
            this.tbAI.Controls.Add(this.lbLAlarmDew);
            this.tbAI.Controls.Add(this.btnLClearDew);
            this.tbAI.Controls.Add(this.lbLAlarmHumid);
            this.tbAI.Controls.Add(this.btnLClearHumid);
            this.tbAI.Controls.Add(this.lbLAlarmTemp);
            this.tbAI.Controls.Add(this.btnLClearTemp);
            this.tbAI.Controls.Add(this.lbLAlm);
            this.tbAI.Controls.Add(this.btnHClearTVOC);
            this.tbAI.Controls.Add(this.btnHClearHCHO);
            this.tbAI.Controls.Add(this.lbHAlarmDew);
            this.tbAI.Controls.Add(this.btnHClearDew);
            this.tbAI.Controls.Add(this.lbHAlarmHumid);
            this.tbAI.Controls.Add(this.btnHClearHumid);
            this.tbAI.Controls.Add(this.lbHAlarmTemp);
            this.tbAI.Controls.Add(this.lbHAlarmTVOC);
            this.tbAI.Controls.Add(this.btnHClearTemp);
            this.tbAI.Controls.Add(this.lbHAlarmHCHO);
            this.tbAI.Controls.Add(this.lbHCHO);
            this.tbAI.Controls.Add(this.lbHAlm);
            this.tbAI.Controls.Add(this.txtAITVOC);
            this.tbAI.Controls.Add(this.lbTVOC);
            this.tbAI.Controls.Add(this.txtAIHCHO);
            this.tbAI.Controls.Add(this.picDTF);
            this.tbAI.Controls.Add(this.btnHumidityUp);
            this.tbAI.Controls.Add(this.txtAIHumid);
            this.tbAI.Controls.Add(this.btnHumidityDown);
            this.tbAI.Controls.Add(this.txtHumidityOffset);
            this.tbAI.Controls.Add(this.picDT);
            this.tbAI.Controls.Add(this.lbHumidity);
            this.tbAI.Controls.Add(this.txtAIDew);
            this.tbAI.Controls.Add(this.lbDew);
            this.tbAI.Controls.Add(this.btnTemperatureUp);
            this.tbAI.Controls.Add(this.btnTemperatureDown);
            this.tbAI.Controls.Add(this.txtTemperatureOffset);
            this.tbAI.Controls.Add(this.panel1);
            this.panel1.Controls.Add(this.rdo1th);
            this.panel1.Controls.Add(this.rdo1);
            this.panel1.Location = new System.Drawing.Point(295, 26);
            this.panel1.Size = new System.Drawing.Size(98, 19);
            this.tbAI.Controls.Add(this.lbDegree);
            this.tbAI.Location = new System.Drawing.Point(4, 25);
            this.tbAI.Name = "tbAI";
            this.tbAI.Size = new System.Drawing.Size(784, 355);
            this.tbAI.Text = "AI";
            // 
            // rdoC
            // 
            this.rdoC.Location = new System.Drawing.Point(167, 166);
            this.rdoC.Name = "rdoC";
            this.rdoC.Size = new System.Drawing.Size(24, 20);
            this.rdoC.TabIndex = 265;
            this.rdoC.TabStop = false;
            this.rdoC.CheckedChanged += new System.EventHandler(this.rdoC_CheckedChanged);
            // 
            // rdoF
            // 
            this.rdoF.Checked = true;
            this.rdoF.Location = new System.Drawing.Point(223, 166);
            this.rdoF.Name = "rdoF";
            this.rdoF.Size = new System.Drawing.Size(24, 20);
            this.rdoF.TabIndex = 264;
            this.rdoF.CheckedChanged += new System.EventHandler(this.rdoF_CheckedChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(246, 164);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(23, 23);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(191, 164);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(23, 23);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(5, 166);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(131, 19);
            this.label5.Text = "Temperature Format";
            // 
            // picTF
            // 
            this.picTF.Image = ((System.Drawing.Image)(resources.GetObject("picTF.Image")));
            this.picTF.Location = new System.Drawing.Point(267, 200);
            this.picTF.Name = "picTF";
            this.picTF.Size = new System.Drawing.Size(23, 23);
            this.picTF.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // picT
            // 
            this.picT.Image = ((System.Drawing.Image)(resources.GetObject("picT.Image")));
            this.picT.Location = new System.Drawing.Point(267, 200);
            this.picT.Name = "picT";
            this.picT.Size = new System.Drawing.Size(23, 23);
            this.picT.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // txtAITemp
            // 
            this.txtAITemp.Location = new System.Drawing.Point(167, 200);
            this.txtAITemp.Name = "txtAITemp";
            this.txtAITemp.Size = new System.Drawing.Size(99, 23);
            this.txtAITemp.TabIndex = 227;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(3, 200);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(90, 19);
            this.label11.Text = "Temperature";
            // 
            // btnTVOC_Up_Offset
            // 
            this.btnTVOC_Up_Offset.Location = new System.Drawing.Point(300, 86);
            this.btnTVOC_Up_Offset.Name = "btnTVOC_Up_Offset";
            this.btnTVOC_Up_Offset.Size = new System.Drawing.Size(21, 23);
            this.btnTVOC_Up_Offset.TabIndex = 206;
            this.btnTVOC_Up_Offset.Tag = "0";
            this.btnTVOC_Up_Offset.Text = "+";
            this.btnTVOC_Up_Offset.Click += new System.EventHandler(this.SetTVOCOffset);
            // 
            // btnHCHO_Up_Offset
            // 
            this.btnHCHO_Up_Offset.Location = new System.Drawing.Point(300, 57);
            this.btnHCHO_Up_Offset.Name = "btnHCHO_Up_Offset";
            this.btnHCHO_Up_Offset.Size = new System.Drawing.Size(21, 23);
            this.btnHCHO_Up_Offset.TabIndex = 206;
            this.btnHCHO_Up_Offset.Tag = "0";
            this.btnHCHO_Up_Offset.Text = "+";
            this.btnHCHO_Up_Offset.Click += new System.EventHandler(this.SetHCHOOffset);
            // 
            // btnTVOC_Down_Offset
            // 
            this.btnTVOC_Down_Offset.Location = new System.Drawing.Point(321, 86);
            this.btnTVOC_Down_Offset.Name = "btnTVOC_Down_Offset";
            this.btnTVOC_Down_Offset.Size = new System.Drawing.Size(21, 23);
            this.btnTVOC_Down_Offset.TabIndex = 207;
            this.btnTVOC_Down_Offset.Tag = "1";
            this.btnTVOC_Down_Offset.Text = "-";
            this.btnTVOC_Down_Offset.Click += new System.EventHandler(this.SetTVOCOffset);
            // 
            // btnHCHO_Down_Offset
            // 
            this.btnHCHO_Down_Offset.Location = new System.Drawing.Point(321, 57);
            this.btnHCHO_Down_Offset.Name = "btnHCHO_Down_Offset";
            this.btnHCHO_Down_Offset.Size = new System.Drawing.Size(21, 23);
            this.btnHCHO_Down_Offset.TabIndex = 207;
            this.btnHCHO_Down_Offset.Tag = "1";
            this.btnHCHO_Down_Offset.Text = "-";
            this.btnHCHO_Down_Offset.Click += new System.EventHandler(this.SetHCHOOffset);
            // 
            // txtTVOCOffset
            // 
            this.txtTVOCOffset.Location = new System.Drawing.Point(342, 86);
            this.txtTVOCOffset.Name = "txtTVOCOffset";
            this.txtTVOCOffset.Size = new System.Drawing.Size(59, 23);
            this.txtTVOCOffset.TabIndex = 208;
            // 
            // txtHCHOOffset
            // 
            this.txtHCHOOffset.Location = new System.Drawing.Point(342, 57);
            this.txtHCHOOffset.Name = "txtHCHOOffset";
            this.txtHCHOOffset.Size = new System.Drawing.Size(59, 23);
            this.txtHCHOOffset.TabIndex = 208;
            // 
            // lbLAlarmDew
            // 
            this.lbLAlarmDew.BackColor = System.Drawing.Color.Red;
            this.lbLAlarmDew.Location = new System.Drawing.Point(428, 231);
            this.lbLAlarmDew.Name = "lbLAlarmDew";
            this.lbLAlarmDew.Size = new System.Drawing.Size(69, 23);
            // 
            // btnLClearDew
            // 
            this.btnLClearDew.Location = new System.Drawing.Point(503, 231);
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
            this.lbLAlarmHumid.Location = new System.Drawing.Point(431, 131);
            this.lbLAlarmHumid.Name = "lbLAlarmHumid";
            this.lbLAlarmHumid.Size = new System.Drawing.Size(69, 23);
            // 
            // btnLClearHumid
            // 
            this.btnLClearHumid.Location = new System.Drawing.Point(506, 130);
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
            this.lbLAlarmTemp.Location = new System.Drawing.Point(428, 200);
            this.lbLAlarmTemp.Name = "lbLAlarmTemp";
            this.lbLAlarmTemp.Size = new System.Drawing.Size(69, 23);
            // 
            // btnLClearTemp
            // 
            this.btnLClearTemp.Location = new System.Drawing.Point(503, 200);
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
            // btnHClearTVOC
            // 
            this.btnHClearTVOC.Location = new System.Drawing.Point(682, 86);
            this.btnHClearTVOC.Name = "btnHClearTVOC";
            this.btnHClearTVOC.Size = new System.Drawing.Size(88, 23);
            this.btnHClearTVOC.TabIndex = 156;
            this.btnHClearTVOC.Tag = "CO";
            this.btnHClearTVOC.Text = "Clear Latch";
            this.btnHClearTVOC.Click += new System.EventHandler(this.Clear_High_Latch);
            // 
            // btnHClearHCHO
            // 
            this.btnHClearHCHO.Location = new System.Drawing.Point(682, 57);
            this.btnHClearHCHO.Name = "btnHClearHCHO";
            this.btnHClearHCHO.Size = new System.Drawing.Size(88, 23);
            this.btnHClearHCHO.TabIndex = 156;
            this.btnHClearHCHO.Tag = "CO2";
            this.btnHClearHCHO.Text = "Clear Latch";
            this.btnHClearHCHO.Click += new System.EventHandler(this.Clear_High_Latch);
            // 
            // lbHAlarmDew
            // 
            this.lbHAlarmDew.BackColor = System.Drawing.Color.Red;
            this.lbHAlarmDew.Location = new System.Drawing.Point(604, 231);
            this.lbHAlarmDew.Name = "lbHAlarmDew";
            this.lbHAlarmDew.Size = new System.Drawing.Size(69, 23);
            // 
            // btnHClearDew
            // 
            this.btnHClearDew.Location = new System.Drawing.Point(679, 231);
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
            this.lbHAlarmHumid.Location = new System.Drawing.Point(607, 131);
            this.lbHAlarmHumid.Name = "lbHAlarmHumid";
            this.lbHAlarmHumid.Size = new System.Drawing.Size(69, 23);
            // 
            // btnHClearHumid
            // 
            this.btnHClearHumid.Location = new System.Drawing.Point(682, 130);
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
            this.lbHAlarmTemp.Location = new System.Drawing.Point(604, 200);
            this.lbHAlarmTemp.Name = "lbHAlarmTemp";
            this.lbHAlarmTemp.Size = new System.Drawing.Size(69, 23);
            // 
            // lbHAlarmTVOC
            // 
            this.lbHAlarmTVOC.BackColor = System.Drawing.Color.Red;
            this.lbHAlarmTVOC.Location = new System.Drawing.Point(607, 88);
            this.lbHAlarmTVOC.Name = "lbHAlarmTVOC";
            this.lbHAlarmTVOC.Size = new System.Drawing.Size(69, 23);
            // 
            // btnHClearTemp
            // 
            this.btnHClearTemp.Location = new System.Drawing.Point(679, 200);
            this.btnHClearTemp.Name = "btnHClearTemp";
            this.btnHClearTemp.Size = new System.Drawing.Size(88, 23);
            this.btnHClearTemp.TabIndex = 153;
            this.btnHClearTemp.Tag = "Temperature";
            this.btnHClearTemp.Text = "Clear Latch";
            this.btnHClearTemp.Click += new System.EventHandler(this.Clear_High_Latch);
            // 
            // lbHAlarmHCHO
            // 
            this.lbHAlarmHCHO.BackColor = System.Drawing.Color.Red;
            this.lbHAlarmHCHO.Location = new System.Drawing.Point(607, 59);
            this.lbHAlarmHCHO.Name = "lbHAlarmHCHO";
            this.lbHAlarmHCHO.Size = new System.Drawing.Size(69, 23);
            // 
            // lbHCHO
            // 
            this.lbHCHO.Location = new System.Drawing.Point(3, 62);
            this.lbHCHO.Name = "lbHCHO";
            this.lbHCHO.Size = new System.Drawing.Size(94, 19);
            this.lbHCHO.Text = "HCHO (ppb)";
            // 
            // lbHAlm
            // 
            this.lbHAlm.Location = new System.Drawing.Point(604, 8);
            this.lbHAlm.Name = "lbHAlm";
            this.lbHAlm.Size = new System.Drawing.Size(76, 19);
            this.lbHAlm.Text = "High Alarm ";
            // 
            // txtAITVOC
            // 
            this.txtAITVOC.Location = new System.Drawing.Point(167, 86);
            this.txtAITVOC.Name = "txtAITVOC";
            this.txtAITVOC.Size = new System.Drawing.Size(99, 23);
            this.txtAITVOC.TabIndex = 119;
            // 
            // lbTVOC
            // 
            this.lbTVOC.Location = new System.Drawing.Point(3, 90);
            this.lbTVOC.Name = "lbTVOC";
            this.lbTVOC.Size = new System.Drawing.Size(94, 19);
            this.lbTVOC.Text = "TVOC (ppb)";
            // 
            // txtAIHCHO
            // 
            this.txtAIHCHO.Location = new System.Drawing.Point(167, 57);
            this.txtAIHCHO.Name = "txtAIHCHO";
            this.txtAIHCHO.Size = new System.Drawing.Size(99, 23);
            this.txtAIHCHO.TabIndex = 119;
            // 
            // picDTF
            // 
            this.picDTF.Image = ((System.Drawing.Image)(resources.GetObject("picDTF.Image")));
            this.picDTF.Location = new System.Drawing.Point(267, 231);
            this.picDTF.Name = "picDTF";
            this.picDTF.Size = new System.Drawing.Size(23, 23);
            this.picDTF.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // btnHumidityUp
            // 
            this.btnHumidityUp.Location = new System.Drawing.Point(300, 131);
            this.btnHumidityUp.Name = "btnHumidityUp";
            this.btnHumidityUp.Size = new System.Drawing.Size(21, 23);
            this.btnHumidityUp.TabIndex = 10;
            this.btnHumidityUp.Text = "+";
            this.btnHumidityUp.Click += new System.EventHandler(this.btnHumidityUp_Click);
            // 
            // txtAIHumid
            // 
            this.txtAIHumid.Location = new System.Drawing.Point(167, 131);
            this.txtAIHumid.Name = "txtAIHumid";
            this.txtAIHumid.Size = new System.Drawing.Size(99, 23);
            this.txtAIHumid.TabIndex = 7;
            // 
            // btnHumidityDown
            // 
            this.btnHumidityDown.Location = new System.Drawing.Point(321, 131);
            this.btnHumidityDown.Name = "btnHumidityDown";
            this.btnHumidityDown.Size = new System.Drawing.Size(21, 23);
            this.btnHumidityDown.TabIndex = 11;
            this.btnHumidityDown.Text = "-";
            this.btnHumidityDown.Click += new System.EventHandler(this.btnHumidityDown_Click);
            // 
            // txtHumidityOffset
            // 
            this.txtHumidityOffset.Location = new System.Drawing.Point(342, 131);
            this.txtHumidityOffset.Name = "txtHumidityOffset";
            this.txtHumidityOffset.Size = new System.Drawing.Size(59, 23);
            this.txtHumidityOffset.TabIndex = 12;
            // 
            // picDT
            // 
            this.picDT.Image = ((System.Drawing.Image)(resources.GetObject("picDT.Image")));
            this.picDT.Location = new System.Drawing.Point(267, 231);
            this.picDT.Name = "picDT";
            this.picDT.Size = new System.Drawing.Size(23, 23);
            this.picDT.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lbHumidity
            // 
            this.lbHumidity.Location = new System.Drawing.Point(5, 135);
            this.lbHumidity.Name = "lbHumidity";
            this.lbHumidity.Size = new System.Drawing.Size(90, 19);
            this.lbHumidity.Text = "Humidity (%)";
            // 
            // txtAIDew
            // 
            this.txtAIDew.Location = new System.Drawing.Point(167, 231);
            this.txtAIDew.Name = "txtAIDew";
            this.txtAIDew.Size = new System.Drawing.Size(99, 23);
            this.txtAIDew.TabIndex = 8;
            // 
            // lbDew
            // 
            this.lbDew.Location = new System.Drawing.Point(7, 235);
            this.lbDew.Name = "lbDew";
            this.lbDew.Size = new System.Drawing.Size(149, 19);
            this.lbDew.Text = "Dew Point Temperature";
            // 
            // btnTemperatureUp
            // 
            this.btnTemperatureUp.Location = new System.Drawing.Point(300, 200);
            this.btnTemperatureUp.Name = "btnTemperatureUp";
            this.btnTemperatureUp.Size = new System.Drawing.Size(21, 23);
            this.btnTemperatureUp.TabIndex = 13;
            this.btnTemperatureUp.Text = "+";
            this.btnTemperatureUp.Click += new System.EventHandler(this.btnTemperatureUp_Click);
            // 
            // btnTemperatureDown
            // 
            this.btnTemperatureDown.Location = new System.Drawing.Point(321, 200);
            this.btnTemperatureDown.Name = "btnTemperatureDown";
            this.btnTemperatureDown.Size = new System.Drawing.Size(21, 23);
            this.btnTemperatureDown.TabIndex = 14;
            this.btnTemperatureDown.Text = "-";
            this.btnTemperatureDown.Click += new System.EventHandler(this.btnTemperatureDown_Click);
            // 
            // txtTemperatureOffset
            // 
            this.txtTemperatureOffset.Location = new System.Drawing.Point(342, 200);
            this.txtTemperatureOffset.Name = "txtTemperatureOffset";
            this.txtTemperatureOffset.Size = new System.Drawing.Size(59, 23);
            this.txtTemperatureOffset.TabIndex = 15;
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
            this.lbDegree.Location = new System.Drawing.Point(293, 8);
            this.lbDegree.Name = "lbDegree";
            this.lbDegree.Size = new System.Drawing.Size(108, 19);
            this.lbDegree.Text = "Degree of offset";
            //
            // tbAlarm
            //
            this.tbAlarm.Controls.Add(this.ckHTVOC);
            this.tbAlarm.Controls.Add(this.lbTVOCppb);
            this.tbAlarm.Controls.Add(this.cboModeTVOC);
            this.tbAlarm.Controls.Add(this.txtHLimitTVOC);
            this.tbAlarm.Controls.Add(this.ckHDew);
            this.tbAlarm.Controls.Add(this.ckHTem);
            this.tbAlarm.Controls.Add(this.ckHHum);
            this.tbAlarm.Controls.Add(this.ckHHCHO);
            this.tbAlarm.Controls.Add(this.label3);
            this.tbAlarm.Controls.Add(this.lbHCHOppb);
            this.tbAlarm.Controls.Add(this.label13);
            this.tbAlarm.Controls.Add(this.label14);
            this.tbAlarm.Controls.Add(this.label15);
            this.tbAlarm.Controls.Add(this.txtLLimitHumid);
            this.tbAlarm.Controls.Add(this.cboModeDew);
            this.tbAlarm.Controls.Add(this.txtHLimitDew);
            this.tbAlarm.Controls.Add(this.txtLLimitDew);
            this.tbAlarm.Controls.Add(this.cboModeHCHO);
            this.tbAlarm.Controls.Add(this.txtHLimitHCHO);
            this.tbAlarm.Controls.Add(this.txtLLimitTemp);
            this.tbAlarm.Controls.Add(this.cboModeHumid);
            this.tbAlarm.Controls.Add(this.txtHLimitHumid);
            this.tbAlarm.Controls.Add(this.cboModeTemp);
            this.tbAlarm.Controls.Add(this.txtHLimitTemp);
            this.tbAlarm.Controls.Add(this.btnSetAlarm);
            this.tbAlarm.Controls.Add(this.lbLowLimit);
            this.tbAlarm.Controls.Add(this.lbAlarmMode);
            this.tbAlarm.Controls.Add(this.lbHighLimit);
            this.tbAlarm.Location = new System.Drawing.Point(4, 25);
            this.tbAlarm.Name = "tbAlarm";
            this.tbAlarm.Size = new System.Drawing.Size(784, 355);
            this.tbAlarm.Text = "Alarm";
            // 
            // ckHTVOC
            // 
            this.ckHTVOC.Location = new System.Drawing.Point(505, 64);
            this.ckHTVOC.Name = "ckHTVOC";
            this.ckHTVOC.Size = new System.Drawing.Size(25, 17);
            this.ckHTVOC.TabIndex = 225;
            // 
            // lbTVOCppb
            // 
            this.lbTVOCppb.Location = new System.Drawing.Point(12, 66);
            this.lbTVOCppb.Name = "lbTVOCppb";
            this.lbTVOCppb.Size = new System.Drawing.Size(94, 19);
            this.lbTVOCppb.Text = "TVOC (ppb)";
            // 
            // cboModeTVOC
            // 
            this.cboModeTVOC.Items.Add("Disable");
            this.cboModeTVOC.Items.Add("Momentary");
            this.cboModeTVOC.Items.Add("Latch");
            this.cboModeTVOC.Location = new System.Drawing.Point(170, 62);
            this.cboModeTVOC.Name = "cboModeTVOC";
            this.cboModeTVOC.Size = new System.Drawing.Size(91, 23);
            this.cboModeTVOC.TabIndex = 224;
            // 
            // txtHLimitTVOC
            // 
            this.txtHLimitTVOC.Location = new System.Drawing.Point(353, 61);
            this.txtHLimitTVOC.Name = "txtHLimitTVOC";
            this.txtHLimitTVOC.Size = new System.Drawing.Size(82, 23);
            this.txtHLimitTVOC.TabIndex = 223;
            // 
            // ckHDew
            // 
            this.ckHDew.Location = new System.Drawing.Point(507, 212);
            this.ckHDew.Name = "ckHDew";
            this.ckHDew.Size = new System.Drawing.Size(25, 17);
            this.ckHDew.TabIndex = 211;
            // 
            // ckHTem
            // 
            this.ckHTem.Location = new System.Drawing.Point(507, 182);
            this.ckHTem.Name = "ckHTem";
            this.ckHTem.Size = new System.Drawing.Size(25, 17);
            this.ckHTem.TabIndex = 209;
            // 
            // ckHHum
            // 
            this.ckHHum.Location = new System.Drawing.Point(507, 150);
            this.ckHHum.Name = "ckHHum";
            this.ckHHum.Size = new System.Drawing.Size(25, 17);
            this.ckHHum.TabIndex = 207;
            // 
            // ckHHCHO
            // 
            this.ckHHCHO.Location = new System.Drawing.Point(505, 36);
            this.ckHHCHO.Name = "ckHHCHO";
            this.ckHHCHO.Size = new System.Drawing.Size(25, 17);
            this.ckHHCHO.TabIndex = 205;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(452, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(141, 20);
            this.label3.Text = "Alarm Buzzer On";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lbHCHOppb
            // 
            this.lbHCHOppb.Location = new System.Drawing.Point(12, 38);
            this.lbHCHOppb.Name = "lbHCHOppb";
            this.lbHCHOppb.Size = new System.Drawing.Size(94, 19);
            this.lbHCHOppb.Text = "HCHO (ppb)";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(12, 146);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(90, 19);
            this.label13.Text = "Humidity (%)";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(12, 210);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(151, 19);
            this.label14.Text = "Dew Point Temperature";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(12, 180);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(90, 19);
            this.label15.Text = "Temperature";
            // 
            // txtLLimitHumid
            // 
            this.txtLLimitHumid.Location = new System.Drawing.Point(267, 146);
            this.txtLLimitHumid.Name = "txtLLimitHumid";
            this.txtLLimitHumid.Size = new System.Drawing.Size(82, 23);
            this.txtLLimitHumid.TabIndex = 146;
            // 
            // cboModeDew
            // 
            this.cboModeDew.Items.Add("Disable");
            this.cboModeDew.Items.Add("Momentary");
            this.cboModeDew.Items.Add("Latch");
            this.cboModeDew.Location = new System.Drawing.Point(172, 206);
            this.cboModeDew.Name = "cboModeDew";
            this.cboModeDew.Size = new System.Drawing.Size(91, 23);
            this.cboModeDew.TabIndex = 144;
            // 
            // txtHLimitDew
            // 
            this.txtHLimitDew.Location = new System.Drawing.Point(355, 206);
            this.txtHLimitDew.Name = "txtHLimitDew";
            this.txtHLimitDew.Size = new System.Drawing.Size(82, 23);
            this.txtHLimitDew.TabIndex = 143;
            // 
            // txtLLimitDew
            // 
            this.txtLLimitDew.Location = new System.Drawing.Point(267, 206);
            this.txtLLimitDew.Name = "txtLLimitDew";
            this.txtLLimitDew.Size = new System.Drawing.Size(82, 23);
            this.txtLLimitDew.TabIndex = 142;
            // 
            // cboModeHCHO
            // 
            this.cboModeHCHO.Items.Add("Disable");
            this.cboModeHCHO.Items.Add("Momentary");
            this.cboModeHCHO.Items.Add("Latch");
            this.cboModeHCHO.Location = new System.Drawing.Point(170, 34);
            this.cboModeHCHO.Name = "cboModeHCHO";
            this.cboModeHCHO.Size = new System.Drawing.Size(91, 23);
            this.cboModeHCHO.TabIndex = 140;
            // 
            // txtHLimitHCHO
            // 
            this.txtHLimitHCHO.Location = new System.Drawing.Point(353, 33);
            this.txtHLimitHCHO.Name = "txtHLimitHCHO";
            this.txtHLimitHCHO.Size = new System.Drawing.Size(82, 23);
            this.txtHLimitHCHO.TabIndex = 139;
            // 
            // txtLLimitTemp
            // 
            this.txtLLimitTemp.Location = new System.Drawing.Point(267, 176);
            this.txtLLimitTemp.Name = "txtLLimitTemp";
            this.txtLLimitTemp.Size = new System.Drawing.Size(82, 23);
            this.txtLLimitTemp.TabIndex = 138;
            // 
            // cboModeHumid
            // 
            this.cboModeHumid.Items.Add("Disable");
            this.cboModeHumid.Items.Add("Momentary");
            this.cboModeHumid.Items.Add("Latch");
            this.cboModeHumid.Location = new System.Drawing.Point(172, 145);
            this.cboModeHumid.Name = "cboModeHumid";
            this.cboModeHumid.Size = new System.Drawing.Size(91, 23);
            this.cboModeHumid.TabIndex = 136;
            // 
            // txtHLimitHumid
            // 
            this.txtHLimitHumid.Location = new System.Drawing.Point(355, 145);
            this.txtHLimitHumid.Name = "txtHLimitHumid";
            this.txtHLimitHumid.Size = new System.Drawing.Size(82, 23);
            this.txtHLimitHumid.TabIndex = 135;
            // 
            // cboModeTemp
            // 
            this.cboModeTemp.Items.Add("Disable");
            this.cboModeTemp.Items.Add("Momentary");
            this.cboModeTemp.Items.Add("Latch");
            this.cboModeTemp.Location = new System.Drawing.Point(172, 176);
            this.cboModeTemp.Name = "cboModeTemp";
            this.cboModeTemp.Size = new System.Drawing.Size(91, 23);
            this.cboModeTemp.TabIndex = 132;
            // 
            // txtHLimitTemp
            // 
            this.txtHLimitTemp.Location = new System.Drawing.Point(355, 175);
            this.txtHLimitTemp.Name = "txtHLimitTemp";
            this.txtHLimitTemp.Size = new System.Drawing.Size(82, 23);
            this.txtHLimitTemp.TabIndex = 131;
            // 
            // btnSetAlarm
            // 
            this.btnSetAlarm.Location = new System.Drawing.Point(353, 250);
            this.btnSetAlarm.Name = "btnSetAlarm";
            this.btnSetAlarm.Size = new System.Drawing.Size(175, 31);
            this.btnSetAlarm.TabIndex = 126;
            this.btnSetAlarm.Text = "Set Alarm Configurations";
            this.btnSetAlarm.Click += new System.EventHandler(this.btnSetAlarm_Click);
            // 
            // lbLowLimit
            // 
            this.lbLowLimit.Location = new System.Drawing.Point(267, 5);
            this.lbLowLimit.Name = "lbLowLimit";
            this.lbLowLimit.Size = new System.Drawing.Size(77, 20);
            this.lbLowLimit.Text = "Low Limit";
            this.lbLowLimit.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbAlarmMode
            // 
            this.lbAlarmMode.Location = new System.Drawing.Point(170, 5);
            this.lbAlarmMode.Name = "lbAlarmMode";
            this.lbAlarmMode.Size = new System.Drawing.Size(83, 20);
            this.lbAlarmMode.Text = "Alarm Mode";
            this.lbAlarmMode.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbHighLimit
            // 
            this.lbHighLimit.Location = new System.Drawing.Point(353, 5);
            this.lbHighLimit.Name = "lbHighLimit";
            this.lbHighLimit.Size = new System.Drawing.Size(77, 20);
            this.lbHighLimit.Text = "High Limit";
            this.lbHighLimit.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // tbWDT
            // 
            this.tbWDT.Location = new System.Drawing.Point(4, 25);
            this.tbWDT.Name = "tbWDT";
            this.tbWDT.Size = new System.Drawing.Size(784, 355);
            this.tbWDT.Text = "Host WDT";
            // 
            // tbLogger
            // 
            this.tbLogger.Location = new System.Drawing.Point(4, 25);
            this.tbLogger.Name = "tbLogger";
            this.tbLogger.Size = new System.Drawing.Size(784, 355);
            this.tbLogger.Text = "Logger Configuration";
            // 
            // tbSystem
            // 
            this.tbSystem.Controls.Add(this.panelSys);
            this.tbSystem.Controls.Add(this.btnEdit);
            this.tbSystem.Location = new System.Drawing.Point(4, 25);
            this.tbSystem.Name = "tbSystem";
            this.tbSystem.Size = new System.Drawing.Size(784, 355);
            this.tbSystem.Text = "System";
            // 
            // panelSys
            // 
            this.panelSys.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelSys.Controls.Add(this.cboBuzzer);
            this.panelSys.Controls.Add(this.lbSec);
            this.panelSys.Controls.Add(this.txtBuzzer);
            this.panelSys.Controls.Add(this.lbAlmBuzzer);
            this.panelSys.Controls.Add(this.ckBaseLine);
            this.panelSys.Enabled = false;
            this.panelSys.Location = new System.Drawing.Point(23, 43);
            this.panelSys.Name = "panelSys";
            this.panelSys.Size = new System.Drawing.Size(629, 266);
            // 
            // cboBuzzer
            // 
            this.cboBuzzer.Items.Add("0~250 Sec");
            this.cboBuzzer.Items.Add("Continuously");
            this.cboBuzzer.Location = new System.Drawing.Point(176, 59);
            this.cboBuzzer.Name = "cboBuzzer";
            this.cboBuzzer.Size = new System.Drawing.Size(122, 23);
            this.cboBuzzer.TabIndex = 201;
            this.cboBuzzer.SelectedIndexChanged += new System.EventHandler(this.cboBuzzer_SelectedIndexChanged);
            // 
            // lbSec
            // 
            this.lbSec.Location = new System.Drawing.Point(385, 61);
            this.lbSec.Name = "lbSec";
            this.lbSec.Size = new System.Drawing.Size(79, 19);
            this.lbSec.Text = "0 ~ 250 sec";
            // 
            // txtBuzzer
            // 
            this.txtBuzzer.Location = new System.Drawing.Point(304, 58);
            this.txtBuzzer.Name = "txtBuzzer";
            this.txtBuzzer.Size = new System.Drawing.Size(75, 23);
            this.txtBuzzer.TabIndex = 200;
            // 
            // lbAlmBuzzer
            // 
            this.lbAlmBuzzer.Location = new System.Drawing.Point(16, 59);
            this.lbAlmBuzzer.Name = "lbAlmBuzzer";
            this.lbAlmBuzzer.Size = new System.Drawing.Size(151, 19);
            this.lbAlmBuzzer.Text = " Buzzer On Alarm Time";
            // 
            // ckBaseLine
            // 
            this.ckBaseLine.Location = new System.Drawing.Point(21, 17);
            this.ckBaseLine.Name = "ckBaseLine";
            this.ckBaseLine.Size = new System.Drawing.Size(357, 21);
            this.ckBaseLine.TabIndex = 192;
            this.ckBaseLine.Text = "Automatic baseline correction for CO2 measurement";
            //
            // btnEdit
            //
            this.btnEdit.Location = new System.Drawing.Point(672, 267);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(89, 42);
            this.btnEdit.TabIndex = 174;
            this.btnEdit.Text = "Edit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // tbEvent
            // 
            this.tbEvent.Controls.Add(this.ckLogOption);
            this.tbEvent.Controls.Add(this.btnSaveEvent);
            this.tbEvent.Controls.Add(this.lstEvent);
            this.tbEvent.Controls.Add(this.btnClear);
            this.tbEvent.Location = new System.Drawing.Point(4, 25);
            this.tbEvent.Name = "tbEvent";
            this.tbEvent.Size = new System.Drawing.Size(784, 355);
            this.tbEvent.Text = "Event Log";
            // 
            // ckLogOption
            // 
            this.ckLogOption.Location = new System.Drawing.Point(315, 318);
            this.ckLogOption.Name = "ckLogOption";
            this.ckLogOption.Size = new System.Drawing.Size(147, 15);
            this.ckLogOption.TabIndex = 114;
            this.ckLogOption.Text = "Log All Commands";
            // 
            // btnSaveEvent
            // 
            this.btnSaveEvent.Location = new System.Drawing.Point(3, 316);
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
            this.btnClear.Location = new System.Drawing.Point(186, 315);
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
            this.tbAbout.Size = new System.Drawing.Size(784, 355);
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
            this.btnExit.Location = new System.Drawing.Point(7, 393);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(126, 28);
            this.btnExit.TabIndex = 133;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 427);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(798, 24);
            // 
            // timer1
            //
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmCL204
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(798, 451);
            this.Controls.Add(this.tabAI);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.statusBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCL204";
            this.Text = "frmLC204";
            this.Load += new System.EventHandler(this.frmCL204_Load);
            this.Activated += new System.EventHandler(this.frmCL204_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmCL204_Closing);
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

        /// <summary>
        /// Reads everything once before monitoring starts. InitializeComponent leaves rdoF checked,
        /// so setting rdoC raises rdoC_CheckedChanged, which loads the Alarm tab with the C
        /// channels. LoadConfig then loads it again, followed by the buzzer time and the four
        /// offsets.
        /// </summary>
        private void frmCL204_Load(object sender, System.EventArgs e)
        {
            this.rdoC.Checked = true;
            this.LoadConfig(gIO);
            this.LoadSystem();

            

            this.GetTemperatureOffset();
            this.GetHumidityOffset();

            this.GetHCHOOffset();
            this.GetTVOCOffset();

            // A remote module shows the ID, the firmware in four hex digits (258 becomes 0102) and
            // the offline tag. An offline module shows the ID and the tag. Otherwise the title
            // shows the ID and the firmware.
            if (gIO.isRemote)
                this.Text = this.ID + " Firmware[" + String.Format("{0:X4}", this.Firmware) + "] [Offline Configuration]";
            else if ((this.gIO.isOffline)||(gIO.isRemote))
                this.Text = this.ID + " [Offline Configuration]";
            else
                this.Text = this.ID + " Firmware[" + String.Format("{0:X4}", this.Firmware) + "]";

            // These are already set by this point, and CheckedChanged fires only on a change, so
            // nothing is reloaded here.
            rdo1.Checked = true;
            rdoC.Checked = true;

            // Places btnSetting from the page's width and bottom edge, less the button's own size
            // and a 30-pixel margin.
            btnSetting.Location = new Point(tbConfiguration.Width - btnSetting.Width - 30, tbConfiguration.Bottom - btnSetting.Height - 30);
        }

        /// <summary>
        /// Fires when rdoC is checked and when it is unchecked, so each unit change reloads the
        /// Alarm tab for the newly selected temperature and dew channels.
        /// </summary>
        private void rdoC_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoC.Checked)
            {
                picDT.Visible = true;
                picT.Visible = true;
            }
            else
            {
                picDT.Visible = false;
                picT.Visible = false;
            }
            this.GetAlarmConfig();
        }

        /// <summary>
        /// Only toggles the F icons; the alarm reload happens in rdoC_CheckedChanged, which fires
        /// on the same switch.
        /// </summary>
        private void rdoF_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoF.Checked)
            {
                picDTF.Visible = true;
                picTF.Visible = true;
            }
            else
            {
                picDTF.Visible = false;
                picTF.Visible = false;
            }
        }

        /// <summary>
        /// The timer is disabled before RunMonitor so no further Tick arrives while the loop runs.
        /// The call returns only when runFlag is cleared or the loop catches an exception.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!this.timerActived)
            {
                runFlag = true;
                timer1.Enabled = false;
                this.RunMonitor();
                this.timerActived = true;
            }
        }

    /// <summary>
    /// Only the first activation enables event handling and starts the timer; later activations do
    /// nothing until Closing resets frmActivated.
    /// </summary>
    private void frmCL204_Activated(object sender, EventArgs e)
        {
            if (!frmActivated)
            {
                frmActivated = true;
                activated = true;
                timer1.Enabled = true;
            }
        }

        /// <summary>
        /// Stops the loop and resets the activation flags so that none of them outlives the dialog.
        /// </summary>
        private void frmCL204_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            runFlag = false;
            activated = false;
            frmActivated = false;
            timerActived = false;
            timer1.Enabled = false;

            // When protocol logging is on, saves the command log as ID_firmware.csv; for example,
            // CL204 with firmware 258 gives CL204_0102.csv.
            if (Utility.LogProtocol)
            {
                gIO.SaveServiceCmd(Document.logPath, this.ID + "_" +Firmware.ToString("X4") + ".csv", this.ID);
                ModTable.UpdateModbusRegisterSupportModuleList();
            }

            // Removing a new delegate built from the same method and instance removes the one the
            // constructor added, so a closed form no longer receives events.
            EventCenter.doConfigEvent -= new EventCenter.ConfigEventHandler(this.OnConfigEvent);
            EventCenter.ExceptionEvent -= new EventCenter.ExceptionHandler(OnExceptionMessage);
            EventCenter.ProtocolChangedEvent -= new EventCenter.ProtocolChangedHandler(OnProtocolChanged);
        }

        //HCHO Offset
        private void SetHCHOOffset(object sender, EventArgs e)
        {
            // HCHO counterpart of SetTVOCOffset. Tag 0 is the + button and Tag 1 the - button, the
            // step comes from rdo1, and the box is reloaded from the module after a successful
            // write.
            double hchoOffset = Utility.Str2Float(txtHCHOOffset.Text);
            string senderTag = ((Button)sender).Tag.ToString();

            if (senderTag == "0")
            {
                if (rdo1.Checked) hchoOffset++;
                else hchoOffset += 0.1;
            }
            else
            {
                if (rdo1.Checked) hchoOffset--;
                else hchoOffset -= 0.1;
            }


            Int16 status = 0;
            CmdDebug cmd = new CmdDebug("SetHCHOOffset");

            status = AIProtocol.SetHCHO_Offset(gIO, ref cmd, hchoOffset);
            if (status == 0)
            {
                this.GetHCHOOffset();
            }
        }
    }
}
