using UnityEngine;

/// <summary>
/// Shared state on the "Logic" object. GetPath clears MemoryFound when neither storage root exists,
/// and WorkTest then keeps the start button's collider disabled.
/// </summary>
public class Globals : MonoBehaviour {

    public bool MemoryFound = true;
}
