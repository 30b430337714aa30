/*
 * Provides a handler that loads the game-selection scene, meant to be wired to a close button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MessageScript : MonoBehaviour
{
    [SerializeField]
    popupScript _PopupMessageBox = null;
    [SerializeField]
    ErrorMessageBox _ErrorDialog = null;
    public void CloseButtonClick_BackToGameSelection()
    {
        SceneManager.LoadScene(Static.Static_FixedVariable.SceneName_GameSelection);
    }
}
