/*
 * Parses a binary quality-tag table the same way the goods table is parsed: header counts at byte
 * 64, skipped column headers, then rows made of an ID and a length-prefixed UTF-8 TagName. Lookups
 * go by ID or by 0-based row position, and big-endian numbers are byte-swapped in place on
 * little-endian hosts.
 */
namespace Hotfix.Rof
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class RofGoodsTagRow
    {

        public int ID
        {
            get;
            private set;
        }

        //商品品质的书面名称
        public string TagName
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Reads the ID and the length-prefixed TagName and returns the offset just past the name,
        /// which Init uses as the next row's start. Example: a 4-byte ID, a length of 6 and six
        /// name bytes move the offset by 4 + 4 + 6 = 14.
        /// </summary>
        public int ReadBody(byte[] rData, int nOffset)
        {
            if (BitConverter.IsLittleEndian)
            { 
                Array.Reverse(rData, nOffset, 4); 
            } 
            ID = (int)(BitConverter.ToUInt32(rData, nOffset));
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
            { 
                Array.Reverse(rData, nOffset, 4); 
            } 
            var lenTagName = (int)(BitConverter.ToUInt32(rData, nOffset));
            nOffset += 4;

             TagName = System.Text.Encoding.UTF8.GetString(rData, nOffset, lenTagName);
             nOffset += lenTagName;
            return nOffset;
        }
    }

    public class RofGoodsTagTable
    {
        public int RowNum { get{ return mRowNum; }}
        public int ColNum { get{ return mColNum; }}

        private int mColNum;
        private int mRowNum;
        private Dictionary<int, RofGoodsTagRow> mIDMap;
        private Dictionary<int, int> mRowMap;

        public void Init(byte[] rTotalBuffer)
        {
            mIDMap = new Dictionary<int, RofGoodsTagRow>();
            mRowMap = new Dictionary<int, int>();
            int nOffset = 64;
            if (BitConverter.IsLittleEndian)
            { 
                Array.Reverse(rTotalBuffer, nOffset, 4); 
            } 
            mRowNum = (int)(BitConverter.ToUInt32(rTotalBuffer, nOffset));
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
            { 
                Array.Reverse(rTotalBuffer, nOffset, 4); 
            } 
            mColNum = (int)(BitConverter.ToUInt32(rTotalBuffer, nOffset));
            nOffset += 4;
            // Each column carries two strings with one-byte lengths, which are skipped and not
            // kept.
            for (int i = 0; i < mColNum; i++)
            {
                int nFormatLen = rTotalBuffer[nOffset];
                nOffset += nFormatLen + 1;
                int nDescLen = rTotalBuffer[nOffset];
                nOffset += nDescLen + 1;
            }

            for (int i = 0; i < mRowNum; i++)
            {
                // The ID is swapped to read the key, then swapped back because ReadBody swaps the
                // same bytes again.
                if (BitConverter.IsLittleEndian)
                { 
                    Array.Reverse(rTotalBuffer, nOffset, 4); 
                } 
                int nID = (int)(BitConverter.ToUInt32(rTotalBuffer, nOffset));
                if (BitConverter.IsLittleEndian)
                { 
                    Array.Reverse(rTotalBuffer, nOffset, 4); 
                } 
                RofGoodsTagRow newRow = new RofGoodsTagRow();
                nOffset = newRow.ReadBody(rTotalBuffer, nOffset);
                // A repeated ID makes Dictionary.Add throw.
                mIDMap.Add(nID, newRow);
                mRowMap.Add(i, nID);
            }
        }

        /// <summary>
        /// Returns null on an unknown ID.
        /// </summary>
        public RofGoodsTagRow GetDataByID(int nID)
        {
            if (!mIDMap.ContainsKey(nID))
            { 
                return null; 
            }
            return mIDMap[nID];
        }

        /// <summary>
        /// Returns null for any index outside 0 to RowNum - 1.
        /// </summary>
        public RofGoodsTagRow GetDataByRow(int nIndex)
        {
            if (!mRowMap.ContainsKey(nIndex))
            { 
                return null; 
            }
            int nID = mRowMap[nIndex];
            return mIDMap[nID];
        }
    }
}
