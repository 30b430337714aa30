using Assets.scripts.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Error dialog with one action button. The button hands the error's category to
/// OnButtonClick, which the scene wires to its OnSystemError_Handler; the handler decides what
/// happens and closes the dialog. The close button is shown only for closable errors.
/// </summary>
public class ErrorMessageBox : MonoBehaviour
{
    [SerializeField]
    private GameObject Panel;

    [SerializeField]
    private Text txtTitle;

    [SerializeField]
    private Text txtMessage;

    [SerializeField]
    private Text txtButton;

    [SerializeField]
    private Button ActionButton;

    [SerializeField]
    private Button CloseButton;

    [SerializeField]
    private Image SeverityImage;

    [SerializeField]
    private Sprite InfoSprite;

    [SerializeField]
    private Sprite WarningSprite;

    [SerializeField]
    private Sprite SuccessSprite;

    [SerializeField]
    private Sprite DangerSprite;

    [SerializeField]
    public UnityEvent<ErrorCategory> OnButtonClick = new UnityEvent<ErrorCategory>();

    private ErrorCategory _category;

    private void Awake()
    {
        ActionButton.onClick.AddListener(() => OnButtonClick.Invoke(_category));

        if (CloseButton != null)
        {
            CloseButton.onClick.AddListener(CloseError);
        }
    }

    public void ShowError(string title, string message, ErrorSeverity severity, string buttonText, ErrorCategory category, bool closable = false)
    {
        _category = category;
        txtTitle.text = title;
        txtMessage.text = message;
        txtButton.text = buttonText;

        if (SeverityImage != null)
        {
            switch (severity)
            {
                case ErrorSeverity.Warning:
                    SeverityImage.sprite = WarningSprite;
                    break;
                case ErrorSeverity.Success:
                    SeverityImage.sprite = SuccessSprite;
                    break;
                case ErrorSeverity.Danger:
                    SeverityImage.sprite = DangerSprite;
                    break;
                default:
                    SeverityImage.sprite = InfoSprite;
                    break;
            }
        }

        if (CloseButton != null)
        {
            CloseButton.gameObject.SetActive(closable);
        }

        Panel.SetActive(true);
    }

    public void CloseError()
    {
        Panel.SetActive(false);
    }
}
