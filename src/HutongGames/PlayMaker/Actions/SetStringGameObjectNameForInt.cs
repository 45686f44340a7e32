/*
 * Takes an array of objects and an int, clamps the int to a valid index, and copies the name of
 * the object at that index into a string variable. This runs once in OnEnter, and the action
 * finishes in the same frame. Nothing is renamed; the object's name is only read.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Vector3)]
    [Tooltip("Sets the name of a GameObject based on an Int value.")]
    public class SetStringGameObjectNameForInt : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObjects to set the name on.")]
        [ArrayEditor(VariableType.Object)]
        public FsmArray gameObjects;

        [RequiredField]
        [Tooltip("The Int value to use for setting the name.")]
        public FsmInt intValue;

        [RequiredField]
        [Tooltip("The String variable to store the GameObject name.")]
        public FsmString storeString;

        public override void Reset()
        {
            gameObjects = null;
            intValue = null;
            storeString = null;
        }

        public override void OnEnter()
        {
            // If the array is missing or empty, or either variable is unbound, the action finishes
            // without writing anything.
            if (gameObjects == null || gameObjects.Length == 0 || intValue == null || storeString == null)
            {
                Finish();
                return;
            }

            // Clamp the intValue to the valid range of indexes for the gameObjects array.
            int clampedIndex = Mathf.Clamp(intValue.Value, 0, gameObjects.Length - 1);

            // Get the object at the clamped index and store its name in the string variable.
            Object obj = gameObjects.Get(clampedIndex) as Object;
            // The cast yields null for an entry that is not a Unity object, and Unity's null check
            // also treats destroyed objects as null. In both cases storeString keeps its previous
            // value.
            if (obj != null)
            {
                storeString.Value = obj.name;
            }

            Finish();
        }
    }
}
