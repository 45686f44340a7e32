/*
 * Switches a pair of global shader keywords so that shaders using them turn vertex displacement on
 * or off along with this component's enabled state.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    [RequireComponent (typeof(WaterBase))]
    public class Displace : MonoBehaviour
    {
        public void Awake ()
        {
            // Calling these in Awake sets the keywords even when the component starts disabled, a
            // case in which neither callback fires on its own.
            if (enabled) OnEnable();
            else OnDisable();
        }

        public void OnEnable()
        {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
        }

        public void OnDisable()
        {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
        }
    }
}
