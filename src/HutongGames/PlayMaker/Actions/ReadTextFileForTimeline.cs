/*
 * Copies one line of a TextAsset into a string variable, chosen by zero-based line index.
 * DoReadLine splits the whole asset text on newlines on each call and stores the chosen line. A
 * missing asset or an out-of-range index logs an error and stores nothing. With everyFrame the
 * read repeats in OnUpdate.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.IO;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("File")]
    [Tooltip("Reads a specific line from a text file and stores it as a string. You can specify the file and the line number.")]
    public class ReadTextFileForTimeline : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The text file to read from.")]
        public TextAsset textFile;

        [RequiredField]
        [Tooltip("The line number to read (starting from 0).")]
        public FsmInt lineNumber;

        [UIHint(UIHint.Variable)]
        [Tooltip("The string variable to store the line.")]
        public FsmString storeString;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            textFile = null;
            lineNumber = 0;
            storeString = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoReadLine();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoReadLine();
        }

        private void DoReadLine()
        {
            if (textFile == null)
            {
                LogError("Text file is null.");
                return;
            }

            // Only '\n' splits lines, so any '\r' before it stays at the end of the line, and text
            // ending in a newline gives one more entry: "a\nb\n" yields three entries, the last
            // empty.
            string[] lines = textFile.text.Split('\n');
            if (lineNumber.Value < 0 || lineNumber.Value >= lines.Length)
            {
                LogError("Line number out of range.");
                return;
            }

            storeString.Value = lines[lineNumber.Value];
        }
    }
}
