/*
 * Sets or clears vertical input inversion on the POV aim component of a Cinemachine virtual
 * camera. DoInvert resolves the target object, gets its CinemachineVirtualCamera and that camera's
 * POV component, and copies invertYAxis into the vertical axis. It runs once on entry, and on
 * every update as well when everyFrame is set.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Cinemachine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    [Tooltip("指定したCinemachine Virtual CameraのY軸操作を反転（Invert）する。")]
    public class InvertVirtualCameraYAxis : FsmStateAction
    {
        [RequiredField]
        [Tooltip("対象のCinemachine Virtual Camera")]
        public FsmOwnerDefault virtualCamera;

        [Tooltip("Y軸の操作を反転する場合はTrue、通常方向に戻す場合はFalse")]
        public FsmBool invertYAxis;

        [Tooltip("毎フレーム適用する場合はチェック")]
        public bool everyFrame;

        private CinemachineVirtualCamera vcam;
        private CinemachinePOV povComponent;

        public override void Reset()
        {
            virtualCamera = null;
            invertYAxis = false;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoInvert();
            if (!everyFrame) Finish();
        }

        public override void OnUpdate()
        {
            DoInvert();
        }

        private void DoInvert()
        {
            // The target can be this FSM's own object or a chosen one. If neither resolves, the
            // call returns silently with no change.
            GameObject go = Fsm.GetOwnerDefaultTarget(virtualCamera);
            if (go == null) return;

            // The lookup repeats on every call, so the cached fields only ever hold the most
            // recent result.
            vcam = go.GetComponent<CinemachineVirtualCamera>();
            if (vcam == null)
            {
                LogError("指定されたオブジェクトに CinemachineVirtualCamera が見つかりません。");
                return;
            }

            // A virtual camera aimed by anything other than POV logs this error on each call,
            // which means every frame when everyFrame is set.
            povComponent = vcam.GetCinemachineComponent<CinemachinePOV>();
            if (povComponent == null)
            {
                LogError("指定された VirtualCamera に CinemachinePOV コンポーネントが見つかりません。");
                return;
            }

            // The vertical axis is POV's up-down tilt, and the flag flips the direction of its
            // input.
            povComponent.m_VerticalAxis.m_InvertInput = invertYAxis.Value;
        }
    }
}
