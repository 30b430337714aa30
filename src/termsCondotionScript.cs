/*
 * Handles the terms screen: agreeing shows a wait popup and loads the platform-specific login
 * scene, and system errors quit the application.
 */
using Static;
using Assets.scripts.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;

public class termsCondotionScript : MonoBehaviour {
    [SerializeField]
    public ErrorMessageBox ErrorMsgBox;

    [SerializeField]
    public popupScript PopupDialog;

    public void AgreeButtonClick() {
        LoadNextScene();
    }

    /// <summary>
    /// The popup is shown before LoadScene so it is visible while the login scene loads.
    /// </summary>
    private void LoadNextScene() {
        PopupDialog.ShowPopup(Static_FixedVariable.Message_PleaseWait, ErrorSeverity.Success, false);
        SceneManager.LoadScene(Static_FixedVariable.SceneName_Login);
    }

    /// <summary>
    /// The four listed categories all quit. Any other category only closes the error box, and that
    /// happens after the switch for every category.
    /// </summary>
    public void OnSystemError_Handler(ErrorCategory errorCategory) {
        switch (errorCategory) {
            case ErrorCategory.Ethernet:
                ExitApplication();
                break;
            case ErrorCategory.Server:
                ExitApplication();
                break;
            case ErrorCategory.Danger:
                ExitApplication();
                break;
            case ErrorCategory.Bug:
                ExitApplication();
                break;
        }
        ErrorMsgBox.CloseError();
    }

    private void ExitApplication() {
        Application.Quit();
    }
}
