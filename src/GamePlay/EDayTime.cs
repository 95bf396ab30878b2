/*
 * Day is zero and the default; None comes last, after Night.
 */
namespace GamePlay
{
    public enum EDayTime
    {
        Day,
        Night,
        None,
    }
}
