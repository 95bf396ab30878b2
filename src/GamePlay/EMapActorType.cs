/*
 * Kinds of actor on the map; GU_KE is zero and the default.
 */
namespace GamePlay
{
    /// <summary>
    /// 地图对象类
    /// </summary>
    public enum EMapActorType
    {
        GU_KE =0,
        YING_BIN,
        BAO_AN,
        BAO_JIE,
    }
}
