/*
 * Sets Unity's global time scale and, optionally, a matching physics step. It then adds a marker
 * component to each GameObject found on a chosen layer. OnEnter does both once and finishes unless
 * everyFrame is set. With everyFrame, OnUpdate repeats both each frame, so objects moved onto the
 * layer later also get the marker. The marker class has no members of its own.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Physics)]
    [Tooltip("Scales time but ignores the time scale for a specified Layer (e.g., UI).")]
    public class ScaleTimeIgnoreUILayer : FsmStateAction
    {
        [RequiredField]
        [HasFloatSlider(0f, 4f)]
        [Tooltip("Scales time: 1 = normal, 0.5 = half speed, 2 = double speed.")]
        public FsmFloat timeScale;

        [Tooltip("Adjust the fixed physics time step to match the time scale.")]
        public FsmBool adjustFixedDeltaTime;

        [Tooltip("The layer whose objects should ignore time scale (e.g., UI).")]
        public FsmInt ignoreLayer;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            timeScale = 1f;
            adjustFixedDeltaTime = true;
            ignoreLayer = 5;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            ApplyTimeScale();
            ApplyIgnoreLayerFlag();

            if (!everyFrame)
                Finish();
        }

        public override void OnUpdate()
        {
            ApplyTimeScale();
            ApplyIgnoreLayerFlag();
        }

        private void ApplyTimeScale()
        {
            // The value is applied as given, so 0 stops scaled time and 2 doubles it.
            Time.timeScale = timeScale.Value;
            // Scales Unity's default 0.02 s physics step by the time scale; for example, timeScale
            // 0.5 gives a step of 0.01.
            if (adjustFixedDeltaTime.Value)
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
        }

        private void ApplyIgnoreLayerFlag()
        {
            int layer = ignoreLayer.Value;
            // Every object returned by FindObjectsOfType is checked on each call, and the
            // TryGetComponent test keeps repeated calls from stacking duplicate markers on the
            // same object.
            foreach (var go in Object.FindObjectsOfType<GameObject>())
            {
                // すでにフラグを持っていないか確認
                if (go.layer == layer && !go.TryGetComponent<IgnoreTimeScaleFlag>(out var _))
                {
                    // フラグがなければ付与する
                    go.AddComponent<IgnoreTimeScaleFlag>();
                }
            }
        }
    }

    // 軽量なマーカー用コンポーネント
    public class IgnoreTimeScaleFlag : MonoBehaviour { }
}
