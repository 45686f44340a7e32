/*
 * Writes a Texture2D held in an FSM variable to disk as a PNG file. OnEnter creates the target
 * folder when it does not exist, encodes the texture and writes it to folderPath/fileName.png. It
 * logs each success or failure and finishes at the end of OnEnter on every path.
 */
using HutongGames.PlayMaker;
using System.IO;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("RandomGame")]
    public class SaveForScreenshot : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The screenshot texture to save.")]
        public FsmTexture screenshotTexture;

        [RequiredField]
        [Tooltip("The folder path to save the screenshot.")]
        public FsmString folderPath;

        [RequiredField]
        [Tooltip("The filename for the screenshot (without extension).")]
        public FsmString fileName;

        public override void OnEnter()
        {
            // A folder that cannot be created ends the action before any encoding takes place.
            if (!Directory.Exists(folderPath.Value))
            {
                try
                {
                    Directory.CreateDirectory(folderPath.Value);
                    Debug.Log("Created folder at: " + folderPath.Value);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("Error creating folder: " + e.Message);
                    Finish();
                    return;
                }
            }

            // Other texture types, such as a RenderTexture, are rejected with an error, because
            // only Texture2D is encoded here.
            if (screenshotTexture.Value is Texture2D)
            {
                Texture2D screenshot = (Texture2D)screenshotTexture.Value;

                // EncodeToPNG needs a readable texture; a Texture2D created at run time, as
                // ScreenCapture does, is readable.
                byte[] imageData = screenshot.EncodeToPNG();

                string filePath = Path.Combine(folderPath.Value, fileName.Value + ".png");
                try
                {
                    // WriteAllBytes replaces any existing file with the same name.
                    File.WriteAllBytes(filePath, imageData);
                    Debug.Log("Screenshot saved at: " + filePath);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("Error saving screenshot: " + e.Message);
                }
            }
            else
            {
                Debug.LogError("Invalid texture type. Please make sure the screenshot texture is a Texture2D.");
            }

            Finish();
        }
    }
}
