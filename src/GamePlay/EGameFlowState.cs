namespace GamePlay
{
    /// <summary>
    /// 游戏流程状态枚举
    /// </summary>
    public enum EGameFlowState
    {
        /// <summary>
        /// 未知状态
        /// </summary>
        INVALID = -1,
        /// <summary>
        /// 进入阶段
        /// </summary>
        INIT = 0,
        /// <summary>
        /// 游戏主界面
        /// </summary>
        GAMEENTER = 1,
        /// <summary>
        /// 开始玩游戏 战斗中
        /// </summary>
        GAMEPLAY = 2,

    }
}
