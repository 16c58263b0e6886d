/*
 * Shows one row per analog input channel with its temperature offset and +/- buttons, and keeps
 * the values in step with the module. The constructor builds the rows from gIO.module.aiCh and,
 * when online, reads each channel's offset. UpdateCHTemperEnable then enables the buttons only on
 * thermocouple channels. A click goes through StepOffset, which writes the new offset in 0.1
 * degree counts and reads it back, so the box shows what the module holds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// 每個通道的溫度補償值 (+/- 0.1 度, 範圍 -12.8 ~ +12.7); 只有熱電偶型態的通道可調整
    /// </summary>
    public class TemperOffsetCtrl : UserControl
    {
        /// <summary>
        /// Connection and module description: module.aiCh sets the row count, and every AIProtocol
        /// call is passed this object.
        /// </summary>
        CIO gIO;
        bool OffLineFlag = false;
        /// <summary>
        /// When set, every +/- button stays disabled whatever the channel type.
        /// </summary>
        bool readOnly = false;
        Label[] lbCH;
        TextBox[] txtOffset;
        Button[] btnUp;
        Button[] btnDown;

        private Label lbTemperOffset;
        private IContainer components = null;

        public TemperOffsetCtrl(CIO io, bool ifOffline)
        {
            InitializeComponent();
            this.gIO = io;
            this.OffLineFlag = ifOffline;
            // The control is read-only when offline, or when the module reports both ru87K and
            // autoConfig on a connection that gIO does not mark offline.
            this.readOnly = OffLineFlag || (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline);
            InitOffset(gIO.module.aiCh);

            // Offline there is nothing to read, so the boxes keep their 0.00 default.
            if (!OffLineFlag)
            {
                for (short i = 0; i < gIO.module.aiCh; i++)
                    GetChTempOffset(i);
            }
        }

        private void InitOffset(int aiCh)
        {
            // Rows are 30 pixels apart, starting at y=20. With 8 channels the height is 20 + 8*30
            // + 5 = 265, which is the designer size.
            int fOfsY = 20;
            int yOfs = 30;

            lbCH = new Label[aiCh];
            txtOffset = new TextBox[aiCh];
            btnUp = new Button[aiCh];
            btnDown = new Button[aiCh];
            for (int i = 0; i < aiCh; i++)
            {
                lbCH[i] = new Label();
                lbCH[i].Size = new Size(45, 20);
                lbCH[i].Name = "CH" + i.ToString();
                lbCH[i].Text = String.Format("CH:{0:D2}", i);
                lbCH[i].TextAlign = ContentAlignment.MiddleLeft;
                lbCH[i].Location = new Point(5, fOfsY + i * yOfs);
                this.Controls.Add(lbCH[i]);

                txtOffset[i] = new TextBox();
                txtOffset[i].Size = new Size(45, 20);
                txtOffset[i].Name = "TF" + i.ToString();
                txtOffset[i].ReadOnly = true;
                txtOffset[i].Text = "0.00";
                txtOffset[i].Location = new Point(52, lbCH[i].Top);
                this.Controls.Add(txtOffset[i]);

                btnUp[i] = new Button();
                btnUp[i].Size = new Size(20, 20);
                btnUp[i].Name = "TP" + i.ToString();
                // The channel index is kept in Tag so that one handler per direction serves every
                // row; the handlers read it back with Int16.Parse.
                btnUp[i].Tag = i;
                btnUp[i].Text = "+";
                btnUp[i].Font = new Font("Arial", 7.0F, FontStyle.Regular);
                btnUp[i].Location = new Point(txtOffset[i].Left + txtOffset[i].Width + 5, lbCH[i].Top);
                btnUp[i].Enabled = !readOnly;
                btnUp[i].Click += new EventHandler(this.btnUp_Click);
                this.Controls.Add(btnUp[i]);

                btnDown[i] = new Button();
                btnDown[i].Size = new Size(20, 20);
                btnDown[i].Name = "TN" + i.ToString();
                btnDown[i].Tag = i;
                btnDown[i].Text = "-";
                btnDown[i].Font = new Font("Arial", 7.0F, FontStyle.Regular);
                btnDown[i].Location = new Point(btnUp[i].Left + 20, lbCH[i].Top);
                btnDown[i].Enabled = !readOnly;
                btnDown[i].Click += new EventHandler(this.btnDown_Click);
                this.Controls.Add(btnDown[i]);
            }

            this.Width = 150;
            this.Height = fOfsY + aiCh * yOfs + 5;
        }

        /// <summary>
        /// 通道型態為熱電偶 (0x0E ~ 0x19) 時才可調整; 非多型態模組都依 useChannelType[0]
        /// </summary>
        public void UpdateCHTemperEnable(bool isMultiType, byte[] useChannelType)
        {
            for (int i = 0; i < lbCH.Length; i++)
            {
                // Single-type modules, and channels beyond the end of the array, use the type at
                // index 0.
                byte code = (isMultiType && i < useChannelType.Length) ? useChannelType[i] : useChannelType[0];
                // Codes 0x0E..0x19 are the thermocouple rows in Var's range table, from Type J to
                // Type L DIN43710.
                bool enable = !readOnly && code >= 0x0E && code <= 0x19;
                btnUp[i].Enabled = enable;
                btnDown[i].Enabled = enable;
            }
        }

        public short GetChTempOffset(short chIndex)
        {
            short iErr = 0;
            float tempOffset = 0;
            CmdDebug cmd = new CmdDebug("GetChTempOffset");

            try
            {
                iErr = AIProtocol.GetTemperatureOffset(gIO, ref cmd, chIndex, ref tempOffset);
                // The box changes only on success, so a failed read leaves the previous text, and
                // the caller gets the protocol status.
                if (iErr == 0)
                    txtOffset[chIndex].Text = Utility.Float2Str(tempOffset, 2, 2);
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetChTempOffset");
            }
            return iErr;
        }

        /// <summary>
        /// 以 0.1 度為單位改變一個通道的補償值 (step = +1 / -1)
        /// </summary>
        private void StepOffset(short chIndex, int step)
        {
            // waitFlag marks a command in progress and is cleared after the attempt, whether it
            // succeeds or not. waitReady always returns true.
            Var.waitFlag = true;
            if (Var.waitReady())
            {
                // Example: if the text 1.25 parses as 1.25, times 10 gives 12.5. Math.Round rounds
                // half to even, so that becomes 12, and one up step gives 13, which is 1.3
                // degrees.
                int raw = (int)Math.Round(Utility.Str2Float(txtOffset[chIndex].Text) * 10) + step;
                // The value is clamped to a signed byte, -128..127, which is -12.8..+12.7 degrees.
                if (raw > 127) raw = 127;
                if (raw < -128) raw = -128;

                CmdDebug cmd = new CmdDebug("SetChTempOffset");
                try
                {
                    // After a successful write the channel is read back, so the box shows the
                    // stored value rather than the computed one.
                    if (AIProtocol.SetTemperatureOffset(gIO, ref cmd, chIndex, (short)raw) == 0)
                        GetChTempOffset(chIndex);
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at SetChTempOffset");
                }
            }
            Var.waitFlag = false;
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            StepOffset(Int16.Parse((((Button)sender).Tag).ToString()), 1);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            StepOffset(Int16.Parse((((Button)sender).Tag).ToString()), -1);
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
            this.lbTemperOffset = new Label();
            this.SuspendLayout();
            // 
            // lbTemperOffset
            // 
            this.lbTemperOffset.Location = new Point(3, 0);
            this.lbTemperOffset.Name = "lbTemperOffset";
            this.lbTemperOffset.Size = new Size(140, 18);
            this.lbTemperOffset.Text = "Temperature Offset";
            // 
            // TemperOffsetCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lbTemperOffset);
            this.Name = "TemperOffsetCtrl";
            this.Size = new Size(150, 265);
            this.ResumeLayout(false);
        }
    }  //end of class

}  //end of namespace
