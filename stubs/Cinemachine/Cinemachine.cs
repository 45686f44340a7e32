// Stands in for Cinemachine (a Unity package, which can't be had here): the virtual cameras, their
// lens and axis settings, the POV aim component, the brain and the input provider. They hold the
// values that the scripts set and read; the camera rig itself is not rebuilt.
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float FieldOfView;
        public float FarClipPlane;
    }

    public struct AxisState
    {
        public float m_MaxSpeed;
        public bool m_InvertInput;
    }

    // A stage of a virtual camera's pipeline (aim, body...), kept on the camera's hidden child "cm".
    public abstract class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachinePOV : CinemachineComponentBase
    {
        public AxisState m_VerticalAxis = new AxisState { m_MaxSpeed = 300f };
        public AxisState m_HorizontalAxis = new AxisState { m_MaxSpeed = 300f };
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { FieldOfView = 40f, FarClipPlane = 5000f };

        Transform Pipeline(bool create)
        {
            var cm = transform.Find("cm");
            if (cm == null && create)
            {
                cm = new GameObject("cm").transform;
                cm.SetParent(transform, false);
            }
            return cm;
        }

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            var cm = Pipeline(false);
            return cm == null ? null : cm.GetComponent<T>();
        }

        public T AddCinemachineComponent<T>() where T : CinemachineComponentBase =>
            Pipeline(true).gameObject.AddComponent<T>();
    }

    public class CinemachineFreeLook : MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { FieldOfView = 40f, FarClipPlane = 5000f };
        public AxisState m_XAxis = new AxisState { m_MaxSpeed = 300f };
        public AxisState m_YAxis = new AxisState { m_MaxSpeed = 2f };
    }

    public class CinemachineBrain : MonoBehaviour { }

    public class CinemachineInputProvider : MonoBehaviour { }
}
