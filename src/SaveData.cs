/*
 * A component whose Start and Update hooks run no code.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public class SaveData : MonoBehaviour
{
   private void Start()
   {
    
   }


   private void Update()
   {
   }
}
