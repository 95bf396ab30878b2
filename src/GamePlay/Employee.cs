/*
 * Record of one hired employee; Player.AddEmployee fills RofCfg from TableID.
 */
using Hotfix.Rof;

namespace GamePlay
{
    public class Employee
    {
        public ulong GUID;
        public int TableID;
        public RofEmployeeRow RofCfg;
        public bool IsContract;
    }
}
