/*
 * Two currency kinds; MONEY is zero, so an unset value reads as MONEY.
 */
namespace GamePlay
{
    //货币类型
    public enum ECurrencyType
    {
        MONEY,
        QIYUN,
    }
}
