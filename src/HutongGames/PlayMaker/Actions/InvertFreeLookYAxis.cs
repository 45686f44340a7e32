/*
 * Sets or clears Y-axis input inversion on the CinemachineFreeLook components of a list of
 * GameObjects. On entry the list becomes an array of components, with one slot per element. The
 * invertYAxis flag is then written to each component found. An empty list logs an error and
 * finishes. With everyFrame set, the flag is written again on each update, so changes to
 * invertYAxis apply while the state is active. The set of cameras is fixed at entry.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Cinemachine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Cinemachine")]
    [Tooltip("Invert the Y-axis rotation of one or more Cinemachine FreeLook Cameras.")]
    public class InvertFreeLookYAxis : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The Cinemachine FreeLook Cameras to modify.")]
        [ArrayEditor(VariableType.GameObject)]
        public FsmArray gameObjects;

        [Tooltip("Set to True to invert the Y-axis rotation, False to return to normal.")]
        public FsmBool invertYAxis;

        [Tooltip("Run this action every frame.")]
        public bool everyFrame;

        /// <summary>
        /// This array is filled once per entry and read by SetInvert on every call after that.
        /// </summary>
        private CinemachineFreeLook[] freeLookCameras;

        public override void Reset()
        {
            gameObjects = null;
            invertYAxis = false;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            InitializeFreeLookCameras();

            // The check is on the array's length, so it fires only when the list itself is empty.
            // Slots whose object has no FreeLook stay null, and SetInvert skips them.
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
            // Rewrites the flag each frame so that a changed invertYAxis variable takes effect
            // without re-entering the state.
            if (everyFrame)
            {
                SetInvert();
            }
        }

        private void InitializeFreeLookCameras()
        {
            // The cameras found on an earlier entry are dropped, so an emptied array changes none.
            freeLookCameras = null;
            if (gameObjects.Values != null && gameObjects.Length > 0)
            {
                // Slots line up with the list's indices. Null entries or entries that are not
                // GameObjects leave their slot null.
                freeLookCameras = new CinemachineFreeLook[gameObjects.Length];
                for (int i = 0; i < gameObjects.Length; i++)
                {
                    GameObject obj = gameObjects.Get(i) as GameObject;
                    if (obj != null)
                    {
                        // GetComponent gives null when the object has no FreeLook component, and
                        // SetInvert skips that slot.
                        freeLookCameras[i] = obj.GetComponent<CinemachineFreeLook>();
                    }
                }
            }
        }

        private void SetInvert()
        {
            if (freeLookCameras != null)
            {
                foreach (CinemachineFreeLook cam in freeLookCameras)
                {
                    if (cam != null)
                    {
                        // Every camera gets the same flag value: true inverts the input, false
                        // restores the normal direction.
                        cam.m_YAxis.m_InvertInput = invertYAxis.Value;
                    }
                }
            }
        }
    }
}
