using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Character)]
    [Tooltip("Sets all blend shape values of one GameObject to match another GameObject's blend shape values.")]
    public class SetBlendShapeValueCopy : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to copy the blend shape values from.")]
        public FsmGameObject gameObjectA;

        [RequiredField]
        [Tooltip("The GameObject to set the blend shape values to.")]
        public FsmGameObject gameObjectB;

        public override void Reset()
        {
            gameObjectA = null;
            gameObjectB = null;
        }

        public override void OnEnter()
        {
            // Either missing object ends the action at once with a warning; nothing is copied.
            if (gameObjectA.Value == null || gameObjectB.Value == null)
            {
                Debug.LogWarning("Both GameObjects must be set to copy blend shape values.");
                Finish();
                return;
            }

            // Get the SkinnedMeshRenderer components from both GameObjects
            SkinnedMeshRenderer sourceRenderer = gameObjectA.Value.GetComponent<SkinnedMeshRenderer>();
            SkinnedMeshRenderer targetRenderer = gameObjectB.Value.GetComponent<SkinnedMeshRenderer>();

            // Both renderers must exist; a missing one on either side finishes the action without
            // copying.
            if (sourceRenderer == null || targetRenderer == null)
            {
                Debug.LogWarning("Both GameObjects must have a SkinnedMeshRenderer component to copy blend shape values.");
                Finish();
                return;
            }

            // Get the blend shape count (number of blend shapes) that both meshes have
            int blendShapeCount = Mathf.Min(sourceRenderer.sharedMesh.blendShapeCount, targetRenderer.sharedMesh.blendShapeCount);

            // Copy blend shape values from the source to the target
            for (int i = 0; i < blendShapeCount; i++)
            {
                // Indices run over the smaller count, so shapes that only one mesh has stay
                // untouched.
                float sourceBlendShapeValue = sourceRenderer.GetBlendShapeWeight(i);
                targetRenderer.SetBlendShapeWeight(i, sourceBlendShapeValue);
            }

            // Runs once per state entry; later changes on the source are not followed.
            Finish();
        }
    }
}
