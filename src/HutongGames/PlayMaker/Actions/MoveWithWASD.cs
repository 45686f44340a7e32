/*
 * Moves a CharacterController with the Horizontal and Vertical input axes, relative to the
 * direction the main camera faces. It moves every frame until the state exits.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Character)]
    [Tooltip("Move the character with WASD keys inside a pipe.")]
    public class MoveWithWASD : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(CharacterController))]
        [Tooltip("The GameObject to move.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("Speed of movement.")]
        public FsmFloat speed;

        private CharacterController characterController;

        public override void Reset()
        {
            gameObject = null;
            speed = 5f;
        }

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                Finish();
                return;
            }

            // If the object has no CharacterController, this stays null and the first OnUpdate
            // finishes the action.
            characterController = go.GetComponent<CharacterController>();
        }

        public override void OnUpdate()
        {
            if (characterController == null)
            {
                Finish();
                return;
            }

            float moveX = Input.GetAxis("Horizontal");
            float moveZ = Input.GetAxis("Vertical");

            Vector3 movement = new Vector3(moveX, 0, moveZ);
            // TransformDirection turns the input into camera space. Pressing forward moves along
            // the camera's forward direction, and pressing right moves along its right direction.
            movement = Camera.main.transform.TransformDirection(movement);
            movement.y = 0; // Prevent moving up/down

            // The movement is scaled by speed and frame time, so speed is in units per second.
            // With a level camera, speed 5 and full forward input move the object about 5 units
            // each second.
            characterController.Move(movement * speed.Value * Time.deltaTime);
        }
    }
}
