/*
 * Finite state machine over TFSMStateBase states keyed by their IDs. SetState exits the current
 * state, makes the new one current and only then enters it, so a state may switch state again
 * while it is entering.
 */
using System.Collections.Generic;
using UnityEngine;


namespace TFramework
{
    /// <summary>
    /// 状态机
    /// </summary>
    public class TFSM
    {
        private Dictionary<int, TFSMStateBase>  mStates = new Dictionary<int, TFSMStateBase>();    //状态表
        private TFSMStateBase                   mCurState;                                          //当前状态


        public void RegisterState(TFSMStateBase aState)
        {
            aState.FSM = this;
            mStates[aState.GetState()] = aState;
        }


        public void SetState(int aState)
        {
            TFSMStateBase tNextState;
            if (!mStates.TryGetValue(aState, out tNextState))
            {
                Debug.LogError("TFSM::SetState state not registered! " + aState);
                return;
            }

            if (mCurState != null)
                mCurState.OnExitState();
            mCurState = tNextState;
            mCurState.OnEnterState();
        }


        public TFSMStateBase GetStateObj()
        {
            return mCurState;
        }


        public void Update()
        {
            if (mCurState != null)
                mCurState.OnUpdateState();
        }

    } /* class TFSM */
} /* namespace TFramework */
