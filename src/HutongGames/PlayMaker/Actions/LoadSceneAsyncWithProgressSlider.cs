/*
 * Loads a scene by name in the background and shows its progress on a UI Slider. OnEnter sets the
 * slider's range to 0 to 1 and starts the load. OnUpdate copies the activation flag to the load
 * each frame and maps the load's progress onto the slider. Once loading reaches 0.9 with
 * activation allowed, it sends finishedEvent and finishes. An empty scene name finishes the action
 * at once without loading.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Scene)]
    [Tooltip("Loads a scene asynchronously and displays loading progress on a UI Slider.")]
    public class LoadSceneAsyncWithProgressSlider : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Name of the scene to load.")]
        public FsmString sceneName;

        [RequiredField]
        [CheckForComponent(typeof(Slider))]
        [Tooltip("UI Slider used to display loading progress.")]
        public FsmGameObject progressSlider;

        [Tooltip("Automatically activate the scene when loading reaches 100%.")]
        public FsmBool allowSceneActivation;

        [Tooltip("Event sent when loading is completed.")]
        public FsmEvent finishedEvent;

        private AsyncOperation asyncOperation;
        private Slider slider;

        public override void Reset()
        {
            sceneName = "";
            progressSlider = null;
            allowSceneActivation = true;
            finishedEvent = null;
        }

        public override void OnEnter()
        {
            if (string.IsNullOrEmpty(sceneName.Value))
            {
                Finish();
                return;
            }

            // The slider is optional at run time. Without one, loading still runs and only the
            // display is skipped.
            if (progressSlider.Value != null)
            {
                slider = progressSlider.Value.GetComponent<Slider>();
                // Fixing the range here lets normalized progress values between 0 and 1 be written
                // to the slider directly.
                slider.minValue = 0f;
                slider.maxValue = 1f;
                slider.value = 0f;
            }

            asyncOperation = SceneManager.LoadSceneAsync(sceneName.Value);
            // If activation is held back, progress stops at 0.9 until the variable is set true; the
            // event is then sent and the action finishes.
            asyncOperation.allowSceneActivation = allowSceneActivation.Value;
        }

        public override void OnUpdate()
        {
            // Skips frames where no load was started.
            if (asyncOperation == null)
                return;

            // The variable is read each frame, so setting it later lets a held scene activate.
            asyncOperation.allowSceneActivation = allowSceneActivation.Value;

            // Unity reports loading as 0 to 0.9 before activation, so dividing by 0.9 fills the
            // slider completely at that point. For example, a progress of 0.45 shows as 0.5.
            float progress = Mathf.Clamp01(asyncOperation.progress / 0.9f);
            if (slider != null)
            {
                slider.value = progress;
            }

            // The test uses 0.9, not isDone. The event is therefore sent once the data is loaded
            // and activation is allowed, possibly before the new scene has replaced the current
            // one.
            if (asyncOperation.progress >= 0.9f && allowSceneActivation.Value)
            {
                Fsm.Event(finishedEvent);
                Finish();
            }
        }
    }
}
