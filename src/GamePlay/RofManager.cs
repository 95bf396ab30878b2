/*
 * Loads every data table into one shared instance. Initialize walks this class's instance
 * properties by reflection and reads each one's asset name from its ROFPath attribute. It fetches
 * that asset's bytes through DelegateGetRofBytes, creates the table object, runs its Init on the
 * bytes and stores it in the property. The delegate must be assigned before Initialize runs, and
 * any missing piece stops loading with false.
 */
using System;
using System.Reflection;
using Hotfix.Rof;
using TFramework;

namespace GamePlay
{
    public class RofManager
    {
        private static RofManager _instance;
        
        /// <summary>
        /// Maps an asset name to its raw bytes; left unset, the null-conditional call yields null
        /// and Initialize returns false at the first table.
        /// </summary>
        public delegate_get_rof_bytes DelegateGetRofBytes;

        public static RofManager GetSingleton()
        {
            if (_instance == null)
            {
                _instance = new RofManager();
            }
            return _instance;
        }

        [ROFPath("RofExample")]public RofExampleTable ExampleTable { get; private set; }
        [ROFPath("RofCustomer")]public RofCustomerTable CustomerTable { get; private set; }
        [ROFPath("RofEmployee")]public RofEmployeeTable EmployeeTable { get; private set; }
        [ROFPath("RofGoods")]public RofGoodsTable GoodsTable { get; private set; }
        [ROFPath("RofFurniture")]public RofFurnitureTable FurnitureTable { get; private set; }
        [ROFPath("RofGoodsTag")]public RofGoodsTagTable GoodsTagTable { get; private set; }
        
        public bool Initialize()
        {
            Type type_this = GetType();
            // NonPublic is included, so any instance property added later, private ones too, must
            // carry ROFPath or Initialize fails.
            PropertyInfo[] property_infos = type_this.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty | BindingFlags.SetProperty);
            for (int i = 0; i < property_infos.Length; i++)
            {
                object[] rof_path_attrs = property_infos[i].GetCustomAttributes(typeof(ROFPathAttribute), false);
                if (rof_path_attrs == null || rof_path_attrs.Length == 0)
                {
                    // Returning early leaves tables loaded before this point assigned and the rest
                    // still null.
                    return false;
                }
                ROFPathAttribute rof_path_attr = rof_path_attrs[0] as ROFPathAttribute;
                if (rof_path_attr == null)
                {
                    return false;
                }
                byte[] bytes = DelegateGetRofBytes?.Invoke(rof_path_attr.AssetName);
                if (bytes == null)
                {
                    return false;
                }

                var rof = ReflectionAssist.Construct(property_infos[i].PropertyType);
                if (rof == null)
                {
                    return false;
                }

                // Init is looked up by name, so each table type needs an instance Init taking the
                // byte array; the property is set only after Init has run.
                ReflectionAssist.MethodMember(rof, "Init", ReflectionAssist.flags_method_inst, bytes);
                property_infos[i].SetValue(this, rof);
            }

            return true;
        }
    }
}
