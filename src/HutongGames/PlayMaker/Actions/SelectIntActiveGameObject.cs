/*
 * Shows one object from a list and hides the rest according to an int variable. intValues and
 * gameObjects form paired arrays, and DoSelectGameObject finds the first pair whose value matches
 * the variable. It activates that object and deactivates every other one, changes nothing when no
 * value matches, and with everyFrame repeats the check in OnUpdate.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("Selects a game object based on the specified int value and toggles its active state.")]
    public class SelectIntActiveGameObject : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The int variable to check.")]
        public FsmInt intVariable;

        /// <summary>
        /// CompoundArray pairs this array with gameObjects entry by entry in the editor; both must
        /// have the same length.
        /// </summary>
        [CompoundArray("Game Objects", "Int Value", "Game Object")]
        [Tooltip("Specify the int values and corresponding game objects.")]
        public FsmInt[] intValues;
        public GameObject[] gameObjects;

        [Tooltip("Repeat every frame. Useful if the int variable is changing and the action needs to re-evaluate every frame.")]
        public bool everyFrame;

        public override void OnEnter()
        {
            DoSelectGameObject();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoSelectGameObject();
        }

        private void DoSelectGameObject()
        {
            // Mismatched lengths log an error and leave every object as it is.
            if (intVariable == null || intValues == null || gameObjects == null || intValues.Length != gameObjects.Length)
            {
                LogError("Invalid configuration. Please check the action properties.");
                return;
            }

            int selectedIntValue = intVariable.Value;
            for (int i = 0; i < intValues.Length; i++)
            {
                // Only the first matching entry counts: values {1, 2, 1} with the variable at 1
                // activate entry 0 and deactivate entries 1 and 2.
                if (selectedIntValue == intValues[i].Value)
                {
                    if (gameObjects[i] != null)
                    {
                        gameObjects[i].SetActive(true);
                    }
                    for (int j = 0; j < gameObjects.Length; j++)
                    {
                        if (j != i && gameObjects[j] != null)
                        {
                            gameObjects[j].SetActive(false);
                        }
                    }
                    return;
                }
            }
        }
    }
}
