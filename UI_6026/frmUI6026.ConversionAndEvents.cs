/*
 * Converts analog output values between raw module counts, milliamps or volts, percent of range
 * and integers scaled by 1000, and handles this form's configuration, event-log and lifecycle
 * events. Every conversion reduces the type code modulo 48, so codes 0x00–0x05 and 0x30–0x35
 * select the same range. The module ID picks a 12-bit (0–4095), 14-bit (0–16383) or 16-bit
 * (0–65535) count span. GetAOTypeSlew reads one channel's range and slew code from the device and
 * syncs that channel's row of controls. Device-facing handlers set Var.waitFlag and proceed only
 * when Var.waitReady allows. Activation starts timer1, and Closing clears the run flags.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LANNOTRA
{
    public partial class frmUI6026 : System.Windows.Forms.Form
    {
        #region Private Data
        /// <summary>
        /// Static, so one value is shared by every instance of this form.
        /// </summary>
        private static uint channelStatus = 0;
        #endregion

        /// <summary>
        /// Initial Current Output Type and Slew Rate
        /// </summary>
        /// <param name="chIndex">Channel Index</param>
        private void GetAOTypeSlew(short chIndex)
        {
            short err = 0;
            byte typeCode = 0;	// rang
            byte slewCode = 0;	// slew rate
            bool confMatch = false;
            short count = 0;
            byte byTypeCode = 0;
            byte byIndex = 0;

            // These arrays map a channel index to its controls, so chIndex must be 0–15. A larger
            // index throws, and the catch below reports it.
            ComboBox[] cboList = { cboAOT0, cboAOT1, cboAOT2, cboAOT3, cboAOT4, cboAOT5, cboAOT6, cboAOT7,
									 cboAOT8, cboAOT9, cboAOT10, cboAOT11, cboAOT12, cboAOT13, cboAOT14, cboAOT15 };
            ComboBox[] slewList = { cboSlew0, cboSlew1, cboSlew2, cboSlew3, cboSlew4, cboSlew5, cboSlew6, cboSlew7,
									  cboSlew8, cboSlew9, cboSlew10, cboSlew11, cboSlew12, cboSlew13, cboSlew14, cboSlew15 };
            Button[] bAOList = { bAO0, bAO1, bAO2, bAO3, bAO4, bAO5, bAO6, bAO7, bAO8, bAO9, bAO10, bAO11, bAO12, bAO13, bAO14, bAO15 };
            Button[] bClrList = { bClr0, bClr1, bClr2, bClr3, bClr4, bClr5, bClr6, bClr7, bClr8, bClr9, bClr10, bClr11, bClr12, bClr13, bClr14, bClr15 };

            try
            {
                // actived stays false while the controls are changed here. If an exception is
                // thrown, it is not set back to true.
                actived = false;

                CmdDebug cmd = new CmdDebug("GetChTypeSlew_" + chIndex.ToString());
                err = AOProtocol.GetAOTypeSlew(this.gIO, ref cmd, chIndex, ref typeCode, ref slewCode);
                if (err == 0)
                {
                    // Type code 0x0f puts the channel in DI mode. Slew and output controls are
                    // disabled, only Clear stays usable, and the channel's DIEnBit flag is set.
                    if (typeCode == 0x0f)	// DI Enable
                    {
                        slewList[chIndex].Enabled = false;	// Slew Rate
                        bAOList[chIndex].Enabled = false;
                        bClrList[chIndex].Enabled = true;
                        DIEnBit[chIndex] = 1;
                    }
                    else
                    {
                        slewList[chIndex].Enabled = true;
                        cboList[chIndex].Enabled = true;
                        bAOList[chIndex].Enabled = true;
                        bClrList[chIndex].Enabled = false;
                        DIEnBit[chIndex] = 0;


                        if (typeCode < 0x05)
                            byIndex = (byte)(typeCode + 0x30);
                        else
                            byIndex = typeCode;


                        // The slew list is rebuilt on every read because current and voltage
                        // ranges use different slew-rate texts. Both sources supply 16 entries.
                        slewList[chIndex].Items.Clear();

                        // Because of the modulo, codes 0x00, 0x01, 0x30 and 0x31 are treated as
                        // current ranges and take the current slew list. All other codes take the
                        // voltage list.
                        if ((typeCode % 48) < 0x02)
                            for (count = 0; count < 16; count++)
                                slewList[chIndex].Items.Add(Var.gsSlewRate_Current[count]);
                        else
                            for (count = 0; count < 16; count++)
                                slewList[chIndex].Items.Add(Var.gsSlewRate_Voltage[count]);

                        useChAOTypeCode[chIndex] = typeCode;

                        // Setting SelectedIndex to a slew code of 16 or more throws, because the
                        // list holds only 16 entries.
                        slewList[chIndex].SelectedIndex = slewCode;
                    }

                    // Each range item's text carries the type code as two hex digits at character
                    // positions 1 and 2. The loop does not break, so if several items match, the
                    // last one stays selected.
                    for (count = 0; count < cboList[chIndex].Items.Count; count++)
                    {
                        byTypeCode = Convert.ToByte(cboList[chIndex].Items[count].ToString().Substring(1, 2), 16);

                        if (byTypeCode == typeCode)
                        {
                            cboList[chIndex].SelectedIndex = count;
                            confMatch = true;
                        }
                    }
                    // No matching item means the device reports a range that this form's list does
                    // not offer.
                    if (confMatch == false)
                        MessageBox.Show(this.gIO.module.ID + "has not channel type " + string.Format("{0:X2}h", typeCode), "Error");
                }

                actived = true;
            }
            catch (Exception ex)
            {
                // Exceptions are reported through EventCenter and not rethrown.
                EventCenter.Raise(ex.Message, "Exception at GetChTypeSlew");
            }

        }
        /// <summary>
        /// Transform to AO Float Data
        /// </summary>
        /// <param name="typeCode"></param>
        /// <param name="rawData"></param>
        /// <returns></returns>
        private float ToAOFloat(short typeCode, int rawData)
        {
            float resultData = 0;
            switch (typeCode % 48)
            {
                // Unipolar ranges cast the count to ushort, so any higher bits are dropped before
                // scaling. The ID tests choose the span: IDs containing 7021 or 7022, or exactly
                // 87028C, use 4095. IDs containing 7024, other than those containing 24C or 24U
                // and 97024 itself, use 16383. All others use 65535.
                case 0x00:

                    // -8: 0 ~20mA     -24: 0 ~ 20mA
                    if (ID.IndexOf("7021") >= 0 || ID.IndexOf("7022") >= 0 || ID == "87028C")
                        aoHexToFloat((ushort)rawData, 0, 4095, 0, 20, out resultData);
                    else if (ID.IndexOf("7024") >= 0 && (ID.IndexOf("24C") < 0) && (ID.IndexOf("24U") < 0) && (ID != "97024"))
                        aoHexToFloat((ushort)rawData, 0, 16383, 0, 20, out resultData);
                    else
                        aoHexToFloat((ushort)rawData, 0, 65535, 0, 20, out resultData);
                    break;
                // Example for the 4–20 mA range on a 12-bit module: raw 2048 gives 20 − 16 × (4095
                // − 2048) / 4095 = 20 − 7.998, which is 12.002 mA.
                case 0x01:
                    // -8: 4 ~20mA     -24: 4 ~ 20mA
                    if (ID.IndexOf("7021") >= 0 || ID.IndexOf("7022") >= 0 || ID == "87028C")
                        aoHexToFloat((ushort)rawData, 0, 4095, 4, 20, out resultData);
                    else if (ID.IndexOf("7024") >= 0 && (ID.IndexOf("24C") < 0) && (ID.IndexOf("24U") < 0) && (ID != "97024"))
                        aoHexToFloat((ushort)rawData, 0, 16383, 4, 20, out resultData);
                    else
                        aoHexToFloat((ushort)rawData, 0, 65535, 4, 20, out resultData);
                    break;
                case 0x02:
                    // -8: 0 ~10V     -24: 0 ~ 10V
                    if (ID.IndexOf("7021") >= 0 || ID.IndexOf("7022") >= 0 || ID == "87028C")
                        aoHexToFloat((ushort)rawData, 0, 4095, 0, 10, out resultData);
                    else if (ID.IndexOf("7024") >= 0 && (ID.IndexOf("24C") < 0) && (ID.IndexOf("24U") < 0) && (ID != "97024"))
                        aoHexToFloat((ushort)rawData, 0, 16383, 0, 10, out resultData);
                    else
                        aoHexToFloat((ushort)rawData, 0, 65535, 0, 10, out resultData);
                    break;
                // Bipolar ranges receive counts as unsigned words. The 12-bit and 16-bit branches
                // fold values above the midpoint back to negative two's-complement numbers. The
                // 14-bit branch passes the count through as it is.
                case 0x03:
                    // -8: -10 ~ 10V     -24: -10 ~ 10V
                    if (ID.IndexOf("7024") >= 0 && (ID.IndexOf("24C") < 0) && (ID.IndexOf("24U") < 0) && (ID != "97024"))
                        aoHexToFloat(rawData, -16384, 16383, -10, 10, out resultData);
                    else if (ID == "87028C" || ID == "7021A")
                    {
                        // Example: raw 4095 gives −(4096 − 4095) = −1, which maps to just below 0
                        // V on the −2048..2047 scale.
                        if (rawData > 2047)
                            rawData = -1 * (4096 - rawData);
                        aoHexToFloat(rawData, -2048, 2047, -10, 10, out resultData);
                    }
                    else
                    {
                        if (rawData > 32767)
                            rawData = -1 * (65536 - rawData);
                        aoHexToFloat(rawData, -32768, 32767, -10, 10, out resultData);
                    }
                    break;
                // In this case the 12-bit test matches 7022 IDs, 87028C and exactly 7021A, but not
                // other 7021 IDs. Those fall through to the 16-bit span.
                case 0x04:
                    // -7022A: 0 ~ 5V     -24: 0 ~ 5V
                    if (ID.IndexOf("7022") >= 0 || ID == "87028C" || ID == "7021A")
                        aoHexToFloat((ushort)rawData, 0, 4095, 0, 5, out resultData);
                    else if (ID.IndexOf("7024") >= 0 && (ID.IndexOf("24C") < 0) && (ID.IndexOf("24U") < 0) && (ID != "97024"))
                        aoHexToFloat((ushort)rawData, 0, 16383, 0, 5, out resultData);
                    else
                        aoHexToFloat((ushort)rawData, 0, 65535, 0, 5, out resultData);
                    break;
                case 0x05:
                    // -7022A: -5 ~ 5V     -24: -5 ~ 5V
                    if (ID.IndexOf("7024") >= 0 && (ID.IndexOf("24C") < 0) && (ID.IndexOf("24U") < 0) && (ID != "97024"))
                        aoHexToFloat(rawData, -16384, 16383, -5, 5, out resultData);
                    else if (ID == "87028C" || ID == "7021A")
                    {
                        if (rawData > 2047)
                            rawData = -1 * (4096 - rawData);
                        aoHexToFloat(rawData, -2048, 2047, -5, 5, out resultData);
                    }
                    else
                    {
                        if (rawData > 32767)
                            rawData = -1 * (65536 - rawData);
                        aoHexToFloat(rawData, -32768, 32767, -5, 5, out resultData);
                    }
                    break;
            }
            return resultData;
        }
        /// <summary>
        /// Transform AO Hex Value To Standart Value
        /// </summary>
        /// <param name="rawData">15bit AO Hex Value</param>
        /// <param name="refBegin">Reference Begin</param>
        /// <param name="refEnd">Reference Range</param>
        /// <param name="targetBegin">Standart Value Begin</param>
        /// <param name="targetEnd">Standart Range</param>
        /// <param name="ResultData">Standart Value</param>
        private void aoHexToFloat(int rawData, int refBegin, int refEnd, float targetBegin, float targetEnd, out float ResultData)
        {
            // Linear interpolation measured back from the top of both ranges. It equals
            // targetBegin + (rawData − refBegin) × (targetEnd − targetBegin) / (refEnd −
            // refBegin). For example, raw 0 on 0..4095 mapped to 0..20 gives 20 − 20 × 1, which is
            // 0. Inputs outside the reference range give results outside the target range, because
            // nothing is clamped.
            ResultData = targetEnd - ((targetEnd - targetBegin) * ((float)(refEnd - rawData) / (float)(refEnd - refBegin)));
        }
        /// <summary>
        /// Transform Standart Value To 16bit AO Hex Value
        /// </summary>
        /// <param name="typeCode"></param>
        /// <param name="rawData"></param>
        /// <returns></returns>
        private	int ToAOHex(short typeCode, float rawData)
        {
            int resultData = 0;
            switch (typeCode % 48)
            {
                case 0x00:
                    // -8: 0 ~ 20mAmA				-24: 0 ~ 20mA
                    if (ID.IndexOf("7022") >= 0 || ID.IndexOf("7021") >= 0 || ID == "87028C")
                        aoFloatToHex(rawData, 0, 20, 0, 4095, out resultData);
                    else if (ID.IndexOf("7024") >= 0 && (ID.IndexOf("24C") < 0) && (ID.IndexOf("24U") < 0) && (ID != "97024"))
                        aoFloatToHex(rawData, 0, 20, 0, 16383, out resultData);
                    else
                        aoFloatToHex(rawData, 0, 20, 0, 65535, out resultData);
                    break;
                // Example on a 12-bit module: 12 mA gives 4095 − 4095 × (20 − 12) / 16 = 2047.5.
                // The int cast truncates this to 2047.
                case 0x01:
                    // -8: 4 ~ 20mA				-24: 4 ~ 20mA
                    if (ID.IndexOf("7022") >= 0 || ID.IndexOf("7021") >= 0 || ID == "87028C")
                        aoFloatToHex(rawData, 4, 20, 0, 4095, out resultData);
                    else if (ID.IndexOf("7024") >= 0 && (ID.IndexOf("24C") < 0) && (ID.IndexOf("24U") < 0) && (ID != "97024"))
                        aoFloatToHex(rawData, 4, 20, 0, 16383, out resultData);
                    else
                        aoFloatToHex(rawData, 4, 20, 0, 65535, out resultData);
                    break;
                case 0x02:
                    // -8: 0 ~ 10V					-24: 0 ~ 10V
                    if (ID.IndexOf("7022") >= 0 || ID.IndexOf("7021") >= 0 || ID == "87028C")
                        aoFloatToHex(rawData, 0, 10, 0, 4095, out resultData);
                    else if (ID.IndexOf("7024") >= 0 && (ID.IndexOf("24C") < 0) && (ID.IndexOf("24U") < 0) && (ID != "97024"))
                        aoFloatToHex(rawData, 0, 10, 0, 16383, out resultData);
                    else
                        aoFloatToHex(rawData, 0, 10, 0, 65535, out resultData);
                    break;
                case 0x03:
                    // -8: -10 ~ 10V				-24: -10 ~ 10V
                    if (ID.IndexOf("7024") >= 0 && (ID.IndexOf("24C") < 0) && (ID.IndexOf("24U") < 0) && (ID != "97024"))
                        aoFloatToHex(rawData, -10, 10, -16384, 16383, out resultData);
                    else if (ID == "87028C" || ID == "7021A")
                    {
                        // On the 12-bit bipolar branch, a negative result is wrapped into a 12-bit
                        // two's-complement count. For example, −5 V gives 2047 − 4095 × 0.75 =
                        // −1024.25, which truncates to −1024 and then becomes 4096 − 1024 = 3072.
                        // The 14-bit and 16-bit branches return signed values without wrapping.
                        aoFloatToHex(rawData, -10, 10, -2048, 2047, out resultData);
                        if (resultData < 0)
                            resultData = 4096 + resultData;
                    }
                    else
                        aoFloatToHex(rawData, -10, 10, -32768, 32767, out resultData);
                    break;
                case 0x04:
                    // -7022A: 0 ~ 5V				-24: 0 ~ 5V
                    if (ID.IndexOf("7022") >= 0 || ID == "87028C" || ID == "7021A")
                        aoFloatToHex(rawData, 0, 5, 0, 4095, out resultData);
                    else if (ID.IndexOf("7024") >= 0 && (ID.IndexOf("24C") < 0) && (ID.IndexOf("24U") < 0) && (ID != "97024"))
                        aoFloatToHex(rawData, 0, 5, 0, 16383, out resultData);
                    else
                        aoFloatToHex(rawData, 0, 5, 0, 65535, out resultData);
                    break;
                case 0x05:
                    // -7022A: -5 ~ 5V				-24: -5 ~ 5V
                    if (ID.IndexOf("7024") >= 0 && (ID.IndexOf("24C") < 0) && (ID.IndexOf("24U") < 0) && (ID != "97024"))
                        aoFloatToHex(rawData, -5, 5, -16384, 16383, out resultData);
                    else if (ID == "87028C" || ID == "7021A")
                    {
                        aoFloatToHex(rawData, -5, 5, -2048, 2047, out resultData);
                        if (resultData < 0)
                            resultData = 4096 + resultData;
                    }
                    else
                    {
                        aoFloatToHex(rawData, -5, 5, -32768, 32767, out resultData);
                    }

                    break;
            }
            return resultData;
        }
        /// <summary>
        /// Transform Standart Value To AO Hex Value
        /// </summary>
        /// <param name="rawData">Standart Value</param>
        /// <param name="refBegin">Reference Begin</param>
        /// <param name="refEnd">Reference Range</param>
        /// <param name="targetBegin">AO Hex Value Begin</param>
        /// <param name="targetEnd">Hex Value Range</param>
        /// <param name="ResultData">AO Hex Value</param>
        private void aoFloatToHex(float rawData, float refBegin, float refEnd, int targetBegin, int targetEnd, out int ResultData)
        {
            // Same interpolation as aoHexToFloat with the roles swapped. The int cast truncates
            // toward zero, so fractional counts round down for positive results and up for
            // negative ones.
            ResultData = (int)(targetEnd - (((float)targetEnd - (float)targetBegin) * ((float)(refEnd - rawData) / (float)(refEnd - refBegin))));
        }
        /// <summary>
        /// Transform Standart Value To Range Output Percent
        /// </summary>
        /// <param name="typeCode"></param>
        /// <param name="rawData"></param>
        /// <returns></returns>
        private float ToAOPercent(short typeCode, float rawData)
        {
            float resultData = 0;
            switch (typeCode % 48)
            {
                case 0x00:
                    // -8: 0 ~ 100%		-24: 0 ~ 100%
                    resultData = (rawData / 20) * 100;
                    break;
                // The 4 mA offset is removed first, so 12 mA gives (12 − 4) / 16 × 100 = 50%.
                case 0x01:
                    // -8: (0 ~ 16 +4)mA 100%		-24: (0 ~ 16 +4)mA 100%
                    resultData = ((rawData - 4) / 16) * 100;
                    break;
                case 0x02:
                // Bipolar codes 3 and 5 divide by the positive end only, so −10 V gives −100% and
                // the percent range is −100..100.
                case 0x03:
                    // -8, -24: 0 ~ 100%
                    resultData = (rawData / 10) * 100;
                    break;
                case 0x04:
                case 0x05:
                    // -8, -24: 0 ~ 100%
                    resultData = (rawData / 5) * 100;
                    break;
            }
            return resultData;
        }
        /// <summary>
        /// Tranform Percent Output To AO Standart Value
        /// </summary>
        /// <param name="typeCode"></param>
        /// <param name="rawData"></param>
        /// <returns></returns>
        private float PercentToAO(short typeCode, float rawData)
        {
            float resultData = 0;
            switch (typeCode % 48)
            {
                case 0x00:
                    // -8: 0 ~ 20mA     -24: 0 ~ 20mA
                    resultData = (rawData / 100) * 20;
                    break;
                case 0x01:
                    // -8: (0 ~ 16 +4)mA     -24: (0 ~ 16 +4)mA
                    resultData = (rawData / 100) * 16 + 4;
                    break;
                case 0x02:
                case 0x03:
                    // -8, -24: 0 ~ 10V
                    resultData = (rawData / 100) * 10;
                    break;
                case 0x04:
                case 0x05:
                    // -8, -24: 0 ~ 5V
                    resultData = (rawData / 100) * 5;
                    break;
                // Code 0x06 is scaled as 0–20 mA here, although ToAOPercent has no case for it and
                // returns 0.
                case 0x06:
                    // 0 ~ 20mA
                    resultData = (rawData / 100) * 20;
                    break;
            }
            return resultData;
        }
        /// <summary>
        /// Float To Engineering Unit
        /// </summary>
        /// <param name="typeCode"></param>
        /// <param name="rawData"></param>
        /// <returns></returns>
        private int FloatToEngineering(short typeCode, float rawData)
        {
            float EngineeringData = 0;
            switch (typeCode % 48)
            {
                case 0x00:
                case 0x01:
                case 0x02:
                case 0x04:
                case 0x06:
                    EngineeringData = rawData * 1000;
                    break;
                case 0x03:
                case 0x05:
                    // Example: −2.5 V gives −2500 + 65536 = 63036. The final int cast truncates
                    // any fraction.
                    if (rawData < 0)
                        EngineeringData = rawData * 1000 + 65536;
                    else
                        EngineeringData = rawData * 1000;
                    break;
            }
            return (int)EngineeringData;
        }
        /// <summary>
        /// Engineering Unit To AO Output
        /// </summary>
        /// <param name="typeCode"></param>
        /// <param name="rawData"></param>
        /// <returns></returns>
        private float EngineeringToAOFloat(short typeCode, float rawData)
        {
            float AOFloatData = 0;
            switch (typeCode % 48)
            {
                case 0x00:
                case 0x01:
                case 0x02:
                case 0x04:
                case 0x06:
                    AOFloatData = rawData / 1000;
                    break;
                case 0x03:
                case 0x05:
                    if (rawData > 32767)
                        AOFloatData = (-1 * (65536 - rawData)) / 1000;
                    else
                        AOFloatData = rawData / 1000;
                    break;
            }
            return AOFloatData;
        }
        #region inherited methods
        /// <summary>
        /// Refreshes the module configuration while holding Var.waitFlag. The flag is cleared at
        /// the end whether or not waitReady allowed the work.
        /// </summary>
        private void btnSetting_Click(object sender, System.EventArgs e)
        {
            Var.waitFlag = true;

            if (Var.waitReady())
            {

                try
                {
                    byte ff = 0;
                    short slot = 0;
                    ff = 0;
                    slot = 0;

                    ff = 0;	// Engineering Format

                    // Configuration Information
                    slot = ioConfig.UpdateModuleConfig((byte)gIO.TT);
                    if (slot != 0)
                    {
                        Var.waitFlag = false;
                        runFlag = false;
                        this.Close();
                    }
                    else
                    {
                        // Update & Display Module Inital Configuration
                        LoadConfig(this.gIO);
                    }

                    // This runs even after the form has been closed above, so a remote module's
                    // INI data is still pushed.
                    if (this.gIO.isRemote)				// Update INI File
                        iniCtrl.ToRemote();

                }
                catch (Exception ex)
                {
                    Var.waitFlag = false;
                    EventCenter.Raise(ex.Message, "Show type code error");
                }
            }

            Var.waitFlag = false;
        }
        /// <summary>
        /// Stores the module and sets the data-format combo from the low two bits of FF. The
        /// protocol value is wantSetProtocol for remote modules and useProtocol for others.
        /// </summary>
        private void LoadConfig(CIO io)		//	UpdateConfig
        {
            gIO = io;

            int getProtocol = 0;
            if (gIO.isRemote)
                getProtocol = gIO.wantSetProtocol;	// Current Module Protocol
            else
                getProtocol = gIO.useProtocol;	// Current Module Protocol

            // With protocol below 1, the combo index equals FF & 3. Otherwise the mapping is
            // reversed to fit a two-item list: FF bits 0 select index 1, and any other value
            // selects index 0. This matches how cboDataFormat_SelectedIndexChanged turns index 0
            // into ff 2 and index 1 into ff 0.
            if (getProtocol < 1)
            {
                cboDataFormat.SelectedIndex = gIO.FF & 0x3;		// Data Format
            }
            else
            {
                if ((gIO.FF & 0x3) == 0)
                    cboDataFormat.SelectedIndex = 1;		// Data Format
                else
                    cboDataFormat.SelectedIndex = 0;		// Data Format
            }
            // The raw FF bits are kept even when the combo index was mapped differently above.
            useDataFormat = (short)(gIO.FF & 0x3);

            GetInitOutput(0);		// Get Init Analog Output
        }

        /// <summary>
        /// Writes each event-list line to the log under the module ID. An exception stops the loop,
        /// so the lines after it are not written.
        /// </summary>
        private void btnSaveEvent_Click(object sender, System.EventArgs e)
        {
            try
            {
                for (int cntMsg = 0; cntMsg < lstEvent.Items.Count; cntMsg++)
                {
                    Document.TLog(ID, lstEvent.Items[cntMsg].ToString());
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
            runFlag = false;
            this.Close();
        }

        /// <summary>
        /// Lists the version of each loaded component. The watchdog line appears only when hasWDT
        /// is set, and the INI line only for remote modules.
        /// </summary>
        private void LoadVer()
        {
            lstAbout.Items.Add("" + assemName + ".dll Version :" + assemVer);
            lstAbout.Items.Add("" + IOModule.assemName + ".dll Version :" + IOModule.assemVer);
            lstAbout.Items.Add("" + Utility.assemName + ".dll Version :" + Utility.assemVer);
            lstAbout.Items.Add("" + Protocol.assemName + ".dll Version :" + Protocol.assemVer);
            lstAbout.Items.Add("" + ioConfig.assemName + ".dll Version :" + ioConfig.assemVer);
            if (hasWDT)
            {
                lstAbout.Items.Add("" + wdt.assemName + ".dll Version :" + wdt.assemVer);
            }
            if (this.gIO.isRemote)
                lstAbout.Items.Add("" + iniCtrl.assemName + ".dll Version :" + iniCtrl.assemVer);

        }

        /// <summary>
        /// Event Center (Exception Message)
        /// Special Edition Message Sink
        /// </summary>
        /// <param name="exceptionSource">Exception Message</param>
        /// <param name="msg">Exception Message</param>
        public void OnExceptionMessage(string exceptionSource, string msg)
        {
            if (activated)
            {
                MessageBox.Show(exceptionSource, msg);
            }
        }
        /// <summary>
        /// Event Center for plugin, define in IPlugin Interface
        /// </summary>
        /// <param name="grade"></param>
        /// <param name="title"></param>
        /// <param name="message"></param>
        public void OnConfigEvent(int grade, string title, string message)
        {
            if (activated)
            {
                switch (grade)
                {
                    case 0:		// 訊息
                    // Grade 4 only updates the status bar. The grade == 0 test keeps it out of the
                    // event list even when logging is on.
                    case 4:	// 設定資料
                        if (ckLogOption.Checked)
                        {
                            if (grade == 0)
                                lstEvent.Items.Add(title + "==>" + message);
                        }
                        statusBar.Text = title + "==>" + message;
                        break;
                    case 1:	// 警告
                        MessageBox.Show(message, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                    // Grade 2 reports the communication setting and then closes the form.
                    case 2:	// 通訊設定 訊息
                        if (ckLogOption.Checked)
                            lstEvent.Items.Add(title + "==>" + message);
                        MessageBox.Show(Var.communicationConfigInfo, message);
                        runFlag = false;
                        this.Close();
                        break;
                    case 3:	// 通訊設設定 錯誤
                        lstEvent.Items.Add(title + "==>" + message);
                        MessageBox.Show(Var.communicationConfigError, message);
                        break;
                    case 5:	// 啟始設定值
                        MessageBox.Show(Var.possibleInitConfigInfo, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                    case 6:	// 群組設定值
                        MessageBox.Show(Var.ZTConfigInfo, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                }
                // Pumps pending window messages so the list and status bar repaint while the
                // caller is still busy. Unhandled grades reach only this line.
                Application.DoEvents();
            }

        }
        #endregion

        /// <summary>
        /// These properties read through gIO.module, so gIO must be assigned before any of them is
        /// used. Firmware is converted by Utility.ToFirmware.
        /// </summary>
        public int Firmware { get { return Utility.ToFirmware(gIO.module.Firmware); } }
        public string ID { get { return gIO.module.ID; } }
        public short DOCh { get { return gIO.module.doCh; } }
        public short DICh { get { return gIO.module.diCh; } }
        public short AICh { get { return gIO.module.aiCh; } }
        public short AOCh { get { return gIO.module.aoCh; } }

        /// <summary>
        /// Applies a newly chosen data format to the module. The guard skips changes made while the
        /// form is not activated.
        /// </summary>
        private void cboDataFormat_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            byte ff = 0;
            short i = 0;

            if ((frmActivated == true) && (activated == true))
            {

                Var.waitFlag = true;
                if (Var.waitReady())
                {
                    ff = 0;
                    if (this.gIO.isRemote)
                    {

                        // For remote modules using a protocol above 0, combo index 0 selects
                        // format 2 and index 1 selects format 0. Each output channel then gets its
                        // output, power-on and safe values written as 0 in the new format.
                        if (this.gIO.wantSetProtocol > 0)
                        {
                            switch (cboDataFormat.SelectedIndex)
                            {
                                case 0:		// Engine Format
                                    ff = 2;
                                    break;
                                case 1:		// FFEH Format
                                    ff = 0;
                                    break;
                            }

                            for (i = 0; i < this.gIO.module.aoCh; i++)
                            {
                                CmdDebug nCmd = new CmdDebug("AO " + i.ToString());
                                AOProtocol.Write_AO(this.gIO, ref nCmd, i, 2, ff, 0);
                                AOProtocol.SetPowerOn_AO(this.gIO, ref nCmd, 2, i, ff, 0);
                                AOProtocol.SetSafeValue_AO(this.gIO, ref nCmd, 2, i, ff, 0);
                                // gIO.FF is set inside the loop, so a module with no AO channels
                                // keeps its old FF.
                                this.gIO.FF = ff;
                            }
                        }
                        else
                        {
                            ff = (byte)cboDataFormat.SelectedIndex;
                            this.gIO.FF = ff;	// Data Format
                        }

                        // The format is stored as two FF bits through ioConfig: ff 0 sets bits 0
                        // and 0, ff 1 sets 1 and 0, ff 2 sets 0 and 1, and ff 3 sets 1 and 1.
                        switch (ff)
                        {
                            case 0:			// Engineering Unit
                            case 1:
                                ioConfig.SetFFBit(0, ff);
                                ioConfig.SetFFBit(1, 0);
                                break;
                            case 2:			// Two's complement
                                ioConfig.SetFFBit(0, 0);
                                ioConfig.SetFFBit(1, 1);
                                break;
                            case 3:			// % of FSR
                                ioConfig.SetFFBit(0, 1);
                                ioConfig.SetFFBit(1, 1);
                                break;
                        }
                    }
                    else
                    {
                        // The local path writes no channel values and leaves gIO.FF unchanged. Its
                        // bit switch covers only 0–2, so a value of 3 leaves the FF bits
                        // unchanged.
                        if (this.gIO.useProtocol > 0)
                        {
                            switch (cboDataFormat.SelectedIndex)
                            {
                                case 0:		// Engine Format
                                    ff = 2;
                                    break;
                                case 1:		// FFEH Format
                                    ff = 0;
                                    break;
                            }
                        }
                        else
                            ff = (byte)cboDataFormat.SelectedIndex;

                        switch (ff)
                        {
                            case 0:			// Engineering Unit
                            case 1:
                                ioConfig.SetFFBit(0, ff);
                                ioConfig.SetFFBit(1, 0);
                                break;
                            case 2:			// Two's complement
                                ioConfig.SetFFBit(0, 0);
                                ioConfig.SetFFBit(1, 1);
                                break;
                        }
                    }

                }
                Var.waitFlag = false;
            }
        }

        /// <summary>
        /// Acts only on the first tick after activation. It sets runFlag and then stops the timer,
        /// making it a one-shot.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            if (timerActived == false)
            {
                runFlag = true;
                timer1.Enabled = false;
                timerActived = true;
            }
        }

        /// <summary>
        /// Clears every activation flag so the event sinks stop showing messages and the next
        /// Activated event starts fresh. The timer is stopped as well.
        /// </summary>
        private void frmUI6026_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            frmActivated = false;
            timerActived = false;
            updateFinished = true;
            timer1.Enabled = false;
            if (Utility.LogProtocol)
            {
                // With protocol logging on, saves the command log as a CSV named from the ID and
                // four hex digits of firmware. For example, ID 7024 with firmware 0x0102 gives
                // 7024_0102.csv.
                gIO.SaveServiceCmd(Document.logPath, ID + "_" + Firmware.ToString("X4") + ".csv", ID);
                ModTable.UpdateModbusRegisterSupportModuleList();
            }
            runFlag = false;
            activated = false;
        }

        /// <summary>
        /// Runs its body only once per opening, because frmActivated stays true until Closing
        /// clears it. Enabling timer1 leads to the one-shot tick above.
        /// </summary>
        private void frmUI6026_Activated(object sender, System.EventArgs e)
        {
            if (!frmActivated)
            {
                runFlag = true;
                frmActivated = true;
                activated = true;
                timer1.Enabled = true;
            }
        }

        private void tbConfiguration_Click(object sender, System.EventArgs e)
        {

        }

        private void ckAsCh0_CheckStateChanged(object sender, System.EventArgs e)
        {

        }

    }
}
