using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the activation and deactivation of UI elements with mouse click detection
/// </summary>
public class UIActiveController : MonoBehaviour
{
    public Image targetImage;

    private void Awake()
    {
        if (targetImage != null)
        {
            // Starts hidden until ActivateImage shows it.
            targetImage.gameObject.SetActive(false);
        }
    }

    public void ActivateImage()
    {
        if (targetImage != null)
        {
            targetImage.gameObject.SetActive(true);
        }
    }

    private void Update()
    {
        // Any left click anywhere hides the image, not only a click on the image itself.
        if (Input.GetMouseButtonDown(0) && targetImage != null && targetImage.gameObject.activeSelf)
        {
            targetImage.gameObject.SetActive(false);
        }
    }
}
