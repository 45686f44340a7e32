/*
 * Checks paired GameObject and int entries in order and writes the int of every entry whose
 * GameObject is active into storeInt, so the last active entry wins. If none is active, storeInt
 * keeps its previous value. Array lengths that differ log an error and stop before any check.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameObject)]
    [Tooltip("Sets an Int variable if the specified GameObjects are active.")]
    public class SetIntIfGameObjectActive : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The number of GameObjects to check.")]
        public FsmInt numberOfGameObjects;

        [CompoundArray("GameObjects and Ints", "GameObject", "Int Value")]
        [RequiredField]
        [Tooltip("The GameObjects to check.")]
        public FsmGameObject[] gameObjects;

        [RequiredField]
        [Tooltip("The Int values to set if the corresponding GameObject is active.")]
        public FsmInt[] intValues;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The Int variable to set.")]
        public FsmInt storeInt;

        public override void Reset()
        {
            numberOfGameObjects = 0;
            gameObjects = new FsmGameObject[0];
            intValues = new FsmInt[0];
            storeInt = null;
        }

        public override void OnEnter()
        {
            if (gameObjects.Length != intValues.Length)
            {
                Debug.LogError("GameObjects and Int Values arrays must be of the same length.");
                Finish();
                return;
            }

            // numberOfGameObjects caps how many pairs are checked, and the break below stops at
            // the end of the arrays, so a count of 5 with 3 pairs checks 3.
            for (int i = 0; i < numberOfGameObjects.Value; i++)
            {
                if (i >= gameObjects.Length || i >= intValues.Length) break;

                // 個別のGameObjectの有効状態を確認
                if (gameObjects[i].Value != null && gameObjects[i].Value.activeSelf)
                {
                    storeInt.Value = intValues[i].Value;
                }
            }

            Finish();
        }
    }
}
