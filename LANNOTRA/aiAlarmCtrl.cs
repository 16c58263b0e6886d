/*
 * Builds one row of controls per analog input channel at run time. The rows are used to read and
 * write each channel's alarm mode and high/low limits, show its high and low alarm lamps, clear
 * latched alarms and show its range text. The constructor lays out the rows from the positions of
 * the designer header labels, then reads mode and limits for every channel when online. The owner
 * calls UpdateUseTypeCode on each monitoring pass to refresh range texts and lamps and to get the
 * alarm DO states. The actived flag keeps mode reads from being sent back to the device as writes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// 每個 AI 通道的警報: 模式 (停用/瞬時/閂鎖)、上下限 (工程單位)、上下限警報燈號與閂鎖清除
    /// </summary>
    public class aiAlarmCtrl : UserControl
    {
        CIO gIO;
        public string assemName = String.Empty;
        public string assemVer = String.Empty;
        bool OffLineFlag = false;
        /// <summary>
        /// False while code itself sets a mode combo box; OnModeChanged sends a command only when
        /// this is true.
        /// </summary>
        bool actived = false;
        /// <summary>
        /// Last range code shown per channel; it starts at 0xFF, so the first UpdateRange rewrites
        /// every label whose code differs from that.
        /// </summary>
        byte[] channelTypeCode;
        /// <summary>
        /// Per-channel control arrays, all indexed by channel number and sized by InitAlarm.
        /// </summary>
        Label[] lbCH;
        ComboBox[] cboMode;
        TextBox[] txtHigh;
        TextBox[] txtLow;
        Button[] btnSet;
        Label[] lbHiAlarm;
        Label[] lbLoAlarm;
        Button[] btnClear;
        Label[] lbRange;
        /// <summary>
        /// Dark green used for an alarm lamp that is off.
        /// </summary>
        Color offColor = Color.FromArgb(0, 64, 0);

        private Label lbMode;
        private Label lbHighLimit;
        private Label lbLowLimit;
        private Label lbAlarm;
        private Label lbRangeTitle;
        private IContainer components = null;

        public aiAlarmCtrl(CIO io, bool ifOffline, byte[] useChannelType)
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName name = asm.GetName();
            this.assemName = name.Name;
            this.assemVer = name.Version.ToString();

            // Must run before InitAlarm, which places each row's columns at the Left of the header
            // labels created here.
            InitializeComponent();
            this.gIO = io;
            this.OffLineFlag = ifOffline;
            InitAlarm(gIO.module.aiCh);
            UpdateRange(useChannelType);

            if (!OffLineFlag)
            {
                // GetAlarmMode clears actived around its own change of the combo box, so these
                // reads send no mode writes.
                for (short i = 0; i < gIO.module.aiCh; i++)
                {
                    GetAlarmMode(i);
                    GetAlarmLimit(i);
                }
            }
            // From here on, a change of a mode combo box sends a command.
            actived = true;
        }

        /// <summary>
        /// Creates the control arrays and one row per channel, with row i at y = 20 + 26*i (channel
        /// 3 at y 98). Each interactive control stores its channel index in Tag, so the shared
        /// click and change handlers can find the row. Offline, or in RU87K auto-configuration, the
        /// mode, Set and Clear controls are disabled, while the limit text boxes stay editable.
        /// </summary>
        private void InitAlarm(int aiCh)
        {
            int fOfsY = 20;
            int yOfs = 26;
            bool readOnly = gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline;

            channelTypeCode = new byte[aiCh];
            lbCH = new Label[aiCh];
            cboMode = new ComboBox[aiCh];
            txtHigh = new TextBox[aiCh];
            txtLow = new TextBox[aiCh];
            btnSet = new Button[aiCh];
            lbHiAlarm = new Label[aiCh];
            lbLoAlarm = new Label[aiCh];
            btnClear = new Button[aiCh];
            lbRange = new Label[aiCh];
            for (int i = 0; i < aiCh; i++)
            {
                int y = fOfsY + i * yOfs;
                channelTypeCode[i] = 0xFF;

                lbCH[i] = new Label();
                lbCH[i].Size = new Size(38, 20);
                lbCH[i].Name = "CH" + i.ToString();
                lbCH[i].Text = String.Format("CH:{0:D2}", i);
                lbCH[i].TextAlign = ContentAlignment.MiddleLeft;
                lbCH[i].Location = new Point(3, y);
                this.Controls.Add(lbCH[i]);

                cboMode[i] = new ComboBox();
                cboMode[i].DropDownStyle = ComboBoxStyle.DropDownList;
                cboMode[i].Items.Add("Disable");
                cboMode[i].Items.Add("Momentary");
                cboMode[i].Items.Add("Latch");
                // Index 0 is selected before the handler is attached, so this initial value raises
                // no command.
                cboMode[i].SelectedIndex = 0;
                cboMode[i].Size = new Size(86, 20);
                cboMode[i].Name = "Mode" + i.ToString();
                cboMode[i].Tag = i;
                cboMode[i].Location = new Point(lbMode.Left, y);
                cboMode[i].SelectedIndexChanged += new EventHandler(this.OnModeChanged);
                this.Controls.Add(cboMode[i]);

                txtHigh[i] = new TextBox();
                txtHigh[i].Size = new Size(42, 20);
                txtHigh[i].Name = "High" + i.ToString();
                txtHigh[i].Text = "0";
                txtHigh[i].Location = new Point(lbHighLimit.Left, y);
                this.Controls.Add(txtHigh[i]);

                txtLow[i] = new TextBox();
                txtLow[i].Size = new Size(42, 20);
                txtLow[i].Name = "Low" + i.ToString();
                txtLow[i].Text = "0";
                txtLow[i].Location = new Point(lbLowLimit.Left, y);
                this.Controls.Add(txtLow[i]);

                btnSet[i] = new Button();
                btnSet[i].Size = new Size(32, 22);
                btnSet[i].Name = "Set" + i.ToString();
                btnSet[i].Tag = i;
                btnSet[i].Text = "Set";
                // Set and Clear are placed just right of the control before them, 3 pixels apart.
                btnSet[i].Location = new Point(txtLow[i].Left + txtLow[i].Width + 3, y);
                btnSet[i].Click += new EventHandler(this.btnSet_Click);
                this.Controls.Add(btnSet[i]);

                lbHiAlarm[i] = new Label();
                lbHiAlarm[i].Size = new Size(18, 20);
                lbHiAlarm[i].Name = "AH" + i.ToString();
                lbHiAlarm[i].Text = "H";
                lbHiAlarm[i].TextAlign = ContentAlignment.MiddleCenter;
                lbHiAlarm[i].ForeColor = Color.LightGray;
                lbHiAlarm[i].BackColor = offColor;
                lbHiAlarm[i].Location = new Point(lbAlarm.Left, y);
                this.Controls.Add(lbHiAlarm[i]);

                lbLoAlarm[i] = new Label();
                lbLoAlarm[i].Size = new Size(18, 20);
                lbLoAlarm[i].Name = "AL" + i.ToString();
                lbLoAlarm[i].Text = "L";
                lbLoAlarm[i].TextAlign = ContentAlignment.MiddleCenter;
                lbLoAlarm[i].ForeColor = Color.LightGray;
                lbLoAlarm[i].BackColor = offColor;
                lbLoAlarm[i].Location = new Point(lbAlarm.Left + 20, y);
                this.Controls.Add(lbLoAlarm[i]);

                btnClear[i] = new Button();
                btnClear[i].Size = new Size(40, 22);
                btnClear[i].Name = "Clr" + i.ToString();
                btnClear[i].Tag = i;
                btnClear[i].Text = "Clear";
                btnClear[i].Location = new Point(lbLoAlarm[i].Left + lbLoAlarm[i].Width + 3, y);
                btnClear[i].Click += new EventHandler(this.btnClear_Click);
                this.Controls.Add(btnClear[i]);

                lbRange[i] = new Label();
                lbRange[i].Size = new Size(76, 20);
                lbRange[i].Name = "Range" + i.ToString();
                lbRange[i].TextAlign = ContentAlignment.MiddleLeft;
                lbRange[i].AutoEllipsis = true;
                lbRange[i].Location = new Point(lbRangeTitle.Left, y);
                this.Controls.Add(lbRange[i]);

                if (OffLineFlag || readOnly)
                {
                    cboMode[i].Enabled = false;
                    btnSet[i].Enabled = false;
                    btnClear[i].Enabled = false;
                }
            }

            // Sizes the control to fit the rows: with the range header at its designer Left of 341
            // the width is 420, and with 8 channels the height is 20 + 208 + 5 = 233.
            this.Width = lbRangeTitle.Left + 79;
            this.Height = fOfsY + aiCh * yOfs + 5;
        }

        /// <summary>
        /// 通道的型態改變時, 顯示其量測範圍 (上下限的單位)
        /// </summary>
        private void UpdateRange(byte[] useChannelType)
        {
            // A null or empty array leaves every range text as it is.
            if (useChannelType == null || useChannelType.Length == 0)
                return;

            for (int i = 0; i < channelTypeCode.Length; i++)
            {
                // When the array is shorter than the channel count, missing channels use element
                // 0; e.g. with 4 channels and {5}, every channel shows code 5.
                byte code = (i < useChannelType.Length) ? useChannelType[i] : useChannelType[0];
                // Only a changed code rewrites its label, so repeated monitoring calls with the
                // same codes touch no controls.
                if (code != channelTypeCode[i])
                {
                    channelTypeCode[i] = code;
                    lbRange[i].Text = Var.gsRangeCode[code];
                }
            }
        }

        /// <summary>
        /// 每次監看: 更新範圍、讀取上下限警報燈號與 DO 狀態; 傳回 DO 狀態 (每個 DO 一個 0/1)
        /// </summary>
        public short[] UpdateUseTypeCode(byte[] useChannelType)
        {
            // One 0/1 entry per DO channel; it stays all zeros offline or when the status read
            // fails.
            short[] outBit = new short[gIO.module.doCh];
            short hiMask = 0, loMask = 0;
            short diVal = 0, doVal = 0, unUsed = 0;
            byte[] hiBit = new byte[gIO.module.aiCh];
            byte[] loBit = new byte[gIO.module.aiCh];

            // Range texts are updated even offline, because this runs before the offline return.
            UpdateRange(useChannelType);
            if (OffLineFlag)
                return outBit;

            try
            {
                CmdDebug cmd = new CmdDebug("GetAIAlarmON_HiLo");
                // hiBit and loBit receive one byte per channel, which the loop turns into lamp
                // colors.
                if (AIProtocol.GetAIAlarmON_HiLo(gIO, ref cmd, -1, ref hiMask, ref loMask, hiBit, loBit) == 0)
                {
                    for (int i = 0; i < gIO.module.aiCh; i++)
                    {
                        SetAlarmColor(lbHiAlarm[i], hiBit[i]);
                        SetAlarmColor(lbLoAlarm[i], loBit[i]);
                    }
                }

                cmd = new CmdDebug("GetAlarmDIOStatus");
                // Skipped when the module has no DO channels; the && keeps the status command from
                // being sent then.
                if (gIO.module.doCh > 0 && AIProtocol.GetSimpleAI_AlarmStatus_DIO(gIO, ref cmd, ref diVal, ref doVal, ref unUsed) == 0)
                {
                    // Bit i of doVal becomes entry i, e.g. doVal 5 (binary 101) with 3 DOs gives
                    // {1, 0, 1}.
                    for (int i = 0; i < outBit.Length; i++)
                        outBit[i] = (short)((doVal >> i) & 1);
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining reads, but outBit is still returned with
                // whatever was filled.
                EventCenter.Raise(ex.Message, "Exception at UpdateAlarm");
            }
            return outBit;
        }

        /// <summary>
        /// Only 1 counts as on; any other value shows the off colors.
        /// </summary>
        void SetAlarmColor(Label lb, byte on)
        {
            if (on == 1)
            {
                lb.BackColor = Color.Red;
                lb.ForeColor = Color.White;
            }
            else
            {
                lb.BackColor = offColor;
                lb.ForeColor = Color.LightGray;
            }
        }

        /// <summary>
        /// 讀取通道的警報模式
        /// </summary>
        private short GetAlarmMode(short chIndex)
        {
            short iErr = 0;
            short mode = 0;
            CmdDebug cmd = new CmdDebug("GetAI_ChAlarmMode");

            try
            {
                // Cleared so that setting SelectedIndex below, which raises OnModeChanged, does
                // not send the mode back. It is set true again after the try, even after an
                // exception, so this method always leaves actived true.
                actived = false;
                iErr = AIProtocol.GetAI_ChAlarmMode(gIO, ref cmd, chIndex, ref mode);
                // Only modes 0 to 2 map onto the three combo items; other values leave the
                // selection unchanged.
                if (iErr == 0 && mode >= 0 && mode <= 2)
                    cboMode[chIndex].SelectedIndex = mode;
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetAI_ChAlarmMode");
            }
            actived = true;
            return iErr;
        }

        /// <summary>
        /// 讀取通道的上下限
        /// </summary>
        private short GetAlarmLimit(short chIndex)
        {
            short iErr = 0;
            float limit = 0;

            try
            {
                CmdDebug cmd = new CmdDebug("GetAlarmHighLimit");
                // The fourth argument picks the limit: 1 for high, 0 for low. The low limit is
                // read even when the high read fails, and the returned code is only the low
                // read's.
                iErr = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref cmd, chIndex, 1, ref limit);
                if (iErr == 0)
                    txtHigh[chIndex].Text = limit.ToString();

                cmd = new CmdDebug("GetAlarmLowLimit");
                iErr = AIProtocol.GetSimpleAI_AlarmLimit(gIO, ref cmd, chIndex, 0, ref limit);
                if (iErr == 0)
                    txtLow[chIndex].Text = limit.ToString();
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetAlarmLimit");
            }
            return iErr;
        }

        void OnModeChanged(object sender, EventArgs e)
        {
            // The channel index comes from the Tag set in InitAlarm.
            short chIndex = Int16.Parse((((ComboBox)sender).Tag).ToString());
            int mode = cboMode[chIndex].SelectedIndex;

            // Returns before any command while code is setting the box.
            if (!actived)
                return;

            Var.waitFlag = true;
            if (Var.waitReady())
            {
                CmdDebug cmd = new CmdDebug("SetAI_ChAlarmMode");
                try
                {
                    // Index 0 disables the alarm; 1 enables it with "M" and 2 with "L".
                    if (mode == 0)
                        AIProtocol.DisableAI_ChAlarm(gIO, ref cmd, chIndex);
                    else
                        AIProtocol.EnableAI_ChAlarmMode(gIO, ref cmd, chIndex, mode == 1 ? "M" : "L");
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at SetAI_ChAlarmMode");
                }
                // Reads the mode back even after a failed write, so the box returns to the
                // device's mode; GetAlarmMode clears actived around that change, so the handler
                // sends nothing for it.
                GetAlarmMode(chIndex);
            }
            Var.waitFlag = false;
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            short chIndex = Int16.Parse((((Button)sender).Tag).ToString());

            Var.waitFlag = true;
            if (Var.waitReady())
            {
                CmdDebug cmd = new CmdDebug("SetAlarmHighLimit");
                try
                {
                    // The high limit is written first, and the low limit only if the high write
                    // succeeded; both texts are parsed with Utility.Str2Float.
                    if (AIProtocol.SetDL30xAlarmLimit(gIO, ref cmd, chIndex, 1, Utility.Str2Float(txtHigh[chIndex].Text)) == 0)
                    {
                        cmd = new CmdDebug("SetAlarmLowLimit");
                        AIProtocol.SetDL30xAlarmLimit(gIO, ref cmd, chIndex, 0, Utility.Str2Float(txtLow[chIndex].Text));
                    }
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at SetAlarmLimit");
                }
                // Both limits are read back after the attempt, replacing the typed text with the
                // device values where the reads succeed.
                GetAlarmLimit(chIndex);
            }
            Var.waitFlag = false;
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            short chIndex = Int16.Parse((((Button)sender).Tag).ToString());

            Var.waitFlag = true;
            if (Var.waitReady())
            {
                CmdDebug cmd = new CmdDebug("ClearAI_HighAlarmLatch");
                try
                {
                    // Clears the high latch (1), then the low latch (0). No status is read here,
                    // so the lamps change on the next UpdateUseTypeCode call.
                    AIProtocol.ClearAI_AlarmLatch(gIO, ref cmd, 1, chIndex);
                    cmd = new CmdDebug("ClearAI_LowAlarmLatch");
                    AIProtocol.ClearAI_AlarmLatch(gIO, ref cmd, 0, chIndex);
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at ClearAI_AlarmLatch");
                }
            }
            Var.waitFlag = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbMode = new Label();
            this.lbHighLimit = new Label();
            this.lbLowLimit = new Label();
            this.lbAlarm = new Label();
            this.lbRangeTitle = new Label();
            this.SuspendLayout();
            // 
            // lbMode
            // 
            this.lbMode.Location = new Point(43, 2);
            this.lbMode.Name = "lbMode";
            this.lbMode.Size = new Size(86, 16);
            this.lbMode.Text = "Alarm Mode";
            // 
            // lbHighLimit
            // 
            this.lbHighLimit.Location = new Point(132, 2);
            this.lbHighLimit.Name = "lbHighLimit";
            this.lbHighLimit.Size = new Size(42, 16);
            this.lbHighLimit.Text = "High";
            // 
            // lbLowLimit
            // 
            this.lbLowLimit.Location = new Point(177, 2);
            this.lbLowLimit.Name = "lbLowLimit";
            this.lbLowLimit.Size = new Size(42, 16);
            this.lbLowLimit.Text = "Low";
            // 
            // lbAlarm
            // 
            this.lbAlarm.Location = new Point(257, 2);
            this.lbAlarm.Name = "lbAlarm";
            this.lbAlarm.Size = new Size(45, 16);
            this.lbAlarm.Text = "Alarm";
            // 
            // lbRangeTitle
            // 
            this.lbRangeTitle.Location = new Point(341, 2);
            this.lbRangeTitle.Name = "lbRangeTitle";
            this.lbRangeTitle.Size = new Size(76, 16);
            this.lbRangeTitle.Text = "Range";
            // 
            // aiAlarmCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lbMode);
            this.Controls.Add(this.lbHighLimit);
            this.Controls.Add(this.lbLowLimit);
            this.Controls.Add(this.lbAlarm);
            this.Controls.Add(this.lbRangeTitle);
            this.Name = "aiAlarmCtrl";
            this.Size = new Size(420, 130);
            this.ResumeLayout(false);
        }
    }  //end of class

}  //end of namespace
