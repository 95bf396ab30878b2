/** auto-generated do not edit */
namespace Hotfix.Rof
{
    //键值对类
    public class NNKV
    {
        public int Key
        {
            get; private set;
        }
        public double Value
        {
            get; private set;
        }
        public NNKV(int aKey, double aValue)
        {
            Key = aKey;
            Value = aValue;
        }
    }
}
