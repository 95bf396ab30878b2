using System;
using System.Collections.Generic;
using System.Text;
/** auto-generated do not edit */
namespace Hotfix.Rof
{
    public class RofExampleRow
    {
        public int ID
        {
            get; private set;
        }
        public string Name
        {
            get; private set;
        }
        public int Value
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
            Value = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            return nOffset;
        }
    }
}
