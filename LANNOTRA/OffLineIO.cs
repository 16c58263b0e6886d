/*
 * Keeps configuration commands for offline modules as stored text in Document.configArr, with one
 * AutoConfigStruct per slot, instead of sending them. GetCmd finds a stored command by the hex
 * prefix registered for a command name and reports its position. SetCmd replaces the command at
 * that position, or appends a new one, and updates a readable description keyed by the same name.
 * ChangeSingle_DifferentConfigCmd chains the two: it looks up the index, then writes at it. SetCmd
 * creates Document.configArr and slot entries on first use, while GetCmd only reads them.
 */
using System;

namespace LANNOTRA
{
    /// <summary>
    /// 離線 (插槽/遠端) 模組的組態命令: 編輯 Document.configArr 中自動配置檔的命令,
    /// 格式 = 命令開頭字元的十六進位 + 不含位址的內容 + 回覆開頭字元的十六進位 + 類型字母
    /// (例如 "2501080600" + "21" + "S", Document.LoadAutoConfigCmd 送出 "%0001080600")
    /// </summary>
    public static class OffLineIO
    {
        /// <summary>
        /// 命令名稱 與 其儲存文字的開頭 (開頭字元的十六進位 + 命令)
        /// </summary>
        static string[,] CmdHeads = {
            { "MODULE_CONFIG", "25" },
            { "SINGLE_ENDED", "24" + AIProtocol.K_SINGLE + "=" }
        };
        /// <summary>
        /// "21" is the hex form of the reply's first character and "S" is the type letter. New
        /// commands get this suffix, and Substring(2) yields the "S" stored in CmdType.
        /// </summary>
        const string REPLY_SET = "21S";

        /// <summary>
        /// Linear search by name. An unknown name gives null, and GetCmd then reports no command.
        /// </summary>
        static string Head(string name)
        {
            for (int i = 0; i < CmdHeads.GetLength(0); i++)
                if (CmdHeads[i, 0] == name) return CmdHeads[i, 1];
            return null;
        }

        static AutoConfigStruct Slot(short slot)
        {
            // Returns null when the array does not exist yet or the slot is out of range. Unlike
            // SetCmd, it never creates anything.
            if (Document.configArr == null || slot < 0 || slot >= Document.configArr.Length)
                return null;
            return Document.configArr[slot];
        }

        /// <summary>
        /// 插槽 slot 中名為 name 的命令; 沒有時 index = -1, 傳回空字串
        /// </summary>
        public static string GetCmd(short slot, string name, ref int index)
        {
            AutoConfigStruct config = Slot(slot);
            string head = Head(name);
            index = -1;
            if (config == null || head == null)
                return string.Empty;
            for (int i = 0; i < config.ConfigCmd.Count; i++)
            {
                // A prefix match where the first match wins. For example, "MODULE_CONFIG" matches
                // the first stored text that starts with "25".
                if (config.ConfigCmd[i].StartsWith(head))
                {
                    index = i;
                    return config.ConfigCmd[i];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 以 prefixHex + body 取代第 index 個命令 (保留其回覆與類型); index = -1 時加在最後並傳回新的 index.
        /// 註解 (Slot_Comments) 記錄名稱與送到位址 netAddr 的完整命令. 傳回儲存的文字
        /// </summary>
        public static string SetCmd(CIO io, short netAddr, short slot, ref int index, string prefixHex, string name, string body)
        {
            // The slot must be below Platform.GetSlotCount(), which is 8. Otherwise nothing is
            // stored and an empty string is returned.
            if (slot < 0 || slot >= Platform.GetSlotCount())
                return string.Empty;
            if (Document.configArr == null)
                Document.configArr = new AutoConfigStruct[Platform.GetSlotCount()];
            AutoConfigStruct config = Document.configArr[slot];
            if (config == null)
            {
                // A slot used for the first time gets a new entry tagged with the module's ID.
                config = new AutoConfigStruct();
                config.ConfigID = io.module.ID;
                Document.configArr[slot] = config;
            }
            string cmd = prefixHex + body;
            if (index >= 0 && index < config.ConfigCmd.Count)
            {
                string old = config.ConfigCmd[index];
                // Keeps the last three characters of the old text, the reply hex and type letter.
                // For example, with old text "2501080600" + "21S", the new prefix and body are
                // followed by "21S" again.
                config.ConfigCmd[index] = cmd + old.Substring(old.Length - 3);
            }
            else
            {
                // Any index outside the list, including -1, appends the command with the default
                // "21S" suffix. The ref index then points at the new entry.
                config.ConfigCmd.Add(cmd + REPLY_SET);
                config.CmdType.Add(REPLY_SET.Substring(2));
                index = config.ConfigCmd.Count - 1;
            }
            // The description turns the prefix hex back into its character (for "25" that is '%'),
            // then adds the address as two hex digits and the body. This gives the full command as
            // sent to that address.
            string descr = ((char)Convert.ToByte(prefixHex, 16)).ToString() + Utility.Hex(netAddr, 2) + body;
            // There is one description per name: an existing entry is overwritten in place,
            // otherwise the name and text are added together so the two lists stay aligned.
            int j = config.ConfigDescrName.IndexOf(name);
            if (j < 0)
            {
                config.ConfigDescrName.Add(name);
                config.ConfigDescr.Add(descr);
            }
            else
                config.ConfigDescr[j] = descr;
            // The returned text includes the reply and type suffix.
            return config.ConfigCmd[index];
        }

        /// <summary>
        /// 單端 (true) 或 差動 的命令 "$AASE=0v" (AIProtocol.Set17ZSingleEnded 的離線版)
        /// </summary>
        public static void ChangeSingle_DifferentConfigCmd(CIO io, bool singleEnded)
        {
            int index = -1;
            // The head is "24" plus the key and "=". Its first two characters become the prefix
            // hex, and the rest starts the body, which then ends in "01" (single-ended) or "00"
            // (differential).
            string head = Head("SINGLE_ENDED");
            // Called only to find the index, so an existing command is replaced rather than added
            // again.
            GetCmd(io.slotLocate, "SINGLE_ENDED", ref index);
            SetCmd(io, io.netAddress, io.slotLocate, ref index, head.Substring(0, 2), "SINGLE_ENDED", head.Substring(2) + (singleEnded ? "01" : "00"));
        }
    }
}
