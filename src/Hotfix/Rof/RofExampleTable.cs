using System;
using System.Collections.Generic;
/** auto-generated do not edit */
namespace Hotfix.Rof
{
    public class RofExampleTable
    {
        private int mColNum;
        private int mRowNum;

        public int RowNum { get { return mRowNum; } }
        public int ColNum { get { return mColNum; } }

        private Dictionary<int,RofExampleRow> mIDMap;
        private Dictionary<int,int> mRowMap;

        // 解表
        public void Init(Byte[] rTotalBuffer)
        {
            mIDMap = new Dictionary<int,RofExampleRow>();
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
                RofExampleRow data = new RofExampleRow();
                nOffset = data.ReadBody(rTotalBuffer, nOffset);
                mIDMap.Add(nID, data);
                mRowMap.Add(i, nID);
            }
        }
        
        public RofExampleRow GetDataByID(int nID)
        {
            if (!mIDMap.ContainsKey(nID))
            {
                return null;
            }
            return mIDMap[nID];
        }

        public RofExampleRow GetDataByRow(int nIndex)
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
