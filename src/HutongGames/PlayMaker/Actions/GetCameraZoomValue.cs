using UnityEngine;
using Cinemachine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Camera)]
    [Tooltip("Gets the current FocalLength (FieldOfView) value of a Cinemachine Virtual Camera.")]
    public class GetCameraZoomValue : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(CinemachineVirtualCamera))]
        [Tooltip("The Cinemachine Virtual Camera to read the FocalLength from.")]
        public FsmOwnerDefault gameObject;

        [UIHint(UIHint.Variable)]
        [Tooltip("Store the current FocalLength (FieldOfView) value.")]
        public FsmFloat storeFocalLength; // PlayMakerのFsmFloatに格納します

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            gameObject = null;
            storeFocalLength = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoGetFocalLength();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoGetFocalLength();
        }

        private void DoGetFocalLength()
        {
            // A missing target ends the action even in every-frame mode, so the variable stops
            // updating for the rest of the state.
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

            if (go == null)
            {
                Finish();
                return;
            }

            // Overview: Copies the FieldOfView of a Cinemachine virtual camera's lens into a float
            // variable, once on entry or on every frame while everyFrame is set.
            CinemachineVirtualCamera virtualCamera = go.GetComponent<CinemachineVirtualCamera>();

            if (virtualCamera == null)
            {
                // Finishing after the log means a target without the component is reported once
                // rather than on every frame.
                LogError("CinemachineVirtualCamera component not found.");
                Finish();
                return;
            }

            // The lens FieldOfView is stored as read, with no conversion to a focal length in
            // millimetres.
            storeFocalLength.Value = virtualCamera.m_Lens.FieldOfView;
        }
    }
}
