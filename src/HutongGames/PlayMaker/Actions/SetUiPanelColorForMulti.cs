/*
 * Sets the color of several UI panels at once, as a one-shot step on state entry. Each panel slot
 * is paired with the color at the same index. The Image on each panel's object gets that color,
 * and missing objects or Images only log a warning.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GUIElement)]
    [Tooltip("Changes the color of specified UI Panels.")]
    public class SetUiPanelColorForMulti : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Number of UI Panels to change color.")]
        public FsmInt numberOfPanels;

        /// <summary>
        /// CompoundArray shows uiPanels and colors in the inspector as one list of panel–color rows
        /// that share indices.
        /// </summary>
        [CompoundArray("UI Panels", "UI Panel", "Color")]
        [RequiredField]
        [Tooltip("The UI Panels to change color.")]
        public FsmOwnerDefault[] uiPanels;

        [RequiredField]
        [Tooltip("The colors to set.")]
        public FsmColor[] colors;

        public override void Reset()
        {
            numberOfPanels = 1;
            uiPanels = new FsmOwnerDefault[1];
            colors = new FsmColor[1];
        }

        public override void OnEnter()
        {
            // If the lengths differ, nothing is colored and the method returns before Finish.
            if (uiPanels.Length != colors.Length)
            {
                Debug.LogError("UI Panels array and Colors array must have the same length.");
                return;
            }

            // The loop follows numberOfPanels, up to the arrays' length.
            for (int i = 0; i < numberOfPanels.Value && i < uiPanels.Length; i++)
            {
                // colors[i] is in range here because the arrays were checked to be the same
                // length.
                GameObject go = Fsm.GetOwnerDefaultTarget(uiPanels[i]);
                if (go != null)
                {
                    Image image = go.GetComponent<Image>();
                    if (image != null)
                    {
                        image.color = colors[i].Value;
                    }
                    else
                    {
                        Debug.LogWarning("GameObject does not have an Image component: " + go.name);
                    }
                }
                else
                {
                    // The index in the message points to the row in the panel list that resolved
                    // to no object.
                    Debug.LogWarning("UI Panel is not assigned at index: " + i);
                }
            }

            Finish();
        }
    }
}
