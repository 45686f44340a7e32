// Part of the stand-in for UnityEngine (Unity can't be had here): the CharacterController, a capsule
// collider that Move carries along. Nothing blocks it: there is no collision response.
namespace UnityEngine
{
    public partial class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        // The world box around the capsule standing along the transform's up axis.
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
                float half = Mathf.Max(height * Mathf.Abs(s.y) * 0.5f - r, 0f);
                var c = transform.TransformPoint(center);
                var axis = transform.up * half;
                var b = new Bounds(c + axis, Vector3.one * (2f * r));
                b.Encapsulate(new Bounds(c - axis, Vector3.one * (2f * r)));
                return b;
            }
        }

        // Moves the object by motion; a disabled controller or an inactive object does not move.
        public void Move(Vector3 motion)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("CharacterController.Move called on inactive controller");
                return;
            }
            transform.position += motion;
        }
    }
}
