using UnityEngine;
using BaseFrame;
using DG.Tweening;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace SYSAFEN {
    /// <summary>
    /// Declared in play order with implicit values, so inserting a member renumbers every later
    /// state.
    /// </summary>
    public enum InGameState {
        /// <summary>
        /// 대기중
        /// </summary>
        Idle,

        /// <summary>
        /// TapScreen 
        /// </summary>
        Ready,

        /// <summary>
        /// 루어 액션
        /// </summary>
        Casting,

        /// <summary>
        /// 입질 => 파이팅 => 파이팅(터치로만 진행하는 단계)
        /// </summary>
        Fighting,

        /// <summary>
        /// 랜딩
        /// </summary>
        Landing,

        /// <summary>
        /// 랜딩 성공
        /// </summary>
        Success,

        /// <summary>
        /// 대기시간 지남 등의 문제 상황
        /// </summary>
        Failure,
    }
}
