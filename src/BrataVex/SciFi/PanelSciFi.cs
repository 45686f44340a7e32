/*
 * Keeps a set of other objects' active state in step with this component: enabling it activates
 * all of them, and disabling it deactivates all of them.
 */
using UnityEngine;

namespace BrataVex.SciFi
{
    public class PanelSciFi : MonoBehaviour
    {
        /// <summary>
        /// Every slot must be assigned, because an empty slot throws when the loop reaches it.
        /// </summary>
        [SerializeField]
        private GameObject[] otherPanels;

        public void OnEnable()
        {
            for (int i = 0; i < otherPanels.Length; i++)
            {
                otherPanels[i].SetActive(true);
            }

        }

        public void OnDisable()
        {
            for (int i = 0; i < otherPanels.Length; i++)
            {
                otherPanels[i].SetActive(false);
            }
        }
    }
}
