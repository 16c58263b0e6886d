/*
 * A Windows Forms window for a DL10 module reached through a shared CIO object. It shows a
 * humidity reading and a temperature reading in Celsius or Fahrenheit, lets the user step a
 * temperature offset on the device, hosts a ConfigCtrl for module settings, and lists EventCenter
 * messages. The constructor subscribes to EventCenter and builds the configuration tab, and Load
 * sets the title and reads the offset. The first Activated starts timer1, whose first tick enters
 * RunMonitor, a polling loop on the UI thread. Exit, Closing or a grade-2 config event clears
 * runFlag to end that loop, and Closing removes the two EventCenter subscriptions the constructor
 * added.
 */
using System;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;

namespace LANNOTRA
{
	/// <summary>
	/// frmDL10 的摘要说明。
	/// </summary>
	public class frmDL10 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created in ConfigID and placed on the Configuration tab; btnSetting_Click asks it to
		/// write its settings to the module.
		/// </summary>
		private ConfigCtrl ioConfig;
		/// <summary>
		/// Shared connection and module description; every read, write and title string in this
		/// form goes through it.
		/// </summary>
		private CIO gIO=null;

        private Button btnExit;
        private PictureBox picT;
        private Label label5;
        private PictureBox picTF;
        private TextBox txtAITemp;
        private Label label11;
        private TabPage tbEvent;
        private CheckBox ckLogOption;
        private Button btnSaveEvent;
        private ListBox lstEvent;
        private Button btnClear;
        private ListBox lstAbout;
        private TabPage tbAbout;
        private TextBox txtAIHumid;
        private Button btnTemperatureUp;
        private Button btnTemperatureDown;
        private TextBox txtTemperatureOffset;
        private StatusBar statusBar;
        private Label lbDegree;
        private TabControl tabAI;
        private TabPage tbConfiguration;
        private Button btnSetting;
        private TabPage tbAI;
        private Label lbHumidity;
        private Panel panel2;
        private RadioButton rdoC;
        private RadioButton rdoF;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private Panel panel1;
        private RadioButton rdo1th;
        private RadioButton rdo1;
        private System.Windows.Forms.Timer timer1;
        // flag to indicate if the timer is actived
        bool timerActived = false;

        private byte useTT = 0;
        private byte useFF = 0;
        //information of WDT
        private bool hasWDT = false;
        private bool multiTypeCode = false;
        private short useDataFormat = 0;

        //version information
        public string assemName = string.Empty;
        public string assemVer = string.Empty;

        // frame loading
        bool frmActivated = false;
        // flag to indicate if the form is activated
        bool activated = false;
        // flag to indicate if thd monitor is running
        bool  runFlag = false;
        // work Offline
        bool OfflineFlag = false;

        /// <summary>
        /// These four flags are passed to the ConfigCtrl constructor in ConfigID, which sets
        /// supportModuleTypeCode to false first, so its initial true never reaches the control.
        /// </summary>
        private bool supportParity = true;
        private bool supportDelay = false;
        private bool supportModbusEngineer = false;
        private bool supportModuleTypeCode = true;
        private bool editable = false;

        //Support Humidity and Temperature
        private short ChHumid = 0;
        /// <summary>
        /// Channel numbers passed to AIProtocol.ReadAI: humidity 0, Celsius 1, Fahrenheit 2.
        /// ConfigID assigns the same values again when the ID is DL10.
        /// </summary>
        private short ChTempC = 1;
        private short ChTempF = 2;

        //default setting in Celsius
        private bool useDegreeF = false;

        private System.ComponentModel.IContainer components = null;

		public frmDL10(CIO io,bool ifOffline)
		{
            System.Reflection.Assembly assm = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName aName = assm.GetName();
            assemName = aName.Name;
            assemVer = aName.Version.ToString();

            gIO = io;
            // Written into the shared CIO, so other code holding gIO sees the offline state;
            // frmDL10_Load also reads it back to choose the title.
            gIO.isOffline = ifOffline;

			EventCenter.doConfigEvent +=new EventCenter.ConfigEventHandler(OnConfigEvent);//綁當當EventCenter發生doConfigEvent事件時，會去執行的動作(OnConfigEvent)
            EventCenter.ExceptionEvent += new EventCenter.ExceptionHandler(OnExceptionMessage);
			// ConfigID must run after this call, because it adds to tbConfiguration and removes a
			// page from tabAI, both created here.
			InitializeComponent();

			try
			{
                OfflineFlag = ifOffline;
				// get the ID of the module
				ConfigID();
            }
			catch (Exception ex)
			{
                // Any exception in ConfigID is passed to EventCenter.Raise, and construction still
                // completes.
                EventCenter.Raise(ex.Message, "Init UI failed ");
			}
		}

        /// <summary>
        /// Builds the configuration control and, when gIO.ifDebug is 0, removes the Event Log page.
        /// InitializeComponent adds the pages in the order Configuration, AI, Event Log, About, so
        /// the loop stops with counter 2 and RemoveAt(2) drops Event Log.
        /// </summary>
        private void ConfigID()
        {
            int counter = 0;//tab計數器

            if (ID == "DL10")
            {
                ChHumid = 0;
                ChTempC = 1;
                ChTempF = 2;
            }

            supportModuleTypeCode = false;

            // create the configuration tab according to Module ID
			ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
			tbConfiguration.Controls.Add(ioConfig);

            if (gIO.ifDebug == 0)//debug 模式運作
            {
                // delete the event tab
                counter = 0;
                foreach (TabPage tbPage in tabAI.TabPages)
                {
                    if (tbPage.Name == "tbEvent")
                        break;
                    else
                        counter++;
                }
                tabAI.TabPages.RemoveAt(counter);
            }
		}

		/// <summary>
		/// Shows a dialog only while the form is activated. MessageBox.Show takes text and then
		/// caption, so exceptionSource becomes the body and msg the title.
		/// </summary>
		void OnExceptionMessage( string exceptionSource, string msg )
		{
			if(activated)
			{
                MessageBox.Show(exceptionSource, msg);
			}
		}

        /// <summary>
        /// Ignored until the first Activated and after Closing. Grades 0 and 4 set the status bar,
        /// and only grade 0 is logged, only when ckLogOption is checked. Grades 1, 3 and 5 always
        /// log and show a dialog. Grade 2 logs when the box is checked, shows a dialog, stops the
        /// monitor and closes the form. Any other grade does nothing.
        /// </summary>
        private void OnConfigEvent(int grade, string title, string message)
		{
			if(activated)
			{
				switch(grade)
				{ 
						// general , write log select event
					case 0:
					case 4:
						if(ckLogOption.Checked)
                        {
							if(grade==0)//log
								lstEvent.Items.Add(title + "==>" + message);
                        }	

                        this.statusBar.Text = title + "==>" + message;
						break;

						// show error message dialog
					case 1:
						MessageBox.Show(message,title);
						lstEvent.Items.Add(title + "==>" + message);
						break;

						// communicaiton port configuration fail
					case 2:
						// add message to Event log
						if(ckLogOption.Checked)
							lstEvent.Items.Add(title + "==>" + message);
						
						MessageBox.Show(Var.communicationConfigInfo,message);

                        runFlag = false;
                        this.Close();
						break;
						
						// communicaiton port configuration fail
					case 3:
						// add message to Event log
						lstEvent.Items.Add(title + "==>" + message);
						MessageBox.Show(Var.communicationConfigError,message);
						break;

                      // Port is busy
					case 5:
						MessageBox.Show(Var.possibleInitConfigInfo,title);
						lstEvent.Items.Add(title + "==>" + message);
						break;
				}
				Application.DoEvents();
			}
		}

		#region monitor 訊號顯示值的流程
        /// <summary>
        /// Runs on the UI thread. Application.DoEvents lets clicks, Exit and Closing run between
        /// passes, and those clear runFlag to end the loop. Each pass reads all values and then
        /// waits about 100 ms.
        /// </summary>
        private void RunMonitor()
		{
			while(runFlag)
			{
                ReadAI();
                Thread.Sleep(100);
				Application.DoEvents();
			}
		}

		#endregion

		private void btnSetting_Click(object sender, System.EventArgs e)
		{
			try
			{
                byte index = 0;
                short init_status = 0;
				// Index 0 is passed as the module slot. A non-zero status stops the monitor and
				// closes the form; zero calls LoadConfig.
				init_status = ioConfig.UpdateModuleConfig( index );
                if (init_status != 0)  // fail
                {
                    runFlag = false;
                    this.Close();
                }
                else
                    LoadConfig(gIO);
			}
			catch ( Exception ex )
			{
				EventCenter.Raise(ex.Message, "Show type code error");
			}
		}

        private void LoadConfig(CIO io)
        {
        }

        private void btnSaveEvent_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Writes each event line through Document.TLog, tagged with the module ID. The
                // list is left as it is.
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
            // Clearing runFlag before Close lets RunMonitor leave its loop.
            runFlag = false;
            this.Close();
        }


        /// <summary>
        /// Shown as four hex digits in the title and the protocol log file name, for example 258
        /// gives "0102".
        /// </summary>
        private int Firmware
        {
            get { return Utility.ToFirmware(gIO.module.Firmware); }
        }
        private string ID
        {
            get { return gIO.module.ID; }
        }

        private short AICh
        {
            get { return gIO.module.aiCh; }
        }
        private short DOCh
        {
            get { return gIO.module.doCh; }
        }

        /// <summary>
        /// Makes one humidity read and one temperature read, sharing one CmdDebug and one Value
        /// variable. rdoC selects ChTempC, otherwise ChTempF is read. On success, when
        /// gIO.useProtocol is above 0, the raw value is divided by 100, so 2534 is shown as 25.34.
        /// On failure the box shows "Error".
        /// </summary>
        private void ReadAI()
        {
            short ret = -1;

            //讀取濕度值
            short dataFormat = 0;
            float Value = 0;
            short hex = 0;
            CmdDebug cmdGetModule = new CmdDebug("ReadAI");
            ret = AIProtocol.ReadAI(gIO, ref cmdGetModule, ChHumid, dataFormat, 14, ref Value, ref hex);
            if (ret == 0)
            {
                if (gIO.useProtocol > 0)
                    txtAIHumid.Text = Utility.Float2Str((Value / 100), 3, 2);
                else
                    txtAIHumid.Text = Utility.Float2Str(Value, 3, 2);
            }
            else
                txtAIHumid.Text = "Error";


            if (rdoC.Checked)//Degree in C
            {
                //讀取溫度值
                ret = AIProtocol.ReadAI(gIO, ref cmdGetModule, ChTempC, dataFormat, 14, ref Value, ref hex);
                if (ret == 0)
                {
                    if (gIO.useProtocol > 0)
                        txtAITemp.Text = Utility.Float2Str((Value / 100), 3, 2);
                    else
                        txtAITemp.Text = Utility.Float2Str(Value, 3, 2);
                }
                else
                        txtAITemp.Text = "Error";
            }
            else
            {
                ret = AIProtocol.ReadAI(gIO, ref cmdGetModule, ChTempF, dataFormat, 14, ref Value, ref hex);
                if (ret == 0)
                {
                    if (gIO.useProtocol > 0)
                        txtAITemp.Text = Utility.Float2Str((Value / 100), 3, 2);
                    else
                        txtAITemp.Text = Utility.Float2Str(Value, 3, 2);
                }
                else
                    txtAITemp.Text = "Error";
            }
        }

		/// <summary>
		/// Forces the Celsius and 1-step radio buttons on. The title is ID plus firmware plus
		/// "[Offline Configuration]" for a remote link, ID plus "[Offline Configuration]" for a
		/// local offline link, and otherwise ID plus firmware.
		/// </summary>
		private void frmDL10_Load(object sender, EventArgs e)
		{
            rdoC.Checked = true;
            rdo1.Checked = true;

			LoadConfig(gIO);
            GetTemperatureOffset();

            if (gIO.isRemote)
                this.Text = ID + " Firmware[" + string.Format("{0:X4}", Firmware) + "] [Offline Configuration]";
            else
            {
                if (gIO.isOffline && !gIO.isRemote)
                    this.Text = ID + " [Offline Configuration]";
                else	// show the version information
                    this.Text = ID + " Firmware[" + string.Format("{0:X4}", Firmware) + "]";
            }

            rdo1.Checked = true;
            rdoC.Checked = true;

            // Keeps the button 30 pixels in from the bottom-right corner of the Configuration
            // page; with a 631-wide page and a 224-wide button, X is 377.
            btnSetting.Location = new Point(tbConfiguration.Width - btnSetting.Width - 30, tbConfiguration.Bottom - btnSetting.Height - 30);//set 在configure的右下角
		}

        /// <summary>
        /// Adds 1 when rdo1 is checked, otherwise 0.1, to the number in the box, so "1.50" with the
        /// 0.1 step sends 1.6. Only on success is the offset read back, so the box then shows the
        /// device's stored value; on failure the box keeps its old text.
        /// </summary>
        private void btnTemperatureUp_Click(object sender, EventArgs e)
        {
            double offset = Utility.Str2Float(txtTemperatureOffset.Text);//輸入框的值

            if (rdo1.Checked)//degree
            {
                offset += 1;
            }
            else
            {
                offset += 0.1;
            }

            short ret = 0;
            CmdDebug cmdSetDegreeOffset = new CmdDebug("SetHumidityOffset");
            ret = AIProtocol.SetDL30xTemperatureOffset(gIO, ref cmdSetDegreeOffset, offset);
            if (ret == 0)
            {
                GetTemperatureOffset();
            }
        }

        /// <summary>
        /// Refreshes the offset box only when the device read returns 0; on failure the previous
        /// text stays.
        /// </summary>
        private void GetTemperatureOffset()
        {
            short ret = 0;
            double offset = 0;

            CmdDebug cmdGetDegreeOffset = new CmdDebug("GetTemperatureOffset");
            ret = AIProtocol.GetDL30xTemperatureOffset(gIO, ref cmdGetDegreeOffset, ref offset);
            if (ret == 0)
            {
                txtTemperatureOffset.Text = Utility.Double2Str(offset, 3, 2);
            }
        }

        /// <summary>
        /// Mirror of btnTemperatureUp_Click: subtracts 1 or 0.1, writes the offset, and re-reads it
        /// only when the write returns 0.
        /// </summary>
        private void btnTemperatureDown_Click(object sender, EventArgs e)
        {
            double offset = Utility.Str2Float(txtTemperatureOffset.Text);//輸入框的值

            if (rdo1.Checked)//degree
            {
                offset -= 1;
            }
            else
            {
                offset -= 0.1;
            }

            short ret = 0;
            CmdDebug cmdSetDegreeOffset = new CmdDebug("SetHumidityOffset");
            ret = AIProtocol.SetDL30xTemperatureOffset(gIO, ref cmdSetDegreeOffset, offset);
            if (ret == 0)//成功回傳 0
            {
                GetTemperatureOffset();
            }

        }
        
        /// <summary>
        /// frmActivated makes this run once per opening, so refocusing the window does not restart
        /// the timer. Setting activated lets both EventCenter handlers start responding.
        /// </summary>
        private void frmDL10_Activated(object sender, EventArgs e)
        {
            if (!frmActivated)
            {
                frmActivated = true;
                runFlag = true;    // start thread
                activated = true;

                timer1.Enabled = true;//跑timer1事件，用這個方式讀取資料
            }
        }

        /// <summary>
        /// Stops the polling loop and the timer and resets the flags so no handler acts on a
        /// closing form. When Utility.LogProtocol is set, it saves the command log, for example as
        /// "DL10_0102.csv". It then unsubscribes both handlers, which must match the constructor's
        /// subscriptions.
        /// </summary>
        private void frmDL10_Closing(object sender, CancelEventArgs e)
        {
            runFlag = false;

            activated = false;
            frmActivated = false;
            timerActived = false;

            timer1.Enabled = false;

            //save the protocol
            if (Utility.LogProtocol)
            {
                gIO.SaveServiceCmd(Document.logPath, ID + "_" + Firmware.ToString("X4") + ".csv", ID);
                ModTable.UpdateModbusRegisterSupportModuleList();
            }

			EventCenter.doConfigEvent -=new EventCenter.ConfigEventHandler(OnConfigEvent);
			EventCenter.ExceptionEvent-=new EventCenter.ExceptionHandler(OnExceptionMessage);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is disabled before RunMonitor because that call does not return until
            // runFlag is false; timerActived is set only after the loop ends.
            if (!timerActived)//false
            {
                runFlag = true;
                timer1.Enabled = false;
                RunMonitor();
                timerActived = true;
            }
        }

		#region InitializeComponent
		/// <summary>
		/// 清理所有正在使用的資源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // Disposes the designer component container only on an explicit dispose, then lets the
            // base Form release the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
		}


		/// <summary>
		/// Creates the controls and their layout. Page order and the page name "tbEvent" matter to
		/// ConfigID, and rdoC and rdo1 start checked.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDL10));
            this.btnExit = new System.Windows.Forms.Button();
            this.picT = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.picTF = new System.Windows.Forms.PictureBox();
            this.txtAITemp = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbEvent = new System.Windows.Forms.TabPage();
            this.ckLogOption = new System.Windows.Forms.CheckBox();
            this.btnSaveEvent = new System.Windows.Forms.Button();
            this.lstEvent = new System.Windows.Forms.ListBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.lstAbout = new System.Windows.Forms.ListBox();
            this.tbAbout = new System.Windows.Forms.TabPage();
            this.txtAIHumid = new System.Windows.Forms.TextBox();
            this.btnTemperatureUp = new System.Windows.Forms.Button();
            this.btnTemperatureDown = new System.Windows.Forms.Button();
            this.txtTemperatureOffset = new System.Windows.Forms.TextBox();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.lbDegree = new System.Windows.Forms.Label();
            this.tabAI = new System.Windows.Forms.TabControl();
            this.tbConfiguration = new System.Windows.Forms.TabPage();
            this.btnSetting = new System.Windows.Forms.Button();
            this.tbAI = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rdoC = new System.Windows.Forms.RadioButton();
            this.rdoF = new System.Windows.Forms.RadioButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rdo1th = new System.Windows.Forms.RadioButton();
            this.rdo1 = new System.Windows.Forms.RadioButton();
            this.lbHumidity = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer();
            this.tbEvent.SuspendLayout();
            this.tbAbout.SuspendLayout();
            this.tabAI.SuspendLayout();
            this.tbConfiguration.SuspendLayout();
            this.tbAI.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(7, 301);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(126, 28);
            this.btnExit.TabIndex = 136;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // picT
            // 
            this.picT.Image = ((System.Drawing.Image)(resources.GetObject("picT.Image")));
            this.picT.Location = new System.Drawing.Point(267, 122);
            this.picT.Name = "picT";
            this.picT.Size = new System.Drawing.Size(23, 23);
            this.picT.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(5, 88);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(131, 19);
            this.label5.Text = "Temperature Format";
            // 
            // picTF
            // 
            this.picTF.Image = ((System.Drawing.Image)(resources.GetObject("picTF.Image")));
            this.picTF.Location = new System.Drawing.Point(267, 122);
            this.picTF.Name = "picTF";
            this.picTF.Size = new System.Drawing.Size(23, 23);
            this.picTF.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // txtAITemp
            // 
            this.txtAITemp.Location = new System.Drawing.Point(167, 122);
            this.txtAITemp.Name = "txtAITemp";
            this.txtAITemp.Size = new System.Drawing.Size(99, 23);
            this.txtAITemp.TabIndex = 227;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(3, 122);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(90, 19);
            this.label11.Text = "Temperature";
            // 
            // tbEvent
            // 
            this.tbEvent.Controls.Add(this.ckLogOption);
            this.tbEvent.Controls.Add(this.btnSaveEvent);
            this.tbEvent.Controls.Add(this.lstEvent);
            this.tbEvent.Controls.Add(this.btnClear);
            this.tbEvent.Location = new System.Drawing.Point(4, 25);
            this.tbEvent.Name = "tbEvent";
            this.tbEvent.Size = new System.Drawing.Size(631, 264);
            this.tbEvent.Text = "Event Log";
            // 
            // ckLogOption
            // 
            this.ckLogOption.Location = new System.Drawing.Point(314, 206);
            this.ckLogOption.Name = "ckLogOption";
            this.ckLogOption.Size = new System.Drawing.Size(147, 15);
            this.ckLogOption.TabIndex = 114;
            this.ckLogOption.Text = "Log All Commands";
            // 
            // btnSaveEvent
            // 
            this.btnSaveEvent.Location = new System.Drawing.Point(2, 204);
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
            this.lstEvent.Size = new System.Drawing.Size(540, 194);
            this.lstEvent.TabIndex = 109;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(185, 203);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(102, 23);
            this.btnClear.TabIndex = 107;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // lstAbout
            // 
            this.lstAbout.Location = new System.Drawing.Point(11, 8);
            this.lstAbout.Name = "lstAbout";
            this.lstAbout.Size = new System.Drawing.Size(530, 178);
            this.lstAbout.TabIndex = 0;
            // 
            // tbAbout
            // 
            this.tbAbout.Controls.Add(this.lstAbout);
            this.tbAbout.Location = new System.Drawing.Point(4, 25);
            this.tbAbout.Name = "tbAbout";
            this.tbAbout.Size = new System.Drawing.Size(631, 264);
            this.tbAbout.Text = "About";
            // 
            // txtAIHumid
            // 
            this.txtAIHumid.Location = new System.Drawing.Point(167, 53);
            this.txtAIHumid.Name = "txtAIHumid";
            this.txtAIHumid.Size = new System.Drawing.Size(99, 23);
            this.txtAIHumid.TabIndex = 7;
            // 
            // btnTemperatureUp
            // 
            this.btnTemperatureUp.Location = new System.Drawing.Point(300, 122);
            this.btnTemperatureUp.Name = "btnTemperatureUp";
            this.btnTemperatureUp.Size = new System.Drawing.Size(21, 23);
            this.btnTemperatureUp.TabIndex = 13;
            this.btnTemperatureUp.Text = "+";
            this.btnTemperatureUp.Click += new System.EventHandler(this.btnTemperatureUp_Click);
            // 
            // btnTemperatureDown
            // 
            this.btnTemperatureDown.Location = new System.Drawing.Point(321, 122);
            this.btnTemperatureDown.Name = "btnTemperatureDown";
            this.btnTemperatureDown.Size = new System.Drawing.Size(21, 23);
            this.btnTemperatureDown.TabIndex = 14;
            this.btnTemperatureDown.Text = "-";
            this.btnTemperatureDown.Click += new System.EventHandler(this.btnTemperatureDown_Click);
            // 
            // txtTemperatureOffset
            // 
            this.txtTemperatureOffset.Location = new System.Drawing.Point(342, 122);
            this.txtTemperatureOffset.Name = "txtTemperatureOffset";
            this.txtTemperatureOffset.Size = new System.Drawing.Size(59, 23);
            this.txtTemperatureOffset.TabIndex = 15;
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 339);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(644, 24);
            // 
            // lbDegree
            // 
            this.lbDegree.Location = new System.Drawing.Point(293, 8);
            this.lbDegree.Name = "lbDegree";
            this.lbDegree.Size = new System.Drawing.Size(108, 19);
            this.lbDegree.Text = "Degree of offset";
            // 
            // tabAI
            // 
            this.tabAI.Controls.Add(this.tbConfiguration);
            this.tabAI.Controls.Add(this.tbAI);
            this.tabAI.Controls.Add(this.tbEvent);
            this.tabAI.Controls.Add(this.tbAbout);
            this.tabAI.Location = new System.Drawing.Point(3, 2);
            this.tabAI.Name = "tabAI";
            this.tabAI.SelectedIndex = 0;
            this.tabAI.Size = new System.Drawing.Size(639, 293);
            this.tabAI.TabIndex = 135;
            // 
            // tbConfiguration
            // 
            this.tbConfiguration.Controls.Add(this.btnSetting);
            this.tbConfiguration.Location = new System.Drawing.Point(4, 25);
            this.tbConfiguration.Name = "tbConfiguration";
            this.tbConfiguration.Size = new System.Drawing.Size(631, 264);
            this.tbConfiguration.Text = "Configuration";
            // 
            // btnSetting
            // 
            this.btnSetting.Location = new System.Drawing.Point(381, 216);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(224, 28);
            this.btnSetting.TabIndex = 112;
            this.btnSetting.Text = "Set Module Configurations";
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // tbAI
            // 
            this.tbAI.Controls.Add(this.panel2);
            this.tbAI.Controls.Add(this.panel1);
            this.tbAI.Controls.Add(this.label5);
            this.tbAI.Controls.Add(this.picTF);
            this.tbAI.Controls.Add(this.picT);
            this.tbAI.Controls.Add(this.txtAITemp);
            this.tbAI.Controls.Add(this.label11);
            this.tbAI.Controls.Add(this.txtAIHumid);
            this.tbAI.Controls.Add(this.lbHumidity);
            this.tbAI.Controls.Add(this.btnTemperatureUp);
            this.tbAI.Controls.Add(this.btnTemperatureDown);
            this.tbAI.Controls.Add(this.txtTemperatureOffset);
            this.tbAI.Controls.Add(this.lbDegree);
            this.tbAI.Location = new System.Drawing.Point(4, 25);
            this.tbAI.Name = "tbAI";
            this.tbAI.Size = new System.Drawing.Size(631, 264);
            this.tbAI.Text = "AI";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rdoC);
            this.panel2.Controls.Add(this.rdoF);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Controls.Add(this.pictureBox2);
            this.panel2.Location = new System.Drawing.Point(153, 82);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(141, 34);
            // 
            // rdoC
            // 
            this.rdoC.Checked = true;
            this.rdoC.Location = new System.Drawing.Point(19, 8);
            this.rdoC.Name = "rdoC";
            this.rdoC.Size = new System.Drawing.Size(24, 20);
            this.rdoC.TabIndex = 269;
            // 
            // rdoF
            // 
            this.rdoF.Location = new System.Drawing.Point(75, 8);
            this.rdoF.Name = "rdoF";
            this.rdoF.Size = new System.Drawing.Size(24, 20);
            this.rdoF.TabIndex = 268;
            this.rdoF.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(98, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(23, 23);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(43, 6);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(23, 23);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rdo1th);
            this.panel1.Controls.Add(this.rdo1);
            this.panel1.Location = new System.Drawing.Point(293, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(123, 52);
            // 
            // rdo1th
            // 
            this.rdo1th.Location = new System.Drawing.Point(62, 17);
            this.rdo1th.Name = "rdo1th";
            this.rdo1th.Size = new System.Drawing.Size(48, 19);
            this.rdo1th.TabIndex = 8;
            this.rdo1th.TabStop = false;
            this.rdo1th.Text = "0.1";
            // 
            // rdo1
            // 
            this.rdo1.Checked = true;
            this.rdo1.Location = new System.Drawing.Point(12, 17);
            this.rdo1.Name = "rdo1";
            this.rdo1.Size = new System.Drawing.Size(44, 19);
            this.rdo1.TabIndex = 7;
            this.rdo1.Text = "1";
            // 
            // lbHumidity
            // 
            this.lbHumidity.Location = new System.Drawing.Point(5, 57);
            this.lbHumidity.Name = "lbHumidity";
            this.lbHumidity.Size = new System.Drawing.Size(90, 19);
            this.lbHumidity.Text = "Humidity (%)";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmDL10
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(644, 363);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.tabAI);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDL10";
            this.Text = "frmDL10";
            this.Load += new System.EventHandler(this.frmDL10_Load);
            this.Activated += new System.EventHandler(this.frmDL10_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDL10_Closing);
            this.tbEvent.ResumeLayout(false);
            this.tbAbout.ResumeLayout(false);
            this.tabAI.ResumeLayout(false);
            this.tbConfiguration.ResumeLayout(false);
            this.tbAI.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
    }

}
