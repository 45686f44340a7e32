using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Input)]
    [Tooltip("Gets the mouse wheel input and sends an event based on the input value.")]
    public class GetMouseWheelInput : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Event to send when the mouse wheel is scrolled up.")]
        public FsmEvent upEvent;

        [RequiredField]
        [Tooltip("Event to send when the mouse wheel is scrolled down.")]
        public FsmEvent downEvent;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            upEvent = null;
            downEvent = null;
            everyFrame = false;
        }

        /// <summary>
        /// GetAxis returns 0 on frames with no scrolling, so no event is sent then; positive means
        /// up, negative means down.
        /// </summary>
        public override void OnUpdate()
        {
            // Mouse wheel input değerini al
            float scrollInput = Input.GetAxis("Mouse ScrollWheel");

            // Yukarı kaydırma
            if (scrollInput > 0)
            {
                // Only one event per frame, since a single axis value cannot be both above and
                // below zero.
                Fsm.Event(upEvent); // Yukarı kaydırıldığında up event'ini tetikle
            }
            // Aşağı kaydırma
            else if (scrollInput < 0)
            {
                Fsm.Event(downEvent); // Aşağı kaydırıldığında down event'ini tetikle
            }

            if (!everyFrame)
            {
                Finish(); // Eğer everyFrame false ise etkileşim tamamlanır
            }
        }

        /// <summary>
        /// With everyFrame off the wheel is read once, here on entry, and OnUpdate ends the action.
        /// </summary>
        public override void OnEnter()
        {
            if (!everyFrame)
            {
                OnUpdate(); // Eger everyFrame false ise tek seferlik etkileim
            }
        }
    }
}
