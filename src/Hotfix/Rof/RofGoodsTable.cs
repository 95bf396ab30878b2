/*
 * Parses a binary goods table into rows and offers lookup by ID or by row order in the file. Init
 * skips the first 64 bytes and reads big-endian row and column counts. It then skips each column's
 * two byte-prefixed header strings and hands each row to RofGoodsRow.ReadBody, which returns the
 * offset where the next row starts. Every 4-byte number is stored big-endian and is byte-swapped
 * in place on little-endian hosts before BitConverter reads it, so the buffer is left changed
 * after parsing.
 */
namespace Hotfix.Rof
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// One goods row; its properties are set only by ReadBody.
    /// </summary>
    public class RofGoodsRow
    {

        public int ID
        {
            get;
            private set;
        }

        //商品名称
        public string Name
        {
            get;
            private set;
        }

        //商品类别列表
        public List<int> Type
        {
            get;
            private set;
        }

        //商品价格
        public int Price
        {
            get;
            private set;
        }

        //商品资源名称
        public string Asset
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Reads the fields in a fixed order: ID, length-prefixed UTF-8 Name, a count followed by
        /// that many ints for Type, Price, then length-prefixed UTF-8 Asset. It returns the offset
        /// just past Asset. Example: ID bytes 00 00 00 07 reverse to 07 00 00 00 on a little-endian
        /// machine and read as 7.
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
            var lenName = (int)(BitConverter.ToUInt32(rData, nOffset));
            nOffset += 4;

             // The length prefix counts bytes, not characters, so multi-byte UTF-8 text advances
             // the offset by its encoded size.
             Name = System.Text.Encoding.UTF8.GetString(rData, nOffset, lenName);
             nOffset += lenName;
            // A fresh list is made on each call, and a count of zero leaves it empty.
            Type = new List<int>();
            if (BitConverter.IsLittleEndian)
            { 
                Array.Reverse(rData, nOffset, 4); 
            } 
            var TypeCount = (int)(BitConverter.ToUInt32(rData, nOffset));
            nOffset += 4;
            for (int i=0; i<TypeCount; i++)
            {
                if (BitConverter.IsLittleEndian)
                { 
                    Array.Reverse(rData, nOffset, 4); 
                } 
                Type.Add((int)(BitConverter.ToUInt32(rData, nOffset)));
                nOffset += 4;
            }
            if (BitConverter.IsLittleEndian)
            { 
                Array.Reverse(rData, nOffset, 4); 
            } 
            Price = (int)(BitConverter.ToUInt32(rData, nOffset));
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
            { 
                Array.Reverse(rData, nOffset, 4); 
            } 
            var lenAsset = (int)(BitConverter.ToUInt32(rData, nOffset));
            nOffset += 4;

             Asset = System.Text.Encoding.UTF8.GetString(rData, nOffset, lenAsset);
             nOffset += lenAsset;
            return nOffset;
        }
    }

    public class RofGoodsTable
    {
        public int RowNum { get{ return mRowNum; }}
        public int ColNum { get{ return mColNum; }}

        private int mColNum;
        private int mRowNum;
        /// <summary>
        /// mIDMap holds rows by their ID, and mRowMap maps a 0-based row position in file order to
        /// that ID, so GetDataByRow goes through both maps.
        /// </summary>
        private Dictionary<int, RofGoodsRow> mIDMap;
        private Dictionary<int, int> mRowMap;

        public void Init(byte[] rTotalBuffer)
        {
            mIDMap = new Dictionary<int, RofGoodsRow>();
            mRowMap = new Dictionary<int, int>();
            // Row and column counts start at byte 64; the bytes before it are never read.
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
            // Column headers are only skipped: each is a one-byte length and then that many bytes,
            // twice per column. Example: lengths 3 and 5 advance the offset by 4 + 6 = 10.
            for (int i = 0; i < mColNum; i++)
            {
                int nFormatLen = rTotalBuffer[nOffset];
                nOffset += nFormatLen + 1;
                int nDescLen = rTotalBuffer[nOffset];
                nOffset += nDescLen + 1;
            }

            for (int i = 0; i < mRowNum; i++)
            {
                // The ID is peeked here to use as the dictionary key and then swapped back,
                // because ReadBody swaps the same four bytes again. Without the second swap
                // ReadBody would read a reversed ID.
                if (BitConverter.IsLittleEndian)
                { 
                    Array.Reverse(rTotalBuffer, nOffset, 4); 
                } 
                int nID = (int)(BitConverter.ToUInt32(rTotalBuffer, nOffset));
                if (BitConverter.IsLittleEndian)
                { 
                    Array.Reverse(rTotalBuffer, nOffset, 4); 
                } 
                RofGoodsRow newRow = new RofGoodsRow();
                nOffset = newRow.ReadBody(rTotalBuffer, nOffset);
                // Dictionary.Add throws on a repeated ID, so the table must hold unique IDs.
                mIDMap.Add(nID, newRow);
                mRowMap.Add(i, nID);
            }
        }

        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public RofGoodsRow GetDataByID(int nID)
        {
            if (!mIDMap.ContainsKey(nID))
            { 
                return null; 
            }
            return mIDMap[nID];
        }

        /// <summary>
        /// Row indexes run from 0 to RowNum - 1; any other index returns null.
        /// </summary>
        public RofGoodsRow GetDataByRow(int nIndex)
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
