using UnityEngine;

/// <summary>
/// Base of the panels that GameNavigationController shows. A popup leaves the panel below it in place.
/// </summary>
public class BasePanel : MonoBehaviour
{
    public GameNavigationController.GameState state;
    public bool isPopup;
}
