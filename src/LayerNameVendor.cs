/*
 * Holds the layer names that raycasts and layer switches share, so a changed name must match the
 * project's layers.
 */
using UnityEngine;

public class LayerNameVendor : MonoBehaviour {
    public const string c_groundLayer = "Ground";
    public const string c_activeTrigger = "ActiveTrigger";
    public const string c_inactiveTrigger = "InactiveTrigger";
    public const string c_trap = "Trap";
}
