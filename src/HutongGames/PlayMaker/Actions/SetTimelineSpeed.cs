/*
 * Sets how fast the Timeline on a target object plays, as a one-shot step on entering the state.
 * It finds the object's PlayableDirector and makes sure a playable graph exists. It then sets the
 * speed on the graph's first root playable and finishes at once, even when an error was logged.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.Playables;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Timeline")]
    [Tooltip("Sets the playback speed of a specified Timeline.")]
    public class SetTimelineSpeed : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the PlayableDirector component.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The speed at which to play the Timeline.")]
        public FsmFloat playbackSpeed;

        /// <summary>
        /// Looked up again on every run from the current target object, so it holds only the
        /// director of the latest run.
        /// </summary>
        private PlayableDirector playableDirector;

        public override void Reset()
        {
            gameObject = null;
            // The speed is a multiplier on playback: 1 is normal speed, 0.5 is half speed, 2 is
            // double.
            playbackSpeed = 1.0f;
        }

        public override void OnEnter()
        {
            DoSetTimelineSpeed();
            // Finish is reached on the error paths too, so the state never waits on this action.
            Finish();
        }

        private void DoSetTimelineSpeed()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                LogError("Missing GameObject");
                return;
            }

            playableDirector = go.GetComponent<PlayableDirector>();
            if (playableDirector == null)
            {
                LogError("Missing PlayableDirector component on the specified GameObject");
                return;
            }

            // A director that has not played yet has no graph, so one is built here for Play to use.
            if (!playableDirector.playableGraph.IsValid())
            {
                playableDirector.RebuildGraph();
            }

            // Only root playable 0 is changed. For example, with a value of 2, each second of game
            // time advances the Timeline two seconds.
            playableDirector.playableGraph.GetRootPlayable(0).SetSpeed(playbackSpeed.Value);
        }
    }
}
