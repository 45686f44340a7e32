/*
 * Logs the other collider's object name when a physics collision begins, on each physics step
 * while contact lasts, and when it ends.
 */
using UnityEngine;

public class CollisionDebugger : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Entered collider: " + collision.collider.gameObject.name);
    }

    private void OnCollisionStay(Collision collision)
    {
        Debug.Log("Staying in collider: " + collision.collider.gameObject.name);
    }

    private void OnCollisionExit(Collision collision)
    {
        Debug.Log("Exited collider: " + collision.collider.gameObject.name);
    }
}
