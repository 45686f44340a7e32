/*
 * Sets or clears horizontal input inversion on the POV aim component of a Cinemachine virtual
 * camera. DoInvert resolves the target object, finds its CinemachineVirtualCamera and the POV
 * component inside it, and writes the invertXAxis flag. It runs on entry and, with everyFrame set,
 * on each update.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Cinemachine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    [Tooltip("指定したCinemachine Virtual CameraのX軸操作を反転（Invert）する。")]
    public class InvertVirtualCameraXAxis : FsmStateAction
    {
        [RequiredField]
        [Tooltip("対象のCinemachine Virtual Camera")]
        public FsmOwnerDefault virtualCamera;

        [Tooltip("X軸の操作を反転する場合はTrue、通常方向に戻す場合はFalse")]
        public FsmBool invertXAxis;

        [Tooltip("毎フレーム適用する場合はチェック")]
        public bool everyFrame;

        private CinemachineVirtualCamera vcam;
        private CinemachinePOV povComponent;

        public override void Reset()
        {
            virtualCamera = null;
            invertXAxis = false;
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
            // The owner default makes the target either this FSM's own object or a chosen one. If
            // no object resolves, nothing changes and nothing is logged.
            GameObject go = Fsm.GetOwnerDefaultTarget(virtualCamera);
            if (go == null) return;

            // Components are looked up again on every call, so a camera swapped onto the target is
            // picked up by the next call.
            vcam = go.GetComponent<CinemachineVirtualCamera>();
            if (vcam == null)
            {
                LogError("指定されたオブジェクトに CinemachineVirtualCamera が見つかりません。");
                return;
            }

            // Only a POV aim stage has these axes. Any other aim logs an error on each call, which
            // means every frame when everyFrame is set.
            povComponent = vcam.GetCinemachineComponent<CinemachinePOV>();
            if (povComponent == null)
            {
                LogError("指定された VirtualCamera に CinemachinePOV コンポーネントが見つかりません。");
                return;
            }

            // The horizontal axis is POV's left-right turn, and the flag flips the direction of
            // its input.
            povComponent.m_HorizontalAxis.m_InvertInput = invertXAxis.Value;
        }
    }
}
