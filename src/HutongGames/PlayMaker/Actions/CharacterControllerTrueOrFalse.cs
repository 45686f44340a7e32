/*
 * Sets the enabled flag of a CharacterController on the target object to an FsmBool value, either
 * once on entering the state or on every frame while everyFrame is set. Each run resolves the
 * target first. It reuses the cached component when that component still sits on the same object,
 * and looks it up otherwise.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Enable or disable a CharacterController
    /// </summary>
    [ActionCategory(ActionCategory.Physics)]
    [Tooltip("Enable or Disable a CharacterController component.")]
    public class CharacterControllerTrueOrFalse : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject that has the CharacterController.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("Enable (true) or Disable (false) the CharacterController.")]
        public FsmBool enable;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        /// <summary>
        /// Kept between runs. Neither Reset nor leaving the state clears it, so it keeps the last
        /// controller found until a different target forces a new lookup.
        /// </summary>
        private CharacterController characterController;

        public override void Reset()
        {
            gameObject = null;
            enable = true;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoSetCharacterController();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoSetCharacterController();
        }

        private void DoSetCharacterController()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            // With no target, nothing is changed on this run.
            if (go == null)
                return;

            // The component is cached, and looked up again when the target is another object.
            if (characterController == null || characterController.gameObject != go)
            {
                characterController = go.GetComponent<CharacterController>();
                // A target without a controller leaves the cache null, so every following run
                // repeats the lookup and changes nothing until one is found.
                if (characterController == null)
                    return;
            }

            characterController.enabled = enable.Value;
        }
    }
}
