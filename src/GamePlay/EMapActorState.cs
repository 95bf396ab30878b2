/*
 * Map actor states, from INVALID at zero through waiting, moving, sitting and trading to exit and
 * destroy.
 */
namespace GamePlay
{
    //地图角色状态
    public enum EMapActorState
    {
        INVALID = 0,
        EMPTY_WAIT,     //待机  
        IDLE,           //空闲  定时刷新时间阶段
        MOVE,           //移动  一格格的移动  
        SIT,            //坐  到达目标地点
        SIT_WAIT,       //坐 无行动
        TRADE,          //买卖  
        TRADE_WAIT,     //买卖 无任何反应
        /// <summary>
        /// EXIT is listed just before DESTROY.
        /// </summary>
        EXIT,           //退出
        DESTROY,        //销毁
    }
}
