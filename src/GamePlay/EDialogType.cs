/*
 * Haggling bubble outcomes: waiting, buyout success or failure, a deal failure for each cause, or
 * success.
 */
namespace GamePlay
{
    /// <summary>
    /// 气泡类型
    /// </summary>
    public enum EDialogType
    {
        //等待交易
        WAITING,//等待
        SKILLFAIL,//买断失败
        SKILLSUCCESS,//买断成功
        /// <summary>
        /// Values run from zero in declaration order, so inserting a member renumbers later ones.
        /// </summary>
        DEALFAILLowPrice,//价格低
        DEALFAILLowXinQing,//心情低
        DEALFAILLowXinRenDu,//信任低
        DEALFAILLowYuWang,//欲望低
        DEALFAILLowKongJu,//恐惧低
        DEALSUCCESS,//交易成功，用于气泡显示
    }

}
