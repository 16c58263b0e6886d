/*
 * Links a section name to its Property list of entries. Clear sets the name to "" and removes
 * every entry, and PairCount gives the entry count as a short.
 */
using System;

namespace LANNOTRA
{
    public class SectionGroup
    {
        //一個Section下包含有屬性以及它的值，假設為 [ Serial] 底下會有 COM1 = 115200 的組合，這個組合會被存放在 Property 的類別中
        private String sectionID;
        public Property pairList;

        public SectionGroup(String id)
        {
            sectionID = id;
            pairList = new Property();
        }
        public void Clear()
        {
            sectionID = "";
            pairList.Clear();
        }
        public String Section()
        {
            return sectionID;
        }
        public short PairCount()
        {
            return (short)pairList.Count;
        }
    };
}
