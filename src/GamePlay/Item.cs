/*
 * Data record for one inventory entry; Player.AddItem fills every field.
 */
namespace GamePlay
{
    public class Item
    {
        public ulong GUID;
        public int ID;
        public int Order;
        public int Durability;
    }
}
