/*
 * Renders one frame from a chosen camera into a new texture of a given size and stores it in
 * screenshotTexture, hiding objects with a given tag during that render. It deactivates the tagged
 * objects, points the camera at a temporary RenderTexture, renders, and copies the pixels into a
 * Texture2D. A finally block then restores the camera and the active render target, destroys the
 * RenderTexture and reactivates the hidden objects.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("RandomGame")]
    public class ScreenCapture : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The camera to capture the screenshot from.")]
        public FsmGameObject cameraObject;

        [RequiredField]
        [Tooltip("The size of the screenshot.")]
        public FsmVector2 screenshotSize;

        /// <summary>
        /// Receives the captured Texture2D, a new one on each entry.
        /// </summary>
        public FsmTexture screenshotTexture;

        [Tooltip("The tag to ignore when capturing the screenshot.")]
        public FsmString ignoreTag;

        public override void OnEnter()
        {
            Camera camera = cameraObject.Value.GetComponent<Camera>();
            GameObject[] ignoreObjects = new GameObject[0];
            // A null or empty tag skips the search, so the array stays empty and nothing is hidden
            // or restored.
            if (ignoreTag.Value != null && ignoreTag.Value != "")
            {
                ignoreObjects = GameObject.FindGameObjectsWithTag(ignoreTag.Value);
                foreach (GameObject obj in ignoreObjects)
                {
                    obj.SetActive(false);
                }
            }

            // The sizes are cast to int, dropping fractions (1920.7 becomes 1920); 24 is the depth
            // buffer's bit count.
            RenderTexture renderTexture = new RenderTexture((int)screenshotSize.Value.x, (int)screenshotSize.Value.y, 24);
            Texture2D screenshot = new Texture2D((int)screenshotSize.Value.x, (int)screenshotSize.Value.y, TextureFormat.RGB24, false);

            try
            {
                camera.targetTexture = renderTexture;
                camera.Render();

                // ReadPixels copies from the active RenderTexture, so that target must be set
                // before the read.
                RenderTexture.active = renderTexture;
                screenshot.ReadPixels(new Rect(0, 0, screenshotSize.Value.x, screenshotSize.Value.y), 0, 0);
                // Apply uploads the pixels just read to the texture's GPU copy.
                screenshot.Apply();

                screenshotTexture.Value = screenshot;
            }
            finally
            {
                camera.targetTexture = null;
                RenderTexture.active = null;
                // The temporary RenderTexture is destroyed on each capture; only the Texture2D
                // outlives the action.
                Object.Destroy(renderTexture);

                // The very objects hidden above are shown again (a new search by tag would miss
                // them, as they are inactive).
                foreach (GameObject obj in ignoreObjects)
                {
                    obj.SetActive(true);
                }
            }

            Finish();
        }
    }
}
