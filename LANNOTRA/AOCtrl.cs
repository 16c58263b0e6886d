/*
 * A Windows Forms user control that shows and edits every analog output channel of one module: its
 * current value, readback, power-on and safe values, type code and slew rate, wiring state and
 * battery backup. The constructor builds the per-channel rows in InitAO, loads the type codes,
 * then fills the output boxes through GetInitOutput. After that, the host calls the public
 * UpdateAO to refresh: it reacts to changes in data format, type code and the selected radio
 * button before reading the values again. Device traffic goes through AOProtocol, Protocol and
 * CFProtocol, and the value conversions branch on gIO.useProtocol. In offline mode, values live in
 * the offline, real and safe arrays instead of being read from the device, and many layout and
 * conversion choices branch on substrings of the module ID.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace LANNOTRA
{
    public class AOCtrl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label lbWireStatus;
        private System.Windows.Forms.Label lbReadBack;
        private System.Windows.Forms.Label lbAO;
        private System.Windows.Forms.RadioButton rdoSA;
        private System.Windows.Forms.RadioButton rdoPO;
        private System.Windows.Forms.RadioButton rdoAO;
        private System.Windows.Forms.Button btnSetSafeValue;
        private System.Windows.Forms.Button btnSetPowerOn;
        private System.Windows.Forms.CheckBox ckAsEngineer;
        private System.Windows.Forms.Button btnAsCh0;
        private System.Windows.Forms.Label lbCHType;
        private System.Windows.Forms.Label lbCHSlew;
        private System.Windows.Forms.Label lbUnitRange;
        private System.Windows.Forms.Label lbBattery;
        private System.Windows.Forms.Label lbOutVal;
        /// <summary>
        /// Designer component container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set in the constructor from the executing assembly's name and version.
        /// </summary>
        public string assemName = string.Empty;
        public string assemVer = string.Empty;
        public string protoVer = string.Empty;

        /// <summary>
        /// The module connection and its description (ID, channel counts, module type and flags).
        /// Every method reads it, and UpdateAO rereads FF and TT from it on each call.
        /// </summary>
        private CIO gIO;
        /// <summary>
        /// Comes from the constructor's ifOffline argument. When true, reads return the stored
        /// offline arrays and type-code changes reset the channel values locally. WriteAO tests
        /// gIO.isOffline instead, which is a separate flag.
        /// </summary>
        private bool OffLineFlag = false;
        /// <summary>
        /// True when each channel has its own type-code combo. In that case useChTypeCode and
        /// preChTypeCode have one entry per channel; otherwise they have a single entry that
        /// follows gIO.TT.
        /// </summary>
        private bool ifMultiTypeCode = false;
		/// <summary>
		/// Stays false until the constructor has finished, so the type-code handlers ignore the
		/// selection changes made while the combos are first filled.
		/// </summary>
		private bool activated = false;
        /// <summary>
        /// The low two bits of gIO.FF, compared against DataFormat.Float, Percent and Hex to choose
        /// how values are typed in and displayed.
        /// </summary>
        private byte useDataFormat = 0;
        /// <summary>
        /// The format seen on the previous UpdateAO. It starts at 0, so the first UpdateAO treats
        /// any nonzero format as a change.
        /// </summary>
        private byte preDataFormat = 0;
        /// <summary>
        /// The type code currently in effect for each channel. preChTypeCode holds the code already
        /// handled, and UpdateAO resets a channel whenever the two differ.
        /// </summary>
        private byte[] useChTypeCode;
        private byte[] preChTypeCode;
        /// <summary>
        /// The type codes listed in every type combo, as passed to the constructor.
        /// </summary>
        private byte[] supportChannelTypeCode;
        /// <summary>
        /// The engineering-checkbox state at the last time the displayed values were copied into
        /// the text boxes. UpdateAO copies them again when this or the radio selection changes.
        /// </summary>
        private bool showAsEngineer = false;
        private bool changeFlag = false;
        /// <summary>
        /// The radio selection at that same copy: 0 for AO value, 1 for power-on value, 2 for safe
        /// value.
        /// </summary>
        private int selectUpdateIndex = 0;
        /// <summary>
        /// Set by UpdateZTDipswitchConfig. True means the type codes are fixed by hardware and the
        /// combos are locked.
        /// </summary>
        private bool hardWareConfig = false;

        #region GUI setting
        //gui#1
        private System.Windows.Forms.Label[] lbCH;
        private System.Windows.Forms.Label[] lbAOVal;
        private System.Windows.Forms.Label[] lbWire;
        private System.Windows.Forms.Label[] lbAOReadBack;
        private System.Windows.Forms.Label[] lbUnit;
        private System.Windows.Forms.Label[] lbRange;
        /// <summary>
        /// Each output text box and Write button belongs to one channel. The button names end in
        /// the channel digit that AOButtonHandler parses.
        /// </summary>
        private System.Windows.Forms.TextBox[] txtOutput;
        private System.Windows.Forms.Button[] btnAO;
        //gui#2
        private System.Windows.Forms.ComboBox[] cboChType;
        private System.Windows.Forms.ComboBox[] cboChSlew;
        private System.Windows.Forms.Button[] btnTypeSlew;
        /// <summary>
        /// Allocated only for IDs containing 24U or 28U, or equal to 97024. For other modules it
        /// stays null, and only code guarded by the same ID test touches it.
        /// </summary>
        private System.Windows.Forms.CheckBox[] ckBatterybackup;
        #endregion

        #region AO variable
        /// <summary>
        /// The last output confirmed by a successful WriteAO or taken from ReadLastAO, in float and
        /// raw form. SetPowerOnValue and ConfigSafeValue copy from these arrays.
        /// </summary>
        private float[] realAO;
        private short[] realAOHex;
        /// <summary>
        /// The last value requested through WriteAO, whether or not the write succeeded. Offline
        /// reads return these values.
        /// </summary>
        private float[] offlineAO;
        private short[] offlineAOHex;
        /// <summary>
        /// The safe values that SetSafeValue sends. They are filled by GetInitOutput(2),
        /// ConfigSafeValue and the offline type-code resets.
        /// </summary>
        private float[] safeAO;
        private short[] safeAOHex;
        /// <summary>
        /// One 0/1 byte per channel mirroring the battery-backup mask. It has eight entries, so it
        /// covers channels 0 to 7.
        /// </summary>
        private byte[] BatteryBackup = new byte[8];
        /// <summary>
        /// Raised after a type code is sent from a combo or by btnAsCh0. The next UpdateAO
        /// refreshes the output boxes and clears it.
        /// </summary>
        private bool typeCodeChanged=false;
        #endregion

        public AOCtrl(CIO io, bool ifOffline, bool ifMulti, byte[] supportChTypeCode)
        {
            Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            AssemblyName thisAssemblyName = thisExe.GetName();
            assemName = thisAssemblyName.Name;
            assemVer = thisAssemblyName.Version.ToString();
            
            InitializeComponent();

            this.gIO = io;
            // Keeps the two format bits of FF. For example, FF = 0x06 gives 2.
            useDataFormat = (byte)(this.gIO.FF & 3);

            OffLineFlag = ifOffline;
            ifMultiTypeCode = ifMulti;

            // The copy-to-all-channels button is shown only for modules with more than one channel
            // and per-channel type codes.
            if (gIO.module.aoCh == 1) this.btnAsCh0.Visible = false;
            else this.btnAsCh0.Visible = ifMulti;

            // InitAO creates the combo, label and value arrays, so it must run before
            // InitChTypeCode and GetTypeSlew, which index into them.
            InitAO(this.gIO.module.aoCh);

            //support co-different type code
            this.supportChannelTypeCode = supportChTypeCode;
            if (ifMulti)
            {
                // Sized by channel count before GetTypeSlew writes each channel's code and marks
                // it as already handled.
                useChTypeCode = new byte[AOCh];
                preChTypeCode = new byte[AOCh];
                InitChTypeCode(supportChTypeCode);
                for (short i = 0; i < this.gIO.module.aoCh; i++)
                {
                    GetTypeSlew(i);
                    // Battery state is read only for normalIO modules whose ID contains 24U or 28U
                    // or equals 97024, which are the cases where InitAO created checkboxes.
                    if (this.gIO.module.moduleType == (short)ModuleType.normalIO && (ID.IndexOf("24U") >= 0 || ID.IndexOf("28U") >= 0|| ID == "97024"))
                        GetBatteryBackup(i);
                }
            }
            else
            {
                // In single-code mode preChTypeCode starts at TT. UpdateAO copies TT into
                // useChTypeCode[0] on every call, so it acts only when TT changes afterwards.
                useChTypeCode = new byte[1];
                preChTypeCode = new byte[1];
                preChTypeCode[0] = (byte)this.gIO.TT;
            }




            // Offline, the safe values are loaded into the safe arrays first. The power-on values
            // are then read and passed through WriteAO, so they become the starting outputs.
            // Online, the current outputs are read.
            if (OffLineFlag)
            {
                GetInitOutput(2);
                GetInitOutput(1);
            }
            else    
                GetInitOutput(0);	

            // Set only after every combo has been filled, so the SelectedIndexChanged handlers
            // skip their device writes during construction.
            activated = true;
        }
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Designer layout. InitAO later moves most of these controls and changes their visibility,
        /// so the positions here are only starting points.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbWireStatus = new System.Windows.Forms.Label();
            this.lbReadBack = new System.Windows.Forms.Label();
            this.lbAO = new System.Windows.Forms.Label();
            this.rdoSA = new System.Windows.Forms.RadioButton();
            this.rdoPO = new System.Windows.Forms.RadioButton();
            this.rdoAO = new System.Windows.Forms.RadioButton();
            this.btnSetSafeValue = new System.Windows.Forms.Button();
            this.btnSetPowerOn = new System.Windows.Forms.Button();
            this.ckAsEngineer = new System.Windows.Forms.CheckBox();
            this.btnAsCh0 = new System.Windows.Forms.Button();
            this.lbCHType = new System.Windows.Forms.Label();
            this.lbCHSlew = new System.Windows.Forms.Label();
            this.lbUnitRange = new System.Windows.Forms.Label();
            this.lbBattery = new System.Windows.Forms.Label();
            this.lbOutVal = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbWireStatus
            // 
            this.lbWireStatus.Location = new System.Drawing.Point(248, 33);
            this.lbWireStatus.Name = "lbWireStatus";
            this.lbWireStatus.Size = new System.Drawing.Size(45, 19);
            this.lbWireStatus.Text = "Wiring";
            // 
            // lbReadBack
            // 
            this.lbReadBack.Location = new System.Drawing.Point(395, 34);
            this.lbReadBack.Name = "lbReadBack";
            this.lbReadBack.Size = new System.Drawing.Size(77, 18);
            this.lbReadBack.Text = "Readback";
            // 
            // lbAO
            // 
            this.lbAO.Location = new System.Drawing.Point(299, 34);
            this.lbAO.Name = "lbAO";
            this.lbAO.Size = new System.Drawing.Size(90, 18);
            this.lbAO.Text = "Power On";
            // 
            // rdoSA
            // 
            this.rdoSA.Location = new System.Drawing.Point(339, 284);
            this.rdoSA.Name = "rdoSA";
            this.rdoSA.Size = new System.Drawing.Size(165, 23);
            this.rdoSA.TabIndex = 52;
            this.rdoSA.Text = "Read Safe Value";
            // 
            // rdoPO
            // 
            this.rdoPO.Location = new System.Drawing.Point(341, 266);
            this.rdoPO.Name = "rdoPO";
            this.rdoPO.Size = new System.Drawing.Size(165, 19);
            this.rdoPO.TabIndex = 51;
            this.rdoPO.Text = "Read Power ON Value";
            // 
            // rdoAO
            // 
            this.rdoAO.Checked = true;
            this.rdoAO.Location = new System.Drawing.Point(341, 245);
            this.rdoAO.Name = "rdoAO";
            this.rdoAO.Size = new System.Drawing.Size(84, 20);
            this.rdoAO.TabIndex = 50;
            this.rdoAO.Text = "Read AO";
            // 
            // btnSetSafeValue
            // 
            this.btnSetSafeValue.Location = new System.Drawing.Point(518, 210);
            this.btnSetSafeValue.Name = "btnSetSafeValue";
            this.btnSetSafeValue.Size = new System.Drawing.Size(119, 26);
            this.btnSetSafeValue.TabIndex = 49;
            this.btnSetSafeValue.Text = "Set to [Safe Value]";
            this.btnSetSafeValue.Click += new System.EventHandler(this.btnSetSafeValue_Click);
            // 
            // btnSetPowerOn
            // 
            this.btnSetPowerOn.Location = new System.Drawing.Point(339, 210);
            this.btnSetPowerOn.Name = "btnSetPowerOn";
            this.btnSetPowerOn.Size = new System.Drawing.Size(167, 26);
            this.btnSetPowerOn.TabIndex = 48;
            this.btnSetPowerOn.Text = "Set to [Power On Value]";
            this.btnSetPowerOn.Click += new System.EventHandler(this.btnSetPowerOn_Click);
            // 
            // ckAsEngineer
            // 
            this.ckAsEngineer.Location = new System.Drawing.Point(246, 9);
            this.ckAsEngineer.Name = "ckAsEngineer";
            this.ckAsEngineer.Size = new System.Drawing.Size(279, 21);
            this.ckAsEngineer.TabIndex = 53;
            this.ckAsEngineer.Text = "Set AO value with Engineering format";
            // 
            // btnAsCh0
            // 
            this.btnAsCh0.Location = new System.Drawing.Point(17, 210);
            this.btnAsCh0.Name = "btnAsCh0";
            this.btnAsCh0.Size = new System.Drawing.Size(206, 26);
            this.btnAsCh0.TabIndex = 99;
            this.btnAsCh0.Text = "Set Channel Type Code As CH 0";
            this.btnAsCh0.Click += new System.EventHandler(this.btnAsCh0_Click);
            // 
            // lbCHType
            // 
            this.lbCHType.Location = new System.Drawing.Point(54, 34);
            this.lbCHType.Name = "lbCHType";
            this.lbCHType.Size = new System.Drawing.Size(70, 18);
            this.lbCHType.Text = "Type Code";
            // 
            // lbCHSlew
            // 
            this.lbCHSlew.Location = new System.Drawing.Point(138, 34);
            this.lbCHSlew.Name = "lbCHSlew";
            this.lbCHSlew.Size = new System.Drawing.Size(68, 18);
            this.lbCHSlew.Text = "Slew Rate";
            // 
            // lbUnitRange
            // 
            this.lbUnitRange.Location = new System.Drawing.Point(478, 34);
            this.lbUnitRange.Name = "lbUnitRange";
            this.lbUnitRange.Size = new System.Drawing.Size(60, 18);
            this.lbUnitRange.Text = "Range";
            // 
            // lbBattery
            // 
            this.lbBattery.Location = new System.Drawing.Point(640, 34);
            this.lbBattery.Name = "lbBattery";
            this.lbBattery.Size = new System.Drawing.Size(105, 18);
            this.lbBattery.Text = "Battery Backup";
            // 
            // lbOutVal
            // 
            this.lbOutVal.Location = new System.Drawing.Point(539, 34);
            this.lbOutVal.Name = "lbOutVal";
            this.lbOutVal.Size = new System.Drawing.Size(55, 18);
            this.lbOutVal.Text = "Output";
            // 
            // AOCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lbOutVal);
            this.Controls.Add(this.lbBattery);
            this.Controls.Add(this.lbUnitRange);
            this.Controls.Add(this.lbCHSlew);
            this.Controls.Add(this.lbCHType);
            this.Controls.Add(this.btnAsCh0);
            this.Controls.Add(this.ckAsEngineer);
            this.Controls.Add(this.lbWireStatus);
            this.Controls.Add(this.lbReadBack);
            this.Controls.Add(this.lbAO);
            this.Controls.Add(this.rdoSA);
            this.Controls.Add(this.rdoPO);
            this.Controls.Add(this.rdoAO);
            this.Controls.Add(this.btnSetSafeValue);
            this.Controls.Add(this.btnSetPowerOn);
            this.Name = "AOCtrl";
            this.Size = new System.Drawing.Size(757, 328);
            this.ResumeLayout(false);
        }
        private void InitChTypeCode(byte[] supportTypeCode)
        {
            // Each channel's combo lists the same codes as "[hh] name". The hex code sits at
            // character positions 1–2, where GetTypeSlew, GetChTypeCode, UpdateZTDipswitchConfig
            // and both click handlers parse it back.
            for (int ch = 0; ch < this.gIO.module.aoCh; ch++)
            {
                cboChType[ch].Items.Clear();
                for (int i = 0; i < supportTypeCode.Length; i++)
                {
                    // Codes below 0x30 look up their name at code + 48. For example, 0x01 and 0x31
                    // both show gsRangeCode[0x31], but the bracket keeps the code as given.
                    if (supportTypeCode[i] < 0x30)
                        cboChType[ch].Items.Add("[" + Utility.Hex(supportTypeCode[i], 2) + "] " + Var.gsRangeCode[supportTypeCode[i] + 48]);
                    else
                        cboChType[ch].Items.Add("[" + Utility.Hex(supportTypeCode[i], 2) + "] " + Var.gsRangeCode[supportTypeCode[i]]);
                }
            }
        }
        private void InitAO(short aoCh)
        {
            try
            {
                // Builds one row per channel from left to right. XPos advances past each control,
                // row i sits at YPos + i * Offset, and afterwards the header labels are aligned to
                // row 0's controls.
                int YPos = 0;
                int Offset = 38;
                int XPos = 20;
                this.lbCH = new Label[aoCh];
                this.txtOutput = new TextBox[aoCh];
                this.btnAO = new Button[aoCh];
                this.lbWire = new Label[aoCh];
                this.lbAOVal = new Label[aoCh];
                this.lbAOReadBack = new Label[aoCh];
                this.lbUnit = new Label[aoCh];
                this.lbRange = new Label[aoCh];
                this.cboChType = new ComboBox[aoCh];
                this.cboChSlew = new ComboBox[aoCh];
                this.btnTypeSlew = new Button[aoCh];
                // The battery column appears only for these IDs, and the checkbox array is sized
                // by the module's channel count.
                if (ID.IndexOf("28U") >= 0 || ID.IndexOf("24U") >= 0 || ID == "97024")
                {
                    this.lbBattery.Visible = true;
                    this.ckBatterybackup = new CheckBox[this.gIO.module.aoCh];
                }
                else
                {
                    this.lbBattery.Visible = false;
                }

                // Row spacing is 25 px for models that get a type-combo row and 40 px for all
                // others; the initial 38 is always overwritten.
                if (ID.IndexOf("28") >= 0 || ID.IndexOf("22") >= 0 || ID.IndexOf("26") >= 0 || ID.IndexOf("24C") >= 0 || ID.IndexOf("24U") >= 0 || ID == "97024" || ID.IndexOf("XV") >= 0)
                {
                    Offset = 25;
                }
                else
                {
                    Offset = 40;
                }

                // The header labels sit 2 px below the engineering checkbox, and the rows start 2
                // px below the headers.
                YPos = this.ckAsEngineer.Top + this.ckAsEngineer.Height + 2;

                #region Add Label
                //Add Lebal			
                this.lbCHType.Top = YPos;
                this.lbCHSlew.Top = YPos;
                this.lbWireStatus.Top = YPos;
                this.lbAO.Top = YPos;
                this.lbReadBack.Top = YPos;
                this.lbUnitRange.Top = YPos;
                this.lbBattery.Top = YPos;
                this.lbOutVal.Top = YPos;
                #endregion

                YPos = this.lbCHType.Top + this.lbCHType.Height + 2;

                #region Add GUI Item
                // Value arrays are sized per channel here, before any read, write or reset indexes
                // them.
                realAO = new float[aoCh];
                realAOHex = new short[aoCh];
                offlineAO = new float[aoCh];
                offlineAOHex = new short[aoCh];
                safeAO = new float[aoCh];
                safeAOHex = new short[aoCh];

                //AO
                for (int i = 0; i < aoCh; i++)
                {
                    XPos = 5;

                    this.lbCH[i] = new Label();
                    this.lbCH[i].Width = 35;
                    this.lbCH[i].Height = 18;
                    this.lbCH[i].Name = "CH" + i.ToString();
                    this.lbCH[i].Text = "CH:" + i.ToString();
                    this.lbCH[i].Location = new System.Drawing.Point(XPos, YPos + (i * Offset));
                    Controls.Add(this.lbCH[i]);

                    XPos = XPos + this.lbCH[i].Width + 2;

                    // Only these models get a type-code combo. Its Tag holds the channel number
                    // for OnCHTypeCodeChanged.
                    if (ID.IndexOf("28") >= 0 || ID.IndexOf("22") >= 0 || ID.IndexOf("26") >= 0 || ID.IndexOf("24C") >= 0 || ID.IndexOf("24U") >= 0 || ID == "97024" || ID == "LC221" || ID == "tDA1P1R1" || ID == "8024" 
                        || (ID == "8026" && this.gIO.module.moduleType == (short)ModuleType.i8K) || (ID == "8022" && this.gIO.module.moduleType == (short)ModuleType.i8K) || ID.IndexOf("XV") >= 0 || ID.IndexOf("2024") >= 0)
                    {
                        this.cboChType[i] = new ComboBox();
                        this.cboChType[i].Width = 110;
                        this.cboChType[i].Height = 20;
                        this.cboChType[i].Name = "CT" + i.ToString();
                        this.cboChType[i].Tag = i;
                        this.cboChType[i].Location = new System.Drawing.Point(XPos, YPos + (i * Offset));
                        Controls.Add(this.cboChType[i]);

                        XPos = XPos + this.cboChType[i].Width + 2;

                        // For these seven IDs a combo change sends the type code immediately, and
                        // no slew combo or Set button is built, so cboChSlew[i] and btnTypeSlew[i]
                        // stay null. Other models set type and slew together with the Set button.
                        if (ID == "8024" || ID == "8022" || ID == "8026" || ID == "8028C" || ID == "8028U" || ID == "8028V" || ID == "8028V2")
                        {
                            cboChType[i].SelectedIndexChanged += new EventHandler(OnCHTypeCodeChanged);
                        }
                        else
                        {
                            this.cboChSlew[i] = new ComboBox();
                            this.cboChSlew[i].Width = 90;
                            this.cboChSlew[i].Height = 20;
                            this.cboChSlew[i].Name = "CS" + i.ToString();
                            this.cboChSlew[i].Location = new System.Drawing.Point(XPos, YPos + (i * Offset));
                            Controls.Add(this.cboChSlew[i]);

                            XPos = XPos + this.cboChSlew[i].Width + 2;

                            if (this.gIO.module.moduleType == (short)ModuleType.normalIO)
                            {
                                if (ID.IndexOf("28U") >= 0 || ID.IndexOf("24U") >= 0 || ID == "97024")
                                {

                                    this.ckBatterybackup[i] = new System.Windows.Forms.CheckBox();
                                    this.ckBatterybackup[i].Width = 20;
                                    this.ckBatterybackup[i].Height = 18;
                                    this.ckBatterybackup[i].Name = "BatteryBackup" + i.ToString();
                                    this.ckBatterybackup[i].Text = "";
                                    this.ckBatterybackup[i].Location = new System.Drawing.Point(XPos + 30, YPos + (i * Offset));
                                    this.ckBatterybackup[i].Tag = i;
                                    Controls.Add(this.ckBatterybackup[i]);
                                    // On a remote 87K module with automatic configuration, online,
                                    // the battery checkbox and the Set button are disabled so the
                                    // configuration cannot be edited here.
                                    if (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline)
                                    {
                                        this.ckBatterybackup[i].Enabled = false;
                                    }
                                    XPos = XPos + this.ckBatterybackup[i].Width + 50;
                                }
                            }
                            this.btnTypeSlew[i] = new Button();
                            this.btnTypeSlew[i].Width = 40;
                            this.btnTypeSlew[i].Height = 20;
                            this.btnTypeSlew[i].Name = "TS" + i.ToString();
                            this.btnTypeSlew[i].Text = "Set";
                            this.btnTypeSlew[i].Location = new System.Drawing.Point(XPos, YPos + (i * Offset));
                            Controls.Add(this.btnTypeSlew[i]);
                            XPos = XPos + this.btnTypeSlew[i].Width + 5;
                            // The Set button shares AOButtonHandler with the Write buttons, and
                            // the handler tells them apart by the "TS" or "AO" name prefix.
                            this.btnTypeSlew[i].Click += new EventHandler(AOButtonHandler);
                            if (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline)
                            {
                                this.btnTypeSlew[i].Enabled = false;
                            }
                        }
                    }
                    // Wiring-state column for IDs containing 28, 24C or 24U, or equal to 97024.
                    // UpdateAO checks the same IDs before calling GetWiring, which indexes lbWire.
                    if (ID.IndexOf("28") >= 0 || ID.IndexOf("24C") >= 0 || ID.IndexOf("24U") >= 0 || ID == "97024")
                    {

                        this.lbWireStatus.Left = XPos - 5;

                        this.lbWire[i] = new System.Windows.Forms.Label();
                        this.lbWire[i].Width = 40;
                        this.lbWire[i].Height = 18;
                        this.lbWire[i].Name = "Wire" + i.ToString();
                        this.lbWire[i].Text = "Open";
                        this.lbWire[i].BackColor = System.Drawing.Color.White;
                        this.lbWire[i].Location = new System.Drawing.Point(XPos, YPos + (i * Offset));
                        Controls.Add(this.lbWire[i]);

                        XPos = XPos + this.lbWire[i].Width + 5;
                    }
                    else
                    {
                        // For other models lbWire[i] stays null and the wiring header is hidden.
                        lbWireStatus.Visible = false;
                    }

                    this.lbAO.Left = XPos + 5;

                    // A visible AO-value column is built for every model except these four. Those
                    // four get an unplaced label instead, so ShowData and UpdateAO can still write
                    // and read its Text.
                    if (ID != "8024" && ID != "8022" && ID != "8026" && ID != "8028C")
                    {

                        this.lbAOVal[i] = new System.Windows.Forms.Label();
                        this.lbAOVal[i].Width = 70;
                        this.lbAOVal[i].Height = 18;
                        this.lbAOVal[i].Name = "AOVal" + i.ToString();
                        this.lbAOVal[i].Text = "0";
                        this.lbAOVal[i].BackColor = System.Drawing.Color.White;
                        this.lbAOVal[i].Location = new System.Drawing.Point(lbAO.Left, YPos + (i * Offset));

                        Controls.Add(this.lbAOVal[i]);

                        XPos = XPos + this.lbAOVal[i].Width + 10;
                    }
                    else
                    {
                        this.lbAO.Visible = false;
                        // not shown for this kind; holds the AO value for the lines that read it
                        this.lbAOVal[i] = new System.Windows.Forms.Label();
                        this.lbAOVal[i].Location = new System.Drawing.Point(lbAO.Left, YPos + (i * Offset));
                    }
                    this.lbReadBack.Left = XPos;
                    this.lbReadBack.Width = 72;
                    this.lbReadBack.Text = "ReadBack";

                    // The readback column is always built. Its yellow background marks values read
                    // back, as opposed to values written.
                    this.lbAOReadBack[i] = new System.Windows.Forms.Label();
                    this.lbAOReadBack[i].Width = 70;
                    this.lbAOReadBack[i].Height = 18;
                    this.lbAOReadBack[i].Name = "AOVal" + i.ToString();
                    this.lbAOReadBack[i].Text = "0";
                    this.lbAOReadBack[i].BackColor = System.Drawing.Color.Yellow;
                    this.lbAOReadBack[i].Location = new System.Drawing.Point(XPos, YPos + (i * Offset));
                    Controls.Add(this.lbAOReadBack[i]);

                    // For the listed IDs the range column is hidden, and lbUnit[i] becomes an
                    // unplaced label that ShowData can still write to.
                    if (ID != "8024" && ID != "8022" && ID != "8026" && ID != "8028C" && ID != "8028U" && ID != "8028V1" && ID != "8028V2")
                    {


                        XPos = XPos + this.lbAOReadBack[i].Width + 5;

                        this.lbUnit[i] = new System.Windows.Forms.Label();
                        this.lbUnit[i].Width = 80;
                        this.lbUnit[i].Height = 18;
                        this.lbUnit[i].Name = "Unit" + i.ToString();
                        this.lbUnit[i].Text = "**";
                        this.lbUnit[i].Location = new System.Drawing.Point(XPos, YPos + (i * Offset));
                        Controls.Add(this.lbUnit[i]);
                        XPos = XPos + this.lbUnit[i].Width + 5;
                    }
                    else
                    {
                        XPos = XPos + this.lbAOReadBack[i].Width + 5;
                        this.lbUnitRange.Visible = false;
                        // not shown for this kind either; holds the range text
                        this.lbUnit[i] = new System.Windows.Forms.Label();
                    }

                    // Starts at "0". GetInitOutput later fills it in the current data format.
                    this.txtOutput[i] = new System.Windows.Forms.TextBox();
                    this.txtOutput[i].Width = 50;
                    this.txtOutput[i].Height = 20;
                    this.txtOutput[i].Name = "txtAO" + i.ToString();
                    this.txtOutput[i].Text = "0";
                    this.txtOutput[i].Location = new System.Drawing.Point(XPos, YPos + (i * Offset));
                    Controls.Add(this.txtOutput[i]);

                    XPos = XPos + this.txtOutput[i].Width + 5;

                    this.btnAO[i] = new System.Windows.Forms.Button();
                    this.btnAO[i].Width = 50;
                    this.btnAO[i].Height = 20;
                    this.btnAO[i].Name = "AO" + i.ToString();
                    this.btnAO[i].Text = "Write";
                    this.btnAO[i].Location = new System.Drawing.Point(XPos, YPos + (i * Offset));
                    Controls.Add(this.btnAO[i]);
                    // The Write button's right edge is where the control width is measured from at
                    // the end.
                    XPos = XPos + this.btnAO[i].Width;
                    this.btnAO[i].Click += new EventHandler(AOButtonHandler);
                }
                // Header alignment in multi-code mode uses cboChType[0], which exists only for the
                // models that got type combos at the earlier model check.
                if (ifMultiTypeCode)
                {
                    this.lbCHType.Left = cboChType[0].Left;
                    // A missing slew combo means the module sends type codes on selection, so the
                    // slew header is hidden.
                    if (cboChSlew[0] != null)
                        this.lbCHSlew.Left = cboChSlew[0].Left;
                    else
                        this.lbCHSlew.Visible = false;
                }
                else
                {
                    this.lbCHType.Visible = false;
                    this.lbCHSlew.Visible = false;
                }
                if (ID.IndexOf("28") >= 0 || ID.IndexOf("24C") >= 0 || ID.IndexOf("24U") >= 0 || ID == "97024")
                {
                    this.lbWireStatus.Left = lbWire[0].Left;
                }
                this.lbAO.Left = lbAOVal[0].Left;
                if (this.gIO.module.moduleType == (short)ModuleType.normalIO)
                {
                    if (ID.IndexOf("28U") >= 0 || ID.IndexOf("24U") >= 0 || ID == "97024")
                    {
                        this.lbReadBack.Left = lbAOReadBack[0].Left;
                    }
                }
                this.lbUnitRange.Left = lbUnit[0].Left;
                // The checkbox was placed 30 px right of XPos, so the header is shifted back by
                // the same 30 px to line up.
                if (this.gIO.module.moduleType == (short)ModuleType.normalIO && (ID.IndexOf("28U") >= 0 || ID.IndexOf("24U") >= 0 || ID == "97024")) this.lbBattery.Left = this.ckBatterybackup[0].Left - 30;
                this.lbOutVal.Left = txtOutput[0].Left;
                this.ckAsEngineer.Left = lbAO.Left;
                // Multi-code layout puts the set buttons below the last type-combo row.
                if (ifMultiTypeCode)
                {
                    btnSetPowerOn.Left = lbAOVal[0].Left;
                    btnSetPowerOn.Top = cboChType[aoCh - 1].Top + cboChType[aoCh - 1].Height + 10;
                    btnSetSafeValue.Left = btnSetPowerOn.Left + btnSetPowerOn.Width + 5;
                    btnSetSafeValue.Top = btnSetPowerOn.Top;
                }



                // For these models the set buttons are placed again, below the last AO-value
                // label, overriding the earlier placement. The read radios are stacked under them,
                // and the power-on radio is shown only for 7021A over RTU.
                if ((ID.IndexOf("21") >= 0 || ID.IndexOf("22") >= 0 || ID == "87026") && !gIO.module.remote8K)
                {
                    btnSetPowerOn.Left = lbAOVal[0].Left;
                    btnSetPowerOn.Top = lbAOVal[aoCh - 1].Top + lbAOVal[0].Height + 10;
                    btnSetSafeValue.Left = btnSetPowerOn.Left + btnSetPowerOn.Width + 5;
                    btnSetSafeValue.Top = btnSetPowerOn.Top;

                    rdoAO.Left = btnSetPowerOn.Left;
                    rdoAO.Top = btnSetPowerOn.Top + btnSetPowerOn.Height + 5;

                    if (ID == "7021A" && gIO.useProtocol == (short)Var.PROTOCOL.RTU)
                    {
                        rdoPO.Visible = true;
                        rdoPO.Top = rdoAO.Top + rdoAO.Height + 5;
                        rdoPO.Left = rdoAO.Left;
                        rdoSA.Top = rdoPO.Top + rdoPO.Height + 5;
                        rdoSA.Left = rdoAO.Left;
                    }
                    else
                    {
                        rdoPO.Visible = false;
                        rdoSA.Top = rdoAO.Top + rdoAO.Height + 5;
                        rdoSA.Left = rdoAO.Left;
                    }
                }
                else
                {
                    // XV models have no safe-value controls, and remote 8K modules also hide the
                    // read radios and the engineering checkbox.
                    if (ID.IndexOf("XV") >= 0)
                    {
                        btnSetSafeValue.Visible = false;
                        rdoSA.Visible = false;
                    }
                    else if (gIO.module.remote8K)
                    {
                        btnSetSafeValue.Visible = false;
                        rdoAO.Visible = false;
                        rdoPO.Visible = false;
                        rdoSA.Visible = false;
                        ckAsEngineer.Visible = false;
                    }
                    else
                    {
                        rdoAO.Left = btnSetPowerOn.Left;
                        rdoAO.Top = btnSetPowerOn.Top + btnSetPowerOn.Height + 2;
                        rdoPO.Top = rdoAO.Top + rdoAO.Height + 2;
                        rdoPO.Left = rdoAO.Left;
                        rdoSA.Top = rdoPO.Top + rdoPO.Height + 2;
                        rdoSA.Left = rdoPO.Left;
                    }
                }
                // Automatic configuration on a remote 87K module, online, locks the power-on and
                // safe buttons as well.
                if (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline)
                {
                    btnSetPowerOn.Enabled = false;
                    btnSetSafeValue.Enabled = false;
                }
                if (ifMultiTypeCode)
                {
                    btnAsCh0.Left = cboChType[aoCh - 1].Left;
                    btnAsCh0.Top = cboChType[aoCh - 1].Top + cboChType[aoCh - 1].Height + 10;
                }
                #endregion
                // The width takes whichever is further right, the Write column or the safe button,
                // plus a 20 px margin. The height ends 20 px below rdoSA, whether or not it is
                // visible.
                int width1 = btnAO[0].Left + btnAO[0].Width + 20;
                int width2 = btnSetSafeValue.Left + btnSetSafeValue.Width + 20;
                if (width1 > width2)
                    this.Width = width1;
                else
                    this.Width = width2;
                this.Height = this.rdoSA.Top + this.rdoSA.Height + 20;

            }
            catch (Exception ex)
            {
                // A layout exception is only reported, and the control keeps whatever had been
                // built up to that point.
                EventCenter.Raise(ex.Message, "InitAO failed ");
            }
        }
        private void SetBattery(int chIndex)
        {
            // Updates this channel's byte from the checkbox before the whole mask is rebuilt.
            if (this.ckBatterybackup[chIndex].Checked)
                BatteryBackup[chIndex] = 1;
            else
                BatteryBackup[chIndex] = 0;
            int bbVal = 0;
            // Bit i of the mask is channel i's byte. For example, with channels 0 and 2 checked: 1
            // + 4 = 5.
            for (int i = 0; i < AOCh; i++)
                bbVal += (BatteryBackup[i] << i);
            short result = 0;
            CmdDebug cmdDebug = new CmdDebug("EnableBatteryBackup");
            // Sends the full mask for all channels. On success the state is read back so the
            // checkbox shows what the device holds.
            result = CFProtocol.EnableBatteryBackup_CF(this.gIO, ref cmdDebug, (short)bbVal);
            if (result == 0)
                GetBatteryBackup(chIndex);
        }
        private void GetBatteryBackup(int chIndex)
        {
            short error = 0;
            int bbVal = 0;
            CmdDebug cmdDebug = new CmdDebug("GetBatteryBackup");
            error = CFProtocol.GetBatteryBackup_CF(this.gIO, ref cmdDebug, ref bbVal);
            if (error == 0)
            {
                // The low 16 bits of the reply are expanded into the first AOCh entries, and then
                // only this channel's checkbox is updated.
                Protocol.toBinary((uint)(ushort)bbVal, AOCh, BatteryBackup);
                if (BatteryBackup[chIndex] == 1)
                    this.ckBatterybackup[chIndex].Checked = true;
                else
                    this.ckBatterybackup[chIndex].Checked = false;
            }
        }
        private void AOButtonHandler(object sender, System.EventArgs e)
        {
            short error = 0;
            float foutput = 0.0F;
            short loutput = 0;
            short chIndex = 0;
            try
            {
                // The channel is the last character of the button name, so "AO3" and "TS3" both
                // give channel 3.
                chIndex = System.Convert.ToInt16(((Button)sender).Name.Substring(((Button)sender).Name.Length - 1));
                if (((Button)sender).Name.Substring(0, 2) == "AO")
                {
                    byte chTypeCode = 0;
                    // In single-code mode every channel uses the module's TT as its type code.
                    if (ifMultiTypeCode)
                        chTypeCode = useChTypeCode[chIndex];
                    else
                        chTypeCode = (byte)gIO.TT;

                    if (useDataFormat == (byte)DataFormat.Float)
                    {
                        // ASCII Float mode writes the typed engineering value as is.
                        if (gIO.useProtocol < 1)
                        {
                            foutput = Utility.Str2Float(txtOutput[chIndex].Text);
                            loutput = 0;
                        }
                        else
                        {
                            // Modbus Float mode writes an integer scale. With the engineering box
                            // checked, the typed mA or V value is converted first: -2.5 V on type
                            // 3 gives -2500 + 65536 = 63036.
                            if (ckAsEngineer.Checked)
                                foutput = FloatToEngineering(chTypeCode, Utility.Str2Float(txtOutput[chIndex].Text));
                            else
                                foutput = Utility.Str2Float(txtOutput[chIndex].Text);
                            loutput = 0;
                        }
                    }
                    else if (useDataFormat == (byte)DataFormat.Percent)
                    {
                        // With engineering input, Percent mode converts the typed value to percent
                        // of span. For example, 12 mA on type 1 gives (12 - 4) / 16 * 100 = 50.
                        if (ckAsEngineer.Checked)
                            foutput = ToAOPercent(chTypeCode, Utility.Str2Float(txtOutput[chIndex].Text));
                        else
                            foutput = Utility.Str2Float(txtOutput[chIndex].Text);
                        loutput = 0;
                    }
                    else
                    {
                        // Hex mode either converts an engineering value to raw counts or parses
                        // the text as base 16. Convert.ToInt16 reads "FFFF" as -1.
                        if (ckAsEngineer.Checked)
                            loutput = (short)ToAOHex(chTypeCode, Utility.Str2Float(txtOutput[chIndex].Text));
                        else
                            loutput = System.Convert.ToInt16(txtOutput[chIndex].Text, 16);
                        foutput = 0.0F;
                    }
                    // Both forms are passed, and the unused one is 0.
                    error = WriteAO(chIndex, foutput, loutput);
                }
                else if (((Button)sender).Name.Substring(0, 2) == "TS")
                {
                    int cbTypeCode = 0;
                    if (ID.IndexOf("22") >= 0)
                    {
                        // For IDs containing 22, the combo index is the type code, except that on
                        // a 7022 index 3 sends type code 4.
                        if (ID == "7022" && ((byte)(cboChType[chIndex].SelectedIndex) == 3))
                            error = SetChTypeSlew(chIndex, 4, (byte)(cboChSlew[chIndex].SelectedIndex));
                        else
                            error = SetChTypeSlew(chIndex, (byte)(cboChType[chIndex].SelectedIndex), (byte)(cboChSlew[chIndex].SelectedIndex));
                    }
                    else
                    {
                        // 87026P adds 48 to the index, 3 → 0x33. ZT-2026 and Z2026 add 2. tDA1P1R1
                        // and LC221 map index 3 to 4. Other models send the index. These mappings
                        // use the combo position, not the bracketed code.
                        if (ID == "87026P")
                            error = SetChTypeSlew(chIndex, (byte)(cboChType[chIndex].SelectedIndex + 48), (byte)(cboChSlew[chIndex].SelectedIndex));
                        else
                        {
                            if ((ID == "tDA1P1R1" || ID == "LC221") && (byte)(cboChType[chIndex].SelectedIndex) == 3)
                                cbTypeCode = 4;
                            else
                            {
                                if (ID == "ZT-2026" || ID=="Z2026")
                                    cbTypeCode = cboChType[chIndex].SelectedIndex + 2;
                                else
                                    cbTypeCode = cboChType[chIndex].SelectedIndex;
                            }
                            error = SetChTypeSlew(chIndex, (byte)cbTypeCode, (byte)(cboChSlew[chIndex].SelectedIndex));
                        }
                    }
                    if (error == 0)
                    {
                        // Rereads type and slew so the combos show what the module accepted.
                        GetTypeSlew(chIndex);
                    }
                    if (this.gIO.module.moduleType == (short)ModuleType.normalIO)
                    {
                        // The battery setting is sent after every Set click on these models,
                        // whether or not the type change succeeded.
                        if (ID.IndexOf("28U") >= 0 || ID.IndexOf("24U") >= 0 || ID == "97024")
                        {
                            SetBattery(chIndex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse errors from the text box and device errors raised as exceptions are both
                // reported here.
                EventCenter.Raise(ex.Message, "Write Analog output error");
            }
        }
        private short WriteAO(short chIndex, float aoFVal, short aoHex)
        {
            short error = 0;
            CmdDebug cmdDebug = new CmdDebug("WriteAO_" + chIndex.ToString());
            // A device write is skipped when the connection is offline, in which case error stays
            // 0.
            if (!gIO.isOffline)
                error = AOProtocol.Write_AO(gIO, ref cmdDebug, chIndex, useDataFormat, aoFVal, aoHex);
            // The offline arrays take every requested value, while the real arrays change only on
            // success or when offline.
            offlineAO[chIndex] = aoFVal;
            offlineAOHex[chIndex] = aoHex;
            if (error == 0)
            {
                realAO[chIndex] = aoFVal;
                realAOHex[chIndex] = aoHex;
            }
            return error;
        }
        public byte[] UpdateAO()
        {
            short error = 0;
            CmdDebug cmdDebug;
            float foutput = 0.0F;
            float fsafeandpower = 0.0F;
            int loutput = 0;
            int lsafeandpower = 0;
            short selectIndex = 0;
            bool changed = false;
            // The format is reread from FF on every refresh so that a format change made elsewhere
            // is noticed here.
            useDataFormat = (byte)(this.gIO.FF & 3);
            if (preDataFormat != useDataFormat)
            {
                // Offline modules and slotted modules (slotLocate >= 0) read each channel's safe
                // value, and power-on value too except on 7022, 87022 and 87026, with 10 ms pauses
                // between requests.
                if (OffLineFlag || gIO.slotLocate >= 0)
                {
                    for (short i = 0; i < AOCh; i++)
                    {
                        GetSafeValue(i, ref fsafeandpower, ref lsafeandpower);
                        System.Threading.Thread.Sleep(10);
                        if (ID != "7022" && ID != "87022" && ID != "87026")
                        {
                            GetPowerOnValue(i, ref fsafeandpower, ref lsafeandpower);
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                }
                // selectIndex is still 0 at this point, so the text boxes are refilled from the
                // current outputs in the new format.
                GetInitOutput(selectIndex);
                preDataFormat = useDataFormat;
            }
            if (typeCodeChanged)
            {
                // After a type-code change the output boxes are refilled ten times in a row, then
                // the flag is cleared.
                for (int i = 0; i < 10; i++)
                    GetInitOutput(selectIndex);
                typeCodeChanged = false;
            }
            if (this.rdoAO.Checked)
            {
                selectIndex = 0;
                this.lbAO.Text = "AO Value";
                this.lbReadBack.Text = "ReadBack";
                // On a remote 87K with automatic configuration, online, the set buttons stay
                // disabled even in AO view.
                if (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline)
                {
                    this.btnSetPowerOn.Enabled = false;
                    this.btnSetSafeValue.Enabled = false;
                }
                else
                {
                    this.btnSetPowerOn.Enabled = true;
                    this.btnSetSafeValue.Enabled = true;
                }
                cmdDebug = new CmdDebug("ReadAO");
                for (short i = 0; i < AOCh; i++)
                {
                    // The readback column comes from ReadAO. The AO-value column comes from
                    // ReadLastAO, except on remote 8K modules, which have only the readback.
                    ReadAO(i, ref foutput, ref loutput);
                    if(!gIO.module.remote8K)
                        ReadLastAO(i, ref foutput, ref loutput);
                }
            }

            if (this.rdoPO.Checked)
            {
                selectIndex = 1;
                this.lbAO.Text = "Power On Value";
                this.lbReadBack.Text = "Power On Value";
                // Power-on and safe views disable both set buttons, and the read methods also
                // disable each Write button.
                this.btnSetPowerOn.Enabled = false;
                this.btnSetSafeValue.Enabled = false;
                ReadPowerON();
            }
            else if (this.rdoSA.Checked)
            {
                selectIndex = 2;
                this.lbAO.Text = "Safe Value";
                this.lbReadBack.Text = "Safe Value";
                this.btnSetSafeValue.Enabled = false;
                this.btnSetPowerOn.Enabled = false;
                ReadSafeValue();
            }
            if (ifMultiTypeCode)
            {
                for (short i = 0; i < AOCh; i++)
                {
                    // A channel whose code differs from the one already handled counts as changed.
                    if (useChTypeCode[i] != preChTypeCode[i])
                    {
                        changed = true;
                        if (OffLineFlag)
                        {
                            // Offline, a code whose remainder mod 48 is 1 (the 4–20 range in
                            // ToAOFloat) resets the output to 4. Every other type resets to 0. The
                            // power-on and safe values are then rewritten to match.
                            if (useChTypeCode[i] % 48 == 1)
                            {
                                realAO[i] = offlineAO[i] = 4.0f;
                                realAOHex[i] = offlineAOHex[i] = 4;
                                WriteAO(i, 4, 4);
                            }
                            else
                            {
                                realAO[i] = offlineAO[i] = 0.0f;
                                realAOHex[i] = offlineAOHex[i] = 0x0000;
                                WriteAO(i, 0, 0);
                            }
                            SetPowerOnValue(i);
                            SetSafeValue(i);
                        }
                        preChTypeCode[i] = useChTypeCode[i];
                    }
                }
            }
            else
            {
                // Single-code mode follows TT, and a change resets every channel, not just one.
                useChTypeCode[0] = (byte)this.gIO.TT;
                if (useChTypeCode[0] != preChTypeCode[0])
                {
                    changed = true;
                    if (OffLineFlag)
                    {
                        for (short i = 0; i < AOCh; i++)
                        {
                            if (useChTypeCode[0] % 48 == 1)
                            {
                                realAO[i] = offlineAO[i] = 4.0f;
                                realAOHex[i] = offlineAOHex[i] = 4;
                                WriteAO(i, 4, 4);
                            }
                            else
                            {
                                realAO[i] = offlineAO[i] = 0.0f;
                                realAOHex[i] = offlineAOHex[i] = 0x0000;
                                WriteAO(i, 0, 0);
                            }
                            SetPowerOnValue(i);
                            SetSafeValue(i);
                        }
                    }
                    preChTypeCode[0] = useChTypeCode[0];
                }
            }
            // Any type change refills the text boxes for the view that is currently selected.
            if (changed)
            {
                GetInitOutput(selectIndex);
            }
            // Switching between engineering and raw display, or between views, copies the
            // displayed AO values into the text boxes so they can be edited.
            if (showAsEngineer != this.ckAsEngineer.Checked || selectUpdateIndex != selectIndex)
            {

                for (int i = 0; i < AOCh; i++)
                    this.txtOutput[i].Text = this.lbAOVal[i].Text;
                showAsEngineer = this.ckAsEngineer.Checked;
                selectUpdateIndex = selectIndex;
            }
           
            // Wiring is polled only for the models that have wiring labels.
            if (ID.IndexOf("28") >= 0 || ID.IndexOf("24C") >= 0 || ID.IndexOf("24U") >= 0 || ID.IndexOf("97024") >= 0)
            {
                GetWiring();
            }
            // Returns the same array the control keeps, so later changes to it are visible to the
            // caller.
            return useChTypeCode;
        }
        private void GetTypeSlew(short chIndex)
        {
            short error = 0;
            byte typeCode = 0;
            byte slewRate = 0;
            bool found = false;
            string ModuleID = this.gIO.module.ID;
            try
            {
                // These IDs read only the type code, through GetChTypeCode, and have no slew rate.
                if (ModuleID == "8024" || ModuleID == "8022" || ModuleID == "8026" || ModuleID == "8028C" || ModuleID == "8028U" || ModuleID == "8028V" || ModuleID == "8028V2")
                {
                    GetChTypeCode(chIndex);
                }
                else
                {
                    if (ModuleID.IndexOf("28") >= 0 || ModuleID.IndexOf("22") >= 0 || ModuleID.IndexOf("26") >= 0 || ID.IndexOf("24C") >= 0 || ID.IndexOf("24U") >= 0 || ID == "97024" || ID == "LC221" || ID == "tDA1P1R1" || ID.IndexOf("XV") >= 0 || ID.IndexOf("2024") >= 0)
                    {
                        CmdDebug cmdDebug = new CmdDebug("GetChTypeSlew_" + chIndex.ToString());
                        // Reads the channel's type code and slew rate in one request.
                        error = AOProtocol.GetAOTypeSlew(this.gIO, ref cmdDebug, chIndex, ref typeCode, ref slewRate);

                        if (error == 0)
                        {
                            int tp = 0;
                            if (typeCode < 5)
                                tp = typeCode + 48;
                            else
                                tp = typeCode;

                            cboChSlew[chIndex].Items.Clear();
                            // Types whose remainder mod 48 is 0 or 1 are current outputs and get
                            // the 16 current slew entries. All others get the 16 voltage entries
                            // and a V unit.
                            if (typeCode % 48 < 2)
                            {
                                if (useDataFormat == (byte)DataFormat.Percent)
                                    lbUnit[chIndex].Text = "%";
                                else
                                    lbUnit[chIndex].Text = "mA";

                                for (int i = 0x0; i < 0x10; i++)
                                    cboChSlew[chIndex].Items.Add(Var.gsSlewRate_Current[i]);
                            }
                            else
                            {
                                if (useDataFormat == (byte)DataFormat.Percent)
                                    lbUnit[chIndex].Text = "%";
                                else
                                {
                                    if ((typeCode % 48) < 2)
                                        lbUnit[chIndex].Text = "mA";
                                    else
                                        lbUnit[chIndex].Text = "V";
                                }

                                for (int i = 0x0; i < 0x10; i++)
                                    cboChSlew[chIndex].Items.Add(Var.gsSlewRate_Voltage[i]);
                            }

                            // Both copies are set to the value just read, so UpdateAO does not
                            // treat it as a change.
                            useChTypeCode[chIndex] = typeCode;
                            preChTypeCode[chIndex] = typeCode;
                            // Offline, the channel's output and safe value are reset to 4 for type
                            // 1 and to 0 otherwise, then written back as the power-on and safe
                            // values.
                            if (OffLineFlag)
                            {
                                {
                                    if (useChTypeCode[chIndex] % 48 == 1)
                                    {
                                        realAO[chIndex] = offlineAO[chIndex] = 4.0f;
                                        realAOHex[chIndex] = offlineAOHex[chIndex] = 0x0000;
                                        safeAO[chIndex] = 4.0f;
                                        safeAOHex[chIndex] = 0x0000;
                                        WriteAO(chIndex, 4, 4);
                                    }
                                    else
                                    {
                                        realAO[chIndex] = offlineAO[chIndex] = 0.0f;
                                        realAOHex[chIndex] = offlineAOHex[chIndex] = 0x0000;
                                        safeAO[chIndex] = 0;
                                        safeAOHex[chIndex] = 0x0000;
                                        WriteAO(chIndex, 0, 0);
                                    }
                                    SetPowerOnValue(chIndex);
                                    SetSafeValue(chIndex);
                                }
                            }
                            // Selects the item whose bracketed hex equals the code read. The loop
                            // does not stop at a match, so the last matching item wins.
                            for (int j = 0; j < this.cboChType[chIndex].Items.Count; j++)
                            {
                                string tmp = (string)this.cboChType[chIndex].Items[j];
                                if (System.Convert.ToByte(tmp.Substring(1, 2), 16) == typeCode)
                                {
                                    this.cboChType[chIndex].SelectedIndex = j;
                                    found = true;
                                }
                            }
                            if (!found)
                                System.Windows.Forms.MessageBox.Show(gIO.module.ID + "has not channel type " + string.Format("{0:X2}h", typeCode), "Error");
                            // The slew rate is used directly as the combo index. A value outside
                            // the 16 entries throws and is reported by the catch.
                            cboChSlew[chIndex].SelectedIndex = slewRate;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetChTypeSlew");
            }
        }
        public bool UpdateZTDipswitchConfig(bool isZT, int zbAA, bool hardConfig, int hardType, bool needUpdate)
        {
            int i = 0;
            hardWareConfig = hardConfig;
            this.useDataFormat = (byte)(this.gIO.FF & 3);
            bool found;
            int j;
            string tmp;
            if (isZT)
            {
                // zbAA 0 always unlocks the type combos. needUpdate then rereads each channel from
                // the module.
                if (zbAA == 0)
                {
                    for (i = 0; i < gIO.module.aoCh; i++)
                        this.cboChType[i].Enabled = true;
                    if (needUpdate)
                    {
                        for (i = 0; i < gIO.module.aoCh; i++)
                            GetTypeSlew((short)i);
                    }
                }
                else
                {
                    // With hardware configuration every channel is locked to hardType: the combos
                    // are disabled and the item whose bracketed code equals hardType is selected.
                    if (hardWareConfig)
                    {
                        found = false;
                        for (i = 0; i < gIO.module.aoCh; i++)
                        {
                            this.cboChType[i].Enabled = false;
                            this.cboChSlew[i].Enabled = false;
                            useChTypeCode[i] = (byte)hardType;
                            for (j = 0; j < cboChType[i].Items.Count; j++)
                            {
                                tmp = (string)this.cboChType[i].Items[j];
                                if (System.Convert.ToByte(tmp.Substring(1, 2), 16) == hardType)
                                {
                                    this.cboChType[i].SelectedIndex = j;
                                    found = true;
                                }
                            }
                            if (!found)
                                System.Windows.Forms.MessageBox.Show(gIO.module.ID + "has not channel type " + string.Format("{0:X2}h", hardType), "Error");
                        }
                    }
                    else
                    {
                        for (i = 0; i < gIO.module.aoCh; i++)
                        {
                            this.cboChType[i].Enabled = true;
                            this.cboChSlew[i].Enabled = true;
                        }
                        if (needUpdate)
                        {
                            for (i = 0; i < gIO.module.aoCh; i++)
                                GetTypeSlew((short)i);
                        }
                    }
                }
            }
            else
            {

                // The non-ZT path is the same as the ZT path without touching the slew combos.
                if (hardWareConfig)
                {
                    found = false;
                    for (i = 0; i < gIO.module.aoCh; i++)
                    {
                        this.cboChType[i].Enabled = false;
                        useChTypeCode[i] = (byte)hardType;
                        for (j = 0; j < cboChType[i].Items.Count; j++)
                        {
                            tmp = (string)this.cboChType[i].Items[j];
                            if (System.Convert.ToByte(tmp.Substring(1, 2), 16) == hardType)
                            {
                                this.cboChType[i].SelectedIndex = j;
                                found = true;
                            }
                        }
                        if (!found)
                            System.Windows.Forms.MessageBox.Show(gIO.module.ID + "has not channel type " + string.Format("{0:X2}h", hardType), "Error");
                    }
                }
                else
                {
                    for (i = 0; i < gIO.module.aoCh; i++)
                        this.cboChType[i].Enabled = true;
                    if (needUpdate)
                    {
                        for (i = 0; i < gIO.module.aoCh; i++)
                            GetTypeSlew((short)i);
                    }
                }

            }
            // Always returns true.
            return true;
        }
        private void OnCHTypeCodeChanged(object sender, EventArgs e)
        {
            if (activated)
            {
                CmdDebug cmdDebug = new CmdDebug("");
                short chIndex = 0;
                short error = 0;
                byte typeCode = 0;

                chIndex = Int16.Parse(((ComboBox)sender).Tag.ToString());
                // The code is parsed from the "[hh]" prefix of the selected item, not from its
                // index.
                typeCode = System.Convert.ToByte(cboChType[chIndex].Text.Substring(1, 2), 16);
                try
                {
                    cmdDebug = new CmdDebug("SetChTypeCode_" + chIndex.ToString());
                    error = Protocol.SetChTypeCode(this.gIO, ref cmdDebug, chIndex, typeCode);
                    if (error == 0)
                    {


                        // On 8024 every channel is read back after one is set, while other models
                        // reread only the channel that changed.
                        if (ID == "8024")
                        {
                            for (chIndex = 0; chIndex < AOCh; chIndex++)
                                GetChTypeCode(chIndex);
                        }
                        else
                        {
                            GetChTypeCode(chIndex);
                        }
                    }
                    // Set even when the write failed, so the next UpdateAO refreshes the boxes
                    // regardless.
                    typeCodeChanged = true;
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at SetChTypeCode cmd=" + cmdDebug.cmd + "rec=" + cmdDebug.rec);
                }
            }
        }
        public short GetChTypeCode(short chIndex)
        {
            short error = -1;
            bool found = false;
            CmdDebug cmdDebug;
            byte typeCode = 0;
            try
            {
                cmdDebug = new CmdDebug("GetChTypeCode_" + chIndex.ToString());

                error = Protocol.GetChTypeCode(this.gIO, ref cmdDebug, chIndex, ref typeCode);
                if (error == 0)
                {
                    // Only the in-use code is updated here, so UpdateAO still sees a difference
                    // from preChTypeCode and handles it.
                    useChTypeCode[chIndex] = typeCode;

                    if (OffLineFlag)
                    {
                        {
                            if (useChTypeCode[chIndex] % 48 == 1)
                            {
                                realAO[chIndex] = offlineAO[chIndex] = 4.0f;
                                realAOHex[chIndex] = offlineAOHex[chIndex] = 0x0000;
                                safeAO[chIndex] = 4.0f;
                                safeAOHex[chIndex] = 0x0000;
                                WriteAO(chIndex, 4, 4);
                            }
                            else
                            {
                                realAO[chIndex] = offlineAO[chIndex] = 0.0f;
                                realAOHex[chIndex] = offlineAOHex[chIndex] = 0x0000;
                                safeAO[chIndex] = 0;
                                safeAOHex[chIndex] = 0x0000;
                                WriteAO(chIndex, 0, 0);
                            }
                            SetPowerOnValue(chIndex);
                            SetSafeValue(chIndex);
                        }
                    }
                    for (int i = 0; i < cboChType[chIndex].Items.Count; i++)
                    {
                        string tmp = (string)this.cboChType[chIndex].Items[i];
                        if (System.Convert.ToByte(tmp.Substring(1, 2), 16) == typeCode)
                        {
                            // For codes of 0x30 and above the index is taken as code - 48, so 0x32
                            // selects item 2. Lower codes select the position where they matched.
                            if (typeCode >= 0x30)
                                cboChType[chIndex].SelectedIndex = typeCode - 48;
                            else
                                cboChType[chIndex].SelectedIndex = i;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                        System.Windows.Forms.MessageBox.Show(gIO.module.ID + "has not channel type " + string.Format("{0:X2}h", typeCode), "Error");
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetChTypeCode");
            }
            return error;
        }
        private short ReadAO(short chIndex, ref float aoFVal, ref int aoHVal)
        {
            short error = 0;
            byte chTypeCode = 0;

            // Re-enables the Write button that the power-on and safe views disable.
            this.btnAO[chIndex].Enabled = true;
            if (ifMultiTypeCode)
                chTypeCode = useChTypeCode[chIndex];
            else
                chTypeCode = (byte)gIO.TT;
            CmdDebug cmdDebug = new CmdDebug("ReadAO_" + chIndex.ToString());
            // Offline, the readback shows the last value requested through WriteAO.
            if (OffLineFlag)
            {
                aoFVal = offlineAO[chIndex];
                aoHVal = offlineAOHex[chIndex];
            }
            else
            {
                error = AOProtocol.Read_AO(gIO, ref cmdDebug, chIndex, useDataFormat, ref aoFVal, ref aoHVal);
            }
            if (error == 0)
            {
                // Type 1 sends the value to the readback column.
                ShowData(chIndex, 1, chTypeCode, aoFVal, aoHVal);
            }
            return error;
        }
        private short ReadLastAO(short chIndex, ref float aoFVal, ref int aoHVal)
        {
            short error = 0;
            CmdDebug cmdDebug = new CmdDebug("ReadLastAO_" + chIndex.ToString());
            byte chTypeCode = 0;
            if (ifMultiTypeCode)
                chTypeCode = useChTypeCode[chIndex];
            else
                chTypeCode = (byte)gIO.TT;
            if (OffLineFlag)
            {
                aoFVal = offlineAO[chIndex];
                aoHVal = offlineAOHex[chIndex];
            }
            else
            {
                // The real arrays take whatever the call leaves in the ref values, and the value
                // is shown in the AO-value column.
                error = AOProtocol.Read_LastAO(gIO, ref cmdDebug, chIndex, useDataFormat, ref aoFVal, ref aoHVal);
                realAO[chIndex] = aoFVal;
                realAOHex[chIndex] = (short)aoHVal;
            }
            if (error == 0)
            {
                ShowData(chIndex, 0, chTypeCode, aoFVal, aoHVal);
            }
            return error;
        }
        private void ShowData(short chIndex, int type, byte tt, float aoFVal, int aoHVal)
        {
            byte channelTypeCode = 0;
            // The range name table is indexed from 0x30, so a code below 0x30 is shifted by 48.
            // For example, 2 becomes 0x32.
            if (tt >= 0x30)
                channelTypeCode = tt;
            else
                channelTypeCode = (byte)(tt + 48);
            if (type == 0)
            {
                if (useDataFormat == (byte)DataFormat.Hex)
                {
                    // The raw value is passed as unsigned for IDs containing 26 and as signed for
                    // the others, before it is scaled to mA or V.
                    if (ID.IndexOf("26") >= 0)
                        aoFVal = ToAOFloat(tt, (ushort)aoHVal);
                    else
                        aoFVal = ToAOFloat(tt, (short)aoHVal);
                    if (ckAsEngineer.Checked)
                    {
                        lbUnit[chIndex].Text = Var.gsRangeCode[channelTypeCode];
                        lbAOVal[chIndex].Text = string.Format("{0}", Utility.Float2Str(aoFVal, 2, 3));
                    }
                    else
                    {

                        // Three hex digits for IDs containing 7021 or 7022 (which also matches
                        // 87022) and for 87028C; four digits for all others.
                        if (ID.IndexOf("7022") >= 0 || ID.IndexOf("7021") >= 0 || ID == "87028C")
                            lbAOVal[chIndex].Text = string.Format("{0:X3}", (aoHVal & 0xFFF));
                        else
                            lbAOVal[chIndex].Text = string.Format("{0:X4}", (aoHVal & 0xFFFF));
                        // The unit column shows the raw code range for the model's resolution:
                        // 12-bit, 14-bit for 7024, or 16-bit. Types 3 and 5 are bipolar.
                        switch (ID)
                        {
                            case "7021":
                            case "7021P":
                            case "7021A":
                            case "7022":
                            case "87022":
                            case "87028C":
                                switch (tt % 48)
                                {
                                    case 0:
                                    case 1:
                                    case 2:
                                    case 4:
                                        lbUnit[chIndex].Text = "0~ FFF";
                                        break;
                                    case 3:
                                    case 5:
                                        lbUnit[chIndex].Text = "800~ 7FF";
                                        break;
                                }
                                break;
                            case "7024":
                                switch (tt % 48)
                                {
                                    case 0:
                                    case 1:
                                    case 2:
                                    case 4:
                                        lbUnit[chIndex].Text = "0~ 3FFF";
                                        break;
                                    case 3:
                                    case 5:
                                        lbUnit[chIndex].Text = "C000~ 3FFF";
                                        break;
                                }
                                break;
                            default:
                                switch (tt % 48)
                                {
                                    case 0:
                                    case 1:
                                    case 2:
                                    case 4:
                                        lbUnit[chIndex].Text = "0~ FFFF";
                                        break;
                                    case 3:
                                    case 5:
                                        lbUnit[chIndex].Text = "8000~ 7FFF";
                                        break;
                                }
                                break;
                        }

                    }
                }
                else if (useDataFormat == (byte)DataFormat.Percent)
                {
                    // With engineering display, Percent mode shows mA or V. For example, 50% on
                    // type 1 shows 12.
                    if (ckAsEngineer.Checked)
                    {
                        lbAOVal[chIndex].Text = Utility.Float2Str(PercentToAO(tt, aoFVal), 2, 3);
                        lbUnit[chIndex].Text = Var.gsRangeCode[channelTypeCode];
                    }
                    else
                    {
                        lbAOVal[chIndex].Text = Utility.Float2Str(aoFVal, 2, 3);
                        lbUnit[chIndex].Text = "(0~100)%";
                    }
                }
                else
                {
                    // ASCII Float mode already carries engineering values, while Modbus carries
                    // the integer scale handled below.
                    if (gIO.useProtocol < 1)
                    {
                        lbUnit[chIndex].Text = Var.gsRangeCode[channelTypeCode];
                        lbAOVal[chIndex].Text = Utility.Float2Str(aoFVal, 2, 3);
                    }
                    else
                    {
                        if (ckAsEngineer.Checked)
                        {
                            lbUnit[chIndex].Text = Var.gsRangeCode[channelTypeCode];
                            lbAOVal[chIndex].Text = Utility.Float2Str(EngineeringToAOFloat(tt, aoFVal), 2, 3);
                        }
                        else
                        {
                            // Raw display shows the integer with its scale range. For bipolar
                            // types 3 and 5, values above 32767 are shown as negative, so 63036
                            // appears as -2500.
                            switch (tt % 48)
                            {
                                case 0:
                                    lbAOVal[chIndex].Text = string.Format("{0}", aoFVal);
                                    lbUnit[chIndex].Text = "0~20000";
                                    break;
                                case 1:
                                    lbAOVal[chIndex].Text = string.Format("{0}", aoFVal);
                                    lbUnit[chIndex].Text = "4000~20000";
                                    break;
                                case 2:
                                    lbAOVal[chIndex].Text = string.Format("{0}", aoFVal);
                                    lbUnit[chIndex].Text = "0~10000";
                                    break;
                                case 3:
                                    if (aoFVal > 32767)
                                        lbAOVal[chIndex].Text = string.Format("{0}", (short)(aoFVal - 65536));
                                    else
                                        lbAOVal[chIndex].Text = string.Format("{0}", aoFVal);
                                    lbUnit[chIndex].Text = "-10000~10000";
                                    break;
                                case 4:
                                    lbAOVal[chIndex].Text = string.Format("{0}", aoFVal);
                                    lbUnit[chIndex].Text = "0~5000";
                                    break;
                                case 5:
                                    if (aoFVal > 32767)
                                        lbAOVal[chIndex].Text = string.Format("{0}", (short)(aoFVal - 65536));
                                    else
                                        lbAOVal[chIndex].Text = string.Format("{0}", aoFVal);
                                    lbUnit[chIndex].Text = "-5000~5000";
                                    break;
                            }
                        }
                    }

                }
            }
            else
            {

                // The readback column follows the same format rules, without changing the unit
                // text.
                if (useDataFormat == (byte)DataFormat.Hex)
                {
                    if (ID.IndexOf("26") >= 0)
                        aoFVal = ToAOFloat(tt, (ushort)aoHVal);
                    else
                        aoFVal = ToAOFloat(tt, (short)aoHVal);
                    if (ckAsEngineer.Checked)
                        lbAOReadBack[chIndex].Text = Utility.Float2Str(aoFVal, 2, 3);
                    else
                    {

                        if (ID.IndexOf("7022") >= 0 || ID.IndexOf("7021") >= 0 || ID == "87028C")
                            lbAOReadBack[chIndex].Text = string.Format("{0:X3}", (aoHVal & 0xFFF));
                        else
                            lbAOReadBack[chIndex].Text = string.Format("{0:X4}", (aoHVal & 0xFFFF));
                    }
                }
                else if (useDataFormat == (byte)DataFormat.Percent)
                {
                    if (ckAsEngineer.Checked)
                        lbAOReadBack[chIndex].Text = Utility.Float2Str(PercentToAO(tt, aoFVal), 2, 3);
                    else
                        lbAOReadBack[chIndex].Text = Utility.Float2Str(aoFVal, 2, 3);
                }
                else
                {
                    if (gIO.useProtocol < 1)
                        lbAOReadBack[chIndex].Text = Utility.Float2Str(aoFVal, 2, 3);
                    else
                    {
                        if (ckAsEngineer.Checked)
                            lbAOReadBack[chIndex].Text = Utility.Float2Str(EngineeringToAOFloat(tt, aoFVal), 2, 3);
                        else
                        {
                            switch (tt % 48)
                            {
                                case 0:
                                case 1:
                                case 2:
                                case 4:
                                    lbAOReadBack[chIndex].Text = string.Format("{0}", aoFVal);
                                    break;
                                case 3:
                                case 5:
                                    if (aoFVal > 32767)
                                        lbAOReadBack[chIndex].Text = string.Format("{0}", (short)(aoFVal - 65536));
                                    else
                                        lbAOReadBack[chIndex].Text = string.Format("{0}", aoFVal);
                                    break;
                            }
                        }
                    }

                }
            }
        }
        private void GetInitOutput(int action)
        {
            short error = -1;
            for (short chIndex = 0; chIndex < AOCh; chIndex++)
            {
                float foutput = 0;
                int loutput = 0;
                byte tt = 0;
                if (ifMultiTypeCode)
                    tt = useChTypeCode[chIndex];
                else
                    tt = (byte)gIO.TT;
                // Action 0 reads the current outputs: through ReadLastAO on normalIO modules and
                // through ReadAO on others. Both calls also update the display.
                if (action == 0)
                {
                    if (this.gIO.module.moduleType == (short)ModuleType.normalIO)
                        error = ReadLastAO(chIndex, ref foutput, ref loutput);
                    else
                        error = ReadAO(chIndex, ref foutput, ref loutput);
                }
                else if (action == 1)
                {
                    error = GetPowerOnValue(chIndex, ref foutput, ref loutput);
                    WriteAO(chIndex, foutput, (short)loutput);// support offline in ShowData
                }
                else if (action == 2) //Readback safety value
                {
                    // Action 2 keeps the safe values so that SetSafeValue and the offline resets
                    // can resend them.
                    error = GetSafeValue(chIndex, ref foutput, ref loutput);
                    safeAO[chIndex] = foutput;
                    safeAOHex[chIndex] = (short)loutput;
                }
                if (error == 0)
                {
                    {
                        // Fills the text box in the same units the display uses, so pressing Write
                        // sends back what was read.
                        switch (useDataFormat)
                        {
                            case (byte)DataFormat.Float:
                                if (gIO.useProtocol < 1)
                                    this.txtOutput[chIndex].Text = Utility.Float2Str(foutput, 1, 3);
                                else
                                {
                                    if (ckAsEngineer.Checked)
                                        this.txtOutput[chIndex].Text = Utility.Float2Str(EngineeringToAOFloat(tt, foutput), 1, 3);
                                    else
                                    {
                                        switch (tt % 48)
                                        {
                                            case 0:
                                            case 1:
                                            case 2:
                                            case 4:
                                                this.txtOutput[chIndex].Text = string.Format("{0}", foutput);
                                                break;
                                            case 3:
                                            case 5:
                                                // Bipolar raw values above 32767 are shown as
                                                // negative numbers, the inverse of
                                                // FloatToEngineering's +65536.
                                                if (foutput > 32767)
                                                    this.txtOutput[chIndex].Text = string.Format("{0}", (short)(foutput - 65536));
                                                else
                                                    this.txtOutput[chIndex].Text = string.Format("{0}", foutput);
                                                break;
                                        }
                                    }
                                }
                                break;
                            case (byte)DataFormat.Percent:
                                if (ckAsEngineer.Checked)
                                    this.txtOutput[chIndex].Text = Utility.Float2Str(PercentToAO(tt, foutput), 1, 3);
                                else
                                    this.txtOutput[chIndex].Text = Utility.Float2Str(foutput, 1, 3);
                                break;
                            case (byte)DataFormat.Hex:
                                if (ckAsEngineer.Checked)
                                {
                                    if (ID.IndexOf("26") >= 0)
                                        this.txtOutput[chIndex].Text = Utility.Float2Str(ToAOFloat(tt, (ushort)loutput), 1, 3);
                                    else
                                        this.txtOutput[chIndex].Text = Utility.Float2Str(ToAOFloat(tt, (short)loutput), 1, 3);
                                }
                                else
                                {
                                    // The raw value is formatted as a signed short. A negative
                                    // value therefore prints as four hex digits even with the X3
                                    // pattern.
                                    if (ID.IndexOf("7022") >= 0 || ID.IndexOf("7021") >= 0)
                                        this.txtOutput[chIndex].Text = string.Format("{0:X3}", ((short)loutput));
                                    else
                                        this.txtOutput[chIndex].Text = string.Format("{0:X4}", ((short)loutput));
                                }
                                break;
                        }
                    }
                }
            }
        }
        private void ReadPowerON()
        {
            short error = 0;
            float foutput = 0.0F;
            int loutput = 0;

            for (short i = 0; i < AOCh; i++)
            {
                try
                {
                    // Write buttons stay disabled while power-on values are shown, until ReadAO
                    // re-enables them in AO view.
                    this.btnAO[i].Enabled = false;
                    if (ID != "7021" && ID != "7021P" && ID != "7022" && ID != "87022" && ID != "87026")
                        error = GetPowerOnValue(i, ref foutput, ref loutput);
                    else
                    {
                        if (ID == "7021A")
                            error = GetPowerOnValue(-1, ref foutput, ref loutput);
                    }
                    byte chTypeCode = 0;
                    if (ifMultiTypeCode)
                        chTypeCode = useChTypeCode[i];
                    else
                        chTypeCode = (byte)gIO.TT;

                    // The value fills both the AO-value column and the readback column.
                    ShowData(i, 0, chTypeCode, foutput, loutput);
                    ShowData(i, 1, chTypeCode, foutput, loutput);
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, " Exception at Read Power ON Value");
                }
            }
        }
        private void ReadSafeValue()
        {

            short error = 0;
            float foutput = 0.0F;
            int loutput = 0;

            for (short i = 0; i < AOCh; i++)
            {
                this.btnAO[i].Enabled = false;
                // Models with 7021 in the ID read the safe value with channel -1. Other models
                // read per channel.
                if (ID.IndexOf("7021") < 0)
                    error = GetSafeValue(i, ref foutput, ref loutput);
                else
                {
                    error = GetSafeValue(-1, ref foutput, ref loutput);
                }
                // On an error the displays for that channel are left unchanged.
                if (error != 0)
                {
                }
                else
                {
                    byte chTypeCode = 0;
                    if (ifMultiTypeCode)
                        chTypeCode = useChTypeCode[i];
                    else
                        chTypeCode = (byte)gIO.TT;
                    ShowData(i, 0, chTypeCode, foutput, loutput);
                    ShowData(i, 1, chTypeCode, foutput, loutput);
                }

            }
        }
        public void UpdateOfflineDataFormat(short format)
        {
            // Offline only changes the format and resends each channel's power-on and safe values,
            // so they are stored in the new format.
            useDataFormat = (byte)format;
            for (short i = 0; i < this.gIO.module.aoCh; i++)
            {
                SetPowerOnValue(i);
                SetSafeValue(i);
            }
        }
        private short SetPowerOnValue(short chIndex)
        {
            short error = 0;
            CmdDebug cmdDebug = new CmdDebug("SetAOPowerOnValue_" + chIndex.ToString());
            // The power-on value is written from the real arrays, so it becomes whatever the
            // output currently is.
            error = AOProtocol.SetPowerOn_AO(gIO, ref cmdDebug, useDataFormat, chIndex, realAOHex[chIndex], realAO[chIndex]);
            return error;
        }
        private short GetPowerOnValue(short chIndex, ref float powerOnFVal, ref int powerOnLVal)
        {
            powerOnLVal = 0;
            short error = 0;
            CmdDebug cmdDebug = new CmdDebug("GetAOPowerOnValue_" + chIndex.ToString());
            try
            {
                error = AOProtocol.GetPowerOn_AO(gIO, ref cmdDebug, useDataFormat, chIndex, ref powerOnFVal, ref powerOnLVal);
            }
            catch (Exception)
            {
            }
            return error;
        }
        private short SetSafeValue(short chIndex)
        {
            short error = 0;
            CmdDebug cmdDebug = new CmdDebug("SetAOSafeValue_" + chIndex.ToString());
            // The safe value is written from the safe arrays, which ConfigSafeValue and the resets
            // fill.
            error = AOProtocol.SetSafeValue_AO(gIO, ref cmdDebug, useDataFormat, chIndex, safeAOHex[chIndex], safeAO[chIndex]);
            return error;
        }
        private short GetSafeValue(short chIndex, ref float safeFVal, ref int safeLVal)
        {
            short error = 0;
            safeLVal = 0;
            CmdDebug cmdDebug = new CmdDebug("GetAOSafeValue_" + chIndex.ToString());
            error = AOProtocol.GetSafeValue_AO(gIO, ref cmdDebug, useDataFormat, chIndex, ref safeFVal, ref safeLVal);
            return error;
        }
        private short SetChTypeSlew(short chIndex, byte typeCode, byte slewRate)
        {
            short error = -1;
            string ModuleID = this.gIO.module.ID;
            // Only the models that build type and slew combos send the command. Any other model
            // gets -1.
            if (ModuleID.IndexOf("28") >= 0 || ModuleID.IndexOf("22") >= 0 || ModuleID.IndexOf("26") >= 0 || ModuleID.IndexOf("24C") >= 0 || ID.IndexOf("24U") >= 0 || ID == "97024" || ModuleID == "LC221" || ModuleID == "tDA1P1R1" || ModuleID.IndexOf("XV") >= 0 || ModuleID.IndexOf("2024") >= 0)
            {
                CmdDebug cmdDebug = new CmdDebug("SetChTypeSlew_" + chIndex.ToString());
                error = AOProtocol.SetAOTypeSlew(this.gIO, ref cmdDebug, chIndex, typeCode, slewRate);
                if (error == 0)
                {
                    // Only the in-use code changes, leaving preChTypeCode for UpdateAO to compare
                    // against.
                    useChTypeCode[chIndex] = typeCode;
                }
            }
            return error;
        }
        private void UpdateUnit()
        {
            byte typeCode = 0;
            for (int i = 0; i < AOCh; i++)
            {
                if (ifMultiTypeCode)
                {
                    typeCode = useChTypeCode[i];
                }
                else
                {
                    typeCode = useChTypeCode[0];
                }
                if (!ifMultiTypeCode)
                {
                    if (typeCode < 0x30)
                        lbRange[i].Text = Var.gsRangeCode[typeCode + 48];
                    else
                        lbRange[i].Text = Var.gsRangeCode[typeCode];
                }
                if (typeCode % 48 < 2)
                {
                    if (useDataFormat == (byte)DataFormat.Percent)
                    {
                        if (ckAsEngineer.Checked)
                            lbUnit[i].Text = "mA";
                        else
                            lbUnit[i].Text = "%";
                    }
                    else
                        lbUnit[i].Text = "mA";

                }
                else
                {
                    if (useDataFormat == (byte)DataFormat.Percent)
                    {
                        if (ckAsEngineer.Checked)
                            lbUnit[i].Text = "V";
                        else
                            lbUnit[i].Text = "%";
                    }
                    else
                        lbUnit[i].Text = "V";
                }
            }
        }
        private int Firmware
        {
            get
            {
                return Utility.ToFirmware(gIO.module.Firmware);
            }
        }
        /// <summary>
        /// These properties read the module description on every access rather than caching it.
        /// </summary>
        private string ID
        {
            get
            {
                return gIO.module.ID;
            }
        }
        private short DOCh
        {
            get
            {
                return gIO.module.doCh;
            }
        }
        private short DICh
        {
            get
            {
                return gIO.module.diCh;
            }
        }
        private short AICh
        {
            get
            {
                return gIO.module.aiCh;
            }
        }
        private short AOCh
        {
            get
            {
                return gIO.module.aoCh;
            }
        }
        private float ToAOFloat(short typeCode, int rawData)
        {
            float aorRes = 0.0F;
            // Maps raw counts to mA or V by type mod 48 and by model resolution: 0–4095 for 7021,
            // 7022 and 87028C; 0–16383 for 7024 except the 24C, 24U and 97024 variants; 0–65535
            // otherwise. For example, type 1 at 16 bits with raw 32768 gives about 12.0 mA.
            switch (typeCode % 48)
            {
                case 0:
                    if (ID.IndexOf("7021") >= 0 || ID.IndexOf("7022") >= 0 || ID == "87028C")
                        aoHexToFloat((ushort)rawData, 0, 4095, 0, 20, ref aorRes);
                    else if (ID.IndexOf("7024") >= 0 && ID.IndexOf("24C") < 0 && ID.IndexOf("24U") < 0 && ID != "97024")
                        aoHexToFloat((ushort)rawData, 0, 16383, 0, 20, ref aorRes);
                    else
                        aoHexToFloat((ushort)rawData, 0, 65535, 0, 20, ref aorRes);
                    break;
                case 1:
                    if (ID.IndexOf("7021") >= 0 || ID.IndexOf("7022") >= 0 || ID == "87028C")
                        aoHexToFloat((ushort)rawData, 0, 4095, 4, 20, ref aorRes);
                    else if (ID.IndexOf("7024") >= 0 && ID.IndexOf("24C") < 0 && ID.IndexOf("24U") < 0 && ID != "97024")
                        aoHexToFloat((ushort)rawData, 0, 16383, 4, 20, ref aorRes);
                    else
                        aoHexToFloat((ushort)rawData, 0, 65535, 4, 20, ref aorRes);
                    break;
                case 2:
                    if (ID.IndexOf("7021") >= 0 || ID.IndexOf("7022") >= 0 || ID == "87028C")
                        aoHexToFloat((ushort)rawData, 0, 4095, 0, 10, ref aorRes);
                    else if (ID.IndexOf("7024") >= 0 && ID.IndexOf("24C") < 0 && ID.IndexOf("24U") < 0 && ID != "97024")
                        aoHexToFloat((ushort)rawData, 0, 16383, 0, 10, ref aorRes);
                    else
                        aoHexToFloat((ushort)rawData, 0, 65535, 0, 10, ref aorRes);
                    break;
                case 3:
                    if (ID.IndexOf("7024") >= 0 && ID.IndexOf("24C") < 0 && ID.IndexOf("24U") < 0 && ID != "97024")
                        aoHexToFloat(rawData, -16384, 16383, -10, 10, ref aorRes);
                    else if (ID == "87028C" || ID == "7021A")
                    {
                        // 12-bit bipolar counts above 2047 are folded to negative. For example,
                        // 3072 becomes -1024, which maps to about -5 V on type 3.
                        if (rawData > 2047)
                            rawData = -1 * (4096 - rawData);
                        aoHexToFloat(rawData, -2048, 2047, -10, 10, ref aorRes);
                    }
                    else
                    {
                        // 16-bit bipolar counts above 32767 are folded the same way, by
                        // subtracting 65536.
                        if (rawData > 32767)
                            rawData = -1 * (65536 - rawData);
                        aoHexToFloat(rawData, -32768, 32767, -10, 10, ref aorRes);
                    }
                    break;
                case 4:
                    if (ID.IndexOf("7022") >= 0 || ID == "87028C" || ID == "7021A")
                        aoHexToFloat((ushort)rawData, 0, 4095, 0, 5, ref aorRes);
                    else
                    {

                        if (ID.IndexOf("7024") >= 0 && ID.IndexOf("24C") < 0 && ID.IndexOf("24U") < 0 && ID != "97024")
                            aoHexToFloat((ushort)rawData, 0, 16383, 0, 5, ref aorRes);
                        else
                            aoHexToFloat((ushort)rawData, 0, 65535, 0, 5, ref aorRes);
                    }
                    break;
                case 5:
                    if (ID.IndexOf("7024") >= 0 && ID.IndexOf("24C") < 0 && ID.IndexOf("24U") < 0 && ID != "97024")
                        aoHexToFloat(rawData, -16384, 16383, -5, 5, ref aorRes);
                    else if (ID == "87028C" || ID == "7021A")
                    {
                        if (rawData > 2047)
                            rawData = -1 * (4096 - rawData);
                        aoHexToFloat(rawData, -2048, 2047, -5, 5, ref aorRes);
                    }
                    else
                    {
                        if (rawData > 32767)
                            rawData = -1 * (65536 - rawData);
                        aoHexToFloat(rawData, -32768, 32767, -5, 5, ref aorRes);
                    }
                    break;
            }
            return aorRes;
        }
        private void aoHexToFloat(int rawData, int refBegin, int refEnd, float targetBegin, float targetEnd, ref float ResultData)
        {
            // Linear interpolation measured back from the top of both ranges. For example, raw
            // 2048 in 0–4095 mapped to 0–20 gives 20 - 20 * 2047 / 4095 ≈ 10.0.
            ResultData = targetEnd - (targetEnd - targetBegin) * ((float)(refEnd - rawData) / (float)(refEnd - refBegin));
        }
        private int ToAOHex(short typeCode, float rawData)
        {
            int hexData = 0;
            // The inverse of ToAOFloat, with the same resolution choice per model and type.
            switch (typeCode % 48)
            {
                case 0:
                    if (ID.IndexOf("7022") >= 0 || ID.IndexOf("7021") >= 0 || ID == "87028C")
                        aoFloatToHex(rawData, 0, 20, 0, 4095, ref hexData);
                    else if (ID.IndexOf("7024") >= 0 && ID.IndexOf("24C") < 0 && ID.IndexOf("24U") < 0 && ID != "97024")
                        aoFloatToHex(rawData, 0, 20, 0, 16383, ref hexData);
                    else
                        aoFloatToHex(rawData, 0, 20, 0, 65535, ref hexData);
                    break;
                case 1:
                    if (ID.IndexOf("7022") >= 0 || ID.IndexOf("7021") >= 0 || ID == "87028C")
                        aoFloatToHex(rawData, 4, 20, 0, 4095, ref hexData);
                    else if (ID.IndexOf("7024") >= 0 && ID.IndexOf("24C") < 0 && ID.IndexOf("24U") < 0 && ID != "97024")
                        aoFloatToHex(rawData, 4, 20, 0, 16383, ref hexData);
                    else
                        aoFloatToHex(rawData, 4, 20, 0, 65535, ref hexData);
                    break;
                case 2:
                    if (ID.IndexOf("7022") >= 0 || ID.IndexOf("7021") >= 0 || ID == "87028C")
                        aoFloatToHex(rawData, 0, 10, 0, 4095, ref hexData);
                    else if (ID.IndexOf("7024") >= 0 && ID.IndexOf("24C") < 0 && ID.IndexOf("24U") < 0 && ID != "97024")
                        aoFloatToHex(rawData, 0, 10, 0, 16383, ref hexData);
                    else
                        aoFloatToHex(rawData, 0, 10, 0, 65535, ref hexData);
                    break;
                case 3:
                    if (ID.IndexOf("7024") >= 0 && ID.IndexOf("24C") < 0 && ID.IndexOf("24U") < 0 && ID != "97024")
                        aoFloatToHex(rawData, -10, 10, -16384, 16383, ref hexData);
                    else if (ID == "87028C" || ID == "7021A")
                    {
                        aoFloatToHex(rawData, -10, 10, -2048, 2047, ref hexData);
                        // Negative 12-bit bipolar counts are wrapped to unsigned. For example, -5
                        // V gives -1024, which becomes 3072, matching the fold in ToAOFloat.
                        if (hexData < 0)
                            hexData = 4096 + hexData;
                    }
                    else
                        aoFloatToHex(rawData, -10, 10, -32768, 32767, ref hexData);
                    break;
                case 4:
                    if (ID.IndexOf("7022") >= 0 || ID == "87028C" || ID == "7021A")
                        aoFloatToHex(rawData, 0, 5, 0, 4095, ref hexData);
                    else if (ID.IndexOf("7024") >= 0 && ID.IndexOf("24C") < 0 && ID.IndexOf("24U") < 0 && ID != "97024")
                        aoFloatToHex(rawData, 0, 5, 0, 16383, ref hexData);
                    else
                        aoFloatToHex(rawData, 0, 5, 0, 65535, ref hexData);
                    break;
                case 5:
                    if (ID.IndexOf("7024") >= 0 && ID.IndexOf("24C") < 0 && ID.IndexOf("24U") < 0 && ID != "97024")
                        aoFloatToHex(rawData, -5, 5, -16384, 16383, ref hexData);
                    else if (ID == "87028C" || ID == "7021A")
                    {
                        aoFloatToHex(rawData, -5, 5, -2048, 2047, ref hexData);
                        if (hexData < 0)
                            hexData = 4096 + hexData;
                    }
                    else
                    {
                        aoFloatToHex(rawData, -5, 5, -32768, 32767, ref hexData);
                    }
                    break;
            }
            return hexData;
        }
        private void aoFloatToHex(float rawData, float refBegin, float refEnd, int targetBegin, int targetEnd, ref int ResultData)
        {
            // The cast truncates toward zero. For example, 12 mA on type 1 at 16 bits gives 65535
            // - 65535 * 8 / 16 = 32767.5, which becomes 32767.
            ResultData = (int)(targetEnd - (targetEnd - targetBegin) * ((refEnd - rawData) / (refEnd - refBegin)));
        }
        private float ToAOPercent(short typeCode, float rawData)
        {
            float pResult = 0.0F;
            // Percent of span. Types 3 and 5 divide by the positive half only, so -10 V gives
            // -100%. Unhandled types return 0.
            switch (typeCode % 48)
            {
                case 0:
                    pResult = (rawData - 0) / (20f - 0) * 100f;
                    break;
                case 1:
                    pResult = (rawData - 4) / (20f - 4f) * 100f;
                    break;
                case 2:
                    pResult = (rawData - 0) / (10f - 0) * 100f;
                    break;
                case 3:
                    pResult = (rawData - 0) / (10f - 0) * 100f;
                    break;
                case 4:
                    pResult = (rawData - 0) / (5f - 0) * 100f;
                    break;
                case 5:
                    pResult = (rawData - 0) / (5f - 0) * 100f;
                    break;
            }
            return pResult;
        }
        private float PercentToAO(short typeCode, float rawData)
        {
            float countResult = 0.0F;
            // The inverse of ToAOPercent, plus type 6, which is scaled like type 0 (0–20). For
            // example, 50% on type 1 gives 12.
            switch (typeCode % 48)
            {
                case 0:
                    countResult = rawData / 100f * 20f - 0f;
                    break;
                case 1:
                    countResult = rawData / 100f * 16f + 4f;
                    break;
                case 2:
                    countResult = rawData / 100f * 10f - 0f;
                    break;
                case 3:
                    countResult = rawData / 100f * 10f - 0f;
                    break;
                case 4:
                    countResult = rawData / 100f * 5f - 0f;
                    break;
                case 5:
                    countResult = rawData / 100f * 5f - 0f;
                    break;
                case 6:
                    countResult = rawData / 100f * 20f - 0f;
                    break;
            }
            return countResult;
        }
        private int FloatToEngineering(short typeCode, float rawData)
        {
            float countResult = 0.0F;
            // Converts mA or V to thousandths. For bipolar types, negative values are stored as
            // 16-bit two's complement, so -2.5 gives 63036.
            switch (typeCode % 48)
            {
                case 0:
                case 1:
                case 2:
                case 4:
                case 6:
                    countResult = rawData * 1000f;
                    break;
                case 3:
                case 5:
                    if (rawData < 0)
                        countResult = rawData * 1000f + 65536f;
                    else
                        countResult = rawData * 1000f;
                    break;
            }
            return (int)countResult;
        }
        private float EngineeringToAOFloat(short typeCode, float rawData)
        {
            float countResult = 0.0F;
            // The inverse: bipolar values above 32767 become negative, so 63036 gives -2.5.
            switch (typeCode % 48)
            {
                case 0:
                case 1:
                case 2:
                case 4:
                case 6:
                    countResult = rawData / 1000f;
                    break;
                case 3:
                case 5:
                    if (rawData > 32767)
                        countResult = (-1 * (65536 - rawData)) / 1000f;
                    else
                        countResult = rawData / 1000f;
                    break;
            }
            return countResult;
        }
        private short GetWiring()
        {
            short result = 0;
            uint status = 0;
            byte[] stsArray=new byte[gIO.module.aoCh];
            CmdDebug cmdDebug = new CmdDebug("GetWiring");
            
            if (!OffLineFlag)
            {
                // Online, the module fills one flag per channel.
                result = AOProtocol.GetChWiringStatus(this.gIO, ref cmdDebug, ref status, stsArray);
            }
            else
            {
                // Offline, all flags are 0, so every channel shows Normal.
                status = 0;

                Protocol.toBinary(status, gIO.module.aoCh, stsArray);

            }
            for (int ch = 0; ch < AOCh; ch++)
            { 
                if (stsArray[ch] == 1)
                {
                    // A set flag reads Open for current types (0, 1 and 6 mod 48) and Short for
                    // voltage types.
                    if (useChTypeCode[ch] % 48 == 1 || useChTypeCode[ch] % 48 == 0 || useChTypeCode[ch] % 48 == 6)
                        lbWire[ch].Text = "Open";
                    else
                        lbWire[ch].Text = "Short";
                }

                else
                {
                    lbWire[ch].Text = "Normal";
                }
            }
            return result;
        }
        private void btnSetPowerOn_Click(object sender, EventArgs e)
        {
            ConfigPowerOn();
        }
        private void ConfigPowerOn()
        {
            // Each channel's power-on value is written from its current real output.
            for (short chIndex = 0; chIndex < AOCh; chIndex++)
                SetPowerOnValue(chIndex);
        }
        private void btnSetSafeValue_Click(object sender, EventArgs e)
        {
            ConfigSafeValue();
        }
        private void ConfigSafeValue()
        {
            for (short chIndex = 0; chIndex < AOCh; chIndex++)
            {
                // Copies each channel's current output into the safe arrays, then writes it as the
                // safe value.
                safeAOHex[chIndex] = realAOHex[chIndex];
                safeAO[chIndex] = realAO[chIndex];
                SetSafeValue(chIndex);
            }
        }

        private void btnAsCh0_Click(object sender, EventArgs e)
        {
            if (activated)
            {
                CmdDebug cmdDebug = new CmdDebug("");
                short chIndex = 0;
                short error = 0;
                // The code is parsed from channel 0's selected "[hh]" item and applied to every
                // channel.
                byte typeCode = System.Convert.ToByte(cboChType[0].Text.Substring(1, 2), 16);
                byte slewRate = 0;
                // On models without a slew combo, slew rate 0 is sent.
                if (cboChSlew[chIndex] != null)
                    slewRate = (byte)(cboChSlew[chIndex].SelectedIndex);
                try
                {
                    for (chIndex = 0; chIndex < gIO.module.aoCh; chIndex++)
                    {
                        error = SetChTypeSlew(chIndex, typeCode, slewRate);
                        if (error == 0)
                        {
                            GetTypeSlew(chIndex);
                        }
                    }

                    // Set whether or not every channel succeeded, so the next UpdateAO refreshes
                    // the boxes.
                    typeCodeChanged = true;
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at SetChTypeCode cmd=" + cmdDebug.cmd + "rec=" + cmdDebug.rec);
                }
            }
        }
    }
}
