/*
 * Loads a scene in the background and shows its progress on a Slider. When loading is complete it
 * sends loadedEvent and lets the scene activate. OnEnter starts the load with activation held
 * back. OnUpdate drives the bar, releases activation and finishes once the operation is done.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.SceneManagement)]
    [Tooltip("Load a scene asynchronously and visualize the loading progress using a Slider.")]
    public class LoadingScene : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The name of the game scene to load.")]
        public FsmString gameSceneName;

        [RequiredField]
        [Tooltip("The Slider to visualize the loading progress.")]
        public FsmOwnerDefault slider;

        [Tooltip("Event to send when loading is complete.")]
        public FsmEvent loadedEvent;

        /// <summary>
        /// This is set only in OnEnter, when a scene name is given, and OnUpdate reads it every
        /// frame.
        /// </summary>
        private AsyncOperation asyncOperation;
        private bool loadedEventSent;

        public override void OnEnter()
        {
            if (string.IsNullOrEmpty(gameSceneName.Value))
            {
                Debug.LogError("Game scene name is not specified!");
                Finish();
                return;
            }

            asyncOperation = SceneManager.LoadSceneAsync(gameSceneName.Value);
            // Holding activation keeps isDone false until OnUpdate allows it at the full bar.
            asyncOperation.allowSceneActivation = false;
            loadedEventSent = false;
        }

        public override void OnUpdate()
        {
            GameObject sliderObject = Fsm.GetOwnerDefaultTarget(slider);
            // While activation is held back, Unity reports load progress only up to 0.9, so
            // dividing by 0.9 maps that range to 0-1 for the bar. For example, a raw progress of
            // 0.45 shows as 0.5, and 0.9 shows as a full bar of 1.
            float progress = Mathf.Clamp01(asyncOperation.progress / 0.9f);
            // The Slider is looked up each frame. Without one, the load and the event still go
            // ahead.
            if (sliderObject != null && sliderObject.GetComponent<Slider>() != null)
            {
                sliderObject.GetComponent<Slider>().value = progress;
            }

            // The flag makes the loaded event fire only once, with or without a Slider. Activation
            // is allowed then, so the scene activates and the action finishes.
            if (progress >= 1f && !loadedEventSent)
            {
                asyncOperation.allowSceneActivation = true;
                Fsm.Event(loadedEvent);
                loadedEventSent = true;
            }

            // Finishing waits for both the sent event and isDone. isDone only becomes true after
            // activation is allowed.
            if (asyncOperation.isDone && loadedEventSent)
            {
                Finish();
            }
        }
    }
}
