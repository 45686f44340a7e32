/*
 * Adds nothing of its own and inherits the keyword switching from Displace unchanged.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    [RequireComponent (typeof(WaterBase))]
    public class GerstnerDisplace : Displace
    {
    }
}
