using System;
using System.Collections.Generic;
using System.Text;
/** auto-generated do not edit */
namespace Hotfix.Rof
{
    public class RofFurnitureRow
    {
        public int ID
        {
            get; private set;
        }
        public string Name
        {
            get; private set;
        }
        public int Type
        {
            get; private set;
        }
        public int Level
        {
            get; private set;
        }
        public string Asset
        {
            get; private set;
        }
        public int Price
        {
            get; private set;
        }


        public int ReadBody(Byte[] rData, int nOffset)
        {
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            ID = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            int iLen0 = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            Name = Encoding.UTF8.GetString(rData, nOffset, iLen0); nOffset += iLen0;
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            Type = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            Level = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            int iLen3 = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            Asset = Encoding.UTF8.GetString(rData, nOffset, iLen3); nOffset += iLen3;
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            Price = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;

            return nOffset;
        }
    }

 
    public class RofFurnitureTable
    {
        private int mColNum;
        private int mRowNum;

        public int RowNum { get { return mRowNum; } }
        public int ColNum { get { return mColNum; } }

        private Dictionary<int,RofFurnitureRow> mIDMap;
        private Dictionary<int,int> mRowMap;

        // 解表
        public void Init(Byte[] rTotalBuffer)
        {
            mIDMap = new Dictionary<int,RofFurnitureRow>();
            mRowMap = new Dictionary<int,int>();
            int nOffset = 64;
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rTotalBuffer, nOffset, 4); }
            mRowNum = (int)BitConverter.ToUInt32(rTotalBuffer, nOffset); nOffset += 4;
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rTotalBuffer, nOffset, 4); }
            mColNum = (int)BitConverter.ToUInt32(rTotalBuffer, nOffset); nOffset += 4;
            for( int i = 0; i < mColNum; ++i )
            {
                int iLen = rTotalBuffer[nOffset]; nOffset += (1 + iLen);
                iLen = rTotalBuffer[nOffset]; nOffset += (1 + iLen);
            }
            for( int i = 0; i < mRowNum; ++i )
            {
                if( BitConverter.IsLittleEndian ) { Array.Reverse(rTotalBuffer, nOffset, 4); }
                int nID = (int)BitConverter.ToUInt32(rTotalBuffer, nOffset); 
                if( BitConverter.IsLittleEndian ) { Array.Reverse(rTotalBuffer, nOffset, 4); }
                RofFurnitureRow data = new RofFurnitureRow();
                nOffset = data.ReadBody(rTotalBuffer, nOffset);
                mIDMap.Add(nID, data);
                mRowMap.Add(i, nID);
            }
        }
        
        public RofFurnitureRow GetDataByID(int nID)
        {
            if (!mIDMap.ContainsKey(nID))
            {
                return null;
            }
            return mIDMap[nID];
        }

        public RofFurnitureRow GetDataByRow(int nIndex)
        {
            if (!mRowMap.ContainsKey(nIndex))
            {
                return null;
            }
            int aKey = mRowMap[nIndex];
            return mIDMap[aKey];
        }
    }
}
