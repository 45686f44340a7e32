/*
 * Renders one frame from a chosen camera into an off-screen texture of a given size and stores the
 * pixels as a Texture2D in an FSM variable. Objects with an optional tag are deactivated before
 * the render and reactivated afterwards. The camera's target and the active render texture are
 * cleared in a finally block, so this cleanup runs even if the capture throws. All of this happens
 * in OnEnter, which then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("RandomGame")]
    public class ScreenCaptureForJPG : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The camera to capture the screenshot from.")]
        public FsmGameObject cameraObject;
        
        [RequiredField]
        [Tooltip("The size of the screenshot.")]
        public FsmVector2 screenshotSize;
        
        [Tooltip("Captured JPG as Texture2D.")]
        public FsmTexture screenshotTexture;
        
        [Tooltip("The tag to ignore when capturing the screenshot.")]
        public FsmString ignoreTag;

        public override void OnEnter()
        {
            Camera cam = cameraObject.Value.GetComponent<Camera>();
            GameObject[] ignoredObjects = new GameObject[0];

            if (!string.IsNullOrEmpty(ignoreTag.Value))
            {
                // Only objects that are active are found and hidden; the restore step shows this
                // same set again.
                ignoredObjects = GameObject.FindGameObjectsWithTag(ignoreTag.Value);
                foreach (GameObject obj in ignoredObjects)
                {
                    obj.SetActive(false);
                }
            }
            
            // The sizes are truncated toward zero, so 1920.7 by 1080.2 gives a 1920 by 1080
            // capture.
            int width = (int)screenshotSize.Value.x;
            int height = (int)screenshotSize.Value.y;

            // The 24 is the depth buffer's bit count, so depth testing works while the camera
            // renders into it.
            RenderTexture rt = new RenderTexture(width, height, 24);
            Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

            try
            {
                cam.targetTexture = rt;
                cam.Render();

                // ReadPixels copies from the active render texture, so rt must be made active
                // first. The rect starts at the bottom-left corner.
                RenderTexture.active = rt;
                tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
                tex.Apply();

                byte[] bytes = tex.EncodeToJPG();
                // Each run assigns a newly created Texture2D to the variable.
                screenshotTexture.Value = tex;
            }
            finally
            {
                // After this the camera has no target texture, which in Unity means it draws to
                // the screen. rt is destroyed only once neither the camera nor the active slot
                // refers to it.
                cam.targetTexture = null;
                RenderTexture.active = null;
                GameObject.Destroy(rt);

                foreach (GameObject obj in ignoredObjects)
                {
                    obj.SetActive(true);
                }
            }

            Finish();
        }
    }
}
