/*
 * Draws one ON/OFF lamp per DIP switch in a vertical column and decodes the switch word read from
 * the module. The constructor lays out the lamps and paints them all OFF. Each UpdateDipSwich call
 * then reads a bit mask and compares it with the last one kept in preMask. It repaints through
 * ShowSwitch only when the mask changed, and splits it into address, configuration mode, format
 * and type for the caller. Offline, no read is made and the last mask is reused.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// DIP 開關狀態 (每個開關一個燈號, 直排). 開關的意義:
    /// 0..4 = 位址 (全部 OFF 為軟體組態, 否則為硬體組態), 5 = 資料格式 (OFF 工程單位, ON 十六進位),
    /// 6..11 = 通道型態代碼
    /// </summary>
    public class dipSwCtrl : UserControl
    {
        CIO gIO;
        bool OffLineFlag = false;
        int swCount = 12;
        /// <summary>
        /// Mask from the previous read; it starts at 0 so it matches the all-OFF picture the
        /// constructor paints.
        /// </summary>
        uint preMask = 0;
        Color onColor = Color.Red;
        Color offColor = Color.FromArgb(0, 64, 0);
        Label[] lbNo;
        Label[] lbSW;

        private Label lbDipSW;
        private Label lbConfig;
        private IContainer components = null;

        public dipSwCtrl(CIO io, bool ifOffline, int height, int count, Color swOnColor)
        {
            InitializeComponent();
            this.gIO = io;
            this.OffLineFlag = ifOffline;
            this.swCount = Math.Min(count, 32);
            this.onColor = swOnColor;
            InitSwitch(height);
            ShowSwitch(0);
        }

        private void InitSwitch(int height)
        {
            int fOfsY = 25;
            // Row pitch fills the given height below the title but never exceeds 25; e.g. height
            // 346 with 12 switches gives (346-25-25)/12 = 24. Math.Max guards the division when
            // the count is 0.
            int yOfs = Math.Min(25, (height - fOfsY - 25) / Math.Max(swCount, 1));

            lbNo = new Label[swCount];
            lbSW = new Label[swCount];
            for (int i = 0; i < swCount; i++)
            {
                lbNo[i] = new Label();
                lbNo[i].Size = new Size(30, yOfs - 3);
                lbNo[i].Name = "No" + i.ToString();
                lbNo[i].Text = (i + 1).ToString();
                lbNo[i].TextAlign = ContentAlignment.MiddleRight;
                lbNo[i].Location = new Point(5, fOfsY + i * yOfs);
                this.Controls.Add(lbNo[i]);

                lbSW[i] = new Label();
                lbSW[i].Size = new Size(45, yOfs - 3);
                lbSW[i].Name = "SW" + i.ToString();
                lbSW[i].TextAlign = ContentAlignment.MiddleCenter;
                lbSW[i].Location = new Point(40, lbNo[i].Top);
                this.Controls.Add(lbSW[i]);
            }

            // The footer moves under the last row and the control shrinks to fit it; in the
            // example above, Top is 25+12*24 = 313 and Height is 313+18+3 = 334.
            lbConfig.Top = fOfsY + swCount * yOfs;
            this.Height = lbConfig.Top + lbConfig.Height + 3;
        }

        /// <summary>
        /// 讀取 DIP 開關: dip[i] = 開關 i (0/1); hwAddr、hwConfig、hwFormat (完整的 FF)、hwType 依開關的意義;
        /// flag = 開關與上次讀取不同
        /// </summary>
        public void UpdateDipSwich(byte[] dip, ref int hwAddr, ref bool hwConfig, ref int hwFormat, ref int hwType, ref bool flag)
        {
            // Starting from the previous mask means a failed or skipped read reports no change.
            uint mask = preMask;
            byte[] bits = new byte[swCount];

            if (!OffLineFlag)
            {
                CmdDebug cmd = new CmdDebug("GetDipSwitch");
                try
                {
                    if (DIOProtocol.GetDipSwitch(gIO, ref cmd, ref mask, bits) != 0)
                        mask = preMask;
                }
                catch (Exception ex)
                {
                    mask = preMask;
                    EventCenter.Raise(ex.Message, "Exception at GetDipSwitch");
                }
            }
            // Keeps only the bits that have lamps, e.g. 0xFFF for 12 switches; at 32 the shift
            // count would wrap so that 1u << 32 is 1, which is why the whole word is kept then.
            if (swCount < 32)
                mask &= (1u << swCount) - 1;

            flag = mask != preMask;
            preMask = mask;
            Protocol.toBinary(mask, dip.Length, dip);
            if (flag)
                ShowSwitch(mask);

            // Example: mask 0x0C5 gives address 5 from switches 0..4, hardware configuration,
            // switch 5 OFF and type 3 from switches 6..11.
            hwAddr = (int)(mask & 0x1F);
            hwConfig = hwAddr != 0;
            // Keeps all but the lowest two bits of gIO.FF and sets 2 when switch 5 is ON; e.g. FF
            // 0x81 with switch 5 ON becomes 0x82.
            hwFormat = (gIO.FF & 0xFC) | (((mask >> 5) & 1) == 1 ? 2 : 0);
            hwType = (int)((mask >> 6) & 0x3F);
        }

        void ShowSwitch(uint mask)
        {
            for (int i = 0; i < swCount; i++)
            {
                if (((mask >> i) & 1) == 1)
                {
                    lbSW[i].BackColor = onColor;
                    lbSW[i].ForeColor = Color.White;
                    lbSW[i].Text = "ON";
                }
                else
                {
                    lbSW[i].BackColor = offColor;
                    lbSW[i].ForeColor = Color.LightGray;
                    lbSW[i].Text = "OFF";
                }
            }
            if ((mask & 0x1F) == 0)
                lbConfig.Text = "Software Config";
            else
                lbConfig.Text = "Hardware Config";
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
            this.lbDipSW = new Label();
            this.lbConfig = new Label();
            this.SuspendLayout();
            // 
            // lbDipSW
            // 
            this.lbDipSW.Location = new Point(3, 3);
            this.lbDipSW.Name = "lbDipSW";
            this.lbDipSW.Size = new Size(100, 18);
            this.lbDipSW.Text = "DIP Switch";
            // 
            // lbConfig
            // 
            this.lbConfig.Location = new Point(3, 325);
            this.lbConfig.Name = "lbConfig";
            this.lbConfig.Size = new Size(100, 18);
            this.lbConfig.Text = "Software Config";
            // 
            // dipSwCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lbDipSW);
            this.Controls.Add(this.lbConfig);
            this.Name = "dipSwCtrl";
            this.Size = new Size(105, 346);
            this.ResumeLayout(false);
        }
    }  //end of class

}  //end of namespace
