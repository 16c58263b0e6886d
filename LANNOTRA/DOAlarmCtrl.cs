/*
 * A Windows Forms control that lists each alarm DO with a lamp and a checkbox, and writes the
 * output when a checkbox changes. UpdateAlarmDO repaints from an outBit array supplied by the
 * caller. When that array has no nonzero entry, it reads the module's DO mask itself instead.
 * doBit holds the last shown or written state of every output. The actived flag is cleared while
 * the code sets checkboxes, so their CheckedChanged handler does not send those changes back to
 * the module.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// 警報 DO 輸出: 每個 DO 一個燈號與輸出勾選
    /// </summary>
    public class DOAlarmCtrl : UserControl
    {
        CIO gIO;
        public string assemName = String.Empty;
        public string assemVer = String.Empty;
        bool OffLineFlag = false;
        /// <summary>
        /// Stays false until construction finishes, and again during programmatic repaints. The
        /// checkbox handler returns at once while it is false.
        /// </summary>
        bool actived = false;
        /// <summary>
        /// One byte per DO, 0 or 1. The ASCII write path builds its full output mask from this
        /// array.
        /// </summary>
        byte[] doBit;
        Label[] lbDO;
        CheckBox[] ckDO;
        Color onColor = Color.Lime;
        Color onForeColor = Color.DimGray;
        Color offColor = Color.FromArgb(0, 64, 0);
        Color offForeColor = Color.LightGray;

        private Label lbDOTitle;
        private IContainer components = null;

        public DOAlarmCtrl(CIO io, bool ifOffline, int doCount)
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName name = asm.GetName();
            this.assemName = name.Name;
            this.assemVer = name.Version.ToString();

            InitializeComponent();
            this.gIO = io;
            this.OffLineFlag = ifOffline;
            // The output count comes from the caller, not from module.doCh.
            InitDO(doCount);
            actived = true;
        }

        private void InitDO(int doCount)
        {
            int fOfsY = 22;
            int yOfs = 25;
            // The read-only rule matches DILatchCtrl's clear button. Checkboxes are disabled but
            // lamps still update.
            bool readOnly = OffLineFlag || (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline);

            doBit = new byte[doCount];
            lbDO = new Label[doCount];
            ckDO = new CheckBox[doCount];
            for (int i = 0; i < doCount; i++)
            {
                lbDO[i] = new Label();
                lbDO[i].Size = new Size(42, 20);
                lbDO[i].Name = "DO" + i.ToString();
                lbDO[i].TextAlign = ContentAlignment.MiddleCenter;
                lbDO[i].Location = new Point(5, fOfsY + i * yOfs);
                SetColor(lbDO[i], 0);
                this.Controls.Add(lbDO[i]);

                ckDO[i] = new CheckBox();
                ckDO[i].Size = new Size(90, 20);
                ckDO[i].Name = "ckDO" + i.ToString();
                // The Tag holds the channel index, so one handler serves all checkboxes.
                ckDO[i].Tag = i;
                ckDO[i].Text = "DO" + i.ToString() + " ON";
                ckDO[i].Location = new Point(lbDO[i].Left + lbDO[i].Width + 8, lbDO[i].Top);
                ckDO[i].Enabled = !readOnly;
                ckDO[i].CheckedChanged += new EventHandler(this.ckDO_CheckedChanged);
                this.Controls.Add(ckDO[i]);
            }

            this.Width = 150;
            // One row per output. With 4 outputs the height is 22 + 100 + 5 = 127.
            this.Height = fOfsY + doCount * yOfs + 5;
        }

        /// <summary>
        /// 顯示 DO 狀態; outBit 全為 0 時 (沒有 AI 警報提供狀態) 自行讀取模組的 DO
        /// </summary>
        public void UpdateAlarmDO(short[] outBit)
        {
            bool hasOn = false;
            short diVal = 0, doVal = 0, unUsed = 0;

            // The caller's array is used only if at least one entry is nonzero.
            for (int i = 0; i < outBit.Length; i++)
            {
                if (outBit[i] != 0)
                    hasOn = true;
            }

            if (hasOn)
            {
                // Entries past doBit's length are ignored, and missing entries count as OFF.
                for (int i = 0; i < doBit.Length; i++)
                    doBit[i] = (byte)((i < outBit.Length && outBit[i] != 0) ? 1 : 0);
            }
            else if (!OffLineFlag)
            {
                CmdDebug cmd = new CmdDebug("GetAlarmDIOStatus");
                try
                {
                    // On an error status or an exception the method returns before repainting, so
                    // lamps and checkboxes keep their old state.
                    if (AIProtocol.GetSimpleAI_AlarmStatus_DIO(gIO, ref cmd, ref diVal, ref doVal, ref unUsed) != 0)
                        return;
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at UpdateAlarmDO");
                    return;
                }
                // Bit i of the DO mask becomes doBit[i], for the first doBit.Length bits.
                Protocol.toBinary((ushort)doVal, doBit.Length, doBit);
            }

            // Setting Checked here raises CheckedChanged. With actived false, the handler returns
            // without writing to the module.
            actived = false;
            for (int i = 0; i < doBit.Length; i++)
            {
                SetColor(lbDO[i], doBit[i]);
                ckDO[i].Checked = doBit[i] == 1;
            }
            actived = true;
        }

        private void ckDO_CheckedChanged(object sender, EventArgs e)
        {
            // The channel index is parsed from the Tag that InitDO stored.
            short chIndex = Int16.Parse((((CheckBox)sender).Tag).ToString());
            short doMask = 0;

            if (!actived)
                return;

            Var.waitFlag = true;
            if (Var.waitReady())
            {
                // doBit changes before the write, so it holds the new state even if the write
                // throws.
                doBit[chIndex] = (byte)(ckDO[chIndex].Checked ? 1 : 0);
                CmdDebug cmd = new CmdDebug("AI_DOOutput");
                try
                {
                    // Modbus writes only the changed channel. ASCII writes every output as one
                    // mask, for example doBit {1,0,1} gives 1 + 0 + 4 = 5.
                    if (gIO.useProtocol > 0)
                        AIProtocol.SetAI_DOOutput(gIO, ref cmd, chIndex, (short)doBit[chIndex]);
                    else
                    {
                        for (int k = 0; k < doBit.Length; k++)
                            doMask += (short)(doBit[k] << k);
                        AIProtocol.SetAI_DOOutput(gIO, ref cmd, -1, doMask);
                    }
                    // The lamp follows the checkbox once the write call returns without an
                    // exception.
                    SetColor(lbDO[chIndex], doBit[chIndex]);
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, "Exception at AI_DOOutput");
                }
            }
            Var.waitFlag = false;
        }

        void SetColor(Label lb, byte on)
        {
            if (on == 1)
            {
                lb.BackColor = onColor;
                lb.ForeColor = onForeColor;
                lb.Text = "ON";
            }
            else
            {
                lb.BackColor = offColor;
                lb.ForeColor = offForeColor;
                lb.Text = "OFF";
            }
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
            this.lbDOTitle = new Label();
            this.SuspendLayout();
            // 
            // lbDOTitle
            // 
            this.lbDOTitle.Location = new Point(3, 2);
            this.lbDOTitle.Name = "lbDOTitle";
            this.lbDOTitle.Size = new Size(140, 18);
            this.lbDOTitle.Text = "Alarm DO Output";
            // 
            // DOAlarmCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lbDOTitle);
            this.Name = "DOAlarmCtrl";
            this.Size = new Size(150, 52);
            this.ResumeLayout(false);
        }
    }  //end of class

}  //end of namespace
