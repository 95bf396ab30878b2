/*
 * Customer moods are signed around CHANGGUI at zero, so numeric comparison orders them from -2 to
 * 2. NONE lies outside the moods and stands for no face.
 */
namespace GamePlay
{
    public enum ECustomerState
    {
        GAOXING = 2,
        QIEXI = 1,
        CHANGGUI = 0,
        SHIWANG = -1,
        SHENGQI = -2,
        NONE = -99
    }
}
