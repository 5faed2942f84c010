/*
 * Declares a serializable UnityEvent carrying an int so it can appear in the Inspector.
 */
using UnityEngine.Events;

[System.Serializable]
public class IntUnityEvent:UnityEvent<int> { }
