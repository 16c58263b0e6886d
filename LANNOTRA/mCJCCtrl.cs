/*
 * Shows the module's cold-junction temperature and lets the user step its cold-junction offset by
 * 0.1 degree. The constructor fixes once whether the control is read-only and, unless offline,
 * shows the offset read from channel 0. UpdateCJCTemper refreshes the temperature, given whether
 * the module has a cold junction. The + and - buttons go through StepOffset, which clamps the new
 * value, writes it to the channels and reads channel 0 back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// 模組的冷接點 (CJC) 溫度與 CJC 補償值 (+/- 0.1 度, 寫入每個通道)
    /// </summary>
    public class mCJCCtrl : UserControl
    {
        CIO gIO;
        public string assemName = String.Empty;
        public string assemVer = String.Empty;
        bool OffLineFlag = false;
        bool readOnly = false;

        private Label lbCJC;
        private Label lbCJCTemper;
        private Label lbOffset;
        private TextBox txtOffset;
        private Button btnUp;
        private Button btnDown;
        private IContainer components = null;

        public mCJCCtrl(CIO io, bool ifOffline)
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName name = asm.GetName();
            this.assemName = name.Name;
            this.assemVer = name.Version.ToString();

            InitializeComponent();
            this.gIO = io;
            this.OffLineFlag = ifOffline;
            // Read-only when offline, or for an RU87K under automatic configuration with a live
            // connection; this value also gates the buttons later in UpdateCJCTemper.
            this.readOnly = OffLineFlag || (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline);
            this.btnUp.Enabled = !readOnly;
            this.btnDown.Enabled = !readOnly;
            if (!OffLineFlag)
                GetCJCOffset();
        }

        /// <summary>
        /// hasCJC: 讀取並顯示 CJC 溫度; 否則顯示 N/A 並停用補償
        /// </summary>
        public void UpdateCJCTemper(bool hasCJC)
        {
            float degC = 0;

            btnUp.Enabled = hasCJC && !readOnly;
            btnDown.Enabled = hasCJC && !readOnly;
            // Offline or without a cold junction the reading shows N/A and no command is sent.
            if (!hasCJC || OffLineFlag)
            {
                lbCJCTemper.Text = "N/A";
                return;
            }

            CmdDebug cmd = new CmdDebug("GetCJCTemperature");
            try
            {
                if (AIProtocol.GetCJCTemperature(gIO, ref cmd, ref degC) == 0)
                    lbCJCTemper.Text = Utility.Float2Str(degC, 3, 2) + " °C";
                else
                    lbCJCTemper.Text = "Error";
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetCJCTemperature");
            }
        }

        private short GetCJCOffset()
        {
            short iErr = 0;
            float cjcOffset = 0;
            CmdDebug cmd = new CmdDebug("GetCJCOffset");

            try
            {
                // Only channel 0 is read; SetCJCOffset writes the same value to every channel, so
                // it stands for all of them.
                iErr = AIProtocol.GetCJCOffset(gIO, ref cmd, 0, ref cjcOffset);
                if (iErr == 0)
                    txtOffset.Text = Utility.Float2Str(cjcOffset, 1, 2);
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetCJCOffset");
            }
            return iErr;
        }

        /// <summary>
        /// 寫入每個通道的 CJC 補償值 (ID 含 "19" 時以 0.01 度為單位, 否則 0.1 度)
        /// </summary>
        private short SetCJCOffset(float cjcOffset)
        {
            short iErr = 0;
            string id = gIO.module.ID;
            // Scale 100 (0.01 degree units) only when the ID contains "19" and not "18"; an ID
            // holding both uses 0.1 degree units.
            float scale = (id.IndexOf("18") < 0 && id.IndexOf("19") >= 0) ? 100f : 10f;
            // Example: 1.3 degrees gives raw 13 at scale 10 and 130 at scale 100.
            short raw = (short)Math.Round(cjcOffset * scale);

            // Writes channels 0..aiCh-1, or just channel 0 when aiCh is 0 or less, and stops at
            // the first non-zero result, which is returned.
            for (short i = 0; i < Math.Max(gIO.module.aiCh, (short)1) && iErr == 0; i++)
            {
                CmdDebug cmd = new CmdDebug("SetCJCOffset_" + i.ToString());
                iErr = AIProtocol.SetCJCOffset(gIO, ref cmd, i, raw);
            }
            return iErr;
        }

        private void StepOffset(float step)
        {
            // The text box is read-only and set only by GetCJCOffset, so each click moves from the
            // module's last value; e.g. 39.95 + 0.1 is clamped to 40.0.
            float cjcOffset = Utility.Str2Float(txtOffset.Text) + step;
            if (cjcOffset > 40.0f)
                cjcOffset = 40.0f;
            if (cjcOffset < -40.0f)
                cjcOffset = -40.0f;

            Var.waitFlag = true;
            if (Var.waitReady())
            {
                try
                {
                    // Reading back after the write shows the value as the module stored it after
                    // rounding to its units.
                    if (SetCJCOffset(cjcOffset) == 0)
                        GetCJCOffset();
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at SetCJCOffset");
                }
            }
            Var.waitFlag = false;
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            StepOffset(0.1f);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            StepOffset(-0.1f);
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
            this.lbCJC = new Label();
            this.lbCJCTemper = new Label();
            this.lbOffset = new Label();
            this.txtOffset = new TextBox();
            this.btnUp = new Button();
            this.btnDown = new Button();
            this.SuspendLayout();
            // 
            // lbCJC
            // 
            this.lbCJC.Location = new Point(3, 5);
            this.lbCJC.Name = "lbCJC";
            this.lbCJC.Size = new Size(115, 20);
            this.lbCJC.Text = "CJC Temperature";
            this.lbCJC.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lbCJCTemper
            // 
            this.lbCJCTemper.BackColor = Color.White;
            this.lbCJCTemper.Location = new Point(120, 5);
            this.lbCJCTemper.Name = "lbCJCTemper";
            this.lbCJCTemper.Size = new Size(90, 20);
            this.lbCJCTemper.Text = "N/A";
            this.lbCJCTemper.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lbOffset
            // 
            this.lbOffset.Location = new Point(225, 5);
            this.lbOffset.Name = "lbOffset";
            this.lbOffset.Size = new Size(75, 20);
            this.lbOffset.Text = "CJC Offset";
            this.lbOffset.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtOffset
            // 
            this.txtOffset.Location = new Point(300, 4);
            this.txtOffset.Name = "txtOffset";
            this.txtOffset.ReadOnly = true;
            this.txtOffset.Size = new Size(50, 23);
            this.txtOffset.Text = "0.00";
            // 
            // btnUp
            // 
            this.btnUp.Font = new Font("Arial", 7.0F, FontStyle.Regular);
            this.btnUp.Location = new Point(355, 4);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new Size(20, 20);
            this.btnUp.Text = "+";
            this.btnUp.Click += new EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Font = new Font("Arial", 7.0F, FontStyle.Regular);
            this.btnDown.Location = new Point(375, 4);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new Size(20, 20);
            this.btnDown.Text = "-";
            this.btnDown.Click += new EventHandler(this.btnDown_Click);
            // 
            // mCJCCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lbCJC);
            this.Controls.Add(this.lbCJCTemper);
            this.Controls.Add(this.lbOffset);
            this.Controls.Add(this.txtOffset);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDown);
            this.Name = "mCJCCtrl";
            this.Size = new Size(400, 30);
            this.ResumeLayout(false);
        }
    }  //end of class

}  //end of namespace
