/*
 * Holds an INI-style file in memory as an ordered list of SectionGroup objects, each with a
 * Property list of key/value Pair entries. The constructor parses the file only when FileUtil
 * reports that it exists; parse exceptions are printed and raised through EventCenter instead of
 * being thrown. ReadINI and WriteINI match section and key names by exact, case-sensitive
 * comparison. WriteINI changes the in-memory list and, when updateAtOnce is set, rewrites the
 * whole file through Save. Save rebuilds the file from the list, so comment lines and the original
 * spacing do not survive a write.
 */
using System;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;

namespace LANNOTRA
{
    public class INI : CollectionBase
    {
        /// <summary>
        /// Path that is parsed at construction and used by Save when it is given an empty string.
        /// </summary>
        private String iniFile = string.Empty;
        private Boolean m_bExist = false;
        /// <summary>
        /// When true, every WriteINI call rewrites the file at once. The one-argument constructor
        /// passes false, so its callers must call Save themselves.
        /// </summary>
        private Boolean updateAtOnce = true;

        public INI(String strFile) : this(strFile, false) { }

        /// <summary>
        /// If the file is missing, the collection starts empty, and WriteINI then builds the
        /// sections in memory.
        /// </summary>
        public INI(String strFile, Boolean updateRightAway)
        {
            updateAtOnce = updateRightAway;
            iniFile = strFile;
            Boolean exist = false;
            exist = FileUtil.IsFileExist(iniFile);
            if (!exist)
            {
                m_bExist = false;
            }
            else
            {
                m_bExist = true;
                try
                {
                    LoadINI(iniFile);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Exception at LoadINI ini file " + ex.Message + "   " + iniFile);
                    EventCenter.Raise("Exception at LoadINI ini file " + ex.Message, iniFile);

                }
            }
        }
        /// <summary>
        /// The lines are read from the iniFile field, and the file argument is not read. Each key
        /// line is attached to the most recently read section header.
        /// </summary>
        private Boolean LoadINI(String file)
        {

            String str = String.Empty;
            String sec = String.Empty;
            String prop = String.Empty;
            String variable = String.Empty;
            String value = String.Empty;
            Boolean bRet = false;
            char[] separtor = new char[] { '=' };
            int n = -1;
            int o = -1;
            Property pL = new Property();
            if (!m_bExist)
                return false;

            if (iniFile.Length == 0)
                return false;

            variable = String.Empty;
            StreamReader iniReader = new StreamReader(iniFile, System.Text.Encoding.Default);
            // The loop also runs while a pushed-back line is waiting in str after the stream has
            // ended. This way, a key or section line that ended a continuation scan is still
            // handled.
            while (!iniReader.EndOfStream || str.Length > 0)
            {
                String temp = (str.Length > 0 ? str : iniReader.ReadLine()).Trim();
                str = String.Empty;
                temp = Regex.Replace(temp, "^[ \t]+|[ \t]+$", "");
                if (temp.Length > 0)
                {
                    // A line whose first character is /, ; or * is treated as a comment and
                    // skipped.
                    if (temp.Substring(0, 1) != "/" && temp.Substring(0, 1) != ";" && temp.Substring(0, 1) != "*")
                    {
                        // A header needs a bracketed part and no '='. Brackets, spaces and tabs
                        // are stripped from it, so "[ Serial ]" becomes section "Serial".
                        if (Regex.IsMatch(temp, "\\[[^\\]]*\\]") && temp.IndexOf("=") < 0)
                        {
                            sec = Regex.Replace(temp, "\\[|\\]|\\ |\t", "");
                            SectionGroup sL = new SectionGroup(sec);
                            Add(sL);
                            n = 2;

                        }
                        else
                        {
                            if (temp.IndexOf("=") >= 0)
                            {
                                // The split is limited to two parts, so a value may itself contain
                                // '='. For example, "Cmd=a=b" gives key "Cmd" and value "a=b".
                                string[] values = temp.Split(separtor, 2);
                                prop = Regex.Replace(values[0], "^[ \t]+|[ \t]+$", "");
                                value = Regex.Replace(values[1], "^[ \t]+|[ \t]+$", "");
                                // An empty value pulls in the following lines that are non-empty,
                                // contain no '=' and are not headers, joined with no separator:
                                // "List=", then "A", then "B" gives "AB". A blank line, key line
                                // or header ends the scan and is pushed back through str.
                                if (value == "")
                                {
                                    while (!iniReader.EndOfStream)
                                    {
                                        string mtmp = iniReader.ReadLine().Trim();
                                        
                                        if (mtmp.Length > 0 && mtmp.IndexOf("=") < 0 && !Regex.IsMatch(mtmp, "\\[[^\\]]*\\]"))
                                            value += mtmp;
                                        else
                                        {
                                            str = mtmp; //a key or section line: read it next round
                                            break;
                                        }
                                    }
                                }
                                Pair pn = new Pair();
                                pn.key = prop;
                                pn.val = value;
                                // Keys that appear before any header go into one section with an
                                // empty name, created on first need.
                                if (base.Count == 0)
                                    Add(new SectionGroup(""));
                                Property pair = this[(short)(base.Count - 1)].pairList;
                                pair.Add(pn);
                                n = 3;
                            }
                        }
                    }
                }
            }
            iniReader.Close();
            return bRet;
        }
        /// <summary>
        /// Every section and every pair is scanned without stopping, so with duplicate names the
        /// last match wins. With no match, valStr is set to defaultStr and false is returned.
        /// </summary>
        public Boolean ReadINI(String secStr, String keyStr, String defaultStr, ref String valStr)
        {
            Boolean bRet = false;
            for (short kk = 0; kk < this.Count; kk++)
            {
                SectionGroup sL = this[kk];
                if (sL.Section() == secStr)
                {
                    Property pL = sL.pairList;
                    for (short i = 0; i < pL.Count; i++)
                    {
                        if (pL[i].key == keyStr)
                        {
                            valStr = pL[i].val;
                            bRet = true;
                        }
                    }
                }
            }
            if (!bRet)
                valStr = defaultStr;
            return bRet;
        }
        /// <summary>
        /// An existing key is replaced in every section that matches. If no section matches, a new
        /// section holding the pair is appended. If a section matches but the key does not, the
        /// pair is appended to the last matching section, since secIndex keeps the last hit. The
        /// method returns true only when an existing key was replaced.
        /// </summary>
        public Boolean WriteINI(String secStr, String keyStr, String valStr)
        {
            Boolean ret = false;
            Boolean add = false;
            short secIndex = -1;
            for (short kk = 0; kk < this.Count; kk++)
            {
                SectionGroup sL = this[kk];
                if (sL.Section() == secStr)
                {
                    add = true;
                    secIndex = kk;
                    
                    Property pL = sL.pairList;
                    for (short i = 0; i < pL.Count; i++)
                    {
                        if (pL[i].key == keyStr)
                        {
                            Pair pn = new Pair();
                            pn.key = keyStr;
                            pn.val = valStr;
                            this[kk].pairList[i] = pn;
                            ret = true;
                        }
                    }
                }
            }
            if (!add)
            {
                SectionGroup sL = new SectionGroup(secStr);
                Pair pn = new Pair();
                pn.key = keyStr;
                pn.val = valStr;
                sL.pairList.Add(pn);
                Add(sL);
            }
            else if (!ret)
            {
                Pair pn = new Pair();
                pn.key = keyStr;
                pn.val = valStr;
                this[secIndex].pairList.Add(pn);
            }
            if (updateAtOnce)
                Save(iniFile);
            return ret & add;
        }

        /// <summary>
        /// Removes sections whose name equals secStr and returns true if any was removed.
        /// </summary>
        public Boolean RemoveSection(String secStr)
        {
            Boolean ret = false;
            for (short kk = 0; kk < this.Count; kk++)
            {
                SectionGroup sL = this[kk];
                if (sL.Section() == secStr)
                {
                    RemoveAt(kk);
                    ret = true;
                }
            }
            return ret;
        }
        /// <summary>
        /// Returns the new section count, not the index of the added item.
        /// </summary>
        public short Add(SectionGroup pI)
        {
            List.Add(pI);
            return (short)List.Count;
        }
        /// <summary>
        /// Returns -1 when the index is at or beyond the count; otherwise it returns the remaining
        /// count.
        /// </summary>
        public short RemoveAt(short index)
        {
            if (index >= List.Count)
                return -1;
            List.RemoveAt(index);
            return (short)List.Count;
        }
        public SectionGroup this[short index]
        {
            get
            {
                return (SectionGroup)List[index];
            }
            set
            {
                List[index] = value;
            }
        }



        /// <summary>
        /// Passing an empty string writes to iniFile. The file is truncated and written as "[name]"
        /// followed by key=value lines, in the default encoding the loader also uses. The
        /// empty-named section is written as "[]", which reloads as the same empty name. Exceptions
        /// from StreamWriter are not caught.
        /// </summary>
        public Boolean Save(String file)
        {
            if (file == string.Empty)
                file = iniFile;
            StreamWriter ini = new StreamWriter(file, false, System.Text.Encoding.Default);
            for (short kk = 0; kk < this.Count; kk++)
            {
                SectionGroup sL = this[kk];
                ini.WriteLine("[" + sL.Section() + "]");
                for (short i = 0; i < sL.pairList.Count; i++)
                {
                    Pair pn = sL.pairList[i];
                    ini.WriteLine(pn.key + "=" + pn.val);
                }
            }
            ini.Close();
            return true;
        }
    }
}
