/*
 * Reveals a string one character at a time into a TextMeshPro label, or into a legacy UI Text when
 * no TMP label is assigned. A coroutine waits typingSpeed seconds between characters.
 * StartTypewriterEffect clears the label and restarts typing. StopTypewriterEffect cancels typing
 * and shows the whole string at once, and IsTyping reports whether a line is still being revealed.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Creates a typewriter effect for text display with configurable speed
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
    /// <summary>
    /// Seconds between characters; at 0.05 a 20-character line takes about one second.
    /// </summary>
    public float typingSpeed = 0.05f;
    public TextMeshProUGUI dialogueTextTMP;
    public UnityEngine.UI.Text dialogueTextUI;

    private bool isTyping = false;
    private string fullText;
    private int currentCharIndex = 0;

    private void Awake()
    {
    }

    public void StartTypewriterEffect(string text)
    {
        fullText = text;
        currentCharIndex = 0;
        isTyping = true;

        // Clear old text
        if (dialogueTextTMP != null)
            dialogueTextTMP.text = "";
        else if (dialogueTextUI != null)
            dialogueTextUI.text = "";

        // A line still being typed is stopped, so only the new line's coroutine types.
        StopAllCoroutines();
        StartCoroutine(TypeText());
    }

    private IEnumerator TypeText()
    {
        // The loop ends when the text runs out or isTyping is cleared. Each character is appended
        // before the wait, so the first one appears immediately.
        while (isTyping && currentCharIndex < fullText.Length)
        {
            if (dialogueTextTMP != null)
            {
                dialogueTextTMP.text += fullText[currentCharIndex];
            }
            else if (dialogueTextUI != null)
            {
                dialogueTextUI.text += fullText[currentCharIndex];
            }

            currentCharIndex++;
            yield return new WaitForSeconds(typingSpeed);
        }
        isTyping = false;
    }

    public void StopTypewriterEffect()
    {
        StopAllCoroutines();

        // The full text replaces any partial reveal, so stopping acts as a skip to the end.
        if (dialogueTextTMP != null)
            dialogueTextTMP.text = fullText;
        else if (dialogueTextUI != null)
            dialogueTextUI.text = fullText;

        isTyping = false;
    }

    public bool IsTyping()
    {
        return isTyping;
    }
}
