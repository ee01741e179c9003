using UnityEngine;

/// <summary>
/// A click handler that is given the clicked component.
/// </summary>
public delegate void OnClick_BackSelfEvent(MonoBehaviour self);
