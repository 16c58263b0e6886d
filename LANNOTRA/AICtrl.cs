/*
 * A WinForms user control that shows and edits the analog-input channels of one I/O module reached
 * through a CIO object. The module's ID string, firmware value and flags choose which controls
 * InitAI builds and where it places them. The constructor builds the layout and then reads the
 * channel type codes and CJC offsets back from the module. UpdateAI polls each enabled channel and
 * formats the values into labels. The event handlers send a setting through Protocol or AIProtocol
 * and then read it back, so the screen shows what the module accepted. The actived flag stops
 * handlers from sending commands while the code itself is setting checkboxes or combo selections.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    /// <summary>
    /// The control's controls are sized and placed in code from the channel count, not in the
    /// designer, so InitializeComponent only creates the fixed header labels, the sample-rate pair
    /// and the "set all as CH0" button.
    /// </summary>
    public class AICtrl : UserControl
    {
        /// <summary>
        /// The module connection used by every method. Its module.ID substrings select every
        /// model-specific branch, and its module.aiCh bounds most loops. UpdateAI may write
        /// module.aiCh.
        /// </summary>
        CIO gIO;
        /// <summary>
        /// Filled in the constructor from the executing assembly's name and version.
        /// </summary>
        public string assemName = String.Empty;
        public string assemVer = String.Empty;
        public string protoVer = String.Empty;
        bool OffLineFlag = false;
        bool ifMultiTypeCode = false;
        /// <summary>
        /// Guard for the event handlers: OnCHSelectChanged, OnCHStatusChanged, OnCHTypeCodeChanged
        /// and the sample-rate handler send commands only while this is true. The read-back methods
        /// clear it while they set controls, then set it to true again. They do not restore the
        /// earlier value.
        /// </summary>
        bool actived = false;
        /// <summary>
        /// Channel-select mode read from the module: 0 means only CH0, 1 means only CH1, 0x02 means
        /// both channels. Change7016ChSel and UpdateAI act on it.
        /// </summary>
        short chMode = 0;
        /// <summary>
        /// When true, the channel types come from hardware, so the combos are locked and
        /// OnCHTypeCodeChanged sends nothing.
        /// </summary>
        bool hardWareConfig = false;
        bool hasCJC = false;
        /// <summary>
        /// Current type code for each channel. GetChTypeCode writes it, and UpdateAI uses it as the
        /// display type and also returns this same array.
        /// </summary>
        public byte[] channelTypeCode;
        /// <summary>
        /// Last raw and float readings for each channel, kept by UpdateAI and copied out by
        /// GetAIStatus.
        /// </summary>
        short[] hArray;
        float[] fArray;
        /// <summary>
        /// One byte per channel, 1 = enabled. UpdateAI reads only the enabled channels and blanks
        /// the labels of the others.
        /// </summary>
        byte[] channelEnableBit;
        CheckBox[] chSelected;
        Label[] lbAI;
        Label[] lbCH;
        RadioButton[] rdoCh;
        /// <summary>
        /// One type-code combo per channel. It exists only in multi-type-code mode. Its Tag holds
        /// the channel index, and each item text begins with "[HH]" so the code can be parsed back
        /// out of it.
        /// </summary>
        public ComboBox[] cboChType;        
        public byte[] supportChannelTypeCode;
        /// <summary>
        /// CJC offset editor for each channel: a text box plus "+" and "-" buttons whose Tag holds
        /// the channel index.
        /// </summary>
        Button[] upCJC;
        Button[] downCJC;
        TextBox[] txtCHCJC;
        /// <summary>
        /// Header labels placed above the CJC text boxes of the first column and of the second
        /// column.
        /// </summary>
        Label lbCHcjc = new Label();
        Label lbCHcjc1 = new Label();
        /// <summary>
        /// Static, so one value is shared by every AICtrl instance. It holds the last
        /// channel-status word read from a module, and UpdateUI builds on it.
        /// </summary>
        static uint channelStatus = 0;

        private Label lbSampleRate;
        private ComboBox cboSampleRate;
        private CheckBox ckAsCh0;
        private Button btnAsCh0;
        private Label lbCHType;
        private Label lbAIValues;
        private Label lbChType1;
        private Label lbAIValues1;
        private IContainer components = null;

        /// <summary>
        /// The order below matters. InitializeComponent must create the fixed controls before
        /// InitAI changes them, and gIO must be set before InitAI reads the module. actived is
        /// still false during all of this, so the event handlers fired by setup send nothing.
        /// </summary>
        public AICtrl(CIO io, bool ifOffline, bool ifMulti, byte[] supportChTypeCode, byte[] useChannelType)
        {
            // Records the name and version of the running assembly in the public fields.
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName name = asm.GetName();
            this.assemName = name.Name;
            this.assemVer = name.Version.ToString();

            InitializeComponent();
            this.gIO = io;
            this.OffLineFlag = ifOffline;
            this.ifMultiTypeCode = ifMulti;
            InitAI(gIO.module.aiCh);

            // For IDs without "7H17", the supported type codes are kept. In multi-type mode the
            // combos are then filled and each channel's code is read back.
            if (io.module.ID.IndexOf("7H17") < 0)
            {
                this.supportChannelTypeCode = new byte[supportChTypeCode.Length];
                for (int i = 0; i < supportChTypeCode.Length; i++)
                    this.supportChannelTypeCode[i] = supportChTypeCode[i];

                this.supportChannelTypeCode = supportChTypeCode;

                if (ifMulti)
                {
                    InitChTypeCode(supportChTypeCode);
                    // For ZT-2005, the first item is selected in each combo with actived cleared,
                    // so nothing is sent to the module. No read-back happens on this path.
                    if (gIO.module.ID.IndexOf("ZT-2005") >= 0)
                    {
                        actived = false;
                        for (short i = 0; i < this.gIO.module.aiCh; i++)
                        {
                            cboChType[i].SelectedIndex = 0;
                        }
                        actived = true;
                    }
                    else
                    {
                        // Reads each channel's type code, which selects the matching combo item
                        // and stores the code in channelTypeCode.
                        for (short i = 0; i < this.gIO.module.aiCh; i++)
                        {
                            this.GetChTypeCode(i);
                        }

                        // Copies the codes into the caller's array, so useChannelType must be at
                        // least as long as channelTypeCode.
                        for (int i = 0; i < channelTypeCode.Length; i++)
                        {
                            useChannelType[i] = channelTypeCode[i];
                        }
                    }                                      
                }
            }

            // IDs containing "18" or "19" have CJC offsets. Each channel's offset is read into its
            // text box.
            if ((io.module.ID.IndexOf("18") >= 0) || (io.module.ID.IndexOf("19") >= 0))
            {
                for (short i = 0; i < this.gIO.module.aiCh; i++)
                {
                    this.GetChCJCOffset(i);
                }
            }


            // Handlers may send commands only from this point on.
            actived = true;
        }  //AICtrl

        /// <summary>
        /// Fills every channel combo with one entry per supported code. The name comes from a table
        /// chosen by module kind: g8KTypeCode for moduleType 2, gsUniRangeCode for tAD8/tAD8C/tAD2,
        /// gsFixRangeCode for ZT-2005, and gsRangeCode otherwise. Outside ZT-2005, each item starts
        /// with the code in brackets. Later parsing takes the two characters after "[" as hex, so
        /// "[0E] …" gives 14.
        /// </summary>
        private void InitChTypeCode(byte[] supportTypeCode)
        {
            for (int j = 0; j < this.gIO.module.aiCh; j++)
            {
                cboChType[j].Items.Clear();
                for (int i = 0; i < supportTypeCode.Length; i++)
                {
                    if (gIO.module.moduleType == 2)
                    {
                        cboChType[j].Items.Add("[" + Utility.Hex(supportTypeCode[i], 2) + "] " + Var.g8KTypeCode[supportTypeCode[i]]);
                    }
                    else if ((gIO.module.ID == "tAD8") || (gIO.module.ID == "tAD8C") || (gIO.module.ID == "tAD2"))
                        cboChType[j].Items.Add("[" + Utility.Hex(supportTypeCode[i], 2) + "] " + Var.gsUniRangeCode[supportTypeCode[i]]);
                    else if (gIO.module.ID.IndexOf("ZT-2005") >= 0)
                    {
                        // ZT-2005 items carry no bracketed code. Each channel's stored code is set
                        // to 0xF0 instead.
                        cboChType[j].Items.Add(Var.gsFixRangeCode[supportTypeCode[i]]);
                        channelTypeCode[j] = 0xF0;
                    }
                    else
                        cboChType[j].Items.Add("[" + Utility.Hex(supportTypeCode[i], 2) + "] " + Var.gsRangeCode[supportTypeCode[i]]);
                }
            }          
        }   //InitChTypeCode

        
        /// <summary>
        /// Builds every per-channel control and sizes the whole control. Channels fill column 0
        /// top-down, then column 1. The column is i / mid, shifted by xOfs, and the row is i % mid,
        /// spaced by yOfs. Example with 16 channels: mid is 8, so channel 11 lands in column 1 (x +
        /// 330), row 3 (y = 20 + 3·30 = 110). With 10 or fewer channels, mid equals aiCh, so all
        /// channels form one column.
        /// </summary>
        private void InitAI(int aiCh)
        {
            int xOfs = 330;
            int cW = 40;
            int lOffX = 15;
            int fOfsY = 20;
            int yOfs = 35;
            int mid = aiCh / 2;
            int lOftCH = 20;
            int i;
            // These two arrays are sized from the count passed in, before the 17Z/17D override
            // below.
            hArray = new short[aiCh];
            fArray = new float[aiCh];

            // Models with "7016" show the sample-rate pair. Only "87016" reads its rate here. The
            // other 7016 models reuse the pair later as the channel-mode selector.
            if (gIO.module.ID.IndexOf("7016")>=0)
            {
                this.lbSampleRate.Visible = true;
                this.cboSampleRate.Visible = true;

                if(this.ID == "87016")
                    this.GetAISampleRate();
            }

            // For 7018R with firmware 1029 or above, the sample-rate combo becomes a
            // Disable/Enable selector. Its index is sent as-is to the thermocouple detection
            // command.
            if (gIO.module.ID == "7018R" && Utility.ToFirmware(gIO.module.Firmware) >= 1029)  //thermocouple
            {
                this.lbSampleRate.Visible = true;
                this.cboSampleRate.Visible = true;
                this.cboSampleRate.Items.Clear();
                this.lbSampleRate.Text = "Thermocouple Open Detection";
                this.cboSampleRate.Items.Add("Disable");
                this.cboSampleRate.Items.Add("Enable");
                this.GetAISampleRate();
            }

            // 17Z and 17D models lay out 20 and 16 channels, whatever count was passed in.
            if (gIO.module.ID.IndexOf("17Z") >= 0)
                aiCh = 20;
            else if (gIO.module.ID.IndexOf("17D") >= 0)
                aiCh = 16;

            // Sets the type-combo width, wider for IDs containing "15" or "05" and for tTH8.
            if (gIO.module.ID.IndexOf("15") >= 0 || gIO.module.ID.IndexOf("05") >= 0 || gIO.module.ID == "tTH8")
                cW = 250;
            else
                cW = 180;

            // Models with CJC get per-channel offset controls. hasCJC turns on the CJC layout code
            // further down.
            if (gIO.module.ID.IndexOf("7011") >= 0 || gIO.module.ID.IndexOf("18") >= 0 || gIO.module.ID.IndexOf("19") >= 0)
            {
                upCJC = new Button[aiCh];
                downCJC = new Button[aiCh];
                txtCHCJC = new TextBox[aiCh];
                hasCJC = true;
            }

            if (ifMultiTypeCode)
            {
                cboChType = new ComboBox[aiCh];
                channelTypeCode = new byte[aiCh];
            }
            else
            {
                lbCHType.Visible = false;
            }

            // More than 10 channels need a second column, so its header labels are shown and mid
            // is set to half the count.
            if (aiCh > 10)
            {
                lbAIValues1.Visible = true;
                if (ifMultiTypeCode)
                    lbChType1.Visible = true;
                mid = aiCh / 2;
            }
            else
                mid = aiCh;

            // 10 or 20 channels use a tighter row spacing of 27 instead of 30.
            if (aiCh == 10 || aiCh == 20)
                yOfs = 27;
            else
                yOfs = 30;

            // The exact 7016 variants have only two channels. Each gets a radio button, for
            // single-channel mode, and a plain label, for dual mode. GetChSelectMode runs first so
            // that channelEnableBit and chMode hold the module's current mode.
            if (gIO.module.ID == "7016" || gIO.module.ID == "7016D" || gIO.module.ID == "7016P" || gIO.module.ID == "7016PD")
            {
                channelEnableBit = new byte[2];
                GetChSelectMode();
                rdoCh = new RadioButton[2];
                lbAI = new Label[2];
                lbCH = new Label[2];
                rdoCh[0] = new RadioButton();
                rdoCh[1] = new RadioButton();
                lbCH[0] = new Label();
                lbCH[1] = new Label();
                lbAI[0] = new Label();
                lbAI[1] = new Label();
            }
            else if (gIO.module.ID.IndexOf("7H17") >= 0)
            {
                channelEnableBit = new byte[aiCh];
                lbCH = new Label[aiCh];
                lbAI = new Label[aiCh];

                for (i = 0; i < aiCh; i++)
                {
                    lbCH[i] = new Label();
                    lbAI[i] = new Label();
                    channelEnableBit[i] = 1;
                }
            }
            else
            {
                channelEnableBit = new byte[aiCh];
                rdoCh = new RadioButton[aiCh];
                lbCH = new Label[aiCh];
                lbAI = new Label[aiCh];
                chSelected = new CheckBox[aiCh];
                for (i = 0; i < aiCh; i++)
                {
                    chSelected[i] = new CheckBox();
                    lbCH[i] = new Label();
                    lbAI[i] = new Label();
                    rdoCh[i] = new RadioButton();
                    if (ifMultiTypeCode)
                    {
                        cboChType[i] = new ComboBox();
                        // Models whose ID starts with "Z" show the type combo disabled.
                        if (gIO.module.ID.Substring(0, 1) == "Z")
                            this.cboChType[i].Enabled = false;
                    }

                    if (hasCJC)
                    {
                        upCJC[i] = new Button();
                        downCJC[i] = new Button();
                        txtCHCJC[i] = new TextBox();
                    }
                }
            }

            for (i = 0; i < aiCh; i++)
            {
                // Small modules (three channels or fewer, other than tAD2) use a fixed layout
                // without enable checkboxes.
                if (aiCh <= 3 && (ID != "tAD2"))
                {
                    if (aiCh == 1)
                    {
                        // A single-channel module is always enabled and shows a plain label.
                        channelEnableBit[i] = 1;
                        lOftCH = 20;
                        this.lbCH[i].Width = 60;
                        this.lbCH[i].Height = 20;
                        this.lbCH[i].Name = "AI_CH" + i.ToString();
                        this.lbCH[i].Text = String.Format("CH:{0:D2}", i);
                        this.lbCH[i].Location = new Point(lOftCH, fOfsY + (i % mid) * yOfs);
                        this.Controls.Add(this.lbCH[i]);
                        lOftCH += lbCH[i].Width + 5;
                    }
                    else if (aiCh == 2)
                    {
                        // Relabels the sample-rate pair as the channel-mode selector. The
                        // dual-channel choice is offered only when Firmware is at least 45315.
                        // Change7016ChSel then shows either the radios or the labels for the
                        // current chMode.
                        if (gIO.module.ID.IndexOf("7016") >= 0 && gIO.module.ID != "87016")
                        {
                            lOftCH = 20;
                            this.lbSampleRate.Text = "Channel Selected Mode";
                            this.lbSampleRate.Width = 128;
                            this.lbSampleRate.Location = new Point(10, 10);
                            this.cboSampleRate.Location = new Point(10 + this.lbSampleRate.Left + this.lbSampleRate.Width, 10);
                            this.cboSampleRate.Items.Clear();
                            this.cboSampleRate.Items.Add("Single Channel");
                            if (Firmware >= 45315)
                                this.cboSampleRate.Items.Add("2-Channel (By  Switch)");
                            this.Change7016ChSel(this.chMode);

                            //radioButton
                            lOftCH = 20;
                            rdoCh[i].Width = 60;
                            rdoCh[i].Height = 20;
                            rdoCh[i].Name = "RDO_" + i.ToString();
                            rdoCh[i].Text = String.Format("CH:{0:D2}", i);
                            rdoCh[i].CheckedChanged += new EventHandler(OnCHSelectChanged);
                            rdoCh[i].Location = new Point(10, 50 + (i % mid) * yOfs);
                            this.Controls.Add(rdoCh[i]);
                            lOftCH += rdoCh[i].Width + 5;

                            lbCH[i].Width = 60;
                            lbCH[i].Height = 20;
                            lbCH[i].Name = "AI_CH" + i.ToString();
                            lbCH[i].Text = String.Format("CH:{0:D2}", i);
                            // The label sits on the radio's spot, because Change7016ChSel shows
                            // one or the other.
                            lbCH[i].Location = rdoCh[i].Location;
                            this.Controls.Add(lbCH[i]);
                            lOftCH += lbCH[i].Width + 5;
                        }
                        else if (gIO.module.ID == "87016")
                        {

                            // 87016 uses enable checkboxes instead of radios.
                            lOftCH = 20;
                            this.chSelected[i].Width = 60;
                            this.chSelected[i].Height = 25;
                            this.chSelected[i].Name = "Sel_CH" + i.ToString();
                            this.chSelected[i].Text = String.Format("CH:{0:D2}", i);
                            this.chSelected[i].Location = new Point(10, 50 + (i % mid) * yOfs);
                            this.Controls.Add(this.chSelected[i]);
                            this.chSelected[i].CheckStateChanged += new EventHandler(OnCHStatusChanged);
                            lOftCH += chSelected[i].Width + 5;

                            // When the module's ru87K and autoConfig flags are set and the
                            // connection is online, editing controls are disabled. The same test
                            // repeats for every editable control below.
                            if (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline)
                            {
                                this.chSelected[i].Enabled = false;
                                this.cboSampleRate.Enabled = false;
                            }
                        }
                    }
                    else
                    {
                        channelEnableBit[i] = 1;
                        lOftCH = 20;
                        this.lbCH[i].Width = 60;
                        this.lbCH[i].Height = 20;
                        this.lbCH[i].Name = "AI_CH" + i.ToString();
                        this.lbCH[i].Text = String.Format("CH:{0:D2}", i);
                        this.lbCH[i].Location = new Point(lOftCH + (i / mid) * xOfs, fOfsY + (i % mid) * yOfs);
                        this.Controls.Add(this.lbCH[i]);
                        lOftCH += lbCH[i].Width + 5;
                    }
                }
                else
                {
                    if (gIO.module.ID.IndexOf("7H17") >= 0)
                    {
                        lOftCH = 5;
                        this.lbCH[i].Width = 60;
                        this.lbCH[i].Height = 20;
                        this.lbCH[i].Name = "AI_CH" + i.ToString();
                        this.lbCH[i].Text = String.Format("CH:{0:D2}", i);
                        this.lbCH[i].Location = new Point(lOftCH + (i / mid) * xOfs, fOfsY + (i % mid) * yOfs);
                        this.Controls.Add(this.lbCH[i]);
                        lOftCH += lbCH[i].Width + 2;
                    }
                    else
                    {
                        lOftCH = 5;
                        this.chSelected[i].Width = 60;
                        this.chSelected[i].Height = 25;
                        this.chSelected[i].Name = "Sel_CH" + i.ToString();
                        this.chSelected[i].Text = String.Format("CH:{0:D2}", i);
                        // For 7018R with firmware 1029 or above, the checkboxes move 20 pixels
                        // down to clear the detection selector row at the top.
                        if (gIO.module.ID == "7018R" && Utility.ToFirmware(gIO.module.Firmware)>= 1029)
                            this.chSelected[i].Location = new Point(lOftCH + (i / mid) * xOfs, fOfsY + 20 + (i % mid) * yOfs);
                        else
                            this.chSelected[i].Location = new Point(lOftCH + (i / mid) * xOfs, fOfsY + (i % mid) * yOfs);
                        this.Controls.Add(this.chSelected[i]);
                        this.chSelected[i].CheckStateChanged += new EventHandler(OnCHStatusChanged);
                        lOftCH += chSelected[i].Width + 2;

                        if (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline)
                        {
                            this.chSelected[i].Enabled = false;
                        }
                    }
                }

                // The value label comes after the channel's first control in the row. lOftCH has
                // already been advanced past that control.
                this.lbAI[i].Width = 140;
                this.lbAI[i].Height = 20;
                this.lbAI[i].Name = "AI" + i.ToString();
                this.lbAI[i].Text = "CH:" + i.ToString();
                this.lbAI[i].ForeColor = Color.Black;
                this.lbAI[i].BackColor = Color.White;

                // Where the value label sits depends on which control leads the row: a label, a
                // radio, a checkbox, or the shared column position.
                if (aiCh == 1)
                {
                    if(gIO.module.ID == "LC104" || gIO.module.ID == "SC4104")
                        this.lbAI[i].Location = new Point(lbCH[i].Left + lbCH[i].Width + 10, lbCH[i].Top);
                    else
                    {
                        this.lbAI[i].Location = new Point(lbCH[i].Left + lbCH[i].Width + 2, lbCH[i].Top);
                    }
                }
                else if (aiCh == 2 && (ID != "tAD2"))
                {
                    this.lbAIValues.Visible = false;
                    if(ID == "87016")
                        this.lbAI[i].Location = new Point(chSelected[i].Left + chSelected[i].Width + 10, chSelected[i].Top);
                    else
                        this.lbAI[i].Location = new Point(rdoCh[i].Left + rdoCh[i].Width + 10, lbCH[i].Top);
                }
                else if (aiCh == 3 && ID.IndexOf("7033") >= 0)
                {
                    this.lbAI[i].Location = new Point(rdoCh[i].Left + rdoCh[i].Width + 10, lbCH[i].Top);
                }
                else
                {
                    if (gIO.module.ID.IndexOf("7H17") >= 0)
                    {
                        this.lbAI[i].Location = new Point(lOftCH + (i / mid) * xOfs, lbCH[i].Top);
                    }
                    else
                    {
                        this.lbAI[i].Location = new Point(lOftCH + (i / mid) * xOfs, chSelected[i].Top);
                    }
                }
                this.Controls.Add(this.lbAI[i]);

                // Column headers line up with the first value label of column 0 (i == 0) and of
                // column 1 (i == mid).
                if (i == 0)
                {
                    lbAIValues.Height = 15;
                    lbAIValues.Left = this.lbAI[0].Left;
                    lbAIValues.Top = 0;
                }
                else if (i == mid)
                {
                    lbAIValues1.Height = 15;
                    lbAIValues1.Left = this.lbAI[mid].Left;
                    lbAIValues1.Top = 0;
                }

                // In multi-type mode, the type combo follows the value label. SelectedIndexChanged
                // is wired to OnCHTypeCodeChanged, which uses Tag to find the channel.
                if (ifMultiTypeCode)
                {
                    if (ID.IndexOf("ZT-2005") >= 0)
                        this.btnAsCh0.Visible = false;

                    lOftCH = lOftCH + this.lbAI[i].Width + 2;
                    this.cboChType[i].Width = cW;
                    this.cboChType[i].Height = 20;
                    this.cboChType[i].Name = "TY" + i.ToString();
                    this.cboChType[i].Tag = i;
                    this.cboChType[i].Location = new Point(lOftCH + (i / mid) * xOfs, this.lbAI[i].Top);
                    this.Controls.Add(this.cboChType[i]);
                    this.cboChType[i].SelectedIndexChanged += new EventHandler(OnCHTypeCodeChanged);

                    if (i == 0)
                    {
                        lbCHType.Height = 15;
                        lbCHType.Left = this.cboChType[0].Left;
                        lbCHType.Top = 0;
                    }
                    else if (i == mid)
                    {
                        lbChType1.Height = 15;
                        lbChType1.Left = this.cboChType[mid].Left;
                        lbChType1.Top = 0;
                    }

                    if (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline)
                    {
                        this.cboChType[i].Enabled = false;
                    }

                    // In CJC layout, the offset text box and the "+"/"-" buttons follow the combo.
                    // The controls are created again here and replace the ones built earlier in
                    // the loop.
                    if (hasCJC)
                    {
                        lOftCH = this.cboChType[i].Left + this.cboChType[i].Width + 5;

                        txtCHCJC[i] = new TextBox();
                        txtCHCJC[i].Width = 40;
                        txtCHCJC[i].Height = 20;
                        txtCHCJC[i].Name = "CJC" + i.ToString();
                        txtCHCJC[i].Text = "+00.00";
                        txtCHCJC[i].Location = new Point(lOftCH, this.lbAI[i].Top);
                        this.Controls.Add(txtCHCJC[i]);
                        if (i == 0)
                        {
                            this.Controls.Add(lbCHcjc);
                            lbCHcjc.Height = 15;
                            lbCHcjc.Text = "CJC Offset";
                            lbCHcjc.Left = this.txtCHCJC[0].Left;
                            lbCHcjc.Top = 0;
                        }
                        else if (i == mid)
                        {
                            this.Controls.Add(lbCHcjc1);
                            lbCHcjc1.Height = 15;
                            lbCHcjc1.Text = "CJC Offset";
                            lbCHcjc1.Left = this.txtCHCJC[mid].Left;
                            lbCHcjc1.Top = 0;
                        }

                        lOftCH = lOftCH + txtCHCJC[i].Width + 5;

                        upCJC[i] = new Button();
                        upCJC[i].Width = 20;
                        upCJC[i].Height = 20;
                        upCJC[i].Name = "CP" + i.ToString();
                        upCJC[i].Tag = i;
                        upCJC[i].Text = "+";
                        upCJC[i].Font = new Font("Arial", 7.0F, FontStyle.Regular);
                        upCJC[i].Location = new Point(lOftCH, this.lbAI[i].Top);
                        this.Controls.Add(upCJC[i]);
                        upCJC[i].Click += new EventHandler(this.upEvent);

                        downCJC[i] = new Button();
                        downCJC[i].Width = 20;
                        downCJC[i].Height = 20;
                        downCJC[i].Name = "CN" + i.ToString();
                        downCJC[i].Text = "-";
                        downCJC[i].Font = new Font("Arial", 7.0F, FontStyle.Regular);
                        downCJC[i].Tag = i;
                        downCJC[i].Location = new Point(lOftCH + 20, this.lbAI[i].Top);
                        this.Controls.Add(downCJC[i]);
                        downCJC[i].Click += new EventHandler(this.downEvent);

                        if (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline)
                        {
                            this.downCJC[i].Enabled = false;
                            this.upCJC[i].Enabled = false;
                        }
                    }
                }
                else
                {
                    // Without per-channel types there is nothing to copy from CH0, so the button
                    // is hidden.
                    btnAsCh0.Visible = false;
                    if (hasCJC && (aiCh >1))
                    {
                        lOftCH = this.lbAI[i].Left + this.lbAI[i].Width + 5;
                        txtCHCJC[i] = new TextBox();
                        txtCHCJC[i].Width = 40;
                        txtCHCJC[i].Height = 20;
                        txtCHCJC[i].Name = "CJC" + i.ToString();
                        txtCHCJC[i].Text = "+00.00";
                        txtCHCJC[i].Location = new Point(lOftCH, this.lbAI[i].Top);
                        this.Controls.Add(txtCHCJC[i]);

                        if (i == 0)
                        {
                            this.Controls.Add(lbCHcjc);
                            lbCHcjc.Text = "CJC Offset";
                            lbCHcjc.Left = this.txtCHCJC[0].Left;
                            lbCHcjc.Top = 0;
                        }
                        else if (i == mid)
                        {
                            this.Controls.Add(lbCHcjc1);
                            lbCHcjc1.Height = 15;
                            lbCHcjc1.Text = "CJC Offset";
                            lbCHcjc1.Left = this.txtCHCJC[mid].Left;
                            lbCHcjc1.Top = 0;
                        }

                        lOftCH = lOftCH + this.txtCHCJC[i].Width + 5;

                        upCJC[i] = new Button();
                        upCJC[i].Width = 20;
                        upCJC[i].Height = 20;
                        upCJC[i].Name = "CP" + i.ToString();
                        upCJC[i].Tag = i;
                        upCJC[i].Text = "+";
                        upCJC[i].Font = new Font("Arial", 7.0F, FontStyle.Regular);
                        upCJC[i].Location = new Point(lOftCH, this.lbAI[i].Top);
                        this.Controls.Add(upCJC[i]);
                        upCJC[i].Click += new EventHandler(this.upEvent);

                        downCJC[i] = new Button();
                        downCJC[i].Width = 20;
                        downCJC[i].Height = 20;
                        downCJC[i].Name = "CN" + i.ToString();
                        downCJC[i].Text = "-";
                        downCJC[i].Font = new Font("Arial", 7.0F, FontStyle.Regular);
                        downCJC[i].Tag = i;
                        downCJC[i].Location = new Point(lOftCH + 20, this.lbAI[i].Top);
                        this.Controls.Add(downCJC[i]);
                        downCJC[i].Click += new EventHandler(this.downEvent);

                        if (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline)
                        {
                            this.downCJC[i].Enabled = false;
                            this.upCJC[i].Enabled = false;
                        }
                    }
                }
            }

            // Reads the enable mask into the checkboxes for the layouts that have them: more than
            // three channels, 87016 and tAD2.
            if (aiCh > 3 || (ID == "87016") || (ID == "tAD2"))
                GetChannelStatus();

            // The control is sized from the last channel, which sits in the bottom row of the last
            // column. Width reaches that channel's rightmost control; the CH0 button goes under
            // the last combo, and height comes from that button or from the last value label.
            // Example: with 16 channels, index 15 is column 1, row 7.
            if (ifMultiTypeCode)
            {
                btnAsCh0.Left = this.cboChType[0].Left;
                btnAsCh0.Top = this.cboChType[aiCh - 1].Top + this.cboChType[aiCh - 1].Height + btnAsCh0.Height - 2;

                if (hasCJC)
                {
                    this.Width = this.downCJC[aiCh - 1].Left + this.downCJC[aiCh - 1].Width + 10;
                }
                else
                {
                    this.Width = this.cboChType[aiCh - 1].Left + this.cboChType[aiCh - 1].Width;
                }
                this.Height = btnAsCh0.Top + this.cboChType[aiCh - 1].Height + 10;
            }
            else
            {
                if (hasCJC && (aiCh >1))
                {
                    this.Width = this.downCJC[aiCh - 1].Left + this.downCJC[aiCh - 1].Width + 10;
                }
                else
                {
                    this.Width = this.lbAI[aiCh - 1].Left + this.lbAI[aiCh - 1].Width + 5;
                }
                this.Height = this.lbAI[aiCh - 1].Top + this.lbAI[aiCh - 1].Height + 5;
            }

        } //InitAI

        /// <summary>
        /// Only handles the 7016 radios named "RDO_n". The digit at position 4 is the channel that
        /// gets selected. After a successful set, GetChSelectMode reloads chMode and the enable
        /// bits.
        /// </summary>
        void OnCHSelectChanged(object sender, EventArgs e)
        {
            short iErr = 0;
            if (((RadioButton)sender).Name.Substring(0, 3) == "RDO")
            {
                if (actived)
                {
                    short chIndex = Convert.ToInt16(((RadioButton)sender).Name.Substring(4, 1));
                    CmdDebug cmddebug = new CmdDebug("Set7016ChannelSelect");
                    try
                    {
                        iErr = AIProtocol.Set7016ChannelSelect(gIO, ref cmddebug, chIndex);
                        if (iErr == 0)
                        {
                            GetChSelectMode();
                        }
                    }
                    catch (Exception ex)
                    {
                        EventCenter.Raise(ex.Message, "Exception at Set Channel Select Mode");
                    }
                }
            }
        }


        /// <summary>
        /// Applies a DIP-switch or hardware setting to the type combos. For ZT with zbAA 0, or
        /// whenever hardware config is off, the combos are unlocked and, if needUpdate is set,
        /// every code is read back. Under hardware config, every channel is locked to hardType, its
        /// stored code is set, and the matching "[HH]" item is selected. hardWareConfig is set
        /// first, so these selections do not make OnCHTypeCodeChanged send anything. The method
        /// returns true in every case.
        /// </summary>
        public bool UpdateZTDipswitchConfig(bool isZT, int zbAA, bool hardConfig, int hardType, bool needUpdate)
        {
            int j = 0;
            hardWareConfig = hardConfig;
            if (isZT)
            {
                if (zbAA == 0)
                {
                    for (j = 0; j < this.gIO.module.aiCh; j++)
                    {
                        cboChType[j].Enabled = true;
                    }

                    if (needUpdate)
                    {
                        for (j = 0; j < this.gIO.module.aiCh; j++)
                        {
                            this.GetChTypeCode((short)j);
                        }
                    }
                }
                else
                {
                    if (hardWareConfig)
                    {
                        bool hit;
                        for(j = 0; j < this.gIO.module.aiCh; j++)
                        {
                            cboChType[j].Enabled = false;
                            this.channelTypeCode[j] = (byte)hardType;
                            hit = false;
                            // The item loop does not stop at a match, so if more than one item
                            // matches, the last one stays selected. A message is shown when no
                            // item matches.
                            for (int k = 0; k < cboChType[j].Items.Count; k++)
                            {
                                string txt = (String)cboChType[j].Items[k];
                                if (Convert.ToByte(txt.Substring(1, 2), 16) == hardType)
                                {
                                    cboChType[j].SelectedIndex = k;
                                    hit = true;
                                }
                            }

                            if (!hit)
                                MessageBox.Show(gIO.module.ID + "has not channel type " + String.Format("{0:X2}h",hardType), "Error");
                        }
                    }
                    else
                    {
                        for (j = 0; j < this.gIO.module.aiCh; j++)
                        {
                            cboChType[j].Enabled = true;
                        }

                        if (needUpdate)
                        {
                            for (j = 0; j < this.gIO.module.aiCh; j++)
                            {
                                this.GetChTypeCode((short)j);
                            }
                        }
                    }
                }
            }
            else
            {
                if (hardWareConfig)
                {
                    bool hit;
                    for (j = 0; j < this.gIO.module.aiCh; j++)
                    {
                        cboChType[j].Enabled = false;
                        this.channelTypeCode[j] = (byte)hardType;
                        hit = false;
                        for (int k = 0; k < cboChType[j].Items.Count; k++)
                        {
                            string txt = (String)cboChType[j].Items[k];
                            if (Convert.ToByte(txt.Substring(1, 2), 16) == hardType)
                            {
                                cboChType[j].SelectedIndex = k;
                                hit = true;
                            }
                        }

                        if (!hit)
                            MessageBox.Show(gIO.module.ID + "has not channel type " + String.Format("{0:X2}h", hardType), "Error");
                    }
                }
                else
                {
                    for (j = 0; j < this.gIO.module.aiCh; j++)
                    {
                        cboChType[j].Enabled = true;
                    }

                    if (needUpdate)
                    {
                        for (j = 0; j < this.gIO.module.aiCh; j++)
                        {
                            this.GetChTypeCode((short)j);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a bit mask with bit i set for each checked channel, sends it, then reads the
        /// status back so the checkboxes show what the module applied. Example: checking channels 0
        /// and 2 gives 1 + 4 = 5.
        /// </summary>
        void OnCHStatusChanged(object sender, EventArgs e)
        {
            short iErr = 0; 
            uint mask = 0;

            if (actived)
            {
                for (int i = 0; i < gIO.module.aiCh; i++)
                {
                    if (chSelected[i].Checked)
                        mask = mask + (((uint)1) << i);
                }

                iErr = SetChannelStatus(mask);
                GetChannelStatus();
            }
        }

        /// <summary>
        /// Sends the enable mask. Modules whose type is not normalIO get a 500 ms pause afterwards.
        /// An exception is reported through EventCenter, and the method then returns its starting
        /// 0.
        /// </summary>
        private short SetChannelStatus(uint status)
        {
            short iErr = 0;
            CmdDebug cmd = new CmdDebug("SetChannelStatus");
            try
            {
                iErr = Protocol.SetChannelStatus(gIO, ref cmd, status);
                if (gIO.module.moduleType != (short)ModuleType.normalIO)
                    System.Threading.Thread.Sleep(500);
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at SetChannelStatus");
            }
            return iErr;
        }

        /// <summary>
        /// Reads the enable mask, stores it in the shared static channelStatus, and unpacks it
        /// through Protocol.toBinary. Each entry equal to 1 marks the channel enabled and ticks its
        /// checkbox. actived is cleared so that these Checked changes do not re-enter
        /// OnCHStatusChanged, and it is set true again on both the normal and the exception path.
        /// </summary>
        private short GetChannelStatus()
        {
            short iErr = 0;
            uint status = 0;
            byte[] binStatus = new byte[this.gIO.module.aiCh];
            CmdDebug cmd = new CmdDebug("GetChannelStatus");
            try
            {
                actived = false;
                iErr = Protocol.GetChannelStatus(gIO, ref cmd, ref status);
                if (iErr == 0)
                {
                    AICtrl.channelStatus = status;
                    Protocol.toBinary(channelStatus, gIO.module.aiCh, binStatus);
                    for (short i = 0; i < gIO.module.aiCh; i++)
                    {
                        channelEnableBit[i] = binStatus[i];
                        if (binStatus[i] == 1)
                            this.chSelected[i].Checked = true;
                        else
                            this.chSelected[i].Checked = false;
                    }
                }
                actived = true;
            }
            catch (Exception ex)
            {
                actived = true;
                EventCenter.Raise(ex.Message, "Exception at GetChannelStatus");
            }
            return iErr;
        }

        /// <summary>
        /// Sends the code parsed from the selected item's "[HH]" prefix for the channel in the
        /// combo's Tag, then reads it back. Nothing is sent under hardware config or while actived
        /// is false. The exception report includes the command and reply held in cmddebug.
        /// </summary>
        void OnCHTypeCodeChanged(object sender, EventArgs e)
        {
            CmdDebug cmddebug = new CmdDebug("");
            short chIndex,iErr=0;
            if (!hardWareConfig)
            {
                chIndex = Int16.Parse((((ComboBox)sender).Tag).ToString());
                try
                {
                    if (actived)
                    {
                        byte code = Convert.ToByte(cboChType[chIndex].Text.Substring(1, 2), 16);
                        cmddebug = new CmdDebug("SetChTypeCode_" + chIndex.ToString());
                        iErr = Protocol.SetChTypeCode(gIO, ref cmddebug, chIndex, code);
                        if (iErr == 0)
                        {
                            GetChTypeCode(chIndex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, String.Format("Exception at SetChTypeCode cmd={0}rec={1}", cmddebug.cmd, cmddebug.rec));
                }
            }
        }   //OnCHTypeCodeChanged

        /// <summary>
        /// Refreshes the type lists and the per-channel enabled state after a change in input mode.
        /// The layout count is 20 for 17Z and 16 otherwise; the 10 is always overwritten.
        /// </summary>
        public void UpdateUI(bool isSingleEnded, byte[] supportTypeCode)
        {
            short chCount,aiCh,i;
            uint status;
            
            if (ifMultiTypeCode)
                InitChTypeCode(supportTypeCode);

            chCount = 10;

            aiCh = 10;
            if (gIO.module.ID.IndexOf("17Z") >= 0)
                aiCh = 20;
            else
                aiCh = 16;
            hArray = new short[aiCh];
            fArray = new float[aiCh];

            // In single-ended mode, the bits from half the layout count up to the module's channel
            // count are ORed into the last status word and sent. Example with 16 channels: bits
            // 8–15 are added, which is status | 0xFF00.
            if (isSingleEnded)
            {
                status = channelStatus;
                chCount = (short)(aiCh / 2);
                for (i = chCount; i < gIO.module.aiCh; i++)
                {
                    status = status | ((uint)1 << i);
                }
                SetChannelStatus(status);
            }
            else
                chCount = gIO.module.aiCh;

            GetChannelStatus();
            // Channels from chCount upward are usable only in single-ended mode, and only then are
            // their codes read. Lower channels are always read back.
            for (i = 0; i < aiCh; i++)
            {
                if (i >= chCount)
                {
                    if (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline)
                    {
                        chSelected[i].Enabled = false;
                        this.cboChType[i].Enabled = false;
                    }
                    else
                    {
                        chSelected[i].Enabled = isSingleEnded;
                        this.cboChType[i].Enabled = isSingleEnded;
                    }

                    if (isSingleEnded)
                       GetChTypeCode(i);
                }
                else
                     GetChTypeCode(i);
            }
        }  //UpdateUI 

        /// <summary>
        /// Reads one channel's type code, stores it, and selects the first combo item whose "[HH]"
        /// prefix parses to it. A message is shown if none does. actived is cleared during the
        /// selection so OnCHTypeCodeChanged does not send the code straight back. Returns -1 if the
        /// call throws, otherwise the protocol's result.
        /// </summary>
        public short GetChTypeCode(short chIndex)
        {
            short iErr = -1;
            bool hit =false;
            byte code = 0;
            try
            {
                actived = false;
                CmdDebug cmddebug = new CmdDebug("GetChTypeCode_" + chIndex.ToString());
                iErr = Protocol.GetChTypeCode(gIO, ref cmddebug, chIndex, ref code);
                if (iErr == 0)
                {
                    channelTypeCode[chIndex] = code;
                    for (int k = 0; k < cboChType[chIndex].Items.Count; k++)
                    {
                        string txt = (String)cboChType[chIndex].Items[k];
                        if (Convert.ToByte(txt.Substring(1, 2), 16) == code)
                        {
                            cboChType[chIndex].SelectedIndex = k;
                            hit = true;
                            break;
                        }
                    }

                    if (!hit)
                        MessageBox.Show(gIO.module.ID + "has not channel type " + String.Format("{0:X2}h", code), "Error");
                }
                actived = true;
            }
            catch (Exception ex)
            {
                actived = true;
                EventCenter.Raise(ex.Message, "Exception at GetChTypeCode");
            }
            return iErr;
        } //GetChTypeCode

        /// <summary>
        /// The meaning of the selected index depends on the model. For 7018R with firmware 1029 or
        /// above it is the detection enable (0 or 1), for 87016 it is the sample config, and for
        /// other 7016 models it is single (0) or dual (1) channel mode. "87016" is tested before
        /// "7016" because it also contains "7016". Each branch reads the setting back afterwards.
        /// </summary>
        void cboSampleRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            short iErr = -1;
            // 2Hz or 10Hz
            string id = gIO.module.ID;
            if (actived)
            {
                if (gIO.module.ID == "7018R" && Utility.ToFirmware(gIO.module.Firmware) >= 1029)
                {
                    CmdDebug cmd = new CmdDebug("EnableThermocoupleDetection");

                    iErr = AIProtocol.Set_Thermocouple_EnDetection(gIO, ref cmd, (byte)(this.cboSampleRate.SelectedIndex));
                    GetAISampleRate();
                }
                else if (id.IndexOf("87016") >= 0)
                {
                    CmdDebug cmddebug = new CmdDebug("SetSampleRate");

                    iErr = AIProtocol.SetSampleConfig_AI(gIO, ref cmddebug, (byte)this.cboSampleRate.SelectedIndex);
                    GetAISampleRate();
                }
                else if (id.IndexOf("7016") >=0)
                {
                    CmdDebug cmddebug = new CmdDebug("Set7016ChannelSelect");

                    // Single mode sends channel 0 as the selected channel. After the mode is read
                    // back, Change7016ChSel shows the matching controls.
                    if (this.cboSampleRate.SelectedIndex == 0)
                    {
                        chMode = 0;
                        iErr = AIProtocol.Set7016ChannelSelect(gIO, ref cmddebug, 0);
                    }
                    else
                    {
                        chMode = 0x02;
                        cmddebug = new CmdDebug("Set7016DualChannel");
                        iErr = AIProtocol.Set7016DualChannel(gIO, ref cmddebug);
                    }

                    iErr = GetChSelectMode();
                    if (iErr == 0)
                        Change7016ChSel(chMode);
                }
            }
        }   //cboSampleRate_SelectedIndexChanged

        /// <summary>
        /// Reads the 7016 mode into chMode and sets the two enable bits: mode 0 enables CH0, mode 1
        /// enables CH1, mode 2 enables both. Any other value leaves the bits as they were.
        /// </summary>
        private short GetChSelectMode()
        {
            short iErr = 0;
            short ch=0;

            CmdDebug cmd = new CmdDebug("Get7016ChannelSelect");

            actived = false;
            iErr = AIProtocol.Get7016ChannelSelect(gIO, ref cmd, ref ch);
            if (iErr == 0)
            {
                this.chMode = ch;
                switch (ch)
                {
                    case 0x00:
                        channelEnableBit[0] = 1;
                        channelEnableBit[1] = 0;
                        break;
                    case 0x01:
                        channelEnableBit[0] = 0;
                        channelEnableBit[1] = 1;
                        break;
                    case 0x02:
                        channelEnableBit[0] = 1;
                        channelEnableBit[1] = 1;
                        break;
                }
            }
            actived = true;
            return iErr;
        }

        /// <summary>
        /// Mode 0 or 1 shows the two radios, checks the active channel, and selects "Single
        /// Channel". Mode 2 shows the plain labels instead and selects the dual entry.
        /// </summary>
        private void Change7016ChSel(int mode)
        {
            switch (mode)
            {
                case 0x00:
                    this.lbCH[0].Visible = false;
                    this.lbCH[1].Visible = false;
                    this.rdoCh[0].Visible = true;
                    this.rdoCh[1].Visible = true;
                    this.rdoCh[0].Checked = true;
                    this.cboSampleRate.SelectedIndex = 0;
                    break;
                case 0x01:
                    this.lbCH[0].Visible = false;
                    this.lbCH[1].Visible = false;
                    this.rdoCh[0].Visible = true;
                    this.rdoCh[1].Visible = true;
                    this.rdoCh[1].Checked = true;
                    this.cboSampleRate.SelectedIndex = 0;
                    break;
                case 0x02:
                    this.lbCH[0].Visible = true;
                    this.lbCH[1].Visible = true;
                    this.rdoCh[0].Visible = false;
                    this.rdoCh[1].Visible = false;
                    this.cboSampleRate.SelectedIndex = 1;
                    break;
            }
        }

        /// <summary>
        /// Loads the current detection enable or sample config into the combo index. It does
        /// nothing for other models.
        /// </summary>
        private void GetAISampleRate()
        {
            short iErr = -1;
            byte sampleRate = 0;
            string id = gIO.module.ID;
            try
            {
                if (ID == "7018R" && Utility.ToFirmware(gIO.module.Firmware) >= 1029)
                {
                    short value = 0;

                    CmdDebug cmd = new CmdDebug("GetThermocoupleDetection");
                    iErr = AIProtocol.Get_Thermocouple_EnDetection(gIO, ref cmd, ref value);
                    if (iErr == 0)
                    {
                        this.cboSampleRate.SelectedIndex = value;
                    }
                }
                else if (id.IndexOf("87016") >=0)
                {
                    CmdDebug cmd = new CmdDebug("GetSampleRate");
                    iErr = AIProtocol.GetSampleConfig_AI(gIO, ref cmd, ref sampleRate);
                    if (iErr == 0)
                        this.cboSampleRate.SelectedIndex = (sampleRate);
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at Set Sample Rate");
            }
        }
        /// <summary>
        /// Copies the last readings and enable bits for the module's channels into the caller's
        /// arrays, which must be at least that long. format is the low two bits of FF; for example,
        /// an FF of 0x86 gives 2.
        /// </summary>
        public void GetAIStatus(float[] fArr, short[] hArr, byte[] bitArr, ref short format)
        {
            for (int j = 0; j < gIO.module.aiCh; j++)
            {
                fArr[j] = fArray[j];
                hArr[j] = hArray[j];
                bitArr[j] = channelEnableBit[j];
            }
            format = (short)(gIO.FF & 0x0003);
        }   //GetAIStatus

        /// <summary>
        /// Reads every enabled channel and writes its text. The display format is the low two bits
        /// of FF. The type comes from that channel's code in multi-type mode, otherwise from TT.
        /// Returns channelTypeCode itself in multi-type mode, or a one-byte array holding TT.
        /// </summary>
        public byte[] UpdateAI()
        {
            short iErr = 0;
            CmdDebug cmddebug = new CmdDebug("ReadAI");
            float fValue = 0;
            short hValue = 0;
            byte[] bType;
            byte displayFormat;
            short startIdx;
            byte displayType;
            string sArray;
            if (ifMultiTypeCode)
                bType = new byte[gIO.module.aiCh];
            else
                bType = new byte[1];
            displayFormat = (byte)(gIO.FF & 0x0003);
            if (ifMultiTypeCode)
                bType = channelTypeCode;
            else
                bType[0] = (byte)gIO.TT;

            for (startIdx = 0; startIdx < gIO.module.aiCh; startIdx++)
            {
                displayType = (byte)gIO.TT;
                if (ifMultiTypeCode)
                    displayType = channelTypeCode[startIdx];
                
                // Disabled channels skip the read and get an empty label.
                if (channelEnableBit[startIdx] == 1)
                {
                    //for 7016
                    if (ID.IndexOf("7016") >= 0 && ID != "87016" && chMode != 0x02 && gIO.useProtocol == (short)Var.PROTOCOL.DCON)
                    {
                        startIdx = -1;
                    }

                    // In dual mode, the shared module's aiCh is set to 2. That changes the loop
                    // bound here and the count every other method uses.
                    if (ID.IndexOf("7016") >= 0)
                    {
                        if (chMode == 0x02)
                        {
                            gIO.module.aiCh = 2;
                        }
                    }

                    iErr = AIProtocol.ReadAI(gIO, ref cmddebug, startIdx, displayFormat, displayType, ref fValue, ref hValue);

                    //7016
                    if (ID.IndexOf("7016") >= 0)
                    {
                        if (startIdx == -1)
                        {
                            startIdx = 0;
                        }
                    }

                    if (iErr == 0)
                    {
                        fArray[startIdx] = fValue;
                        hArray[startIdx] = hValue;
                        // Hex format shows the raw value as four hex digits, followed by the float
                        // in brackets. Non-negative values get a "+". Type codes 0x04, 0x05, 0x09,
                        // 0x0A and 0x1D use the (2,4) form of Float2Str; other codes use (3,3).
                        if (displayFormat == (byte)DataFormat.Hex)
                        {
                            if (fValue >= 0)
                            {
                                if ((displayType == 0x04) || (displayType == 0x05) || (displayType == 0x09) || (displayType == 0x0A) || (displayType == 0x1D))
                                    lbAI[startIdx].Text = String.Format("{0:X4}", hValue) + " [+" + Utility.Float2Str(fValue, 2, 4) + "]";
                                else
                                    lbAI[startIdx].Text = String.Format("{0:X4}", hValue) + " [+" + Utility.Float2Str(fValue, 3, 3) + "]";
                            }
                            else
                            {
                                if ((displayType == 0x04) || (displayType == 0x05) || (displayType == 0x09) || (displayType == 0x0A) || (displayType == 0x1D))
                                    lbAI[startIdx].Text = String.Format("{0:X4}", hValue) + " [" + Utility.Float2Str(fValue, 2, 4) + "]";
                                else
                                    lbAI[startIdx].Text = String.Format("{0:X4}", hValue) + " [" + Utility.Float2Str(fValue, 3, 3) + "]";
                            }
                        }
                        else
                        {
                            if (fValue >= 0)
                            {
                                // When useProtocol is above 0, the value is shown zero-padded to
                                // five digits, followed by the value divided by that type's
                                // gMEnginSize. For example, 123 shows as "00123 [+…]". Otherwise
                                // only the float text is shown.
                                if (gIO.useProtocol >0)
                                {
                                    if ((displayType == 0x04) || (displayType == 0x05) || (displayType == 0x09) || (displayType == 0x0A))
                                        lbAI[startIdx].Text = String.Format("{0:00000} [+{1}]", fValue, Utility.Float2Str(fValue / Var.gMEnginSize[displayType], 2, 4));
                                    else
                                        lbAI[startIdx].Text = String.Format("{0:00000} [+{1}]", fValue, Utility.Float2Str(fValue / Var.gMEnginSize[displayType], 3, 3));
                                }
                                else
                                {
                                    if ((displayType == 0x04) || (displayType == 0x05) || (displayType == 0x09) || (displayType == 0x0A))
                                        lbAI[startIdx].Text = String.Format("+{0}", Utility.Float2Str(fValue, 2, 4));
                                    else
                                    {
                                        sArray = Utility.Float2Str(fValue, 3, 3);
                                        lbAI[startIdx].Text = String.Format("+{0}", sArray);
                                    }
                                }
                            }
                            else
                            {
                                if (gIO.useProtocol > 0)
                                {
                                    if ((displayType == 0x04) || (displayType == 0x05) || (displayType == 0x09) || (displayType == 0x0A))
                                        lbAI[startIdx].Text = String.Format("{0:00000} [{1}]", fValue, Utility.Float2Str(fValue / Var.gMEnginSize[displayType], 2, 4));
                                    else
                                        lbAI[startIdx].Text = String.Format("{0:00000} [{1}]", fValue, fValue / Var.gMEnginSize[displayType]);
                                }
                                else
                                {
                                    if (displayType == 0x04 || displayType == 0x05 || displayType == 0x09 || displayType == 0x0A)
                                        lbAI[startIdx].Text = String.Format("{0}", Utility.Float2Str(fValue, 2, 4));
                                    else
                                        lbAI[startIdx].Text = String.Format("{0}", Utility.Float2Str(fValue, 3, 3));
                                }
                            }
                        }
                    }
                    else
                    {
                        // Under-range and exceed-range errors are tagged on the label. Any other
                        // error leaves the previous text in place.
                        if (iErr == (short)ErrorCode.UnderInputRange)
                        {
                            if (displayFormat == (byte)DataFormat.Hex)
                            {
                                lbAI[startIdx].Text = String.Format("{0:X4}", hValue) + " [UnderRange]";
                            }
                            else
                            {
                                lbAI[startIdx].Text = Utility.Float2Str(fValue, 3, 2) + " [UnderRange]";
                            }
                        }
                        else
                        {
                            if (iErr == (short)ErrorCode.ExceedInputRange)
                            {
                                if (displayFormat == (byte)DataFormat.Hex)
                                {
                                    lbAI[startIdx].Text = String.Format("{0:X4}", hValue) + " [ExceedRange]";
                                }
                                else
                                {
                                    lbAI[startIdx].Text = Utility.Float2Str(fValue, 3, 2) + " [ExceedRange]";
                                }
                            }
                        }
                    }
                }
                else
                {
                    lbAI[startIdx].Text = "";
                }
            }
            return bType;
        } //UpdateAI

        /// <summary>
        /// Adds 0.1 to the displayed offset, caps it at 40.0, sends it, and reads it back on
        /// success. Example: "39.95" gives 40.05, which is capped to 40.0.
        /// </summary>
        private void upEvent(object sender, EventArgs e)
        {
            short iErr = 0;
            float cjcOffset = 0;
            short chIndex = Int16.Parse((((Button)sender).Tag).ToString());

            cjcOffset = Utility.Str2Float(txtCHCJC[chIndex].Text) + 0.1f;
            if (cjcOffset >= 40.0f)
                cjcOffset = 40.0f;
            iErr = SetChCJCOffset(chIndex, cjcOffset);
            if (iErr == 0)
                iErr = GetChCJCOffset(chIndex);
        }

        /// <summary>
        /// Subtracts 0.1 and clamps the result at -40.0 before sending and reading back.
        /// </summary>
        private void downEvent(object sender, EventArgs e)
        {
            float cjcOffset = 0;
            short iErr = 0;
            short chIndex = Int16.Parse((((Button)sender).Tag).ToString());
            cjcOffset = Utility.Str2Float(txtCHCJC[chIndex].Text) - 0.1f;
            if (cjcOffset < -40.0f)
                cjcOffset = -40.0f;

            iErr = SetChCJCOffset(chIndex, cjcOffset);
            if (iErr == 0)
                iErr = GetChCJCOffset(chIndex);
        }

        /// <summary>
        /// Converts the offset to the integer the module takes. IDs containing "18" use tenths,
        /// rounded half away from zero: 1.26 becomes 1.31·10, which truncates to 13, and -1.26
        /// becomes -13. IDs containing "19" use hundredths, truncated: 0.5 becomes 50. "18" is
        /// checked first, and other IDs send nothing and return 0.
        /// </summary>
        public short SetChCJCOffset(short chIndex, float cjcOffset)
        {
            short iErr = 0;
 
            CmdDebug cmd = new CmdDebug("SetChCJC");

            string id = gIO.module.ID;
            if (id.IndexOf("18") >= 0)
            {
                if (cjcOffset > 0)
                    iErr = AIProtocol.SetCJCOffset(gIO, ref cmd, chIndex, (short)((cjcOffset+0.05) * 10));
                else
                    iErr = AIProtocol.SetCJCOffset(gIO, ref cmd, chIndex, (short)((cjcOffset-0.05) * 10));
            }
            else if(id.IndexOf("19")>=0)
            {
                if (cjcOffset > 0)
                    iErr = AIProtocol.SetCJCOffset(gIO, ref cmd, chIndex, (short)(cjcOffset * 100));
                else
                    iErr = AIProtocol.SetCJCOffset(gIO, ref cmd, chIndex, (short)(cjcOffset * 100));
            }

            return iErr;
        }

        /// <summary>
        /// Enables a channel's "+"/"-" buttons only when its type code is between 14 and 25
        /// inclusive. For example, 0x10 (16) enables them and 0x0D (13) does not. In single-type
        /// mode, channelType[0] decides for every channel. All buttons are disabled under online
        /// ru87K plus autoConfig. The CJC arrays must exist.
        /// </summary>
        public void UpdateCHCJCEnable(bool isMultiType, byte[] channelType)
        {
            int i;
            if (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline)
            {
                for (i=0;i<this.AICh;i++)
                {
                    upCJC[i].Enabled = false;
                    downCJC[i].Enabled = false;
                }
            }
            else
            {
                if (isMultiType)
                {
                    for (i = 0; i < this.AICh; i++)
                    {
                        if ((channelType[i] >= 14) && (channelType[i] <= 25))
                        {
                            upCJC[i].Enabled = true;
                            downCJC[i].Enabled = true;
                        }
                        else
                        {
                            upCJC[i].Enabled = false;
                            downCJC[i].Enabled = false;
                        }
                    }
                }
                else
                {
                    for (i = 0; i < this.AICh; i++)
                    {
                        if ((channelType[0] >= 14) && (channelType[0] <= 25))
                        {
                            upCJC[i].Enabled = true;
                            downCJC[i].Enabled = true;
                        }
                        else
                        {
                            upCJC[i].Enabled = false;
                            downCJC[i].Enabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads one channel's offset into its text box using the (1,2) form of Float2Str.
        /// Exceptions are reported through EventCenter.
        /// </summary>
        public short GetChCJCOffset(short chIndex)
        {
            short iErr = 0;
            float cjcOffset = 0;

            string id = gIO.module.ID;
            CmdDebug cmd = new CmdDebug("GetChCJC");
            try
            {
                iErr = AIProtocol.GetCJCOffset(gIO, ref cmd, chIndex, ref cjcOffset);
                if (iErr == 0)
                    this.txtCHCJC[chIndex].Text = Utility.Float2Str(cjcOffset, 1, 2);
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetChCJCOffset");
            }
            return iErr;
        }

        #region "Property"
        /// <summary>
        /// The module's firmware string converted by Utility.ToFirmware. The numeric firmware
        /// thresholds in this class are compared against this value.
        /// </summary>
        public int Firmware
        {
            get { return Utility.ToFirmware(gIO.module.Firmware); }
        }
        public string ID
        {
            get
            {
                return gIO.module.ID;
            }
        }
        public short DOCh
        {
            get { return gIO.module.doCh; }
        }

        public short DICh
        {
            get { return gIO.module.diCh; }
        }

        public short AICh
        {
            get { return gIO.module.aiCh; }
        }
        #endregion

        /// <summary>
        /// Parses CH0's code from its "[HH]" text, sends it to every channel, and reads back each
        /// channel whose set succeeded. Those read-backs clear actived, so the combo changes are
        /// not sent again.
        /// </summary>
        private void btnAsCh0_Click(object sender, EventArgs e)
        {
            byte Ch0TypeCode;
            Ch0TypeCode = Convert.ToByte(cboChType[0].Text.Substring(1, 2), 16);
            short chIndex, iErr = 0;
            for (chIndex = 0; chIndex < gIO.module.aiCh; chIndex++)
            {
                CmdDebug cmddebug = new CmdDebug("SetChTypeCode_" + chIndex.ToString());
                iErr = Protocol.SetChTypeCode(gIO, ref cmddebug, chIndex, Ch0TypeCode);
                if (iErr == 0)
                {
                    GetChTypeCode(chIndex);
                }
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

        /// <summary>
        /// Creates the fixed controls. The sample-rate combo starts with 2Hz/10Hz; InitAI replaces
        /// those items for 7018R and the 7016 variants. The sample-rate pair and the checkbox start
        /// hidden; InitAI shows the pair where needed. Only the combo and the CH0 button get
        /// handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbSampleRate = new Label();
            this.cboSampleRate = new ComboBox();
            this.ckAsCh0 = new CheckBox();
            this.btnAsCh0 = new Button();
            this.lbCHType = new Label();
            this.lbAIValues = new Label();
            this.lbChType1 = new Label();
            this.lbAIValues1 = new Label();
            this.SuspendLayout();
            // 
            // lbSampleRate
            // 
            this.lbSampleRate.Location = new Point(3, 5);
            this.lbSampleRate.Name = "lbSampleRate";
            this.lbSampleRate.Size = new Size(169, 16);
            this.lbSampleRate.Text = "Sample Rate";
            this.lbSampleRate.TextAlign = ContentAlignment.TopCenter;
            this.lbSampleRate.Visible = false;
            // 
            // cboSampleRate
            // 
            this.cboSampleRate.Items.Add("2Hz");
            this.cboSampleRate.Items.Add("10Hz");
            this.cboSampleRate.Location = new Point(178, 3);
            this.cboSampleRate.Name = "cboSampleRate";
            this.cboSampleRate.Size = new Size(127, 23);
            this.cboSampleRate.TabIndex = 95;
            this.cboSampleRate.Visible = false;
            this.cboSampleRate.SelectedIndexChanged += new EventHandler(this.cboSampleRate_SelectedIndexChanged);
            // 
            // ckAsCh0
            // 
            this.ckAsCh0.Location = new Point(399, 298);
            this.ckAsCh0.Name = "ckAsCh0";
            this.ckAsCh0.Size = new Size(186, 20);
            this.ckAsCh0.TabIndex = 96;
            this.ckAsCh0.Text = "Set all channels as CH0";
            this.ckAsCh0.Visible = false;
            // 
            // btnAsCh0
            // 
            this.btnAsCh0.Location = new Point(208, 296);
            this.btnAsCh0.Name = "btnAsCh0";
            this.btnAsCh0.Size = new Size(176, 22);
            this.btnAsCh0.TabIndex = 98;
            this.btnAsCh0.Text = "Set all channels as CH0";
            this.btnAsCh0.Click += new EventHandler(this.btnAsCh0_Click);
            // 
            // lbCHType
            // 
            this.lbCHType.Location = new Point(56, 38);
            this.lbCHType.Name = "lbCHType";
            this.lbCHType.Size = new Size(70, 18);
            this.lbCHType.Text = "Type Code";
            // 
            // lbAIValues
            // 
            this.lbAIValues.Location = new Point(160, 38);
            this.lbAIValues.Name = "lbAIValues";
            this.lbAIValues.Size = new Size(65, 18);
            this.lbAIValues.Text = "AI Value";
            // 
            // lbChType1
            // 
            this.lbChType1.Location = new Point(356, 38);
            this.lbChType1.Name = "lbChType1";
            this.lbChType1.Size = new Size(70, 18);
            this.lbChType1.Text = "Type Code";
            this.lbChType1.Visible = false;
            // 
            // lbAIValues1
            // 
            this.lbAIValues1.Location = new Point(460, 38);
            this.lbAIValues1.Name = "lbAIValues1";
            this.lbAIValues1.Size = new Size(65, 18);
            this.lbAIValues1.Text = "AI Value";
            this.lbAIValues1.Visible = false;
            // 
            // AICtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lbChType1);
            this.Controls.Add(this.lbAIValues1);
            this.Controls.Add(this.lbCHType);
            this.Controls.Add(this.lbAIValues);
            this.Controls.Add(this.btnAsCh0);
            this.Controls.Add(this.ckAsCh0);
            this.Controls.Add(this.lbSampleRate);
            this.Controls.Add(this.cboSampleRate);
            this.Name = "AICtrl";
            this.Size = new Size(634, 321);
            this.ResumeLayout(false);
        }
    }  //end of class

}  //end of namespace
