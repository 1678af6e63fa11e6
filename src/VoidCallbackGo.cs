using UnityEngine;

/// <summary>
/// A callback that gets the clicked object.
/// </summary>
public delegate void VoidCallbackGo(GameObject go);
