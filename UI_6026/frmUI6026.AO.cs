/*
 * Drives the analog-output part of the form for up to 16 channels. It nudges per-channel
 * temperature offsets, writes output values, reads current and last values, reads and stores
 * power-on and safe values, and changes output type and slew rate. Button and combo handlers take
 * their channel from the control's Tag and do device work only while Var.waitFlag is raised and
 * Var.waitReady() is true. Values travel as a float or as a 16-bit hex word, depending on
 * useDataFormat, and ShowData formats either one into the read-back or last-value label row.
 * WriteAO keeps realAO/realAOHex, and the power-on and safe-value setters send those arrays to the
 * device.
 */
using System;
using System.Windows.Forms;

namespace LANNOTRA
{
    public partial class frmUI6026 : Form
    {
        #region AO  Functions

        #region Offset

        /// <summary>
        /// Raises the offset of the channel named by the clicked button's Tag by one scaled step.
        /// The text box value is multiplied by 10, increased by 1 and capped at 127, so "2.5"
        /// becomes 25, then 26. When the set succeeds, the device value is read back into the same
        /// text box, so the box shows what the device reports rather than the computed number.
        /// </summary>
        private void UpOffset(object sender, EventArgs e)
        {
            short stat = 0;
            double tempOffset = 0;
            TextBox[] txtOff = new TextBox[16]{txtOff0, txtOff1,  txtOff2, txtOff3,
			                    txtOff4, txtOff5,  txtOff6, txtOff7,
                                txtOff8, txtOff9,  txtOff10,txtOff11,
                                txtOff12,txtOff13, txtOff14,txtOff15};

            // The device work runs only when Var.waitReady() returns true after the flag is
            // raised; the flag is cleared on both branches afterward.
            Var.waitFlag = true;
            if (Var.waitReady())
            {
                short chIndex;
                // The Tag must hold an integer from 0 to 15 that matches the txtOff array index;
                // any other value makes Parse or the array access throw.
                chIndex = short.Parse(((Button)sender).Tag.ToString());
                tempOffset = Utility.Str2Float(txtOff[chIndex].Text) * 10;
                // The cap at 127 keeps the step within the signed 8-bit maximum. For example,
                // "12.6" becomes 126, then 127, and "12.7" becomes 127, then 128, which is capped
                // back to 127.
                tempOffset++;
                if (tempOffset >= 127) tempOffset = 127;
                // SetChTempOffset casts the float to short, so any fraction left after scaling is
                // truncated toward zero: 25.9 is sent as 25.
                stat = SetChTempOffset(chIndex, (float)tempOffset);
                // The read-back is skipped after a failed set, so the text box keeps the user's
                // text.
                if (stat == 0)
                {
                    //Read Again
                    stat = GetChTempOffset(chIndex);
                }
            }
            Var.waitFlag = false;
        }

        /// <summary>
        /// Lowers the channel's offset by one scaled step, the mirror of UpOffset. The text value
        /// times 10, minus 1, is floored at -128, the signed 8-bit minimum; for example, "-12.8"
        /// becomes -128, then -129, which is clamped back to -128. A successful set is followed by
        /// a read-back into the box.
        /// </summary>
        private void DownOffset(object sender, EventArgs e)
        {
            double tempOffset = 0;
            TextBox[] txtOff = new TextBox[16]{txtOff0, txtOff1,  txtOff2, txtOff3,
			                    txtOff4, txtOff5,  txtOff6, txtOff7,
                                txtOff8, txtOff9,  txtOff10,txtOff11,
                                txtOff12,txtOff13, txtOff14,txtOff15};
            short stat = 0;

            Var.waitFlag = true;
            if (Var.waitReady())
            {
                short chIndex;

                chIndex = short.Parse(((Button)sender).Tag.ToString());
                tempOffset = Utility.Str2Float(txtOff[chIndex].Text) * 10;
                tempOffset--;
                if (tempOffset < -128) tempOffset = -128;
                stat = SetChTempOffset(chIndex, (float)tempOffset);
                if (stat == 0)
                {
                    stat = GetChTempOffset(chIndex);
                }
            }
            Var.waitFlag = false;
        }

        /// <summary>
        /// Casts the scaled offset to short and returns the protocol status unchanged; callers here
        /// treat 0 as success.
        /// </summary>
        public short SetChTempOffset(short chIndex, float tempOffset)
        {
            short stat = 0;
            CmdDebug dbg = new CmdDebug("SetChTempOffset");
            stat = AIProtocol.SetTemperatureOffset(gIO, ref dbg, chIndex, (short)tempOffset);
            return stat;
        }

        /// <summary>
        /// Reads one channel's offset from the device and writes it into that channel's text box
        /// only when the status is 0. An exception from the protocol call is reported through
        /// EventCenter instead of propagating to the button handlers.
        /// </summary>
        public short GetChTempOffset(short chIndex)
        {
            short stat = 0;
            float tempOffset = 0;
            TextBox[] txtOff = new TextBox[16]{txtOff0, txtOff1,  txtOff2, txtOff3,
			                    txtOff4, txtOff5,  txtOff6, txtOff7,
                                txtOff8, txtOff9,  txtOff10,txtOff11,
                                txtOff12,txtOff13, txtOff14,txtOff15};
            CmdDebug dbg = new CmdDebug("GetChTempOffset");

            try
            {
                stat = AIProtocol.GetTemperatureOffset(gIO, ref dbg, chIndex, ref tempOffset);
                if (stat == 0)
                    txtOff[chIndex].Text = string.Format("{0}", Utility.Float2Str(tempOffset, 2, 2));
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at GetChTempOffset");
            }
            return stat;
        }
        #endregion

        #region Write AO Value

        /// <summary>
        /// Converts the clicked channel's text box into the form that the current data format
        /// needs, then writes it through WriteAO. Format 0 sends a float, run through
        /// FloatToEngineering only when the protocol is 1 or higher and ckAsEngineer is checked.
        /// Format 1 sends a percent, run through ToAOPercent when ckAsEngineer is checked. Any
        /// other format sends a 16-bit word from ToAOHex, or the text parsed as hex. Only one of
        /// aoFVal and aoHVal carries the value; the other is 0.
        /// </summary>
        private void DoWriteAO(object sender, EventArgs e)
        {
            float aoFVal = 0;
            short aoHVal = 0;
            short chIndex = 0;
            short useChAOType = 0;
            short stat = 0;
            TextBox[] txtAO = new TextBox[16]{txtAO0, txtAO1,  txtAO2, txtAO3,
			                    txtAO4, txtAO5,  txtAO6, txtAO7,
                                txtAO8, txtAO9,  txtAO10,txtAO11,
                                txtAO12,txtAO13, txtAO14,txtAO15};
            ComboBox[] cboAOType = new ComboBox[16]{cboAOT0, cboAOT1,  cboAOT2, cboAOT3,
			                    cboAOT4, cboAOT5,  cboAOT6, cboAOT7,
                                cboAOT8, cboAOT9,  cboAOT10,cboAOT11,
                                cboAOT12,cboAOT13, cboAOT14,cboAOT15};
            Var.waitFlag = true;
            if (Var.waitReady())
            {
                try
                {
                    chIndex = short.Parse(((Button)sender).Tag.ToString());
                    useChAOType = useChAOTypeCode[chIndex];
                    // useDataFormat is recomputed from gIO.FF in UpdateAO, so the write uses the
                    // format from the most recent UpdateAO call.
                    if (useDataFormat == 0)
                    {
                        // With a protocol value below 1, the text is always sent as a plain float,
                        // and ckAsEngineer is ignored.
                        if (gIO.useProtocol < 1)
                        {
                            aoFVal = Utility.Str2Float(txtAO[chIndex].Text);
                            aoHVal = 0;
                        }
                        else
                        {
                            if (ckAsEngineer.Checked)
                                aoFVal = FloatToEngineering(useChAOType, Utility.Str2Float(txtAO[chIndex].Text));
                            else
                                aoFVal = Utility.Str2Float(txtAO[chIndex].Text);
                            aoHVal = 0;
                        }
                    }
                    else if (useDataFormat == 1)
                    {
                        if (ckAsEngineer.Checked)
                            aoFVal = ToAOPercent(useChAOType, Utility.Str2Float(txtAO[chIndex].Text));
                        else
                            aoFVal = Utility.Str2Float(txtAO[chIndex].Text);
                        aoHVal = 0;
                    }
                    else
                    {
                        // Base-16 parsing reads the text as a two's-complement 16-bit value:
                        // "7FFF" gives 32767 and "FFFF" gives -1. Non-hex or over-long text throws
                        // and is caught below.
                        if (ckAsEngineer.Checked)
                            aoHVal = (short)ToAOHex(useChAOType, Utility.Str2Float(txtAO[chIndex].Text));
                        else
                            aoHVal = Convert.ToInt16(txtAO[chIndex].Text, 16);
                        aoFVal = 0;
                    }
                    stat = WriteAO(chIndex, aoFVal, aoHVal);
                }
                catch (Exception ex)
                {
                    // Any parse or conversion failure is reported here, and no write is attempted
                    // for that click.
                    EventCenter.Raise(ex.Message, "Exception at WriteAO");
                }
            }
            Var.waitFlag = false;
        }

        /// <summary>
        /// Sends the value unless the module is offline, then records it in offlineAO/offlineAOHex
        /// in every case. It copies the value to realAO/realAOHex only when the status is 0.
        /// Offline, stat stays 0, so the real arrays are updated as well. SetPowerOnValue and
        /// SetSafeValue send realAO/realAOHex, so after a failed write they still carry the
        /// previous value.
        /// </summary>
        private short WriteAO(short chIndex, float aoFVal, short aoHex)
        {
            short stat = 0;
            CmdDebug dbg = new CmdDebug("WriteAO_" + chIndex.ToString());
            if (!gIO.isOffline)
                stat = AOProtocol.Write_AO(gIO, ref dbg, chIndex, useDataFormat, aoFVal, aoHex);
            // The offline copies are updated even after a failed device write, so an offline
            // ReadAO shows the last requested value.
            offlineAO[chIndex] = aoFVal;
            offlineAOHex[chIndex] = aoHex;
            if (stat == 0)
            {
                //Write_AO
                realAO[chIndex] = aoFVal;
                realAOHex[chIndex] = aoHex;
            }

            return stat;
        }

        /// <summary>
        /// Refreshes the panel for whichever of the AO, PO or SA radio buttons is checked. In AO
        /// mode each channel's write button and slew box are enabled only where DIEnBit is 0; then
        /// the current value is read and, unless the module is remote8K, the last value as well. In
        /// PO or SA mode every per-channel control is disabled, and the power-on or safe values are
        /// shown instead.
        /// </summary>
        public void UpdateAO()
        {
            short stat = 0;
            CmdDebug dbg = new CmdDebug("ReadAO");
            float aoFVal = 0;
            float falseFVal = 0;
            int aoHVal = 0;
            int falseHVal = 0;
            short chIndex = 0;
            short power = -1;
            Button[] bsAO = new Button[16]{bAO0, bAO1,  bAO2, bAO3,
			                    bAO4, bAO5,  bAO6, bAO7,
                                bAO8, bAO9,  bAO10,bAO11,
                                bAO12,bAO13, bAO14,bAO15};

            ComboBox[] cboAOType = new ComboBox[16]{cboAOT0, cboAOT1,  cboAOT2, cboAOT3,
			                    cboAOT4, cboAOT5,  cboAOT6, cboAOT7,
                                cboAOT8, cboAOT9,  cboAOT10,cboAOT11,
                                cboAOT12,cboAOT13, cboAOT14,cboAOT15};
            ComboBox[] cboSlew = new ComboBox[16]{cboSlew0, cboSlew1,  cboSlew2, cboSlew3,
			                    cboSlew4, cboSlew5,  cboSlew6, cboSlew7,
                                cboSlew8, cboSlew9,  cboSlew10,cboSlew11,
                                cboSlew12,cboSlew13, cboSlew14,cboSlew15};
            // Only the low two bits of FF select the format. For example, FF = 0x06 gives 2, the
            // hex-word format used by the write, display and initial-value code.
            useDataFormat = (byte)(gIO.FF & 3);

            if (rdoAO.Checked)
            {
                power = 0;
                // The power-on and safe-value buttons are disabled in AO mode only for an online
                // module with both ru87K and autoConfig set.
                if (gIO.module.ru87K && gIO.module.autoConfig && !gIO.isOffline)
                {
                    btnSetPowerOn.Enabled = false;
                    btnSetSafeValue.Enabled = false;
                }
                else
                {
                    btnSetPowerOn.Enabled = true;
                    btnSetSafeValue.Enabled = true;
                }

                dbg = new CmdDebug("ReadAO");
                for (chIndex = 0; chIndex < AOCh; chIndex++)
                {
                    bsAO[chIndex].Enabled = DIEnBit[chIndex] == 0;
                    cboAOType[chIndex].Enabled = true;
                    cboSlew[chIndex].Enabled = DIEnBit[chIndex] == 0;
                    // ReadAO fills the read-back labels. ReadLastAO then reuses the same
                    // variables, fills the last-value labels and, when online, refreshes
                    // realAO/realAOHex.
                    stat = ReadAO(chIndex, ref aoFVal, ref aoHVal);
                    if(!gIO.module.remote8K)
                        stat = ReadLastAO(chIndex, ref aoFVal, ref aoHVal);
                }
            }
            // This is a separate if, not an else-if, so the PO/SA chain is checked after the AO
            // block as well; if none of the three buttons is checked, nothing is read.
            if (rdoPO.Checked)
            {
                power = 1;
                btnSetPowerOn.Enabled = false;
                btnSetSafeValue.Enabled = false;
                for (chIndex = 0; chIndex < AOCh; chIndex++)
                {
                    bsAO[chIndex].Enabled = false;
                    cboAOType[chIndex].Enabled = false;
                    cboSlew[chIndex].Enabled = false;
                }
                // Power-on values are shown in both label rows, because ReadPowerON calls ShowData
                // with both types.
                ReadPowerON();
            }
            else if (rdoSA.Checked)
            {
                power = 2;
                btnSetSafeValue.Enabled = false;
                btnSetPowerOn.Enabled = false;
                for (chIndex = 0; chIndex < AOCh; chIndex++)
                {
                    bsAO[chIndex].Enabled = false;
                    cboAOType[chIndex].Enabled = false;
                    cboSlew[chIndex].Enabled = false;
                }
                ReadSafeValue();
            }
        }

        /// <summary>
        /// Offline, returns the values last stored by WriteAO or GetInitOutput without touching the
        /// device; otherwise it reads the current output. A status of 0, which is always the case
        /// offline, sends the value to the read-back label row through ShowData type 1.
        /// </summary>
        private short ReadAO(short chIndex, ref float aoFVal, ref int aoHVal)
        {
            short stat = 0;
            short tt = 0;
            tt = useChAOTypeCode[chIndex];
            CmdDebug dbg = new CmdDebug("ReadAO_" + chIndex.ToString());
            if (OfflineFlag)
            {
                aoFVal = offlineAO[chIndex];
                aoHVal = offlineAOHex[chIndex];
            }
            else
            {
                stat = AOProtocol.Read_AO(gIO, ref dbg, chIndex, useDataFormat, ref aoFVal, ref aoHVal);
            }
            if (stat == 0)
            {
                ShowData(chIndex, 1, (byte)tt, aoFVal, aoHVal);
            }
            return stat;
        }

        /// <summary>
        /// Offline behaviour matches ReadAO. Online, the returned values are copied into
        /// realAO/realAOHex regardless of status, and they are shown in the last-value label row
        /// only when the status is 0.
        /// </summary>
        private short ReadLastAO(short chIndex, ref float aoFVal, ref int aoHVal)
        {
            short stat = 0;
            CmdDebug dbg = new CmdDebug("ReadLastAO_" + chIndex.ToString());
            byte tt = 0;
            tt = (byte)useChAOTypeCode[chIndex];
            if (OfflineFlag)
            {
                aoFVal = offlineAO[chIndex];
                aoHVal = offlineAOHex[chIndex];
            }
            else
            {
                stat = AOProtocol.Read_LastAO(gIO, ref dbg, chIndex, useDataFormat, ref aoFVal, ref aoHVal);
                realAO[chIndex] = aoFVal;
                // The int hex value is narrowed to short, so 0xFFFF is stored as -1.
                realAOHex[chIndex] = (short)aoHVal;
            }
            if (stat == 0)
            {
                ShowData(chIndex, 0, tt, aoFVal, aoHVal);
            }
            return stat;
        }

        /// <summary>
        /// Writes one channel's value into the last-value labels (type 0) or the read-back labels
        /// (type 1); both branches format the same way. Format 2 converts the word with ToAOFloat
        /// for engineering display, or shows it as four hex digits. Format 1 shows the percent,
        /// through PercentToAO when ckAsEngineer is checked. Other formats show the float as read
        /// below protocol 1, through EngineeringToAOFloat when ckAsEngineer is checked, or raw with
        /// a sign correction for bipolar ranges. A type other than 0 or 1 changes nothing.
        /// </summary>
        private void ShowData(short chIndex, int type, byte tt, float aoFVal, int aoHVal)
        {
            Label[] lbLASP = new Label[16]{lbLAO0, lbLAO1,  lbLAO2, lbLAO3,
			                    lbLAO4, lbLAO5,  lbLAO6, lbLAO7,
                                lbLAO8, lbLAO9,  lbLAO10,lbLAO11,
                                lbLAO12,lbLAO13, lbLAO14,lbLAO15};
            Label[] lbRASP = new Label[16]{lbRAO0, lbRAO1,  lbRAO2, lbRAO3,
			                    lbRAO4, lbRAO5,  lbRAO6, lbRAO7,
                                lbRAO8, lbRAO9,  lbRAO10,lbRAO11,
                                lbRAO12,lbRAO13, lbRAO14,lbRAO15};
            byte useChAOType = 0;
            useChAOType = (byte)useChAOTypeCode[chIndex];
            if (type == 0)
            {
                #region Last AO
                if (useDataFormat == 2)
                {
                    aoFVal = ToAOFloat(tt, (ushort)aoHVal);
                    if (ckAsEngineer.Checked)
                    {
                        lbLASP[chIndex].Text = string.Format("{0}", Utility.Float2Str(aoFVal, 2, 3));
                    }
                    else
                    {
                        // The mask keeps the output at four digits for negative values: -1 shows
                        // "FFFF", not "FFFFFFFF".
                        lbLASP[chIndex].Text = string.Format("{0:X4}", aoHVal & 0xFFFF);
                    }
                }
                else if (useDataFormat == 1)
                {
                    if (ckAsEngineer.Checked)
                    {
                        lbLASP[chIndex].Text = Utility.Float2Str(PercentToAO(tt, aoFVal), 2, 3);
                    }
                    else
                    {
                        lbLASP[chIndex].Text = Utility.Float2Str(aoFVal, 2, 3);
                    }
                }
                else
                {
                    if (gIO.useProtocol < 1)
                    {
                        lbLASP[chIndex].Text = Utility.Float2Str(aoFVal, 2, 3);
                    }
                    else
                    {
                        if (ckAsEngineer.Checked)
                        {
                            lbLASP[chIndex].Text = Utility.Float2Str(EngineeringToAOFloat(tt, aoFVal), 2, 3);
                        }
                        else
                        {
                            // Only the remainder modulo 0x30 picks the range, so codes 0x03 and
                            // 0x33 display alike; remainders above 5 leave the label unchanged.
                            switch (tt % 0x30)
                            {
                                case 0:			// 4..20mA
                                    lbLASP[chIndex].Text = string.Format("{0}", aoFVal);
                                    break;
                                case 1:			// 0..20mA
                                    lbLASP[chIndex].Text = string.Format("{0}", aoFVal);
                                    break;
                                case 2:			// 0..10V
                                    lbLASP[chIndex].Text = string.Format("{0}", aoFVal);
                                    break;
                                case 3:			// -10..10V
                                    // A value above 32767 is treated as a two's-complement 16-bit
                                    // count, and subtracting 65536 restores the sign: 65535 shows
                                    // -1 and 32768 shows -32768.
                                    if (aoFVal > 32767f) lbLASP[chIndex].Text = string.Format("{0}", (short)(aoFVal - 65536));
                                    else lbLASP[chIndex].Text = string.Format("{0}", aoFVal);
                                    break;
                                case 4:			// -5..5V
                                    lbLASP[chIndex].Text = string.Format("{0}", aoFVal);
                                    break;
                                case 5:			// -20..20V
                                    if (aoFVal > 32767f) lbLASP[chIndex].Text = string.Format("{0}", (short)(aoFVal - 65536));
                                    else lbLASP[chIndex].Text = string.Format("{0}", aoFVal);
                                    break;
                            }
                        }
                    }
                }
                #endregion
            }
            else if (type == 1)
            {
                #region Read AO
                if (useDataFormat == 2)
                {
                    aoFVal = ToAOFloat(tt, (ushort)aoHVal);
                    if (ckAsEngineer.Checked)
                        lbRASP[chIndex].Text = Utility.Float2Str(aoFVal, 2, 3);
                    else
                    {
                        // As in the last-value branch, the mask limits the text to four hex digits
                        // for negative words.
                        lbRASP[chIndex].Text = string.Format("{0:X4}", aoHVal & 0xFFFF);
                    }
                }
                else if (useDataFormat == 1)
                {
                    if (ckAsEngineer.Checked)
                        lbRASP[chIndex].Text = Utility.Float2Str(PercentToAO(tt, aoFVal), 2, 3);
                    else
                        lbRASP[chIndex].Text = Utility.Float2Str(aoFVal, 2, 3);
                }
                else
                {
                    if (gIO.useProtocol < 1)
                        lbRASP[chIndex].Text = Utility.Float2Str(aoFVal, 2, 3);
                    else
                    {
                        if (ckAsEngineer.Checked)
                            lbRASP[chIndex].Text = Utility.Float2Str(EngineeringToAOFloat(tt, aoFVal), 2, 3);
                        else
                        {
                            // Same range selection and sign correction as the last-value branch,
                            // applied to the read-back label.
                            switch (tt % 0x30)
                            {
                                case 0:			// 4..20mA
                                    lbRASP[chIndex].Text = string.Format("{0}", aoFVal);
                                    break;
                                case 1:			// 0..20mA
                                    lbRASP[chIndex].Text = string.Format("{0}", aoFVal);
                                    break;
                                case 2:			// 0..10V
                                    lbRASP[chIndex].Text = string.Format("{0}", aoFVal);
                                    break;
                                case 3:			// -10..10V
                                    if (aoFVal > 32767f) lbRASP[chIndex].Text = string.Format("{0}", (short)(aoFVal - 65536));
                                    else lbRASP[chIndex].Text = string.Format("{0}", aoFVal);
                                    break;
                                case 4:			// -5..5V
                                    lbRASP[chIndex].Text = string.Format("{0}", aoFVal);
                                    break;
                                case 5:			// -20..20V
                                    if (aoFVal > 32767f) lbRASP[chIndex].Text = string.Format("{0}", (short)(aoFVal - 65536));
                                    else lbRASP[chIndex].Text = string.Format("{0}", aoFVal);
                                    break;
                            }
                        }
                    }
                }
                #endregion
            }
        }
        #endregion

        #region Setting AO Initial Value

        /// <summary>
        /// Fills each module channel's text box with a starting value. Action 0 reads the output
        /// (the last output when moduleType is -1), action 1 the power-on value and action 2 the
        /// safe value. Whatever comes back, even after a failed read, is stored in
        /// offlineAO/offlineAOHex so that offline reads start from it. The box itself changes only
        /// on status 0. Any other action leaves stat at -1, so no box changes while the offline
        /// arrays receive zeros.
        /// </summary>
        private void GetInitOutput(int action)
        {
            short stat = -1;
            TextBox[] txtAO = new TextBox[16]{txtAO0, txtAO1,  txtAO2, txtAO3,
			                    txtAO4, txtAO5,  txtAO6, txtAO7,
                                txtAO8, txtAO9,  txtAO10,txtAO11,
                                txtAO12,txtAO13, txtAO14,txtAO15};
            short chIndex;
            float aoFVal;
            int aoHVal;
            byte tt;

            chIndex = 0;
            // The loop bound is gIO.module.aoCh, and the text box array holds 16 entries.
            while (chIndex < gIO.module.aoCh)
            {
                aoFVal = 0;
                aoHVal = 0;
                tt = 0;
                tt = (byte)useChAOTypeCode[chIndex];
                if (action == 0)
                {
                    if (gIO.module.moduleType == -1)
                        stat = ReadLastAO(chIndex, ref aoFVal, ref aoHVal);
                    else
                        stat = ReadAO(chIndex, ref aoFVal, ref aoHVal);
                }
                else if (action == 1)
                {
                    stat = GetPowerOnValue(chIndex, ref aoFVal, ref aoHVal);
                }
                else if (action == 2)
                {
                    stat = GetSafeValue(chIndex, ref aoFVal, ref aoHVal);
                }

                // The offline arrays are seeded before the status check, so a failed read still
                // replaces them.
                offlineAO[chIndex] = aoFVal;
                offlineAOHex[chIndex] = (short)aoHVal;
                if (stat == 0)
                {
                    switch (useDataFormat)
                    {
                        case 0:
                            if (gIO.useProtocol < 1)
                                txtAO[chIndex].Text = Utility.Float2Str(aoFVal, 1, 3);
                            else
                            {
                                if (ckAsEngineer.Checked)
                                    txtAO[chIndex].Text = Utility.Float2Str(EngineeringToAOFloat(tt, aoFVal), 1, 3);
                                else
                                {
                                    switch (tt % 0x30)
                                    {
                                        case 0:			// 4..20mA
                                            txtAO[chIndex].Text = string.Format("{0}", aoFVal);
                                            break;
                                        case 1:			// 0..20mA
                                            txtAO[chIndex].Text = string.Format("{0}", aoFVal);
                                            break;
                                        case 2:			// 0..10V
                                            txtAO[chIndex].Text = string.Format("{0}", aoFVal);
                                            break;
                                        case 3:			// -10..10V
                                            if (aoFVal > 32767f) txtAO[chIndex].Text = string.Format("{0}", (short)(aoFVal - 65536));
                                            else txtAO[chIndex].Text = string.Format("{0}", aoFVal);
                                            break;
                                        case 4:			// -5..5V
                                            txtAO[chIndex].Text = string.Format("{0}", aoFVal);
                                            break;
                                        case 5:			// -20..20V
                                            if (aoFVal > 32767f) txtAO[chIndex].Text = string.Format("{0}", (short)(aoFVal - 65536));
                                            else txtAO[chIndex].Text = string.Format("{0}", aoFVal);
                                            break;
                                    }
                                }
                            }
                            break;
                        case 1:
                            if (ckAsEngineer.Checked)
                                txtAO[chIndex].Text = Utility.Float2Str(PercentToAO(tt, aoFVal), 1, 3);
                            else
                                txtAO[chIndex].Text = Utility.Float2Str(aoFVal, 1, 3);
                            break;
                        case 2:
                            if (ckAsEngineer.Checked)
                            {
                                txtAO[chIndex].Text = Utility.Float2Str(ToAOFloat(tt, (short)(aoHVal)), 1, 3);
                            }
                            else
                            {
                                // Casting to short keeps the text at four hex digits for negative
                                // words: 0xFFFF becomes -1 and is shown as "FFFF".
                                txtAO[chIndex].Text = string.Format("{0:X4}", (short)aoHVal);
                            }
                            break;
                    }
                }
                chIndex++;
            }

        }
        #endregion

        /// <summary>
        /// Reads each channel's power-on value and shows it in both label rows. A channel with a
        /// nonzero status is skipped and keeps its earlier label text. An exception on one channel
        /// is reported, and the loop moves on to the next channel.
        /// </summary>
        private void ReadPowerON()
        {
            short stat = 0;
            float aoFVal = 0;
            int aoHVal = 0;
            short chIndex;

            for (chIndex = 0; chIndex < AOCh; chIndex++)
            {
                try
                {
                    stat = GetPowerOnValue(chIndex, ref aoFVal, ref aoHVal);
                    if (stat != 0) continue;

                    byte tt = 0;
                    tt = (byte)useChAOTypeCode[chIndex];
                    ShowData(chIndex, 0, tt, aoFVal, aoHVal);
                    ShowData(chIndex, 1, tt, aoFVal, aoHVal);
                }
                catch (Exception ex)
                {
                    EventCenter.Raise(ex.Message, " Exception at Read Power ON Value");
                }
            }
        }

        /// <summary>
        /// Same flow as ReadPowerON for safe values, but without a try/catch, so an exception from
        /// GetSafeValue or ShowData leaves the loop and propagates to UpdateAO's caller.
        /// </summary>
        private void ReadSafeValue()
        {
            short stat = 0;
            float aoFVal = 0;
            int aoHVal = 0;
            short chIndex;
            for (chIndex = 0; chIndex < AOCh; chIndex++)
            {
                stat = GetSafeValue(chIndex, ref aoFVal, ref aoHVal);
                if (stat != 0) continue;

                byte tt = 0;
                tt = (byte)useChAOTypeCode[chIndex];
                ShowData(chIndex, 0, tt, aoFVal, aoHVal);
                ShowData(chIndex, 1, tt, aoFVal, aoHVal);
            }

        }

        /// <summary>
        /// Stores realAO/realAOHex as the channel's power-on value. These hold the last successful
        /// write or the last online read of the last output, not the current text box contents.
        /// </summary>
        private short SetPowerOnValue(short chIndex)
        {
            short stat = 0;
            CmdDebug dbg = new CmdDebug("SetAOPowerOnValue_" + chIndex.ToString());
            stat = AOProtocol.SetPowerOn_AO(gIO, ref dbg, useDataFormat, chIndex, realAOHex[chIndex], realAO[chIndex]);
            return stat;
        }

        /// <summary>
        /// The long output is zeroed before the call, and any exception becomes status -1, so
        /// callers skip the channel. powerOnFVal is not reset, so on failure it keeps whatever the
        /// caller passed in.
        /// </summary>
        private short GetPowerOnValue(short chIndex, ref float powerOnFVal, ref int powerOnLVal)
        {
            short stat = 0;
            powerOnLVal = 0;
            CmdDebug dbg = new CmdDebug("GetAOPowerOnValue_" + chIndex.ToString());

            try
            {
                stat = AOProtocol.GetPowerOn_AO(gIO, ref dbg, useDataFormat, chIndex, ref powerOnFVal, ref powerOnLVal);
            }
            catch (Exception)
            {
                stat = -1;
            }
            return stat;
        }

        /// <summary>
        /// Stores the current real values as safe values for channels 0 to 15 whose DIEnBit is 0.
        /// Each status is discarded, so one failing channel does not stop the rest. DIEnBit, realAO
        /// and realAOHex must have at least 16 entries for this loop.
        /// </summary>
        private void btnSetSafeValue_Click(object sender, System.EventArgs e)
        {
            Var.waitFlag = true;
            if (Var.waitReady())
            {
                for (short chIndex = 0; chIndex < 16; chIndex++)
                {
                    if (DIEnBit[chIndex] == 0)
                    {
                        short stat = SetSafeValue(chIndex);
                    }
                }
            }
            Var.waitFlag = false;
        }

        private short SetSafeValue(short chIndex)
        {
            short stat = 0;
            CmdDebug dbg = new CmdDebug("SetAOSafeValue_" + chIndex.ToString());
            stat = AOProtocol.SetSafeValue_AO(gIO, ref dbg, useDataFormat, chIndex, realAOHex[chIndex], realAO[chIndex]);
            return stat;
        }

        /// <summary>
        /// Like GetPowerOnValue, but without exception handling; an exception from the protocol
        /// reaches the caller.
        /// </summary>
        private short GetSafeValue(short chIndex, ref float safeFVal, ref int safeLVal)
        {
            short stat = 0;
            safeLVal = 0;
            CmdDebug dbg = new CmdDebug("GetAOSafeValue_" + chIndex.ToString());
            stat = AOProtocol.GetSafeValue_AO(gIO, ref dbg, useDataFormat, chIndex, ref safeFVal, ref safeLVal);
            return stat;
        }

        /// <summary>
        /// Stores the current real values as power-on values for channels 0 to 15 whose DIEnBit is
        /// 0; each status is discarded, as in the safe-value handler.
        /// </summary>
        private void btnSetPowerOn_Click(object sender, System.EventArgs e)
        {
            Var.waitFlag = true;
            if (Var.waitReady())
            {
                for (short chIndex = 0; chIndex < 16; chIndex++)
                {
                    if (DIEnBit[chIndex] == 0)
                    {
                        short stat = SetPowerOnValue(chIndex);
                    }
                }
            }
            Var.waitFlag = false;
        }

        /// <summary>
        /// Shared handler for the type and slew combos. It sends a channel's output type and slew
        /// rate, then reads them back with GetAOTypeSlew after each successful set. Selected type
        /// indices 0 to 2 are sent as they are, and any higher index is sent as 15. A slew box with
        /// no selection (index -1) is clamped to 0.
        /// </summary>
        private void ChangeOutputMode(object sender, EventArgs e)
        {
            ComboBox[] cboAOType = new ComboBox[16]{cboAOT0, cboAOT1,  cboAOT2, cboAOT3,
			                    cboAOT4, cboAOT5,  cboAOT6, cboAOT7,
                                cboAOT8, cboAOT9,  cboAOT10,cboAOT11,
                                cboAOT12,cboAOT13, cboAOT14,cboAOT15};

            ComboBox[] cboSlew = new ComboBox[16]{cboSlew0, cboSlew1,  cboSlew2, cboSlew3,
			                    cboSlew4, cboSlew5,  cboSlew6, cboSlew7,
                                cboSlew8, cboSlew9,  cboSlew10,cboSlew11,
                                cboSlew12,cboSlew13, cboSlew14,cboSlew15};

            short stat = 0;
            short chIndex = 0;
            short i = 0;
            CmdDebug dbg;
            // While actived is false, a selection change sends nothing and leaves waitFlag
            // untouched.
            if (!actived) return;

            Var.waitFlag = true;
            if (Var.waitReady())
            {
                chIndex = short.Parse(((ComboBox)sender).Tag.ToString());
                //設定所有通道為相同的輸出模式時
                if (cboSetAOAsCh0.Checked && (chIndex == 0))
                {
                    for (i = 0; i < gIO.module.aoCh; i++)
                    {
                        dbg = new CmdDebug("SetChTypeSlew_" + i.ToString());
                        // The source combos stay those of channel 0 inside the loop. For example,
                        // type index 1 is sent to every channel as 1, and index 4 is sent as 15.
                        if (cboAOType[chIndex].SelectedIndex < 3)
                            stat = AOProtocol.SetAOTypeSlew(gIO, ref dbg, i, (byte)cboAOType[chIndex].SelectedIndex, (byte)Math.Max(0, cboSlew[chIndex].SelectedIndex));
                        else
                            stat = AOProtocol.SetAOTypeSlew(gIO, ref dbg, i, 15, (byte)Math.Max(0, cboSlew[chIndex].SelectedIndex));
                        if (stat == 0)
                            GetAOTypeSlew(i);
                    }
                }
                else
                {
                    dbg = new CmdDebug("SetChTypeSlew_" + chIndex.ToString());
                    // Single-channel path: the same type mapping and slew clamp, applied only to
                    // the combo's own channel.
                    if (cboAOType[chIndex].SelectedIndex < 3)
                        stat = AOProtocol.SetAOTypeSlew(gIO, ref dbg, chIndex, (byte)cboAOType[chIndex].SelectedIndex, (byte)Math.Max(0, cboSlew[chIndex].SelectedIndex));
                    else
                        stat = AOProtocol.SetAOTypeSlew(gIO, ref dbg, chIndex, 15, (byte)Math.Max(0, cboSlew[chIndex].SelectedIndex));
                    if (stat == 0)
                        GetAOTypeSlew(chIndex);
                }

            }
            Var.waitFlag = false;
        }
        #endregion
    }
}
