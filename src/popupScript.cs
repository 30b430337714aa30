/*
 * Shows a short message whose background sprite, text colour and sound follow its ErrorSeverity,
 * then hides itself after Static_SettingsVariable.PopupShowTime seconds or when clicked. Callers
 * need only ShowPopup: it activates the object, fetches any missing components and restarts the
 * hide timer, so a new message that replaces an old one gets the full display time.
 */
using Assets.scripts.Utility;
using Static;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class popupScript : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    public Sprite InfoSprite;

    [SerializeField]
    public Sprite WarningSprite;

    [SerializeField]
    public Sprite SuccessSprite;

    [SerializeField]
    public Sprite DangerSprite;

    [SerializeField]
    public AudioClip clipInfo;

    [SerializeField]
    public AudioClip clipWarning;

    [SerializeField]
    public AudioClip clipSuccess;

    [SerializeField]
    public AudioClip clipDanger;

    [SerializeField]
    private AudioSource audioSource;


    [SerializeField]
    public Text txtMessage;


    [SerializeField]
    private Color InfoColor = new Color(0, 0.2458656f, 0.4433962f);

    [SerializeField]
    private Color WarningColor = new Color(0.5283019f, 0.3126312f, 0f);

    [SerializeField]
    private Color SuccessColor = new Color(0f, 0.4150943f, 0.002070967f);

    [SerializeField]
    private Color DangerColor = new Color(0.4431373f, 0.008955574f, 0f);

    private Animator _animator;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        _animator = GetComponent<Animator>();
    }

    public void ShowPopup(string Message, ErrorSeverity MsgType, bool animate = false)
    {
        this.gameObject.SetActive(true);

        // Start runs only after the object has been active, so a popup shown from an inactive
        // state fetches its AudioSource and Animator here.
        audioSource = audioSource == null ? GetComponent<AudioSource>() : audioSource;
        _animator = _animator == null ? GetComponent<Animator>() : _animator;

        Image _image = GetComponent<Image>();

        switch (MsgType)
        {
            case ErrorSeverity.Info:
                _image.sprite = InfoSprite;
                txtMessage.color = InfoColor;
                audioSource.PlayOneShot(clipInfo);
                break;
            case ErrorSeverity.Warning:
                _image.sprite = WarningSprite;
                txtMessage.color = WarningColor;
                audioSource.PlayOneShot(clipWarning);
                break;
            case ErrorSeverity.Success:
                _image.sprite = SuccessSprite;
                txtMessage.color = SuccessColor;
                audioSource.PlayOneShot(clipSuccess);
                break;
            case ErrorSeverity.Danger:
                _image.sprite = DangerSprite;
                txtMessage.color = DangerColor;
                audioSource.PlayOneShot(clipDanger);
                break;
            default:
                // An unlisted severity gets the Info sprite and sound but keeps the previous text
                // colour.
                _image.sprite = InfoSprite;
                audioSource.PlayOneShot(clipInfo);
                break;
        }

        this.txtMessage.text = Message;

        // The animation plays only when animate is true and an Animator is present.
        if (_animator != null && animate)
            _animator.ResetTrigger("Animate");

        if (_animator != null && animate)
            _animator.SetTrigger("Animate");

        // Stopping the previous hide timer keeps a second message up for the full time instead of
        // closing on the first message's timer.
        StopAllCoroutines();
        StartCoroutine(DisableAfterShow());
    }

    private IEnumerator DisableAfterShow()
    {
        yield return new WaitForSeconds(Static_SettingsVariable.PopupShowTime);

        this.gameObject.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Deactivating the object also stops the pending hide coroutine.
        this.gameObject.SetActive(false);
    }
}
