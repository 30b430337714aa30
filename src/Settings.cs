using UnityEngine;

/// <summary>
/// Lobby settings window; its buttons lead to the settings and password scenes through
/// gameSelection.
/// </summary>
public class Settings : MonoBehaviour
{
    public void ToggleWindow(bool IsActive)
    {
        this.gameObject.SetActive(IsActive);
    }
}
