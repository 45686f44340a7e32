// Stand-in for the Standard Assets' water (which can't be had here): WaterBase, the component that
// Displace and GerstnerDisplace require; nothing calls a member of it.
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class WaterBase : MonoBehaviour { }
}
