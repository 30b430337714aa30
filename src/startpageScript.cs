/*
 * Runs the start page: the play button shows a please-wait popup and loads the
 * terms-and-conditions scene, and error-dialog callbacks quit the application, open the updater
 * scene, or just close the dialog, depending on the error category.
 */
using Assets.scripts.Utility;
using Static;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class startpageScript : MonoBehaviour
{
    [SerializeField]
    public ErrorMessageBox ErrorMsgBox;

    [SerializeField]
    public popupScript PopupDialog;

    public void PlayButtonClick()
    {
        LoadNextScene();
    }

    private void LoadNextScene()
    {
        // The popup is set up before LoadScene, which completes on a later frame.
        PopupDialog.ShowPopup(Static_FixedVariable.Message_PleaseWait, ErrorSeverity.Success);
        SceneManager.LoadScene(Static_FixedVariable.SceneTerms_Condition);
    }

    public void BtnClick_OnCloseUpdate()
    {
        LoadNextScene();
        ErrorMsgBox.CloseError();
    }

    public void OnSystemError_Handler(ErrorCategory errorCategory)
    {
        switch (errorCategory)
        {
            // Ethernet, Server, Danger and Bug errors all quit; Application.Quit is ignored in the
            // Editor, where only the dialog closes.
            case ErrorCategory.Ethernet:
                ExitApplication();
                ErrorMsgBox.CloseError();
                break;
            case ErrorCategory.Server:
                ExitApplication();
                ErrorMsgBox.CloseError();
                break;
            case ErrorCategory.Danger:
                ExitApplication();
                ErrorMsgBox.CloseError();
                break;
            case ErrorCategory.Bug:
                ExitApplication();
                ErrorMsgBox.CloseError();
                break;
            // Update is the only category that keeps the app running and moves on, to the updater
            // scene.
            case ErrorCategory.Update:
                ErrorMsgBox.CloseError();
                UpdateApplication();
                break;
            default:
                ErrorMsgBox.CloseError();
                break;

        }
    }

    private void UpdateApplication()
    {
        SceneManager.LoadScene(Static_FixedVariable.SceneName_Updater);
    }

    private void ExitApplication()
    {
        Application.Quit();
    }
}
