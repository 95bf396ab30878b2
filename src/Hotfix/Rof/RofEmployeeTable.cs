using System;
using System.Collections.Generic;
using System.Text;
/** auto-generated do not edit */
namespace Hotfix.Rof
{
    public class RofEmployeeRow
    {
        public int ID
        {
            get; private set;
        }
        public string Name
        {
            get; private set;
        }
        public int Sex
        {
            get; private set;
        }
        public int Major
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
        public List<int> Domain
        {
            get; private set;
        }
        public int Salary
        {
            get; private set;
        }
        public List<int> Skills
        {
            get; private set;
        }
        public string Des1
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
            Sex = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            Major = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            int iLen3 = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            Asset = Encoding.UTF8.GetString(rData, nOffset, iLen3); nOffset += iLen3;
            Trait = new List<int>();
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            int iLen4_trait = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            for( int i = 0; i < iLen4_trait; ++i )
            {
                if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
                Trait.Add( (int)BitConverter.ToUInt32(rData, nOffset) ); nOffset += 4;
            }
            Domain = new List<int>();
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            int iLen5_domain = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            for( int i = 0; i < iLen5_domain; ++i )
            {
                if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
                Domain.Add( (int)BitConverter.ToUInt32(rData, nOffset) ); nOffset += 4;
            }
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            Salary = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            Skills = new List<int>();
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            int iLen7_skills = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            for( int i = 0; i < iLen7_skills; ++i )
            {
                if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
                Skills.Add( (int)BitConverter.ToUInt32(rData, nOffset) ); nOffset += 4;
            }
            if( BitConverter.IsLittleEndian ) { Array.Reverse(rData, nOffset, 4); }
            int iLen8 = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            Des1 = Encoding.UTF8.GetString(rData, nOffset, iLen8); nOffset += iLen8;

            return nOffset;
        }
    }

 
    public class RofEmployeeTable
    {
        private int mColNum;
        private int mRowNum;

        public int RowNum { get { return mRowNum; } }
        public int ColNum { get { return mColNum; } }

        private Dictionary<int,RofEmployeeRow> mIDMap;
        private Dictionary<int,int> mRowMap;

        // 解表
        public void Init(Byte[] rTotalBuffer)
        {
            mIDMap = new Dictionary<int,RofEmployeeRow>();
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
                RofEmployeeRow data = new RofEmployeeRow();
                nOffset = data.ReadBody(rTotalBuffer, nOffset);
                mIDMap.Add(nID, data);
                mRowMap.Add(i, nID);
            }
        }
        
        public RofEmployeeRow GetDataByID(int nID)
        {
            if (!mIDMap.ContainsKey(nID))
            {
                return null;
            }
            return mIDMap[nID];
        }

        public RofEmployeeRow GetDataByRow(int nIndex)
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
