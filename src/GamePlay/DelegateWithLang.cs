/*
 * Callback signature that returns a data table's bytes for the given table name.
 */
namespace GamePlay
{
    public delegate byte[] delegate_get_rof_bytes(string aRofName);
}
