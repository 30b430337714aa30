/*
 * Runs a contact form window: it checks that the first name, mobile number, email and details
 * fields are filled in and then starts the submit coroutine, which shows the submit message popup.
 * The shared input lock or any empty field shows a warning popup instead and stops.
 */
using Static;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ContactScript : MonoBehaviour
{
    [SerializeField] public InputField TextFirstName;
    [SerializeField] public InputField TextMobileNo;
    [SerializeField] public InputField TextEmail;
    [SerializeField] public InputField TextDetails;
    [SerializeField] private popupScript PopupDialog;

    void Start()
    {

    }

    /// <summary>
    /// Hiding deactivates this GameObject, which also stops any coroutine this component has
    /// started.
    /// </summary>
    public void ToggleWindow(bool IsActive)
    {
        this.gameObject.SetActive(IsActive);
    }

    /// <summary>
    /// Checks run in a fixed order and only the first failing one is reported; a field holding only
    /// spaces is not empty, so it passes.
    /// </summary>
    public void SaveContactDetails()
    {
        // While the shared input lock is set, nothing is validated and the user is asked to wait.
        if (Static_RuntimeVariable.LockUserInput)
        {
            PopupDialog.ShowPopup(Static_FixedVariable.Message_PleaseWait, Assets.scripts.Utility.ErrorSeverity.Warning, false);
            return;
        }

        string paraFirstName = TextFirstName.text;
        string paraPhone = TextMobileNo.text;
        string paraEmail = TextEmail.text;
        string paraDetails = TextDetails.text;

        if (paraFirstName == "")
        {
            PopupDialog.ShowPopup(Static_FixedVariable.Error_Code_Contact_RequiredFName, Assets.scripts.Utility.ErrorSeverity.Warning, false);
            return;
        }

        if (paraPhone == "")
        {
            PopupDialog.ShowPopup(Static_FixedVariable.Error_Code_Contact_RequiredPhone, Assets.scripts.Utility.ErrorSeverity.Warning, false);
            return;
        }

        if (paraEmail == "")
        {
            PopupDialog.ShowPopup(Static_FixedVariable.Error_Code_Contact_RequiredEmail, Assets.scripts.Utility.ErrorSeverity.Warning, false);
            return;
        }

        if (paraDetails == "")
        {
            PopupDialog.ShowPopup(Static_FixedVariable.Error_Code_Contact_RequiredDetails, Assets.scripts.Utility.ErrorSeverity.Warning, false);
            return;
        }

        StartCoroutine(CallSaveContactDetailsApi(paraFirstName, paraPhone, paraEmail, paraDetails));
    }

    public void CloseContactPage()
    {
        ToggleWindow(false);
    }

    private IEnumerator CallSaveContactDetailsApi(string paraFirstName, string paraPhone, string paraEmail, string paraDetails)
    {
        PopupDialog.ShowPopup(Static_FixedVariable.Error_Code_Contact_Submit, Assets.scripts.Utility.ErrorSeverity.Warning, false);
        yield break;
    }
}
