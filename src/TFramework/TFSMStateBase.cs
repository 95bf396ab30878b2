/*
 * Base class for one state of a state machine: each state carries an integer ID fixed at
 * construction, and subclasses override the enter, update and exit hooks, which do nothing unless
 * overridden.
 */
using UnityEngine;


namespace TFramework
{
    /// <summary>
    /// FSM状态基类
    /// </summary>
    public class TFSMStateBase
    {
        /// <summary>
        /// Public and never assigned in this class, so the code that owns the state must set it.
        /// </summary>
        public TFSM     FSM;                //状态机

        /// <summary>
        /// Set only by the constructor, so a state's ID cannot change after creation.
        /// </summary>
        private int     mState;           //状态

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="aState"></param>
        protected TFSMStateBase(int aState)
        {
            mState = aState;
        }


        /// <summary>
        /// 获取状态值
        /// </summary>
        /// <returns></returns>
        public int GetState()
        {
            return mState;
        }


        /// <summary>
        /// 状态进入
        /// </summary>
        public virtual void OnEnterState() { }


        /// <summary>
        /// 状态update
        /// </summary>
        public virtual void OnUpdateState() { }


        /// <summary>
        /// 状态退出
        /// </summary>
        public virtual void OnExitState() { }

    } /* class TFSMStateBase */
} /* namespace TFramework */
