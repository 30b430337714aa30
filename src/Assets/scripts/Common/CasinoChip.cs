/*
 * Makes one chip denomination selectable by clicking it. Start writes ChipValue into the label and
 * highlights the chip when it matches the shared Static_RuntimeVariable.SelectedChip. Hovering
 * fires the MouseHover trigger. A left click, unless user input is locked, clears the Selected
 * flag on every CasinoChip in the scene, sets it on this one, stores ChipValue as SelectedChip and
 * plays the click sound.
 */
using Static;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.scripts.Common
{
    [RequireComponent(typeof(AudioSource))]
    [ExecuteInEditMode]
    public class CasinoChip : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
    {
        [SerializeField] public int ChipValue;
        [SerializeField] public Text txtChipText;
        [SerializeField] public AudioClip ClipClick;
        private Animator m_Animator;
        private AudioSource audioSource;

        // Use this for initialization
        private void Start()
        {
            txtChipText.text = ChipValue.ToString();
            m_Animator = gameObject.GetComponent<Animator>();
            audioSource = GetComponent<AudioSource>();
            //mark the currently selected chip
            if (ChipValue == Static_RuntimeVariable.SelectedChip) m_Animator.SetBool("Selected", true);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            m_Animator.SetTrigger("MouseHover");
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Static_RuntimeVariable.LockUserInput) return;
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                // Clearing every chip first keeps exactly one chip highlighted; the search also
                // returns this chip, whose flag is set again on the next line.
                var chipList = FindObjectsOfType<CasinoChip>();
                foreach (var c in chipList) c.GetComponent<Animator>().SetBool("Selected", false);
                m_Animator.SetBool("Selected", true);
                Static_RuntimeVariable.SelectedChip = ChipValue;
                txtChipText.text = ChipValue.ToString();
                audioSource.PlayOneShot(ClipClick);
            }
        }
    }
}
