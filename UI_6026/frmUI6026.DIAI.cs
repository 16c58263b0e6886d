/*
 * Builds and refreshes a Windows Forms panel for one I/O module that shows digital-input counters,
 * high and low latches, digital-input states and analog-input readings, and lets the user change
 * AI type codes and channel enables. The constructor stores the CIO handle and offline flag, then
 * ConfigID places the configuration, watchdog and comment controls on the tabs. On load,
 * GetChannelStatus and GetChTypeCode fill channelEnableBit and channelTypeCode, which UpdateAI
 * reads, so they run before the first RunMonitor pass. Device writes sit inside the Var.waitFlag /
 * Var.waitReady handshake, and the actived flag keeps handlers from writing back while controls
 * are filled from the device.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;


namespace LANNOTRA
{
    public partial class frmUI6026 : Form
    {
        #region Definition
        private System.ComponentModel.IContainer components = null;
        public bool updateFinished = true;
        /// <summary>
        /// Tick count taken at the start of RunMonitor; the difference at the end of the pass is
        /// stored in gIO.oneLoopTime.
        /// </summary>
        private double startLoopTime = 0;
        private bool timerActived = false;
        private bool hasWDT = false;
        /// <summary>
        /// Filled through ref parameters by ioConfig.GetConfig in ConfigID.
        /// </summary>
        private byte useTT = 0;
        private byte useFF = 0;

        /// <summary>
        /// Two-bit data format taken from gIO.FF on every UpdateAI pass; the value 2 selects the
        /// hex display.
        /// </summary>
        short useDataFormat = 0;

        public string assemName = string.Empty;
        public string assemVer = string.Empty;

        bool frmActivated = false;
        bool activated = false;

        bool runFlag = false;
        bool OfflineFlag = false;

        byte[] useAoChannelTypeCode = new byte[256];
        byte[] supportAoChannelTypeCode = new byte[256];
        byte[] useAiChannelTypeCode = new byte[256];
        byte[] supportAiChannelTypeCode = new byte[256];

        bool supportParity = false;
        bool supportDelay = false;
        bool supportModbusEngineer = false;
        bool supportSafeValue = false;
        bool supportModuleTypeCode = false;

        string savePath = string.Empty;

        float[] realAO = new float[16];
        short[] realAOHex = new short[16];
        float[] offlineAO = new float[16];
        short[] offlineAOHex = new short[16];
        /// <summary>
        /// AI type code per channel, written by GetChTypeCode and cast to byte in UpdateAI to pick
        /// the text format and the Var.gMEnginSize entry.
        /// </summary>
        short[] channelTypeCode = new short[16];
        short[] useChAOTypeCode = new short[16];
        /// <summary>
        /// One entry per AI channel, 1 meaning enabled; written by GetChannelStatus, and UpdateAI
        /// reads only channels whose entry is 1.
        /// </summary>
        byte[] channelEnableBit = new byte[16];
        /// <summary>
        /// Per-DI enable read by UpdateDI and both latch reads; a channel whose entry is not 1 is
        /// painted as Disable.
        /// </summary>
        byte[] DIEnBit = new byte[16];
        /// <summary>
        /// Gate for the write handlers: GetChTypeCode and GetChannelStatus clear it while they set
        /// combo boxes and check boxes, and ChangeInputRange, SetChEnStatus and SetChannelStatus
        /// send nothing unless it is true.
        /// </summary>
        bool actived = false;
        #endregion

        public frmUI6026(CIO io, bool ifOffline)
        {
            // Assembly name and version are read before InitializeComponent so they are set even
            // if the try block below fails.
            Assembly curAsm = System.Reflection.Assembly.GetExecutingAssembly();
            AssemblyName asmName = curAsm.GetName();
            assemName = asmName.Name;
            assemVer = asmName.Version.ToString();

            InitializeComponent();

            try
            {
                onColor = Color.Lime;
                onForeColor = Color.DimGray;

                offColor = Color.FromArgb(0, 64, 0);
                offForeColor = Color.LightGray;

                // gIO and OfflineFlag must be set before ConfigID, which passes both to the child
                // controls it creates.
                gIO = io;
                OfflineFlag = ifOffline;

                ConfigID();
            }
            catch (Exception ex)
            {
                // The error is reported, not rethrown, so the form is still created with whatever
                // setup had completed.
                EventCenter.Raise(ex.Message, "Init UI failed ");
            }

        }

        /// <summary>
        /// One polling pass: counters, latches, DI, AI, then AO. gIO.updateFinished stays false for
        /// the whole pass and turns true only after oneLoopTime is stored; the 2 ms sleeps space
        /// out the groups of requests, and Application.DoEvents lets the window repaint and handle
        /// input inside the pass.
        /// </summary>
        public void RunMonitor()
        {
            startLoopTime = gIO.GetTicks();
            gIO.updateFinished = false;
            UpdateCnt();
            UpdateDILatch();
            UpdateDI();
            System.Threading.Thread.Sleep(2);
            UpdateAI();
            System.Threading.Thread.Sleep(2);
            UpdateAO();
            Application.DoEvents();
            System.Threading.Thread.Sleep(2);
            gIO.oneLoopTime = gIO.GetTicks() - startLoopTime;
            gIO.updateFinished = true;
        }


        #region Private Methods
        private void frmUI6026_Load(object sender, System.EventArgs e)
        {
            short savedChTypeCode = 0;
            short ai = 0;
            try
            {
                // GetChannelStatus runs before the channel loop so channelEnableBit is set before
                // any AI reading.
                LoadVer();
                GetChannelStatus();

                // Type code, temperature offset and slew are read for all 16 indexes, whatever
                // gIO.module.aiCh is.
                ai = 0;
                while (ai < 16)
                {

                    GetChTypeCode(ai);
                    GetChTempOffset(ai);
                    GetAOTypeSlew(ai);

                    ai++;
                }
                LoadConfig(gIO);		// Initial outputs, converted with the output types read above
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at FormLoad");
            }

            // Remote modules show alias, firmware as four hex digits and the offline tag (firmware
            // 0x0105 gives "Firmware[0105]"); local offline modules show alias and tag only;
            // online modules show alias and firmware.
            if (gIO.isRemote)
                this.Text = gIO.module.Aliases +
                    " Firmware[" + String.Format("{0:X4}", Firmware) + "] [Offline Configuration]";
            else if (gIO.isOffline && !gIO.isRemote)
                this.Text = gIO.module.Aliases + " [Offline Configuration]";
            else
                this.Text = gIO.module.Aliases +
                    " Firmware[" + String.Format("{0:X4}", Firmware) + "]";

            tabAO.SelectedIndex = 0;
            // First monitor pass runs at load, after the channel states and type codes above are
            // known.
            RunMonitor();

        }

        /// <summary>
        /// Sets fixed capability flags for this module and passes them to ConfigCtrl, then builds
        /// the tab contents; the tab indexes 0 and 3 assume the designer's page order.
        /// </summary>
        private void ConfigID()
        {
            supportModuleTypeCode = false;
            supportDelay = true;
            supportParity = true;
            supportModbusEngineer = true;

            // Entries are added as Var.formatString[2] then [0], so a list index is not the same
            // as a format number.
            cboDataFormat.Items.Add(Var.formatString[2]);
            cboDataFormat.Items.Add(Var.formatString[0]);

            ioConfig = new ConfigCtrl(gIO, OfflineFlag,
                supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
            tabAO.TabPages[0].Controls.Add(ioConfig);
            // The configuration control is created first and then asked for the current TT and FF
            // values through ref.
            ioConfig.GetConfig(ref useTT, ref useFF);

            hasWDT = true;

            wdt = new WDTCtrl(gIO, OfflineFlag);
            tabAO.TabPages[3].Controls.Add(wdt);

            // The comment control is added and the settings button widened and relabelled when the
            // module is neither remote nor placed in a slot (slotLocate below 0), or when
            // module.ru87K is set.
            if ( !(gIO.isRemote || gIO.slotLocate >= 0) || gIO.module.ru87K )
            {
                iniCtrl = new iniComment(gIO);
                tabAO.TabPages[0].Controls.Add(iniCtrl);
                iniCtrl.Location = new Point(btnSetting.Left, (btnSetting.Top - btnSetting.Height - 10));
                btnSetting.Width = iniCtrl.Width;
                btnSetting.Text = "Write Configurations to I/O Module";
            }
            // With ifDebug 0, the loop counts pages up to the first one named tbEvent and removes
            // it by that position, so a page with that name is expected to exist.
            if (gIO.ifDebug == 0)
            {
                short rmIndex = 0;
                foreach (TabPage tp in tabAO.TabPages)
                {
                    if (tp.Name == "tbEvent") break;
                    rmIndex++;
                }
                tabAO.TabPages.RemoveAt(rmIndex);
            }

        }
        
        #region DIDO
        /// <summary>
        /// Reads one counter per DI channel; the label arrays hold 16 entries, so diCh is expected
        /// to be at most 16.
        /// </summary>
        public void UpdateCnt()
        {
            for (int i = 0; i < gIO.module.diCh; i++)
                ReadDICnt(i);
        }

        /// <summary>
        /// Returns the protocol result code; offline it returns 0 and leaves the label as it is,
        /// online a nonzero code shows "Error" in place of the count.
        /// </summary>
        short ReadDICnt(int chIndex)
        {
            Label[] diCnt = new Label[] {
                lbCnt0,
                lbCnt1,
                lbCnt2,
                lbCnt3,
                lbCnt4,
                lbCnt5,
                lbCnt6,
                lbCnt7,
                lbCnt8,
                lbCnt9,
                lbCnt10,
                lbCnt11,
                lbCnt12,
                lbCnt13,
                lbCnt14,
                lbCnt15
            };

            short rc = 0;
            uint diCntVal = 0;
            CmdDebug debug = new CmdDebug("ReadDICnt");

            if (!OfflineFlag )
            {
                rc = DIOProtocol.ReadDICnt(gIO, ref debug, chIndex, ref diCntVal);
                if (rc == 0)
                    diCnt[chIndex].Text = diCntVal.ToString();
                else
                    diCnt[chIndex].Text = "Error";
            }

            return rc;
        }

        /// <summary>
        /// Offline, no command is sent and 0 is returned.
        /// </summary>
        short ClearDICnt(int chIndex)
        {
            short rc = 0;
            CmdDebug debug = new CmdDebug("ClearDICnt");

            if (!OfflineFlag )
            {
                rc = DIOProtocol.ClearDICnt(gIO, ref debug, chIndex);
            }
            return rc;
        }

        /// <summary>
        /// The counter index comes from the sender's Tag, so a button with Tag "3" clears counter
        /// 3. The clear runs only when Var.waitReady returns true, and waitFlag is lowered in both
        /// cases; the label shows the new count on the next UpdateCnt pass.
        /// </summary>
        private void ResetDI(object sender, EventArgs e)
        {
            short rc = 0;
            short code = 0;
            short chIndex = 0;

            Var.waitFlag = true;
            if (Var.waitReady())
            {
                chIndex = short.Parse(((Control)sender).Tag.ToString());
                rc = ClearDICnt(chIndex);
            }
            Var.waitFlag = false;

        }

        /// <summary>
        /// Clears the DI latches with one command when online; offline the click does nothing.
        /// </summary>
        private void btnClearLatch_Click(object sender, EventArgs e)
        {
            CmdDebug debug;

            if (!OfflineFlag )
            {
                Var.waitFlag = true;
                if (Var.waitReady())
                {
                    debug = new CmdDebug("ClearDILatch");
                    DIOProtocol.ClearDILatch(gIO, ref debug);
                }
                Var.waitFlag = false;
            }

        }

        public void UpdateDILatch()
        {
            ReadDIHiLatch();
            ReadDILoLatch();
        }

        /// <summary>
        /// Passes 1 to ReadDILatch, where ReadDILoLatch passes 0, and gets one byte per channel in
        /// buf. Labels are painted whatever rc is; an enabled channel whose byte is neither 0 nor 1
        /// keeps its previous look because the switch has no default.
        /// </summary>
        short ReadDIHiLatch()
        {
            short rc = 0;

            Label[] diLatch = new Label[] {
                lbDIH0,
                lbDIH1,
                lbDIH2,
                lbDIH3,
                lbDIH4,
                lbDIH5,
                lbDIH6,
                lbDIH7,
                lbDIH8,
                lbDIH9,
                lbDIH10,
                lbDIH11,
                lbDIH12,
                lbDIH13,
                lbDIH14,
                lbDIH15 
            };

            uint diLatchVal = 0;
            byte[] buf = new byte[16];
            CmdDebug debug = new CmdDebug("DIHiLatch");

            if (!OfflineFlag )
            {
                rc = DIOProtocol.ReadDILatch(gIO, ref debug, 1, ref diLatchVal, buf);

                for (int i = 0; i < gIO.module.diCh; i++)
                {
                    if (DIEnBit[i] == 1)
                    {
                        switch (buf[i])
                        {
                            case 0:
                                SetLatchColor(diLatch[i], 0);
                                break;
                            case 1:
                                SetLatchColor(diLatch[i], 1);
                                break;
                        }
                    }
                    else
                        SetLatchColor(diLatch[i], 15);
                }
            }
            return rc;
        }

        /// <summary>
        /// Same as ReadDIHiLatch but with selector 0 and the low-latch labels; offline it returns 0
        /// without touching them.
        /// </summary>
        short ReadDILoLatch()
        {
            uint diLatchVal = 0;
            byte[] buf = new byte[16];

            Label[] di = new Label[] {
                lbDIL0,
                lbDIL1,
                lbDIL2,
                lbDIL3,
                lbDIL4,
                lbDIL5,
                lbDIL6,
                lbDIL7,
                lbDIL8,
                lbDIL9,
                lbDIL10,
                lbDIL11,
                lbDIL12,
                lbDIL13,
                lbDIL14,
                lbDIL15 };

            short rc = 0;
            CmdDebug debug = new CmdDebug("DILoLatch");

            if (!OfflineFlag )
            {
                rc = DIOProtocol.ReadDILatch(gIO, ref debug, 0, ref diLatchVal, buf);

                for (int i = 0; i < gIO.module.diCh; i++)
                {
                    if (DIEnBit[i] == 1)
                    {
                        switch (buf[i])
                        {
                            case 0:
                                SetLatchColor(di[i], 0);
                                break;
                            case 1:
                                SetLatchColor(di[i], 1);
                                break;
                        }
                    }
                    else
                        SetLatchColor(di[i], 15);
                }
            }
            return rc;
        }

        /// <summary>
        /// 1 paints red with "1", 0 paints offColor with "0", and any other value (callers pass 15)
        /// paints gray with "Disable".
        /// </summary>
        void SetLatchColor(Label di, byte on)
        {
            if (on == 1)
            {
                di.BackColor = Color.Red;
                di.ForeColor = onForeColor;
                di.Text = "1";
            }
            else if (on == 0)
            {
                di.BackColor = offColor;
                di.ForeColor = offForeColor;
                di.Text = "0";
            }
            else
            {
                di.BackColor = Color.Gray;
                di.ForeColor = offForeColor;
                di.Text = "Disable";
            }
        }

        /// <summary>
        /// buf is sized to diCh and filled by ReadDI with one byte per channel, which SetColor
        /// turns into ON or OFF. Offline, buf is zeroed and the labels are left unchanged.
        /// </summary>
        public short UpdateDI()
        {
            Label[] di = new Label[] {
                lbDI0,
                lbDI1,
                lbDI2,
                lbDI3,
                lbDI4,
                lbDI5,
                lbDI6,
                lbDI7,
                lbDI8,
                lbDI9,
                lbDI10,
                lbDI11,
                lbDI12,
                lbDI13,
                lbDI14,
                lbDI15 };

            short rc = 0;
            uint diVal = 0;
            byte[] buf = new byte[gIO.module.diCh];
            CmdDebug debug = new CmdDebug("ReadDI");

            if (!OfflineFlag )
            {
                rc = DIOProtocol.ReadDI(gIO, ref debug, ref diVal, buf);
                for (int i = 0; i < gIO.module.diCh; i++)
                {
                    if (DIEnBit[i] == 1)
                        SetColor(di[i], buf[i]);
                    else
                        SetColor(di[i], 15);
                }
            }
            else //Offline
            {
                diVal = 0;
                for (int i = 0; i < gIO.module.diCh; i++)
                {
                    buf[i] = 0;
                }
            }
            return rc;
        }

        /// <summary>
        /// Same three-way mapping as SetLatchColor but with onColor and the texts ON and OFF.
        /// </summary>
        void SetColor(Label di, byte on)
        {
            if (on == 1)
            {
                di.BackColor = onColor;
                di.ForeColor = onForeColor;
                di.Text = "ON";
            }
            else if (on == 0)
            {
                di.BackColor = offColor;
                di.ForeColor = offForeColor;
                di.Text = "OFF";
            }
            else
            {
                di.BackColor = Color.Gray;
                di.ForeColor = offForeColor;
                di.Text = "Disable";
            }
        }
        #endregion

        #region AI
        /// <summary>
        /// Reads each enabled AI channel and writes its text from the result code, data format,
        /// type code and protocol; disabled channels are blanked.
        /// </summary>
        public void UpdateAI()
        {
            short rc = 0;
            CmdDebug debug = new CmdDebug("ReadAI");
            float val = 0.0f;
            short hex = 0;
            Label[] ai = new Label[] {
                txtAI0,
                txtAI1,
                txtAI2,
                txtAI3,
                txtAI4,
                txtAI5,
                txtAI6,
                txtAI7,
                txtAI8,
                txtAI9,
                txtAI10,
                txtAI11,
                txtAI12,
                txtAI13,
                txtAI14,
                txtAI15 };

            // For example gIO.FF = 0x06 gives 0x06 & 0x03 = 2, the hex display; 0, 1 and 3 take
            // the decimal branch.
            useDataFormat = (byte)(gIO.FF & 0x03);

            for (short i = 0; i < gIO.module.aiCh; i++)
            {
                byte code = (byte)channelTypeCode[i];
                if (channelEnableBit[i] == 1)
                {
                    rc = AIProtocol.ReadAI(gIO, ref debug, i, useDataFormat, code, ref val, ref hex);
                    if (rc == 0)
                    {
                        // Hex display: hex is printed as four hex digits (0x1A2B gives "1A2B")
                        // followed by the value in brackets, with a "+" added for non-negative
                        // values while negatives carry their own minus. Codes 0x04, 0x05, 0x09,
                        // 0x0A and 0x1D use Float2Str(val, 3, 3), all others (val, 2, 4).
                        if (useDataFormat == 2)
                        {
                            if (val >= 0)
                            {
                                if ((code != 0x04) && (code != 0x05)
                                    && (code != 0x09) && (code != 0x0A) && (code != 0x1D))
                                    ai[i].Text = String.Format("{0:X4}", hex) + " [+" + Utility.Float2Str(val, 2, 4) + "]";					// Byte Size
                                else
                                    ai[i].Text = String.Format("{0:X4}", hex) + " [+" + Utility.Float2Str(val, 3, 3) + "]";					// Word Size
                            }
                            else
                            {
                                if ((code != 0x04) && (code != 0x05)
                                    && (code != 0x09) && (code != 0x0A) && (code != 0x1D))
                                    ai[i].Text = String.Format("{0:X4}", hex) + " [" + Utility.Float2Str(val, 2, 4) + "]";					// Byte Size
                                else
                                    ai[i].Text = String.Format("{0:X4}", hex) + " [" + Utility.Float2Str(val, 3, 3) + "]";					// Word Size
                            }
                        }
                        else
                        {
                            // With useProtocol 1 or more, val is printed as a five-digit integer
                            // ("00000" rounds 42.6 to "00043") followed by val divided by
                            // Var.gMEnginSize[code], so that table needs an entry for every code
                            // the device reports; otherwise only the signed value is shown. The
                            // 3,3 list here is 0x04, 0x05, 0x09 and 0x0A.
                            if (val >= 0)
                            {
                                if (gIO.useProtocol >= 1)
                                {
                                    if ((code != 0x04) && (code != 0x05)
                                        && (code != 0x09) && (code != 0x0A))
                                        ai[i].Text = String.Format("{0:00000} [+{1}]", val,
                                            Utility.Float2Str((float)(val / Var.gMEnginSize[code]), 2, 4));							// Byte Size
                                    else
                                        ai[i].Text = String.Format("{0:00000} [+{1}]", val,
                                            Utility.Float2Str((float)(val / Var.gMEnginSize[code]), 3, 3));							// Word Size
                                }
                                else
                                {
                                    if ((code != 0x04) && (code != 0x05)
                                        && (code != 0x09) && (code != 0x0A))
                                        ai[i].Text = String.Format("+{0}", Utility.Float2Str(val, 2, 4));								// Byte Size
                                    else
                                        ai[i].Text = String.Format("+{0}", Utility.Float2Str(val, 3, 3));								// Word Size
                                }

                            }
                            else
                            {
                                if (gIO.useProtocol >= 1)
                                {
                                    if ((code != 0x04) && (code != 0x05)
                                        && (code != 0x09) && (code != 0x0A))
                                        ai[i].Text = String.Format("{0:00000} [{1}]", val,
                                            Utility.Float2Str((float)(val / Var.gMEnginSize[code]), 2, 4));							// Byte Size
                                    else
                                        ai[i].Text = String.Format("{0:00000} [{1}]", val,
                                            Utility.Float2Str((float)(val / Var.gMEnginSize[code]), 3, 3));							// Word Size
                                }
                                else
                                {
                                    if ((code != 0x04) && (code != 0x05)
                                        && (code != 0x09) && (code != 0x0A))
                                        ai[i].Text = String.Format("{0}", Utility.Float2Str(val, 2, 4));								// Byte Size
                                    else
                                        ai[i].Text = String.Format("{0}", Utility.Float2Str(val, 3, 3));								// Word Size
                                }
                            }
                        }
                    }
                    else if (rc == 0x13)
                    {
                        if (useDataFormat == 2)
                        {
                            ai[i].Text = String.Format("{0:X4}", hex) + " [UnderRange]";
                        }
                        else
                        {
                            ai[i].Text = Utility.Float2Str(val, 3, 2) + " [UnderRange]";
                        }
                    }
                    else if (rc == 0x14)
                    {
                        if (useDataFormat == 2)
                        {
                            ai[i].Text = String.Format("{0:X4}", hex) + " [ExceedRange]";
                        }
                        else
                        {
                            ai[i].Text = Utility.Float2Str(val, 3, 2) + " [ExceedRange]";
                        }
                    }
                    else
                        ai[i].Text = "Error";
                }
                else
                    ai[i].Text = "";
            }

        }

        /// <summary>
        /// Reads the channel's type code; on success it stores the code, enables the up/down
        /// buttons only for 0x2A, and selects the combo entry whose characters 1 and 2 parse as
        /// that hex code (an entry with "2A" there matches 0x2A). With no matching entry a message
        /// box is shown, but channelTypeCode is still updated. Returns -1 if the read throws, else
        /// the protocol code.
        /// </summary>
        public short GetChTypeCode(short chIndex)
        {
            short rc = -1;
            bool exist = false;
            Button[] bup = new Button[] {
                bup0,
                bup1,
                bup2,
                bup3,
                bup4,
                bup5,
                bup6,
                bup7,
                bup8,
                bup9,
                bup10,
                bup11,
                bup12,
                bup13,
                bup14,
                bup15 };
            Button[] bDown = new Button[] {
                bdown0,
                bdown1,
                bdown2,
                bdown3,
                bdown4,
                bdown5,
                bdown6,
                bdown7,
                bdown8,
                bdown9,
                bdown10,
                bdown11,
                bdown12,
                bdown13,
                bdown14,
                bdown15 };

            

            ComboBox[] cboITypeCode = new ComboBox[] {
                cboAIT0,
                cboAIT1,
                cboAIT2,
                cboAIT3,
                cboAIT4,
                cboAIT5,
                cboAIT6,
                cboAIT7,
                cboAIT8,
                cboAIT9,
                cboAIT10,
                cboAIT11,
                cboAIT12,
                cboAIT13,
                cboAIT14,
                cboAIT15 };

            byte code = 0x00;

            try
            {
                // Cleared so that setting SelectedIndex below does not lead ChangeInputRange to
                // write the code back.
                actived = false;
                CmdDebug debugGetChTypeCode = new CmdDebug("GetChTypeCode_" + chIndex);
                rc = Protocol.GetChTypeCode(gIO, ref debugGetChTypeCode, chIndex, ref code);
                if (rc == 0)
                {
                    if (code == 0x2A)
                    {
                        bup[chIndex].Enabled = true;
                        bDown[chIndex].Enabled = true;
                    }
                    else
                    {
                        bup[chIndex].Enabled = false;
                        bDown[chIndex].Enabled = false;
                    }

                    channelTypeCode[chIndex] = code;
                    for (int i = 0; i < cboITypeCode[chIndex].Items.Count; i++)
                    {
                        string str = (string)cboITypeCode[chIndex].Items[i];
                        // An entry whose characters 1 and 2 are not hex makes Convert.ToByte
                        // throw; the catch below reports it and actived stays false.
                        if (Convert.ToByte(str.Substring(1, 2), 16) == code)
                        {
                            cboITypeCode[chIndex].SelectedIndex = i;
                            exist = true;
                            break;
                        }
                    }
                    if (!exist)
                        MessageBox.Show(gIO.module.ID + " has no channel AI type code " + String.Format("{0:X2}h", code), "Error");

                }

                // Set again even when the read failed, so the handlers work after a nonzero
                // result.
                actived = true;
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetChTypeCode");
            }
            return rc;
        }

        /// <summary>
        /// The channel comes from the sender's Tag. When the change is on channel 0 and ckAsCh0 is
        /// checked, channel 0's code is written to every AI channel; otherwise only the sender's
        /// channel is written. Each successful write is read back through GetChTypeCode, which also
        /// reselects the combo and resets the up/down buttons.
        /// </summary>
        void ChangeInputRange(object sender, EventArgs e)
        {
            CmdDebug debug = new CmdDebug("");
            ComboBox[] cboITypeCode = new ComboBox[] {
                cboAIT0,
                cboAIT1,
                cboAIT2,
                cboAIT3,
                cboAIT4,
                cboAIT5,
                cboAIT6,
                cboAIT7,
                cboAIT8,
                cboAIT9,
                cboAIT10,
                cboAIT11,
                cboAIT12,
                cboAIT13,
                cboAIT14,
                cboAIT15 };

            short chIndex = short.Parse(((Control)sender).Tag.ToString());
            short rc = 0;
            byte code;
            Var.waitFlag = true;
            if (Var.waitReady())
            {
                try
                {
                    if (actived)
                    {
                        if ((chIndex == 0) && (ckAsCh0.Checked))
                        {
                            code = Convert.ToByte(cboITypeCode[0].Text.Substring(1, 2), 16);
                            // The loop reuses chIndex, so after it chIndex equals gIO.module.aiCh.
                            for (chIndex = 0; chIndex < gIO.module.aiCh; chIndex++)
                            {
                                debug = new CmdDebug("SetChTypeCode_" + chIndex);
                                rc = Protocol.SetChTypeCode(gIO, ref debug, chIndex, code);
                                if (rc == 0)
                                {
                                    GetChTypeCode(chIndex);
                                }
                            }
                        }
                        else
                        {
                            code = Convert.ToByte(cboITypeCode[chIndex].Text.Substring(1, 2), 16);
                            debug = new CmdDebug("SetChTypeCode_" + chIndex);
                            rc = Protocol.SetChTypeCode(gIO, ref debug, chIndex, code);
                            if (rc == 0)
                            {
                                GetChTypeCode(chIndex);
                            }
                        }
                        Var.waitFlag = false;
                    }
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at SetChTypeCode cmd=" + debug.cmd + "rec=" + debug.rec);
                }
            }
            // Lowers waitFlag on every path, including a failed waitReady, an inactive form or an
            // exception.
            Var.waitFlag = false;
        }
        #endregion


        /// <summary>
        /// Builds the enable mask from the first aiCh check boxes, bit i for box i: ck0 and ck3
        /// checked give 1 + 8 = 9. Nothing is sent while actived is false.
        /// </summary>
        void SetChEnStatus(object sender, EventArgs e)
        {
            short rc = 0;
            CheckBox[] ck = new CheckBox[] {
                ck0,
                ck1,
                ck2,
                ck3,
                ck4,
                ck5,
                ck6,
                ck7,
                ck8,
                ck9,
                ck10,
                ck11,
                ck12,
                ck13,
                ck14,
                ck15 };

            uint status = 0;

            if (actived)
            {
                Var.waitFlag = true;
                if (Var.waitReady())
                {
                    for (int i = 0; i < gIO.module.aiCh; i++)
                    {
                        if (ck[i].Checked) status += (uint)(1 << i);
                    }
                    // SetChannelStatus already reads the mask back; the extra GetChannelStatus
                    // refreshes the boxes once more after it returns.
                    rc = SetChannelStatus(status);
                    GetChannelStatus();
                }
                Var.waitFlag = false;
            }
        }

        /// <summary>
        /// Runs its own wait handshake, writes the mask and reads it back so the check boxes and
        /// channelEnableBit follow the device. Returns 0 without sending when actived is false or
        /// waitReady fails.
        /// </summary>
        short SetChannelStatus(uint status)
        {
            short rc = 0;
            CmdDebug debug = new CmdDebug("SetChannelStatus");

            try
            {
                if (actived)
                {
                    Var.waitFlag = true;
                    if (Var.waitReady())
                    {
                        rc = Protocol.SetChannelStatus(gIO, ref debug, status);
                        GetChannelStatus();
                    }
                    Var.waitFlag = false;
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at SetChannelStatus");
            }

            return rc;
        }

        /// <summary>
        /// Reads the enable mask into channelStatus and splits it with Protocol.toBinary into one
        /// entry per AI channel, mirrored into channelEnableBit and the check boxes. On a nonzero
        /// result both are left unchanged.
        /// </summary>
        short GetChannelStatus()
        {
            short rc = 0;
            CheckBox[] ck = new CheckBox[] {
                ck0,
                ck1,
                ck2,
                ck3,
                ck4,
                ck5,
                ck6,
                ck7,
                ck8,
                ck9,
                ck10,
                ck11,
                ck12,
                ck13,
                ck14,
                ck15 };

            uint status = 0;
            byte[] channels = new byte[gIO.module.aiCh];
            CmdDebug debug = new CmdDebug("GetChannelStatus");

            try
            {
                // Cleared so that setting Checked below does not make SetChEnStatus send a new
                // mask.
                actived = false;
                rc = Protocol.GetChannelStatus(gIO, ref debug, ref status);
                if (rc == 0)
                {
                    channelStatus = status;
                    Protocol.toBinary(channelStatus, gIO.module.aiCh, channels);
                    for (int i = 0; i < gIO.module.aiCh; i++)
                    {
                        channelEnableBit[i] = channels[i];
                        if (channels[i] == 1)
                            ck[i].Checked = true;
                        else
                            ck[i].Checked = false;
                    }
                }
                // Set back to true whatever rc is; only an exception leaves it false.
                actived = true;
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetChannelStatus");
            }

            return rc;
        }
        #endregion
    }
}
