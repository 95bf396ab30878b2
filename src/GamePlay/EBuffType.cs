/*
 * Buff kinds start at 1, so a default zero value matches no member.
 */
namespace GamePlay
{
    public enum EBuffType
    {
        JIUGUI = 1,
        BAOTU = 2,
        XURONG = 3
    }
}
