/*
 * Pair is a plain key/value record with public fields, and Property is a short-indexed collection
 * of Pairs built on CollectionBase, serving as each section's entry list. Add returns the new
 * count. RemoveAt returns -1 for an index at or past the count.
 */
using System;
using System.Collections;

namespace LANNOTRA
{
    public class Pair
    {
        public Pair()
        {
        }
        public String key;
        public String val;
    }
    //一個屬性下面有可能被定義成多個值，所以才使用這個類別

    public class Property : CollectionBase
    {
        public Property()
        {
        }

        public short Add(Pair pI)
        {
            List.Add(pI);
            return (short)List.Count;
        }
        public short RemoveAt(short index)
        {
            if (index >= List.Count)
                return -1;
            List.RemoveAt(index);
            return (short)List.Count;
        }
        public Pair this[short index]
        {
            get
            {
                return (Pair)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
    }
}
