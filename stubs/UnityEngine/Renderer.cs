// Part of the stand-in for UnityEngine (Unity can't be had here): renderers with their material
// slots (instanced on first use, as Unity does) and world bounds, skinned meshes' blend shape
// weights, and lights. Nothing is drawn or lit.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] slots = new Material[0];
        readonly HashSet<Material> instances = new HashSet<Material>();

        // The size of the renderer's box before the transform's scale; a unit cube unless set.
        public Vector3 localSize { get; set; } = Vector3.one;

        // World bounds: a box centred on the transform's position, localSize times its lossyScale.
        public Bounds bounds
        {
            get
            {
                var s = Vector3.Scale(localSize, transform.lossyScale);
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        // The slots as they are, in a new array each time.
        public Material[] sharedMaterials
        {
            get => (Material[])slots.Clone();
            set => slots = value == null ? new Material[0] : (Material[])value.Clone();
        }

        public Material sharedMaterial { get => slots.Length > 0 ? slots[0] : null; set => SetFirst(value); }

        // The slots with each material made this renderer's own copy, named "... (Instance)", the
        // first time it is read here; later reads give the same copies.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < slots.Length; i++) Instance(i);
                return (Material[])slots.Clone();
            }
            set => sharedMaterials = value;
        }

        public Material material
        {
            get
            {
                if (slots.Length == 0) return null;
                Instance(0);
                return slots[0];
            }
            set => SetFirst(value);
        }

        void Instance(int slot)
        {
            var m = slots[slot];
            if (m == null || instances.Contains(m)) return;
            slots[slot] = new Material(m) { name = m.name + " (Instance)" };
            instances.Add(slots[slot]);
        }

        void SetFirst(Material m)
        {
            if (slots.Length == 0) slots = new Material[1];
            slots[0] = m;
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        readonly List<string> shapes = new List<string>();

        public int blendShapeCount => shapes.Count;

        // Adds a frame to the named blend shape, adding the shape if it is new (the frame's deltas
        // are not kept: no mesh is deformed).
        public void AddBlendShapeFrame(string shapeName, float frameWeight, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            if (!shapes.Contains(shapeName)) shapes.Add(shapeName);
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();

        public Mesh sharedMesh { get; set; }

        // Weights of the mesh's blend shapes by index, 0 until set; an index outside the mesh's
        // shapes is not written.
        public float GetBlendShapeWeight(int index) => weights.TryGetValue(index, out var w) ? w : 0f;

        public void SetBlendShapeWeight(int index, float value)
        {
            if (sharedMesh != null && index >= 0 && index < sharedMesh.blendShapeCount) weights[index] = value;
        }
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3, Disc = 4 }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public float intensity { get; set; } = 1f;
    }
}
