/*
 * Edits the communication and option settings of one serial I/O module described by a CIO object.
 * The constructor sets the address range and shows the rows the model needs. It then reads the
 * module (GetConfig), fills the lists (LoadUI) and selects the current values (ShowInitCommUI), in
 * that order, because a combo box can only select an item it already holds. UpdateModuleConfig
 * compares the selections with the indexes captured at load and sends DCON or Modbus commands,
 * returning 1 when the module must be reset. For remote modules, the change handlers instead
 * rewrite hex pairs of a stored MODULE_CONFIG command through OffLineIO. The ffBit array is the
 * shared source of the FF byte.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Collections;
using Microsoft.Win32;
using System.Threading;

namespace LANNOTRA
{
    public partial class ConfigCtrl : UserControl
    {
        private string keyPathString = "SOFTWARE\\Apps\\Dcon_Utility";
        private string pathString;
        private RegistryKey programName;
        private RegistryKey start;

        private IntPtr hBitmap;

        /// <summary>
        /// Module descriptor and port state; the methods here both read it and write back
        /// netAddress, TT, FF, wantSetProtocol and module.ID.
        /// </summary>
        private CIO gIO;
        /// <summary>
        /// Combo indexes captured by ShowInitCommUI; UpdateModuleConfig treats a setting as changed
        /// only when the current selection differs from these.
        /// </summary>
        private int parityIndex;
        private int protocolIndex;
        private int checksumIndex;
        private int baudrateIndex;
        private byte eepChecksum;
        private byte eepBaud;
        /// <summary>
        /// Address as stored in the module, parsed from the DCON config reply or read by the Modbus
        /// address query; UpdateZTSoftwareConfig loads it into the address box when software
        /// configuration is ticked.
        /// </summary>
        private byte eepAddress = 0x01;
        /// <summary>
        /// Copied from io.netAddress in the constructor; UpdateZTSoftwareConfig restores it into
        /// the address box when switching to hardware configuration.
        /// </summary>
        private byte useNetAddress = 0x01;
        private byte useChecksum;
        /// <summary>
        /// Receive the type code and FF byte when GetConfig is called with them as ref arguments.
        /// </summary>
        private byte useTypeCode = 0x40;
        private byte useBaudrate = 0x0A;
        private byte useFF;
        private byte useProtocol;
        private byte TypeCode;
        /// <summary>
        /// Set from the parity combo index (0/1 none with 1/2 stop bits, 2 even, 3 odd), then
        /// turned into the two-bit parity code that goes above the baud code.
        /// </summary>
        private byte useParity;
        private byte useDataBit = 8;
        private byte useStopBit = 1;
        private byte supportedProtocol;
        
        private float useDelayTime;
        private bool SupportDelayTime;
        private bool SupportParity;
        private bool SupportModbusEngineer;
        private bool SupportTypeCode;
        /// <summary>
        /// One byte per bit of the FF value, bit j weighted 2^j; only entries 0 to 7 are summed, so
        /// a ninth entry never reaches FF.
        /// </summary>
        private byte[] ffBit = new byte[9];
        private static string configFile = String.Empty;
        public string assemName = string.Empty;
        public string assemVer = string.Empty;
        public string protoVer = string.Empty;
        private bool activated = false;
        private bool OffLineFlag = false;
        private AutoConfigStruct offlineConfig = new AutoConfigStruct();

        private bool diReverseFlag = false;
        /// <summary>
        /// One-shot guards for UpdateZTSoftwareConfig: each is cleared when the other mode is
        /// entered, so the address box is loaded once per switch instead of being overwritten on
        /// every call.
        /// </summary>
        private bool softConfigChanged = false;
        private bool hardConfigChanged = false;
        private bool previousDIReverse;

        /// <summary>
        /// Set by the constructor before GetConfig runs, so the first read already includes RF
        /// power and, for tZT models, channel and PAN.
        /// </summary>
        private bool needRFPower = false;

        /// <summary>
        /// Last values read from the module, -1 until read; SetRFPower and SetRFNetwork send a
        /// command only when the spinners differ from preZTPower, preZTCh or preZTPan.
        /// </summary>
        private short preZTAA = -1;
        private short preZTPower = -1;
        private short preZTCh = -1;
        private short preZTPan = -1;
        /// <summary>
        /// True while the DIP switches select hardware configuration; GetConfig then leaves gIO.FF
        /// unchanged for IDs starting with "Z".
        /// </summary>
        private bool isHardWareConfig = false;

        /// <summary>
        /// ifOffline and the four flags say whether the module is offline and supports parity,
        /// response delay, the Modbus data-format commands and a type code; they gate which rows
        /// are shown and which commands are sent.
        /// </summary>
        public ConfigCtrl(CIO io, bool ifOffline, bool parityFlag, bool delayFlag, bool modFlag, bool hasTypeCode)
        {
            // Records this assembly's name and version and the protocol library's version in the
            // public fields for callers to show.
            Assembly curAssem = Assembly.GetExecutingAssembly();
            AssemblyName assemName = curAssem.GetName();
            this.assemName = assemName.Name;
            this.assemVer = assemName.Version.ToString();
            this.protoVer = Protocol.GetVersion();

            // Must run before any control is touched below, since it creates every control
            // referenced here.
            InitializeComponent();
            gIO = io;
            this.OffLineFlag = ifOffline;


            this.activated = false;
            this.useProtocol = (byte)gIO.useProtocol;
            this.SupportParity = parityFlag;
            this.SupportDelayTime = delayFlag;
            this.SupportModbusEngineer = modFlag;
            this.SupportTypeCode = hasTypeCode;
            
            // Protocol below 1 (DCON or unknown) allows addresses 0 to 255, except that IDs
            // containing "ZT" start at 1; Modbus allows 1 to 247 and locks checksum, which that
            // protocol does not take from this combo.
            if (gIO.useProtocol < 1)
            {
                this.txtAddress.Maximum = 255;
                if ((io.module.ID.IndexOf("tZT") >= 0) || (io.module.ID.IndexOf("ZT") >= 0))
                {
                    this.txtAddress.Minimum = 1;
                }
                else
                {
                    this.txtAddress.Minimum = 0;
                }

            }
            else
            {
                this.txtAddress.Maximum = 247;
                this.txtAddress.Minimum = 1;
                cboChecksum.Enabled = false;
            }
            this.useNetAddress = (byte)io.netAddress;

            // Models with a DI filter reuse the ZT checkbox row, which is hidden for them, to show
            // the pulse-width row.
            if (gIO.module.hasDIFilter)
            {
                lbHalfWidth.Visible = true;
                cboPulseWidth.Visible = true;
                lbpulseMs.Visible = true;
                lbHalfWidth.Top = ckZTSoftware.Top;
                cboPulseWidth.Top = ckZTSoftware.Top;
                lbpulseMs.Top = ckZTSoftware.Top;

                // Items are "3" to "255", so a width w sits at index w - 3; this must happen
                // before GetConfig, whose GetDIFilter selects by that index.
                for (int i = 3; i <= 255; i++)
                {
                    cboPulseWidth.Items.Add(i.ToString());
                }
            }

            // RF power is shown for ZT models with analog channels and firmware at or above
            // 0xA200, for ZT models without analog channels at or above 0x200, and for every tZT
            // model, which also shows channel and PAN rows.
            if (gIO.module.ID.Substring(0, 2) == "ZT")
            {
                if (gIO.module.aiCh > 0 || gIO.module.aoCh > 0)
                {
                    if (Utility.ToFirmware(gIO.module.Firmware) >= 0xA200)
                    {
                        this.needRFPower = true;
                        this.lbRFPower.Visible = true;
                        this.txtRFPower.Visible = true;
                    }
                }
                else if (gIO.module.aiCh == 0 && gIO.module.aoCh == 0 && Utility.ToFirmware(gIO.module.Firmware) >= 0x200)
                {
                    this.needRFPower = true;
                    this.lbRFPower.Visible = true;
                    this.txtRFPower.Visible = true;
                }

            }
            else if (gIO.module.ID.Substring(0, 3) == "tZT")
            {
                this.needRFPower = true;
                this.lbRFPower.Visible = true;
                this.txtRFPower.Visible = true;

                this.lbPanHex.Visible = true;
                this.lbRFCh.Visible = true;
                this.txtRFCh.Visible = true;
                this.lbRFPAN.Visible = true;
                this.txtPANID.Visible = true;
            }

            // Only IDs containing "XV" get the reverse-DO checkbox; GetConfig and
            // UpdateModuleConfig read and write that flag under the same test.
            if (gIO.module.ID.IndexOf("XV") >= 0)
            {
                this.ckRevDO.Visible = true;
            }

            // Reads the module first, then LoadUI fills the lists and ShowInitCommUI selects
            // entries; swapping the last two would select from empty lists.
            this.GetConfig(ref useTypeCode, ref useFF);


            this.LoadUI();
            this.ShowInitCommUI();
        }

        /// <summary>
        /// Reads the minimum half-pulse width and selects it; for example a width of 10 selects
        /// index 7, the item "10".
        /// </summary>
        private void GetDIFilter()
        {
            short err = 0;
            short Time = 0;
            CmdDebug cmdDbg = new CmdDebug("Get_DI_Filter_Width");
            err = DIOProtocol.GetDIFIlterTime(gIO, ref cmdDbg, ref Time);
            if (err == Var.OK)
            {
                // A width below 3 or above 255 gives an index outside the list and WinForms throws
                // ArgumentOutOfRangeException, which the caller's catch in GetConfig reports.
                cboPulseWidth.SelectedIndex = Time - 3;
            }
        }

        /// <summary>
        /// Writes the selected item back as a width (index + 3) and, on success, reads it again so
        /// the list shows what the module kept.
        /// </summary>
        private void SetDIFilter()
        {
            short err = 0;
            short Time = (short)(cboPulseWidth.SelectedIndex + 3);

            CmdDebug cmdDbg = new CmdDebug("Set_DI_Filter_Width");
            err = DIOProtocol.SetDIFIlterTime(gIO, ref cmdDbg, Time);
            if (err == Var.OK)
            {
                GetDIFilter();
            }
        }

        /// <summary>
        /// Reads RF power into the spinner and stores it as the baseline that SetRFPower compares
        /// against; a value outside the designer range 7 to 15 makes NumericUpDown throw, reported
        /// by GetConfig's catch.
        /// </summary>
        private void GetRFPower()
        {
            short err = 0;
            short val = 0;

            CmdDebug cmdDbg = new CmdDebug("GetRF_Power");
            err = Protocol.GetRFPower(this.gIO, ref cmdDbg, ref val);
            if (err == Var.OK)
            {
                this.txtRFPower.Value = val;
                this.preZTPower = val;
            }
        }

        /// <summary>
        /// Returns true only when the power write returns Var.OK; UpdateModuleConfig turns a true
        /// result into a reset request.
        /// </summary>
        private bool SetRFPower()
        {
            short err = 0;
            short val = 0;

            CmdDebug cmdDbg = new CmdDebug("SetRF_Power");
            if ((short)this.txtRFPower.Value != this.preZTPower)
            {
                val = (short)this.txtRFPower.Value;
                err = Protocol.SetRFPower(this.gIO, ref cmdDbg, val);
                if (err == Var.OK)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Reads channel and PAN ID, shows them and stores them as the baseline that SetRFNetwork
        /// compares against.
        /// </summary>
        private void GetRFNetwork()
        {
            short err = 0;
            short ch = 0;
            short pan = 0;
            CmdDebug cmdDbg = new CmdDebug("GetRF_Network");
            err = Protocol.GetRFNetWork(this.gIO, ref cmdDbg, ref ch, ref pan);
            if (err == Var.OK)
            {
                this.txtRFCh.Value = ch;
                this.preZTCh = ch;
                this.txtPANID.Value = pan;
                this.preZTPan = pan;
                // Shows PAN as four hex digits, for example 300 gives "[012Ch]".
                this.lbPanHex.Text = "[" + pan.ToString("X4") + "h]";
            }
        }

        /// <summary>
        /// Sends channel and PAN together in one command, so changing either one rewrites both.
        /// </summary>
        private bool SetRFNetwork()
        {
            short err = 0;
            short ch = 0;
            short pan = 0;
            CmdDebug cmdDbg = new CmdDebug("SetRF_Network");

            pan = (short)this.txtPANID.Value;
            ch = (short)this.txtRFCh.Value;
            // Nothing is sent and false is returned when both equal the values last read, so an
            // unchanged network never forces a reset.
            if (pan != this.preZTPan || ch != this.preZTCh)
            {
                err = Protocol.SetRFNetWork(this.gIO, ref cmdDbg, ch, pan);
                if (err == Var.OK)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Clears activated, then calls the parameterless Dispose declared in this class, which
        /// passes hBitmap to gdi32 DeleteObject.
        /// </summary>
        public void Release()
        {
            this.activated = false;
            Dispose();
        }

        #region Get config

        /// <summary>
        /// Reads the module's settings into gIO and the ffBit array and returns the last command's
        /// error code. In DCON mode one config command yields type code, baud and FF; in Modbus
        /// mode each FF bit group is read by its own command and FF is rebuilt from ffBit. Any
        /// exception is reported through EventCenter and the current err is returned.
        /// </summary>
        public short GetConfig(ref byte tt, ref byte ff)
        {
            short err = Var.OK;
            short tmpRes = 0;
            byte eepBaud = 0;
            try
            {
                // Runs only when the constructor has set needRFPower, so GetConfig must be called
                // after that decision.
                if (this.needRFPower)
                {
                    this.GetRFPower();
                    if (this.gIO.module.ID.Substring(0, 3) == "tZT")
                    {
                        this.GetRFNetwork();
                    }
                }

                // Models starting with "t" at firmware 0xA107 or higher, and "ZT" models at 0x203
                // or higher, are marked as having the 32-bit DI counter option, and its list is
                // shown and filled.
                if (((gIO.module.ID.Substring(0, 1) == "t") && (Utility.ToFirmware(gIO.module.Firmware) >= 0xA107))
                    || ((gIO.module.ID.Substring(0, 2) == "ZT") && (Utility.ToFirmware(gIO.module.Firmware) >= 0x203)))
                {
                    gIO.module.support32BitDICounter = true;
                    cboEnable32BitDICnt.Visible = true;
                    Get32BitConfig();
                }

                if (gIO.module.hasDIFilter)
                {
                    GetDIFilter();
                }

                CmdDebug cmdDbg;
                // DCON: the module returns type code, baud byte and FF in one reply; tt and ff are
                // written through the caller's references.
                if (useProtocol == 0)
                {
                    cmdDbg = new CmdDebug("GetModuleConfig");
                    err = Protocol.GetModuleConfig(gIO, ref cmdDbg, ref tt, ref eepBaud, ref ff);
                    if (err == Var.OK)
                    {
                        useTypeCode = tt;
                        // Keeps the low six bits; UpdateModuleConfig packs the parity code into
                        // the top two, so this strips it from the baud code.
                        useBaudrate = (byte)(eepBaud & 0x3F);
                        Protocol.toBinary(ff, 8, ffBit);
                        this.useFF = ff;
                        // LC, DL, SC and iSN models get the fixed type code 0x18 in gIO.TT instead
                        // of the one the module returned.
                        if ((gIO.module.ID.IndexOf("LC") >= 0) || (gIO.module.ID.IndexOf("DL") >= 0) || (gIO.module.ID.IndexOf("SC") >= 0) || (gIO.module.ID.IndexOf("iSN") >= 0))
                        {
                            gIO.TT = 0x18;
                        }
                        else
                        {
                            gIO.TT = tt;
                        }
                        // For IDs starting with "Z" in hardware configuration mode, gIO.FF keeps
                        // its earlier value rather than the one just read.
                        if (!((gIO.module.ID.Substring(0, 1) == "Z") && (this.isHardWareConfig)))
                        {
                            gIO.FF = ff;
                        }

                        // Only replies of 9 or 11 characters carry the address, as the two hex
                        // characters after the first; for example "1F" there gives 31.
                        if (cmdDbg.rec.Length == 9 || cmdDbg.rec.Length == 11)
                        {
                            this.eepAddress = System.Convert.ToByte((cmdDbg.rec.Substring(1, 2)), 16);
                        }
                    }
                }
                else
                {
                    // Modbus: there is no single config reply, so ffBit is cleared and each bit
                    // group is filled by its own query before FF is rebuilt.
                    cmdDbg = new CmdDebug("GetModbusAddress");
                    err = Protocol.GetModbusAddress(gIO, ref cmdDbg, ref this.eepAddress);

                    for (int i = 0; i < 8; i++)
                    {
                        ffBit[i] = 0;
                    }

                    byte filterFast = 0;
                    byte filterVal = 0;

                    // Filter value goes to bit 5 and fast mode to bit 7, only for analog-input
                    // models outside the listed families.
                    if ((gIO.module.aiCh > 0)
                        && (gIO.module.ID.IndexOf("LC") < 0)
                        && (gIO.module.ID.IndexOf("iSN") < 0)
                        && (gIO.module.ID.IndexOf("DL") < 0)
                        && (gIO.module.ID.IndexOf("PIR") < 0)
                        && (gIO.module.ID.IndexOf("ZT-2005") < 0))
                    {
                        cmdDbg = new CmdDebug("GetFilterFastMode");
                        err = Protocol.GetModuleFF(gIO, ref cmdDbg, ref filterFast, ref filterVal);
                        if (err == Var.OK)
                        {
                            ffBit[5] = filterVal;
                            ffBit[7] = filterFast;
                        }
                    }

                    byte DataFormat = 0;
                    // Without Modbus engineering support bits 0 and 1 are fixed at 0 and 1. With
                    // it, data format 0 reads as bits 0/1 = 0/1 and any other format as 0/0; the
                    // excluded model test skips the query and uses 0/0.
                    if (SupportModbusEngineer)
                    {
                        if (gIO.module.ID.IndexOf("LC22") < 0
                            && (gIO.module.ID.IndexOf("DL") >= 0)
                            && (gIO.module.ID.IndexOf("SC") >= 0)
                            && (gIO.module.ID.IndexOf("PIR") < 0))
                        {
                            ffBit[0] = 0;
                            ffBit[1] = 0;
                        }
                        else
                        {
                            cmdDbg = new CmdDebug("GetModbusDataFormat");
                            err = Protocol.GetModbusDataFormat(gIO, ref cmdDbg, ref DataFormat);
                            if (err == Var.OK)
                            {
                                if (DataFormat == 0)
                                {
                                    ffBit[0] = 0;
                                    ffBit[1] = 1;
                                }
                                else
                                {
                                    ffBit[0] = 0;
                                    ffBit[1] = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        ffBit[0] = 0;
                        ffBit[1] = 1;
                    }

                    // For the 7024 models the four-bit slew rate fills bits 2 to 5, least
                    // significant first.
                    if (gIO.module.ID == "7024" || gIO.module.ID == "7024R")
                    {
                        byte val = 0;
                        cmdDbg = new CmdDebug("GetModuleSlewRate");
                        err = Protocol.GetModuleSlewRate(gIO, ref cmdDbg, ref val);
                        if (err == Var.OK)
                        {
                            byte[] slewBit = new byte[4];
                            Protocol.toBinary(val, 4, slewBit);
                            for (int i = 0; i < 4; i++)
                            {
                                ffBit[2 + i] = slewBit[i];
                            }
                        }
                    }

                    // For 7017 at firmware 0xC104 or higher the software watchdog setting occupies
                    // bit 4.
                    if (gIO.module.ID == "7017" && Utility.ToFirmware(gIO.module.Firmware) >= 0xC104)
                    {
                        cmdDbg = new CmdDebug("GetSoftwareWDT");
                        err = AIProtocol.GetSoftWDT(gIO, ref cmdDbg, ref tmpRes);
                        if (err == Var.OK)
                        {
                            ffBit[4] = (byte)tmpRes;
                        }
                    }

                    // Rebuilds FF from the eight bits; for example bits 1 and 6 set give 0x02 +
                    // 0x40 = 0x42.
                    ff = 0;
                    for (int j = 0; j < 8; j++)
                    {
                        ff += (byte)(ffBit[j] << j);
                    }

                    gIO.FF = ff;
                    // TT starts at 0 and is replaced only by a successful type-code query or the
                    // fixed 0x18 for the listed families.
                    gIO.TT = 0;

                    if (this.SupportTypeCode)
                    {
                        cmdDbg = new CmdDebug("GetModuleTypeCode");
                        err = Protocol.GetModuleTypeCode(gIO, ref cmdDbg, ref tt);
                        if (err == Var.OK)
                        {
                            gIO.TT = tt;
                        }
                    }
                    else if ((gIO.module.ID.IndexOf("LC") >= 0) || (gIO.module.ID.IndexOf("iSN") >= 0) || (gIO.module.ID.IndexOf("DL") >= 0) || ((gIO.module.ID.IndexOf("SC") >= 0) && (gIO.module.ID.IndexOf("PIR") < 0)))
                    {
                        gIO.TT = 0x18;
                    }
                }

                // For 7080 models bit 2 of gIO.FF follows the gate-time setting: 1 sets it,
                // anything else clears it and keeps the other bits; for example 0x46 becomes 0x42.
                if (gIO.module.ID.IndexOf("7080") >= 0)
                {
                    short tempVal = 0;
                    cmdDbg = new CmdDebug("");
                    err = CFProtocol.GetFreqGateTime_CF(gIO, ref cmdDbg, ref tempVal);
                    if (err == Var.OK)
                    {
                        if (tempVal == 1)
                        {
                            gIO.FF |= 0x04;
                        }
                        else
                        {
                            gIO.FF &= 0xFB;
                        }
                    }
                }

                if (SupportDelayTime)
                {
                    this.GetDelayTime();
                }

                short reverseFlag = 0;
                // activated is false while the reverse-DO checkbox is set from the module and
                // becomes true afterwards; the checkbox follows the flag, 0 unchecked, anything
                // else checked.
                if (gIO.module.hasDIActive)
                {
                    this.activated = false;
                    if (gIO.module.ID.IndexOf("XV") >= 0)
                    {
                        cmdDbg = new CmdDebug("GetDOReverseFlag");
                        err = DIOProtocol.GetDOReverseFlag(gIO, ref cmdDbg, ref reverseFlag);
                        if (reverseFlag == 0)
                        {
                            this.ckRevDO.Checked = false;
                        }
                        else
                        {
                            this.ckRevDO.Checked = true;
                        }

                    }

                    this.activated = true;
                }

            }
            catch (Exception ex)
            {
                // Exceptions, including ones thrown by the control setters above, are only
                // reported; err keeps the value it had before the throw.
                EventCenter.Raise(ex.Message, "Exception at GetConfig");
            }

            return err;
        }
        #endregion

        #region Update Communication UI
        /// <summary>
        /// Fill the communication selection lists and set which controls can be changed.
        /// </summary>
        private void LoadUI()
        {
            try
            {
                #region ComboBox protocol selecting list
                // The list index and the protocol code match for 0 and 1, but code 3 sits at index
                // 2, which is why ShowInitCommUI and UpdateModuleConfig translate between 2 and 3.
                // Any supportedProtocol other than -1, 0, 1 or 3 adds no items.
                short protoVal = gIO.supportedProtocol;
                if (protoVal == -1 || protoVal == 0)
                {
                    cboProtocol.Items.Add(Var.protocolStr[0]);
                }
                else if (protoVal == 1)
                {
                    cboProtocol.Items.Add(Var.protocolStr[0]);
                    cboProtocol.Items.Add(Var.protocolStr[1]);
                }
                else if (protoVal == 3)
                {
                    cboProtocol.Items.Add(Var.protocolStr[0]);
                    cboProtocol.Items.Add(Var.protocolStr[1]);
                    cboProtocol.Items.Add(Var.protocolStr[3]);
                }
                #endregion

                if (!SupportDelayTime)
                {
                    this.txtDelayTime.Visible = false;
                    this.lbDelayTime.Visible = false;
                    this.lbms.Visible = false;
                }

                if (!SupportParity)
                {
                    this.cboParity.Enabled = false;
                }

                int i;

                // Baud list holds BaudRateSelection[10] down to [3], so list index i stands for
                // baud code 10 - i; code 6 is index 4.
                for (i = 10; i >= 3; i--)
                {
                    cboBaudrate.Items.Add(Var.BaudRateSelection[i].ToString());
                }
                cboChecksum.Items.Add(Var.checksumStr[0]);
                cboChecksum.Items.Add(Var.checksumStr[1]);

                // Four parity entries in the order None/1 stop, None/2 stop, Even, Odd, which the
                // parity switch in UpdateModuleConfig relies on.
                for (i = 0; i < 4; i++)
                {
                    cboParity.Items.Add(Var.parityS[i] + "-" + Var.parityString[i]);
                }

                // Local slot modules and the listed families cannot change communication settings
                // here, so all four lists and the address box are locked.
                if ((!gIO.isRemote && (gIO.slotLocate != -1)) || gIO.module.ID.IndexOf("SC") >= 0
                    || gIO.module.ID.Substring(0, 1) == "Z" || gIO.module.ID == "2060"
                    || gIO.module.ID.Substring(0, 2) == "XV" || gIO.module.ru87K)
                {
                    // Cannot change module protocol&baudrate inside slot module.
                    this.cboProtocol.Enabled = false;
                    this.cboBaudrate.Enabled = false;
                    this.cboParity.Enabled = false;
                    this.cboChecksum.Enabled = false;
                    // A module in a slot is shown with address 0.
                    if (this.SlotLocate >= 0)
                    {
                        this.txtAddress.Value = 0;
                    }
                    this.txtAddress.Enabled = false;

                    if (gIO.module.ru87K)
                    {
                        this.txtDelayTime.Enabled = false;
                    }
                }
                else if (gIO.isRemote)
                {
                    this.cboProtocol.Enabled = true;
                    this.cboBaudrate.Enabled = true;
                    this.cboParity.Enabled = true;
                    this.cboChecksum.Enabled = true;
                    this.txtAddress.Enabled = true;

                    // Remote modules start with protocol index 0, which ShowInitCommUI then
                    // selects for them.
                    this.gIO.wantSetProtocol = 0;
                }

                // The "Z" test comes first, so tZT IDs, which start with "t", reach the second
                // branch; IDs starting with "Z" get the software-configuration checkbox,
                // unchecked, and a fixed baud rate.
                if (gIO.module.ID.Substring(0, 1) == "Z")
                {
                    this.ckZTSoftware.Checked = false;
                    this.ckZTSoftware.Visible = true;
                    this.cboBaudrate.Enabled = false;
                }
                else if (gIO.module.ID.Substring(0, 3) == "tZT")
                {
                    this.cboBaudrate.Enabled = false;
                    this.cboParity.Enabled = false;
                }
                else
                {
                    this.ckZTSoftware.Visible = false;
                }

                // These three-character prefixes hide the response delay and lock the address; the
                // ID must have at least three characters or Substring throws, caught below.
                string modCode = gIO.module.ID.Substring(0, 3);
                if (modCode == "841" || modCode == "881" || modCode == "8KE" || modCode == "843" || modCode == "883" || modCode == "iP-")
                {
                    this.lbDelayTime.Visible = false;
                    this.txtDelayTime.Visible = false;
                    this.txtAddress.Enabled = false;
                }
                // Protocol is fixed for these models even when the other settings are editable.
                if (gIO.module.ID == "DDC6026" || gIO.module.ID == "DL10" || gIO.module.ID.IndexOf("tSL") >= 0)
                {
                    this.cboProtocol.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Load Communication UI failed ");
            }
        }

        /// <summary>
        /// Returns one FF bit as held in ffBit, 0 or 1, without a bounds check on index.
        /// </summary>
        public byte GetFFBit(int index)
        {
            return ffBit[index];
        }
        #endregion

        #region Update configure comm UI by using init command
        /// <summary>
        /// Selects the list entries that match gIO's current settings and captures them as the
        /// baseline indexes. Each assignment raises the change handlers, which for remote modules
        /// rewrite the stored MODULE_CONFIG command.
        /// </summary>
        private void ShowInitCommUI()
        {
            try
            {
                // Raises txtAddress_ValueChanged, which updates the hex label and, for remote
                // modules, the address pair of the stored command.
                txtAddress.Value = gIO.netAddress;

                #region Protocol
                if (gIO.isRemote)
                {
                    cboProtocol.SelectedIndex = gIO.wantSetProtocol;
                }
                else
                {
                    // Protocol code 3 is the third list entry, index 2; codes 0 and 1 map to their
                    // own index.
                    if (gIO.useProtocol == 3)
                    {
                        cboProtocol.SelectedIndex = 2;
                    }
                    else
                    {
                        cboProtocol.SelectedIndex = gIO.useProtocol;
                    }
                }
                protocolIndex = cboProtocol.SelectedIndex;
                // A protocol of 0 or below marks the communication labels with " (INIT*)".
                if (gIO.useProtocol <= 0)
                {
                    lbProtocol.Text = lbProtocol.Text + " (INIT*)";
                    lbBaudrate.Text = lbBaudrate.Text + " (INIT*)";
                    lbChecksum.Text = lbChecksum.Text + " (INIT*)";
                    lbParity.Text = lbParity.Text + " (INIT*)";
                }
                #endregion

                #region Baudrate
                // Baudrate
                cboBaudrate.SelectedIndex = 10 - gIO.useBaudrate;
                // The baud entry was chosen as 10 - useBaudrate, so code 10 is index 0 and code 3
                // is index 7; a code outside 3 to 10 throws ArgumentOutOfRangeException and skips
                // the rest of this method, including parity.
                baudrateIndex = cboBaudrate.SelectedIndex;
                #endregion

                #region Checksum
                // Raises cboChecksum_SelectedIndexChanged, which writes this index into ffBit[6].
                cboChecksum.SelectedIndex = gIO.useChecksum;

                // Baseline comes from bit 6 of FF, not from the list index, so a mismatch between
                // gIO.useChecksum and FF already counts as a checksum change; FF 0x40 gives 1.
                checksumIndex = (gIO.FF & 0x40) >> 6;
                #endregion

                #region Parity
                // Parity 0 with one stop bit is entry 0, with two stop bits entry 1; 2 is entry 2,
                // 1 is entry 3, and any other value falls back to entry 0.
                if (gIO.useParity == 0)
                {
                    if (gIO.useStopBit == 1)
                    {
                        cboParity.SelectedIndex = 0;
                    }
                    else
                    {
                        cboParity.SelectedIndex = 1;
                    }
                }
                else if (gIO.useParity == 2)
                {
                    cboParity.SelectedIndex = 2;
                }
                else if (gIO.useParity == 1)
                {
                    cboParity.SelectedIndex = 3;
                }
                else
                {
                    cboParity.SelectedIndex = 0;
                }
                parityIndex = cboParity.SelectedIndex;
                #endregion

                // ZT-2005 keeps baud and parity fixed whatever LoadUI decided.
                if (gIO.module.ID.IndexOf("ZT-2005") >= 0)
                {
                    this.cboBaudrate.Enabled = false;
                    this.cboParity.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "ShowCommunicationUI failed ");
            }
        }
        #endregion

        #region Update config

        /// <summary>
        /// Writes the panel's settings to the module and returns 13 when the DCON config command
        /// fails, 1 when the module needs a reset (after raising an IOConfig event), or Var.OK
        /// otherwise. DCON modules get one combined config command; Modbus modules get one command
        /// per setting. tt is the type code to write. Exceptions inside the try are reported and
        /// Var.OK is returned.
        /// </summary>
        public short UpdateModuleConfig(byte tt)
        {
            bool ResetModule = false;
            bool sendConfig = false;
            bool bSetConfig = false;
            bool baudChanged = false;
            bool protocolChanged = false;
            bool parityChanged = false;
            CmdDebug cmdDbg = new CmdDebug("Update Module Config");
            bool checksumChanged = false;
            byte parityCode = 0;
            byte protocolCode = 0;
            short err = 0;
            short tmpRes = 0;
            // Address and baud code come from the controls; list index 0 gives baud code 10.
            byte NetAddress = Convert.ToByte(txtAddress.Value);
            byte baudCode = (byte)(10 - cboBaudrate.SelectedIndex);


            // A changed RF power or network requests a reset before anything else is sent.
            if (needRFPower)
            {
                if (SetRFPower())
                {
                    ResetModule = true;
                }

                if (this.gIO.module.ID.Substring(0, 3) == "tZT")
                {
                    if (SetRFNetwork())
                    {
                        ResetModule = true;
                    }
                }
            }

            // Sets bit 6 from the checksum list and sums the eight bits into the FF byte sent to
            // the module; for example only bits 1 and 6 set gives 0x42.
            byte setFF = 0;
            SetFFBit(6, (byte)cboChecksum.SelectedIndex);
            for (int k = 0; k < 8; k++)
            {
                setFF += (byte)(ffBit[k] << k);
            }

            // Each flag is true when the selection differs from the baseline captured in
            // ShowInitCommUI.
            if (cboBaudrate.SelectedIndex != baudrateIndex)
            {
                baudChanged = true;
            }
            if (cboChecksum.SelectedIndex != checksumIndex)
            {
                checksumChanged = true;
            }
            if (cboParity.SelectedIndex != parityIndex)
            {
                parityChanged = true;
            }
            if (cboProtocol.SelectedIndex != protocolIndex)
            {
                protocolChanged = true;
            }

            // Runs before the try block; text that is not a number from -32768 to 32767, such as
            // empty or letters, sends no delay.
            short delayT;
            if (SupportDelayTime && Int16.TryParse(txtDelayTime.Text, out delayT))
            {
                SetDelayTime(delayT);
            }

            if (gIO.module.hasDIFilter)
            {
                SetDIFilter();
            }

            // Turns the parity entry back into parity and stop bits; an index of -1 keeps the
            // previous field values.
            switch (cboParity.SelectedIndex)
            {
                case 0:// None
                    this.useParity = 0;
                    this.useStopBit = 1;
                    break;
                case 1:// None
                    this.useParity = 0;
                    this.useStopBit = 2;
                    break;
                case 2:// Even
                    this.useParity = 2;
                    this.useStopBit = 1;
                    break;
                case 3:// Odd
                    this.useParity = 1;
                    this.useStopBit = 1;
                    break;
                default:
                    break;
            }
            // Two stop bits give code 1, otherwise none is 0, odd is 3 and even is 2; the code is
            // later shifted into the top two bits of the baud byte, so odd parity with baud code 6
            // sends 6 + (3 << 6) = 198 (0xC6).
            if (useStopBit == 2)
            {
                parityCode = 1;
            }
            else
            {
                switch (useParity)
                {
                    case 0:
                        parityCode = 0; 
                        break;
                    case 1:
                        parityCode = 3; 
                        break;
                    case 2:
                        parityCode = 2;
                        break;
                    default:
                        break;
                }
            }
            // List index 2 becomes protocol code 3 when the protocol changed; otherwise the code is the
            // list index as it stands.
            if (protocolChanged)
            {
                if (cboProtocol.SelectedIndex == 2)
                {
                    protocolCode = 3;
                }
                else
                {
                    protocolCode = (byte)cboProtocol.SelectedIndex;
                }
            }
            else
            {
                protocolCode = (byte)cboProtocol.SelectedIndex;
            }

            try
            {
                // DCON path: everything except a protocol change goes in one SetModuleConfig
                // command.
                if (useProtocol == 0)
                {
                    // Remote modules always send the config command and mark gIO.isINIT.
                    if (gIO.isRemote)
                    {
                        sendConfig = true;
                        gIO.isINIT = true;
                    }

                    // The 32-bit counter choice is written first, since it is a separate command
                    // not carried in the config byte.
                    if (gIO.module.support32BitDICounter)
                    {
                        Enable32BitDICnt();
                    }

                    cmdDbg = new CmdDebug("SetModuleConfig");
                    // With parity, baud and checksum unchanged the command uses type 11; otherwise
                    // type 1 and a reset is requested.
                    if (!parityChanged && !baudChanged && !checksumChanged)
                    {
                        cmdDbg.cmdType = 11;
                        sendConfig = true;
                    }
                    else
                    {
                        ResetModule = true;
                        sendConfig = true;
                        cmdDbg.cmdType = 1;
                    }

                    // A protocol change, or a pending eepSet_Protocol, is stored in
                    // wantSetProtocol for remote modules and sent as its own command for local
                    // ones.
                    if (protocolChanged || gIO.eepSet_Protocol != 0)
                    {
                        if (gIO.isRemote)
                        {
                            gIO.wantSetProtocol = protocolCode;
                        }
                        else
                        {
                            cmdDbg = new CmdDebug("SetModuleProtocol");
                            cmdDbg.cmdType = 1;
                            err = Protocol.SetModuleProtocol(gIO, ref cmdDbg, protocolCode);
                            if (err == Var.OK)
                            {
                                ResetModule = true;
                            }
                            else
                            {
                                // If the protocol command fails, the list goes back to the entry
                                // for gIO.useProtocol so the panel shows what the module still
                                // uses.
                                switch (gIO.useProtocol)
                                {
                                    case 0:
                                        cboProtocol.SelectedIndex = 0;
                                        break;
                                    case 1:
                                        cboProtocol.SelectedIndex = 1;
                                        break;
                                    case 3:
                                        cboProtocol.SelectedIndex = 2;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }

                    if (sendConfig)
                    {
                        // Models starting with "Z" and tZT models always send baud code 10,
                        // whatever the list shows, and always request a reset.
                        if (gIO.module.ID.Substring(0, 1) == "Z" || gIO.module.ID.Substring(0, 3) == "tZT")
                        {
                            baudCode = 10;
                            err = Protocol.SetModuleConfig(gIO, ref cmdDbg, NetAddress, tt, (byte)(baudCode + (parityCode << 6)), setFF);
                            ResetModule = true;

                        }
                        else
                            err = Protocol.SetModuleConfig(gIO, ref cmdDbg, NetAddress, tt, (byte)(baudCode + (parityCode << 6)), setFF);
                        // Any config-command failure ends the method with 13, before any reset
                        // event is raised.
                        if (err != Var.OK)
                        {
                            return 13;
                        }
                        // After a type-11 command ZT models need a reset only when tZT or in
                        // software configuration; other models adopt the new address and re-read
                        // their settings.
                        if (cmdDbg.cmdType == 11)
                        {
                            if (gIO.module.ID.Substring(0, 1) == "Z" || gIO.module.ID.Substring(0, 3) == "tZT")
                            {
                                if (gIO.module.ID.Substring(0, 3) == "tZT")
                                {
                                    ResetModule = true;
                                }
                                else if (this.ckZTSoftware.Checked == true)
                                {
                                    this.eepAddress = NetAddress;
                                    ResetModule = true;
                                }

                            }
                            else
                            {
                                // The new address must be in gIO before GetConfig, or the re-read
                                // would query the old address.
                                gIO.netAddress = NetAddress;
                                this.GetConfig(ref useTypeCode, ref useFF);
                                if (!gIO.isOffline)
                                {

                                    // Requests a reset when the address became 0 although a
                                    // nonzero one was sent; the name query below then overrides
                                    // this either way.
                                    if (gIO.netAddress == 0 && NetAddress != 0)
                                    {
                                        ResetModule = true;
                                    }
                                    string strModId = string.Empty;
                                    // A module that answers with its name at the new address needs
                                    // no reset and its ID is refreshed; no answer requests a
                                    // reset.
                                    tmpRes = Protocol.GetModuleName(gIO, ref strModId);
                                    if (tmpRes == Var.OK)
                                    {
                                        gIO.module.ID = strModId;
                                        ResetModule = false;
                                    }
                                    else
                                    {
                                        ResetModule = true;
                                    }
                                }
                                // Ends with gIO.TT and gIO.FF set to the values just sent,
                                // overriding whatever GetConfig read.
                                gIO.TT = tt;
                                gIO.FF = setFF;

                            }
                        }
                        else if (gIO.isRemote)
                        {
                            // Remote modules re-read and take type code and FF from the module's
                            // reply.
                            this.GetConfig(ref useTypeCode, ref useFF);
                            gIO.TT = useTypeCode;
                            gIO.FF = useFF;
                        }
                        else
                        {
                            ResetModule = true;
                        }
                    }

                    // Event type 6 carries the ZT configuration note and type 5 the text for the
                    // error code; both return 1 so the caller resets the module.
                    if (ResetModule)
                    {
                        if (ckZTSoftware.Checked)
                        {
                            EventCenter.OnIOConfigEvent(gIO, (int)ConfigGrade.zbConfig, DateTime.Now.ToString() + " :: " + cmdDbg.cmdName + "Cmd=" + cmdDbg.cmd + "; Rec=" + cmdDbg.rec
                            , "Error Code=" + err.ToString() + " (" + Var.ZTConfigInfo + ")");
                        }
                        else
                        {
                            EventCenter.OnIOConfigEvent(gIO, (int)ConfigGrade.possibleInitConfig, DateTime.Now.ToString() + " :: " + cmdDbg.cmdName + "Cmd=" + cmdDbg.cmd + "; Rec=" + cmdDbg.rec
                            , "Error Code=" + err.ToString() + " (" + Var.ErrorCodeStr[err] + ")");
                        }
                        return 1;
                    }
                    else
                    {
                        // Without a reset the settings are read back with the sent type code and
                        // FF as the ref arguments.
                        this.GetConfig(ref tt, ref setFF);
                    }
                }
                else
                {
                    #region Software WDT

                    // Modbus path: each setting has its own command, and a successful write clears
                    // a reset request raised earlier by the RF step.
                    if (gIO.module.ID == "7017" && Utility.ToFirmware(gIO.module.Firmware) >= 0xC104)
                    {
                        cmdDbg = new CmdDebug("SetSoftwareWDT");
                        err = AIProtocol.SetSoftWDT(gIO, ref cmdDbg, (short)ffBit[4]);
                        if (err == Var.OK)
                        {
                            ResetModule = false;
                        }
                    }

                    #endregion

                    #region Type code
                    // The type code is written only when it differs from gIO.TT, and gIO.TT
                    // follows only on success.
                    if (this.SupportTypeCode)
                    {
                        if (tt != gIO.TT)
                        {
                            cmdDbg = new CmdDebug("SetModuleType");
                            err = Protocol.SetModuleTypeCode(gIO, ref cmdDbg, tt);
                            if (err == Var.OK)
                            {
                                gIO.TT = tt;
                                ResetModule = false;
                            }
                        }
                    }
                    #endregion

                    #region Filter / fast mode

                    // Only filter (bit 5) and fast mode (bit 7) are sent, in their FF positions;
                    // for example both set gives 0xA0.
                    if ((gIO.module.aiCh > 0)
                        && (gIO.module.ID.IndexOf("LC") < 0)
                        && (gIO.module.ID.IndexOf("iSN") < 0)
                        && (gIO.module.ID.IndexOf("DL") < 0)
                        && (gIO.module.ID.IndexOf("SC") < 0)
                        && (gIO.module.ID.IndexOf("PIR") < 0)
                        && (gIO.module.ID.IndexOf("ZT-2005") < 0))
                    {

                        byte tmpVal = 0;
                        tmpVal = (byte)((ffBit[7] << 7) + (ffBit[5] << 5));

                        cmdDbg = new CmdDebug("SetFilterFastMode");
                        err = Protocol.SetModuleFF(gIO, ref cmdDbg, tmpVal);
                        if (err == Var.OK)
                        {
                            ResetModule = false;
                        }
                    }
                    #endregion

                    #region 7080 frequency counter
                    // For 7080 models bit 2 of ffBit is sent as the gate-time setting, matching
                    // how GetConfig maps it into FF.
                    if (gIO.module.ID.IndexOf("7080") >= 0)
                    {
                        SetFreqUpdate(ffBit[2]);
                    }
                    #endregion

                    #region 7024 slew rate
                    // Rebuilds the slew rate from bits 2 to 5, bit 2 least significant; bits 2 and
                    // 4 set give 1 + 4 = 5.
                    if (gIO.module.ID == "7024" || gIO.module.ID == "7024R")
                    {
                        byte slewRate = 0;
                        for (int t = 2; t < 6; t++)
                        {
                            slewRate += (byte)(ffBit[t] << (t - 2));
                        }
                        cmdDbg = new CmdDebug("SetFilterFastMode");
                        err = Protocol.SetModuleSlewRate(gIO, ref cmdDbg, slewRate);
                        if (err == Var.OK)
                        {
                            ResetModule = false;
                        }
                    }
                    #endregion

                    #region Reverse DO
                    // After a successful write the flag is read back so the checkbox shows what
                    // the module kept.
                    if (gIO.module.ID.IndexOf("XV") >= 0)
                    {
                        cmdDbg = new CmdDebug("SetDOReverseFlag");
                        if (this.ckRevDO.Checked)
                        {
                            err = DIOProtocol.SetDOReverseFlag(gIO, ref cmdDbg, 1);
                        }
                        else
                        {
                            err = DIOProtocol.SetDOReverseFlag(gIO, ref cmdDbg, 0);
                        }
                        if (err == Var.OK)
                        {
                            short tempVal = 0;

                            cmdDbg = new CmdDebug("GetDOReverseFlag");
                            err = DIOProtocol.GetDOReverseFlag(gIO, ref cmdDbg, ref tempVal);
                            if (tempVal == 0)
                            {
                                this.ckRevDO.Checked = false;
                            }
                            else
                            {
                                this.ckRevDO.Checked = true;
                            }
                        }
                    }
                    #endregion

                    #region DI counter
                    if (gIO.module.support32BitDICounter)
                    {
                        Enable32BitDICnt();
                    }
                    #endregion

                    // The data format is sent inverted from bit 1: bit 1 = 0 sends 0x01 and bit 1
                    // = 1 sends 0x00, matching how GetConfig decoded it; the command is followed
                    // by a 100 ms pause.
                    if (SupportModbusEngineer)
                    {
                        #region Modbus Data Format

                        if ((gIO.module.ID.IndexOf("LC22") < 0)
                            || (gIO.module.ID.IndexOf("DL") >= 0)
                            || (gIO.module.ID.IndexOf("SC") >= 0)
                            || (gIO.module.ID.IndexOf("PIR") >= 0))
                        {
                            cmdDbg = new CmdDebug("SetModbusDataFormat");
                            if (ffBit[1] == 0)
                            {
                                err = Protocol.SetModbusDataFormat(gIO, ref cmdDbg, 0x01);
                            }
                            if (ffBit[1] == 1)
                            {
                                err = Protocol.SetModbusDataFormat(gIO, ref cmdDbg, 0x00);
                            }

                            if (err == Var.OK)
                            {
                                ResetModule = false;
                            }
                        }
                        System.Threading.Thread.Sleep(100);
                        #endregion
                    }

                    #region Modbus address

                    // Models not starting with "Z", "2" or "tZT" change the address and keep going
                    // without a reset; gIO.netAddress follows only on success.
                    if (gIO.module.ID.Substring(0, 1) != "Z" && gIO.module.ID.Substring(0, 1) != "2" && gIO.module.ID.Substring(0, 3) != "tZT")
                    {
                        if (NetAddress != gIO.netAddress)
                        {
                            cmdDbg = new CmdDebug("SetModbusAddress");
                            err = Protocol.SetModbusAddress(gIO, ref cmdDbg, NetAddress);
                            if (err == Var.OK)
                            {
                                gIO.netAddress = NetAddress;
                                ResetModule = false;
                                Document.TLog("mustReset", "SetAdd Not tZT and reset false");

                                // 701816 models get the type code written again at the new
                                // address.
                                if (gIO.module.ID.IndexOf("701816") >= 0)
                                {
                                    cmdDbg = new CmdDebug("SetModuleType");
                                    err = Protocol.SetModuleTypeCode(gIO, ref cmdDbg, tt);
                                    if (err == Var.OK)
                                    {
                                        gIO.TT = tt;
                                        ResetModule = false;
                                    }
                                }
                            }
                        }
                    }
                    else if (gIO.module.ID.Substring(0, 1) == "Z" || gIO.module.ID.Substring(0, 1) == "2" || gIO.module.ID.Substring(0, 3) == "tZT")
                    {
                        // For "Z", "2" and tZT models a new address needs a reset only in ZT
                        // software configuration or on tZT; otherwise the write is made but
                        // nothing else follows.
                        if (NetAddress != gIO.netAddress)
                        {
                            cmdDbg = new CmdDebug("SetModbusAddress");
                            err = Protocol.SetModbusAddress(gIO, ref cmdDbg, NetAddress);
                            if (err == Var.OK)
                            {
                                if ((this.ckZTSoftware.Checked == true) || (gIO.module.ID.Substring(0, 3) == "tZT"))
                                {
                                    ResetModule = true;

                                    this.eepAddress = NetAddress;
                                    gIO.netAddress = NetAddress;
                                    EventCenter.OnIOConfigEvent(gIO, (int)ConfigGrade.zbConfig, DateTime.Now.ToString() + " :: " + cmdDbg.cmdName + "Cmd=" + cmdDbg.cmd + "; Rec=" + cmdDbg.rec
                                    , "Error Code=" + err.ToString() + " (" + Var.ZTConfigInfo + ")");
                                }
                            }
                        }
                    }
                    #endregion

                    // Parity, baud and protocol go together in one communication command; a
                    // checksum change alone is not sent on this path.
                    if ((parityChanged) || (baudChanged) || (protocolChanged))
                    {
                        bSetConfig = true;
                    }

                    if (bSetConfig)
                    {
                        cmdDbg = new CmdDebug("SetCommunicationPara");
                        if (gIO.module.ID.Substring(0, 1) == "Z" || gIO.module.ID.Substring(0, 3) == "tZT")
                        {
                            baudCode = 10;
                        }
                        // Before that command the timeout becomes 1000, two retries are allowed
                        // and the method waits 2000 ms; these gIO values stay set afterwards.
                        gIO.useTimeout = 1000; 
                        Thread.Sleep(2000);
                        gIO.retry = 2;
                        // Success and failure both request a reset; failure also reports the
                        // current address through EventCenter.UpdateAddress and raises an event
                        // with the error text.
                        err = Protocol.SetCommunicationPara(gIO, ref cmdDbg, baudCode, parityCode, protocolCode);
                        if (err == Var.OK)
                        {
                            ResetModule = true;
                            
                        }
                        else
                        {
                            ResetModule = true;
                            EventCenter.UpdateAddress((byte)gIO.netAddress);
                            EventCenter.OnIOConfigEvent(gIO, (int)ConfigGrade.possibleInitConfig, DateTime.Now.ToString() + " :: " + cmdDbg.cmdName + "Cmd=" + cmdDbg.cmd + "; Rec=" + cmdDbg.rec
                                , "Error Code=" + err.ToString() + " (" + Var.ErrorCodeStr[err] + ")");
                        }
                    }
                }
                // Both paths end here unless they returned early; a pending reset returns 1,
                // otherwise the settings are read back and Var.OK is returned.
                if (ResetModule)
                {
                    EventCenter.OnIOConfigEvent(gIO, (int)ConfigGrade.possibleInitConfig, DateTime.Now.ToString() + " :: " + cmdDbg.cmdName + "Cmd=" + cmdDbg.cmd + "; Rec=" + cmdDbg.rec
                        , "Error Code=" + err.ToString() + " (" + Var.ErrorCodeStr[err] + ")");

                    return 1;
                }
                else
                {
                    this.GetConfig(ref tt, ref setFF);
                    return Var.OK;
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at UpdateModuleConfig");
            }
            return Var.OK;
        }

        /// <summary>
        /// Reads the 32-bit counter setting into dioConfig[2] and selects list entry 0 (16-bit) or
        /// 1 (32-bit) by its value.
        /// </summary>
        private void Get32BitConfig()
        {
            CmdDebug cmdDbg = new CmdDebug("");
            short tempVal = 0;
            short err = DIOProtocol.Get32BitEnVal(gIO, ref cmdDbg, ref tempVal);
            if (err == Var.OK)
            {
                gIO.module.dioConfig[2] = (Byte)tempVal;
                this.cboEnable32BitDICnt.SelectedIndex = tempVal;
            }
        }

        /// <summary>
        /// Sends the selected list index as the enable value, so -1 is sent when nothing is
        /// selected, then reads it back on success.
        /// </summary>
        private void Enable32BitDICnt()
        {
            CmdDebug cmdDbg = new CmdDebug("");
            short err = DIOProtocol.EnableDI32BitCnt(gIO, ref cmdDbg, (short)this.cboEnable32BitDICnt.SelectedIndex);
            if (err == Var.OK)
            {
                Get32BitConfig();
            }
        }

        /// <summary>
        /// Sets which communication controls can be edited from the module's DIP switch states, one
        /// byte per switch, and returns whether software configuration applies. LC/SC,
        /// LC305/LC291/iSN101 and PIR models each test one switch; other models sum the first five.
        /// Checksum stays locked whenever the protocol is above 0.
        /// </summary>
        public bool UpdateZTSoftwareConfig(byte[] dipArray)
        {
            int val = 0;
            if (gIO.module.ID == "LC221" || gIO.module.ID == "LC223" || gIO.module.ID == "LC104" || gIO.module.ID == "SC4104" || gIO.module.ID == "SC6104")
            {
                // Switch 1 set means editable, except baud, which stays locked for this group.
                if (dipArray[1] == 1)
                {
                    this.cboBaudrate.Enabled = false;
                    this.cboParity.Enabled = true;
                    this.cboProtocol.Enabled = true;
                    this.txtAddress.Enabled = true;
                    if (gIO.useProtocol > 0)
                    {
                        this.cboChecksum.Enabled = false;
                    }
                    else
                    {
                        this.cboChecksum.Enabled = true;
                    }
                    return true;
                }
                else
                {
                    this.txtAddress.Enabled = false;
                    this.cboBaudrate.Enabled = false;
                    this.cboParity.Enabled = false;
                    this.cboProtocol.Enabled = false;
                    this.cboChecksum.Enabled = false;
                    return false;
                }
            }
            else if (gIO.module.ID == "LC305" || gIO.module.ID == "LC291" || gIO.module.ID == "iSN101")
            {
                // Switch 2 set means all four lists and the address are editable.
                if (dipArray[2] == 1)
                {
                    this.cboBaudrate.Enabled = true;
                    this.cboParity.Enabled = true;
                    this.cboProtocol.Enabled = true;
                    this.txtAddress.Enabled = true;
                    if (gIO.useProtocol > 0)
                    {
                        this.cboChecksum.Enabled = false;
                    }
                    else
                    {
                        this.cboChecksum.Enabled = true;
                    }
                    return true;
                }
                else
                {
                    this.txtAddress.Enabled = false;
                    this.cboBaudrate.Enabled = false;
                    this.cboParity.Enabled = false;
                    this.cboProtocol.Enabled = false;
                    this.cboChecksum.Enabled = false;
                    return false;
                }
            }
            else if (gIO.module.ID == "PIR130" || gIO.module.ID == "PIR230E")
            {
                // Only switch 5 is tested and both branches return, so the first pass of the loop
                // decides.
                for (int i = 0; i < 4; i++)
                {
                    if (dipArray[5] == 1)
                    {
                        this.cboBaudrate.Enabled = true;
                        this.cboParity.Enabled = true;
                        this.cboProtocol.Enabled = true;
                        this.txtAddress.Enabled = true;
                        if (gIO.useProtocol > 0)
                        {
                            this.cboChecksum.Enabled = false;
                        }
                        else
                        {
                            this.cboChecksum.Enabled = true;
                        }
                        return true;
                    }
                    else
                    {
                        this.txtAddress.Enabled = false;
                        this.cboBaudrate.Enabled = false;
                        this.cboParity.Enabled = false;
                        this.cboProtocol.Enabled = false;
                        this.cboChecksum.Enabled = false;
                        return false;
                    }
                }
            }
            else
            {
                // Sums switches 0 to 4 into a bit value; for example {0,1,0,0,0} gives 2, which
                // selects hardware configuration, and only all-zero gives 0.
                for (int i = 0; i < 5; i++)
                {
                    val += dipArray[i] << i; // V4.0 DIP->0 is SoftWare Configuration; DIP->1 is Hardware Configuration
                }
                // All switches clear: software configuration is forced, shown ticked and locked;
                // IDs containing "Z" still keep baud and parity fixed.
                if (val == 0)
                {
                    txtAddress.Enabled = true;
                    ckZTSoftware.Checked = true;
                    ckZTSoftware.Enabled = false;
                    this.isHardWareConfig = false;
                    if (gIO.module.ID.IndexOf("Z") >= 0)
                    {
                        this.cboBaudrate.Enabled = false;
                        this.cboParity.Enabled = false;
                    }
                    else
                    {
                        this.cboBaudrate.Enabled = true;
                        this.cboParity.Enabled = true;
                    }
                    this.cboProtocol.Enabled = true;
                    this.txtAddress.Enabled = true;
                    if (gIO.useProtocol > 0)
                    {
                        this.cboChecksum.Enabled = false;
                    }
                    else
                    {
                        this.cboChecksum.Enabled = true;
                    }
                }
                else
                {
                    // Any switch set: hardware configuration, and the checkbox decides which
                    // address the box shows, the stored eepAddress when ticked and the
                    // connection's useNetAddress when not, each loaded once per switch.
                    this.isHardWareConfig = true;
                    ckZTSoftware.Enabled = true;
                    if (ckZTSoftware.Checked)
                    {
                        this.hardConfigChanged = false;
                        if (!this.softConfigChanged)
                        {
                            this.softConfigChanged = true;
                            this.txtAddress.Value = this.eepAddress;
                        }
                        txtAddress.Enabled = true;
                    }
                    else
                    {
                        this.softConfigChanged = false;
                        txtAddress.Enabled = false;
                        if (!this.hardConfigChanged)
                        {
                            this.hardConfigChanged = true;
                            this.txtAddress.Value = this.useNetAddress;
                        }
                    }
                }
            }
            return ckZTSoftware.Checked;
        }

        /// <summary>
        /// Sends the gate-time value for 7080 models; the result code is not used.
        /// </summary>
        private void SetFreqUpdate(byte t)
        {
            CmdDebug cmdDbg = new CmdDebug("");
            CFProtocol.SetFreqGateTime_CF(gIO, ref cmdDbg, t);
        }
        #endregion

        #region Delaytime
        /// <summary>
        /// Returns 0 without sending when delay is not supported; otherwise writes the delay, waits
        /// 5 ms and reads it back into the text box, returning the write's result.
        /// </summary>
        public short SetDelayTime(short delayT)
        {
            if (!SupportDelayTime)
            {
                return 0;
            }
            short err = -1;
            CmdDebug cmdDbg = new CmdDebug("SetDelayTime");
            err = Protocol.SetResponseDelayTime(gIO, ref cmdDbg, delayT);
            Thread.Sleep(5);
            this.GetDelayTime();
            return err;
        }

        /// <summary>
        /// Shows the read value even when the read fails, in which case the box shows 0.
        /// </summary>
        private short GetDelayTime()
        {
            short DelayT = 0;
            if (!SupportDelayTime)
            {
                return 0;
            }
            short err = -1;
            CmdDebug cmdDbg = new CmdDebug("GetDelayTime");
            err = Protocol.GetResponseDelayTime(gIO, ref cmdDbg, ref DelayT);
            txtDelayTime.Text = DelayT.ToString();
            return err;
        }
        #endregion

        /// <summary>
        /// Pass-through of the interface and port stored in gIO.
        /// </summary>
        public short CommunicationInterface
        {
            get { return gIO.useInterface; }
        }

        public short Comport
        {
            get { return gIO.usePort; }
        }

        /// <summary>
        /// Collects name and text of every labelled control under parentControls, including tab
        /// pages and their children, and saves the pairs as the English set for this module ID. At
        /// the top level ComboBox, TextBox and ListBox are skipped; inside tab pages NumericUpDown
        /// is skipped as well. Controls with empty text are not saved, though tab pages are saved
        /// whatever their text.
        /// </summary>
        public void SaveUILanguage(Control.ControlCollection parentControls)
        {
            string name = string.Empty;
            string text = string.Empty;
            ArrayList controlsName = new ArrayList();
            ArrayList controlsText = new ArrayList();
            try
            {
                for (int i = 0; i < parentControls.Count; i++)
                {
                    Control ctrl = parentControls[i];
                    if (ctrl is ComboBox || ctrl is TextBox)
                    {
                        continue;
                    }

                    if (ctrl is TabControl)
                    {
                        TabControl tabCtrl = (TabControl)ctrl;
                        for (int j = 0; j < tabCtrl.TabPages.Count; j++)
                        {
                            name = tabCtrl.TabPages[j].Name;
                            text = tabCtrl.TabPages[j].Text;
                            controlsName.Add(name);
                            controlsText.Add(text);
                            foreach (Control c in tabCtrl.TabPages[j].Controls)
                            {
                                if (c is ComboBox || c is TextBox || c is NumericUpDown || c is ListBox)
                                {
                                    continue;
                                }
                                name = c.Name.ToString();
                                text = c.Text;
                                if (text != "" && text != null)
                                {
                                    controlsName.Add(name);
                                    controlsText.Add(text);
                                }
                            }
                        }
                    }
                    else if (ctrl is ListBox)
                    {
                        continue;
                    }
                    else
                    {
                        name = ctrl.Name.ToString();
                        text = ctrl.Text;
                        if (text != "" && text != null)
                        {
                            controlsName.Add(name);
                            controlsText.Add(text);
                        }
                    }
                }
                Document.SaveUILanguage(gIO.module.ID, "English", controlsName, controlsText, false);
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at SaveUILanguage");
            }
        }

        public void LoadUILanguage(Control.ControlCollection parentControls)
        {
            ArrayList controlsName = new ArrayList();
            ArrayList controlsText = new ArrayList();
            try
            {
                // Loads name/text pairs for this module ID and the current language; nothing
                // changes when the load fails.
                bool loadOK = Document.LoadLanguage(gIO.module.ID, Utility.UseLanguage, ref controlsName, ref controlsText);
                if (loadOK)
                {
                    for (int i = 0; i < parentControls.Count; i++)
                    {
                        Control ctrl = parentControls[i];
                        if (ctrl is ComboBox)
                        {
                            continue;
                        }

                        if (ctrl is TabControl)
                        {
                            TabControl tabCtrl = (TabControl)ctrl;
                            for (int j = 0; j < tabCtrl.TabPages.Count; j++)
                            {
                                for (int k = 0; k < controlsName.Count; k++)
                                {
                                    // Matches by control name and takes the first pair found, so a
                                    // duplicate name later in the list is ignored.
                                    if (tabCtrl.TabPages[j].Name == (string)controlsName[k])
                                    {
                                        tabCtrl.TabPages[j].Text = (string)controlsText[k];
                                        break;
                                    }
                                }

                                foreach (Control c in tabCtrl.TabPages[j].Controls)
                                {
                                    if (c is ComboBox || c is TextBox || c is NumericUpDown || c is ListBox)
                                    {
                                        continue;
                                    }
                                    for (int k = 0; k < controlsName.Count; k++)
                                    {
                                        if (c.Name == (string)controlsName[k])
                                        {
                                            c.Text = (string)controlsText[k];
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else if (ctrl is ListBox)
                        {
                            continue;
                        }
                        else
                        {
                            for (int j = 0; j < controlsName.Count; j++)
                            {
                                if (ctrl.Name == (string)controlsName[j])
                                {
                                    ctrl.Text = (string)controlsText[j];
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at LoadUILanguage");
            }
        }

        /// <summary>
        /// Slot index from gIO; LoadUI shows address 0 when it is 0 or above.
        /// </summary>
        public short SlotLocate
        {
            get { return gIO.slotLocate; }
        }

        /// <summary>
        /// Keeps ffBit[6] and, for remote modules, the FF pair of the stored command in step with
        /// the checksum list.
        /// </summary>
        private void cboChecksum_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetFFBit(6, (byte)cboChecksum.SelectedIndex);
        }

        /// <summary>
        /// Shows the address in hex, for example 31 gives "[1FH]", and for remote modules replaces
        /// the first hex pair of the stored MODULE_CONFIG data.
        /// </summary>
        private void txtAddress_ValueChanged(object sender, EventArgs e)
        {
            lbHex.Text = String.Format("[{0:X2}H]", Convert.ToInt16(txtAddress.Value.ToString()));

            string tmpStr=String.Format("{0:X2}",Convert.ToInt16(txtAddress.Value.ToString()));
            int index = -1;
            string TmpCmd = string.Empty;
            if (gIO.isRemote)
            {
                TmpCmd = OffLineIO.GetCmd(gIO.slotLocate, "MODULE_CONFIG", ref index);
                if (index != -1)
                {

                    // Takes the eight hex characters after the first two of the stored command and
                    // keeps characters 2 to 7 after the new address pair; if no command exists
                    // index stays -1 and nothing is written.
                    string m_config = TmpCmd.Substring(2,8);
                    m_config = tmpStr + m_config.Substring(2, 6);
                    OffLineIO.SetCmd(gIO, gIO.netAddress, gIO.slotLocate, ref index, "25", "MODULE_CONFIG", m_config);
                }
            }
        }

        /// <summary>
        /// Stores one bit (indexes 8 and up are not stored), rebuilds FF from bits 0 to 7 and, for
        /// remote modules, replaces the last hex pair of the stored MODULE_CONFIG data, for example
        /// bits 1 and 6 give "42".
        /// </summary>
        public void SetFFBit(int index, byte Val)
        {
            if (index < 8)
            {
                ffBit[index] = Val;
            }
            byte FFTmp = 0;
            for (int i = 0; i < 8; i++)
            {
                FFTmp += (byte)(ffBit[i] << i);
            }
            index = -1;
            string TmpCmd = string.Empty;
            if (gIO.isRemote)
            {
                TmpCmd = OffLineIO.GetCmd(gIO.slotLocate, "MODULE_CONFIG", ref index);
                if (index != -1)
                {
                    string m_config = TmpCmd.Substring(2, 8);
                    m_config = m_config.Substring(0, 6) + FFTmp.ToString("X2");
                    OffLineIO.SetCmd(gIO, gIO.netAddress, gIO.slotLocate, ref index, "25", "MODULE_CONFIG", m_config);
                }
            }
        }

        /// <summary>
        /// Index 2 and above becomes protocol code 3; remote modules also announce the new list
        /// index, not the code, through EventCenter.
        /// </summary>
        private void cboProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboProtocol.SelectedIndex > 1)
            {
                this.gIO.wantSetProtocol = 3;
            }
            else
            {
                this.gIO.wantSetProtocol = (short)cboProtocol.SelectedIndex;
            }
            if (gIO.isRemote)
            {
                EventCenter.OnProtocolChanged(cboProtocol.SelectedIndex);
            }
        }

        /// <summary>
        /// Baud code is 10 minus the list index and goes into characters 4 and 5 of the stored
        /// data, for example index 4 gives "06"; the parity bits are not included here, while the
        /// parity handler writes the same pair with them.
        /// </summary>
        private void cboBaudrate_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = -1;
            string TmpCmd = string.Empty;
            int iBaud = 10 - cboBaudrate.SelectedIndex;
            if (gIO.isRemote)
            {
                TmpCmd = OffLineIO.GetCmd(gIO.slotLocate, "MODULE_CONFIG", ref index);
                if (index != -1)
                {

                    string m_config = TmpCmd.Substring(2, 8);
                    m_config = m_config.Substring(0, 4) + iBaud.ToString("X2") + m_config.Substring(6, 2);
                    OffLineIO.SetCmd(gIO, gIO.netAddress, gIO.slotLocate, ref index, "25", "MODULE_CONFIG", m_config);
                }
            }
        }

        /// <summary>
        /// For remote modules only, turns the parity entry into the two-bit code and writes baud
        /// code plus code &lt;&lt; 6 into characters 4 and 5 of the stored data; odd parity with
        /// index 4 gives 6 + 192 = "C6".
        /// </summary>
        private void cboParity_SelectedIndexChanged(object sender, EventArgs e)
        {
            byte parityCode = 0;
            byte bBaud=0;
            int index = -1;
            string TmpCmd = string.Empty;
                if (gIO.isRemote)
                {
                    switch (cboParity.SelectedIndex)
                    {
                        case 0:// None
                            this.useParity = 0;
                            this.useStopBit = 1;
                            break;
                        case 1:// None
                            this.useParity = 0;
                            this.useStopBit = 2;
                            break;
                        case 2:// Even
                            this.useParity = 2;
                            this.useStopBit = 1;
                            break;
                        case 3:// Odd
                            this.useParity = 1;
                            this.useStopBit = 1;
                            break;
                        default:
                            break;
                    }
                    if (useStopBit == 2)
                    {
                        parityCode = 1;
                    }
                    else
                    {
                        switch (useParity)
                        {
                            case 0:
                                parityCode = 0;
                                break;
                            case 1:
                                parityCode = 3;
                                break;
                            case 2:
                                parityCode = 2;
                                break;
                            default:
                                break;
                        }
                    }
                    int iBaud = 10 - cboBaudrate.SelectedIndex;
                    bBaud = (byte)(iBaud + (parityCode << 6));
                TmpCmd = OffLineIO.GetCmd(gIO.slotLocate, "MODULE_CONFIG", ref index);
                if (index != -1)
                {
                    string m_config = TmpCmd.Substring(2, 8);
                    m_config = m_config.Substring(0, 4) + bBaud.ToString("X2") + m_config.Substring(6, 2);
                    OffLineIO.SetCmd(gIO, gIO.netAddress, gIO.slotLocate, ref index, "25", "MODULE_CONFIG", m_config);
                }
                
            }
        }

        /// <summary>
        /// For remote modules with delay support, raises Var.waitFlag and writes the typed delay
        /// only when Var.waitReady returns true, then clears the flag; text that is not a number,
        /// such as an empty box, writes nothing.
        /// </summary>
        private void txtDelayTime_TextChanged(object sender, EventArgs e)
        {
            if (gIO.isRemote && SupportDelayTime)
            {
                Var.waitFlag = true;
                short delayT;
                if (Var.waitReady() && Int16.TryParse(txtDelayTime.Text, out delayT))
                {
                    SetDelayTime(delayT);
                }
                Var.waitFlag = false;
            }
        }

        private void cboEnable32BitDICnt_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Hides the inherited parameterless Dispose; it only passes hBitmap to gdi32 DeleteObject.
        /// </summary>
        public void Dispose()
        {
            DeleteObject(hBitmap);
        }

        private void ckRevDO_CheckStateChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Keeps the hex label in step with the PAN spinner, for example 7 gives "[0007h]".
        /// </summary>
        private void txtPANID_ValueChanged(object sender, EventArgs e)
        {
            int pan = Convert.ToInt32(this.txtPANID.Value);
            this.lbPanHex.Text = "[" + pan.ToString("X4") + "h]";
        }

        private void ConfigCtrl_Click(object sender, EventArgs e)
        {

        }
    }
}
