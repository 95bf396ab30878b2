using System;
using System.Collections.Generic;
using System.Text;
/** auto-generated do not edit */
namespace Hotfix.Rof
{
    public class RofCustomerRow
    {
        public int ID
        {
            get; private set;
        }
        public string Name
        {
            get; private set;
        }
        public int Level
        {
            get; private set;
        }
        public int Sex
        {
            get; private set;
        }
        public string Asset
        {
            get; private set;
        }
        public List<int> Trait
        {
            get; private set;
        }
        public List<NNKV> State
        {
            get; private set;
        }
        public List<NNKV> GoodsPool
        {
            get; private set;
        }
        public List<NNKV> SoulPool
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
            Level = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            Sex = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            int iLen5 = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            Asset = Encoding.UTF8.GetString(rData, nOffset, iLen5); nOffset += iLen5;
            Trait = new List<int>();
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            int iLen6_trait = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            for( int i = 0; i < iLen6_trait; ++i )
            {
                if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
                Trait.Add( (int)BitConverter.ToUInt32(rData, nOffset) ); nOffset += 4;
            }
            State = new List<NNKV>();
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            int iLen7_state = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            for( int i = 0; i < iLen7_state; ++i )
            {
                if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
                int val1 = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
                if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 8); }
                double val2 = BitConverter.ToDouble(rData, nOffset); nOffset += 8;
                State.Add( new NNKV(val1, val2) );
            }
            GoodsPool = new List<NNKV>();
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            int iLen8_goodspool = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            for( int i = 0; i < iLen8_goodspool; ++i )
            {
                if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
                int val1 = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
                if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 8); }
                double val2 = BitConverter.ToDouble(rData, nOffset); nOffset += 8;
                GoodsPool.Add( new NNKV(val1, val2) );
            }
            SoulPool = new List<NNKV>();
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            int iLen9_soulpool = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            for( int i = 0; i < iLen9_soulpool; ++i )
            {
                if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
                int val1 = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
                if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 8); }
                double val2 = BitConverter.ToDouble(rData, nOffset); nOffset += 8;
                SoulPool.Add( new NNKV(val1, val2) );
            }

            return nOffset;
        }
    }

 
    public class RofCustomerTable
    {
        private int mColNum;
        private int mRowNum;

        public int RowNum { get { return mRowNum; } }
        public int ColNum { get { return mColNum; } }

        private Dictionary<int,RofCustomerRow> mIDMap;
        private Dictionary<int,int> mRowMap;

        // 解表
        public void Init(Byte[] rTotalBuffer)
        {
            mIDMap = new Dictionary<int,RofCustomerRow>();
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
                RofCustomerRow data = new RofCustomerRow();
                nOffset = data.ReadBody(rTotalBuffer, nOffset);
                mIDMap.Add(nID, data);
                mRowMap.Add(i, nID);
            }
        }
        
        public RofCustomerRow GetDataByID(int nID)
        {
            if (!mIDMap.ContainsKey(nID))
            {
                return null;
            }
            return mIDMap[nID];
        }

        public RofCustomerRow GetDataByRow(int nIndex)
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
