/*
 * Lets a caller pass a hint string to whatever listeners are wired to OnHint in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TextHint : MonoBehaviour
{
    public TextUnityEvent OnHint;

    public void Show(string text)
	{
        OnHint.Invoke(text);
	}
}

/// <summary>
/// A concrete, non-generic subclass with [Serializable], because Unity serializes and shows in the
/// inspector only this form of UnityEvent&lt;string&gt;.
/// </summary>
[System.Serializable]
public class TextUnityEvent : UnityEvent<string>
{

}
