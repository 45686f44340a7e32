/*
 * Sets the intensity of a directional Light on a resolved GameObject, once on entry, or again on
 * each update when everyFrame is set. Each call looks up the object and its Light afresh. A
 * missing object is skipped silently, while a missing Light or a non-directional light logs an
 * error and changes nothing.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Lights)]
    [Tooltip("Sets the intensity of a specified Direct Light.")]
    public class SetIntensityForDirectLight : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Light))]
        [Tooltip("The Direct Light to control.")]
        public FsmOwnerDefault directLight;

        [RequiredField]
        [HasFloatSlider(0f, 8f)]
        [Tooltip("The intensity to set.")]
        public FsmFloat intensity;

        [Tooltip("Repeat every frame while the state is active.")]
        public bool everyFrame;

        private Light lightComponent;

        public override void Reset()
        {
            directLight = null;
            intensity = 1.0f;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            DoSetIntensity();

            // Without everyFrame the action finishes here, so OnUpdate only keeps applying the
            // value while everyFrame is set.
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoSetIntensity();
        }

        private void DoSetIntensity()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(directLight);
            if (go == null) return;

            lightComponent = go.GetComponent<Light>();

            if (lightComponent == null)
            {
                LogError("Missing Light component on " + go.name);
                return;
            }

            if (lightComponent.type == LightType.Directional)
            {
                lightComponent.intensity = intensity.Value;
            }
            else
            {
                LogError("The specified light is not a Direct Light");
            }
        }
    }
}
