using Static;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Win message with the points won; hides itself after Static_SettingsVariable.WinMsgShowTime.
/// </summary>
public class WinMsgBox : MonoBehaviour
{
    [SerializeField]
    private Text txtWinPoint;

    public void ShowWinMsg(string winPoint)
    {
        this.gameObject.SetActive(true);
        txtWinPoint.text = winPoint;
        StartCoroutine(HideAfterShow());
    }

    private IEnumerator HideAfterShow()
    {
        yield return new WaitForSeconds(Static_SettingsVariable.WinMsgShowTime);

        this.gameObject.SetActive(false);
    }
}
