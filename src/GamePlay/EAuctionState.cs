/*
 * Auction phases; None is zero, so it is the default before any phase starts.
 */
namespace GamePlay
{
    public enum EAuctionState
    {
        None,
        Ready,
        Auction,
        End
    }
}
