/*
 * Opens a folder in the Windows file browser by starting explorer.exe with the folder's full path.
 * The path is checked in steps. An empty value sends errorEvent, a missing folder sends
 * folderNotFoundEvent, and a failure to start the process sends errorEvent. Every path through the
 * action finishes in the frame it was entered.
 */
using System.IO;
using UnityEngine;
using System.Diagnostics;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom/Windows")]
    [Tooltip("Opens the specified folder path in Windows Explorer. Works only on Windows11.")]
    public class OpenFolderInExplorer : FsmStateAction
    {
        [Tooltip("The folder path to open in Explorer.")]
        [RequiredField]
        public FsmString folderPath;

        [Tooltip("Send an event if the folder does not exist.")]
        public FsmEvent folderNotFoundEvent;

        [Tooltip("Send an event if Explorer fails to open.")]
        public FsmEvent errorEvent;

        public override void Reset()
        {
            folderPath = string.Empty;
            folderNotFoundEvent = null;
            errorEvent = null;
        }

        public override void OnEnter()
        {
            string path = folderPath.Value;

            if (string.IsNullOrEmpty(path))
            {
                if (errorEvent != null)
                    Fsm.Event(errorEvent);
                Finish();
                return;
            }

            // Relative paths are resolved against the process's current working directory. For
            // example, "Saves" becomes that directory followed by \Saves.
            path = Path.GetFullPath(path);

            if (!Directory.Exists(path))
            {
                if (folderNotFoundEvent != null)
                    Fsm.Event(folderNotFoundEvent);
                Finish();
                return;
            }

            // Any exception from Process.Start is caught and reported only through errorEvent, and
            // the action still finishes.
            try
            {
                // Forward slashes become backslashes, and the quotes keep a path that contains
                // spaces together as one argument.
                Process.Start("explorer.exe", "\"" + path.Replace("/", "\\") + "\"");
            }
            catch
            {
                if (errorEvent != null)
                    Fsm.Event(errorEvent);
            }

            Finish();
        }
    }
}
