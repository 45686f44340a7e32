// Stands in for PlayMaker's QuaternionBaseAction (PlayMaker, a Unity plug-in, can't be had here):
// the base of quaternion actions, whose every-frame option picks the loop they run in.
namespace HutongGames.PlayMaker.Actions
{
    public abstract class QuaternionBaseAction : FsmStateAction
    {
        public enum everyFrameOptions { Update, FixedUpdate, LateUpdate }

        [Tooltip("Repeat every frame. Useful if the value is animated.")]
        public bool everyFrame;

        [Tooltip("Which loop to run in when everyFrame is on: Update, FixedUpdate or LateUpdate.")]
        public everyFrameOptions everyFrameOption = everyFrameOptions.Update;

        // Asks the FSM for the fixed or late calls that the chosen option needs; Update always runs.
        public override void Awake()
        {
            if (!everyFrame) return;
            if (everyFrameOption == everyFrameOptions.FixedUpdate) Fsm.HandleFixedUpdate = true;
            else if (everyFrameOption == everyFrameOptions.LateUpdate) Fsm.HandleLateUpdate = true;
        }
    }
}
