/*
 * Sets X-axis input inversion on the CinemachineFreeLook components of an array of objects.
 * Entering the state rebuilds the camera list from the array. If the list comes out empty, it logs
 * an error and finishes; otherwise it applies the FsmBool once. With everyFrame set, it keeps
 * applying the current value each frame, so changes to the bool during the state take effect.
 * Objects added to the array after entry are picked up only when the state is entered again.
 */
using UnityEngine;
using Cinemachine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Cinemachine")]
    [Tooltip("Invert the X-axis rotation of one or more Cinemachine FreeLook Cameras.")]
    public class InvertFreeLookXAxis : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The Cinemachine FreeLook Cameras to modify.")]
        [ArrayEditor(VariableType.GameObject)]
        public FsmArray gameObjects;

        [Tooltip("Set to True to invert the X-axis rotation, False to return to normal.")]
        public FsmBool invertXAxis;

        [Tooltip("Run this action every frame.")]
        public bool everyFrame;

        /// <summary>
        /// Parallel to the array: slot i holds the component found on entry i. It is null when that
        /// entry is not a GameObject or lacks the component.
        /// </summary>
        private CinemachineFreeLook[] freeLookCameras;

        public override void Reset()
        {
            gameObjects = null;
            invertXAxis = false;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            InitializeFreeLookCameras();

            // Check if cameras are not null or empty
            if (freeLookCameras == null || freeLookCameras.Length == 0)
            {
                LogError("No valid CinemachineFreeLook components found on the specified GameObjects.");
                Finish();
                return;
            }

            SetInvert();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (everyFrame)
            {
                SetInvert();
            }
        }

        // Initialize the Cinemachine FreeLook cameras from GameObjects
        private void InitializeFreeLookCameras()
        {
            // The cameras found on an earlier entry are dropped, so an emptied array changes none.
            freeLookCameras = null;
            // Missing values or a zero length leave the list null, which OnEnter then reports as
            // an error.
            if (gameObjects.Values != null && gameObjects.Length > 0)
            {
                freeLookCameras = new CinemachineFreeLook[gameObjects.Length];

                for (int i = 0; i < gameObjects.Length; i++)
                {
                    GameObject go = gameObjects.Get(i) as GameObject;
                    if (go != null)
                    {
                        freeLookCameras[i] = go.GetComponent<CinemachineFreeLook>();
                    }
                }
            }
        }

        // Set the X-axis invert (true/false) for each FreeLook camera
        private void SetInvert()
        {
            if (freeLookCameras != null)
            {
                foreach (CinemachineFreeLook cam in freeLookCameras)
                {
                    if (cam != null)
                    {
                        cam.m_XAxis.m_InvertInput = invertXAxis.Value; // Set X-axis invert based on the FsmBool
                    }
                }
            }
        }
    }
}
