/*
 * Represents a betting spot whose Quantity the player builds up from the shared SelectedChip
 * value. Pointer down, up and exit drive a small press state machine: a short press calls
 * ClickEvent once, while holding past holdTime makes Update call it repeatedly with longPress set.
 * ClickEvent adds on left and subtracts on right or in erase mode, applies the per-ChanceType
 * maximum and minimum, then refreshes the count text, animator PlayCount, label position and
 * colour and the coin stack images, and raises Quantity_Changed. SetQuantity and
 * SetQuantityExclMin apply the same limits and display updates for values set from outside.
 */
using System.Linq;
using Static;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;


namespace Assets.scripts.Common
{
    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(Animator))]
    public class PlayCards : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        [SerializeField] public string Item;
        [SerializeField] public int RowPosition;
        [SerializeField] public int ColPosition;
        /// <summary>
        /// Selects which maximum and minimum bet limits apply, and SingleItemRestrict only clears
        /// cards that share it.
        /// </summary>
        [SerializeField] public int ChanceType = 1;
        [SerializeField] public popupScript popupMsg;
        [SerializeField] public Text txtCount;
        [SerializeField] public Text txtItem;
        [SerializeField] public float ItemPaddingUpward;
        [SerializeField] public int TabLocation;
        [SerializeField] public AudioClip clipClick;
        [SerializeField] public AudioClip clipRightClick;
        [SerializeField] public string customTag;
        [SerializeField] public bool ChangeItemTextColor;
        private Animator m_Animator;
        private AudioSource audioSource;

        [SerializeField] public bool RestrictToSingleItem;
        /// <summary>
        /// The chip sprite is picked by its index in Static_Function.notes, so CoinStack must
        /// follow that order. CoinStackImg holds the images that form the visible stack, and at
        /// most 10 of them are filled.
        /// </summary>
        [SerializeField] public Sprite[] CoinStack;
        [SerializeField] public Image[] CoinStackImg;
        [SerializeField] private bool ChipMovingAnimation;

        public UnityEvent Quantity_Changed;
        [SerializeField] public bool ShowWinnerAnimation = true;
        [SerializeField] public bool ShowResultAnimation = true;
        /// <summary>
        /// Changes only inside this class, through SetQuantity, SetQuantityExclMin or a click.
        /// </summary>
        public int Quantity { private set; get; }
        /// <summary>
        /// Resting position of the item label, captured in Start so it can be restored when the
        /// quantity returns to zero.
        /// </summary>
        private Vector3 ItemBeginPosition;
        /// <summary>
        /// Set by Animate_Winner and Animate_Result so that Animate_ClearAll only touches the
        /// animator when one of them was switched on.
        /// </summary>
        public bool IsAnimatedState;

        // Use this for initialization
        private void Start()
        {
            m_Animator = gameObject.GetComponent<Animator>();
            audioSource = GetComponent<AudioSource>();
            if (txtItem != null)
            {
                txtItem.text = Item;
                ItemBeginPosition = txtItem.transform.localPosition;
            }

            // Hides all stack images until a quantity is set.
            if (CoinStackImg != null)
            {
                CoinStackImg.ToList().ForEach(x =>
                {
                    x.enabled = false;
                });
            }
        }

        /// <summary>
        /// On the first activation OnEnable runs before Start, while m_Animator is still null, so
        /// the null-conditional skips the call. On later re-enables it pushes the current count
        /// back to the animator.
        /// </summary>
        void OnEnable()
        {
            if (Quantity > 0)
            {
                m_Animator?.SetInteger("PlayCount", Quantity);
            }
        }


        public void Animate_Winner()
        {
            if (ShowWinnerAnimation)
            {
                m_Animator?.SetBool("Winner", true);
                IsAnimatedState = true;
            }
        }

        public void Animate_Result()
        {
            if (ShowResultAnimation)
            {
                m_Animator?.SetBool("Result", true);
                IsAnimatedState = true;
            }
        }

        /// <summary>
        /// ClickEvent calls this before every change, so any click or repeat removes the winner and
        /// result highlights.
        /// </summary>
        public void Animate_ClearAll()
        {
            if (IsAnimatedState)
            {

                m_Animator?.SetBool("Result", false);
                m_Animator?.SetBool("Winner", false);
                IsAnimatedState = false;
            }
        }


        /// <summary>
        /// Keeps a value below the minimum bet. With a minimum of 20, SetQuantityExclMin(5) keeps
        /// 5, while SetQuantity(5) yields 0 and a warning.
        /// </summary>
        public void SetQuantityExclMin(int _qty)
        {
            SetQuantityInternal(_qty, true);
        }

        public void SetQuantity(int _qty)
        {
            SetQuantityInternal(_qty, false);
        }
        private void SetQuantityInternal(int _qty, bool skipMin)
        {
            // Negative input becomes 0. The maximum is then applied before the minimum check.
            Quantity = _qty < 0 ? 0 : _qty;
            if (Quantity > Static_SettingsVariable.MaxBetQuantiy(ChanceType))
            {
                Quantity = Static_SettingsVariable.MaxBetQuantiy(ChanceType);
                popupMsg.ShowPopup(Static_FixedVariable.Message_LimitExceeded,
                    Utility.ErrorSeverity.Warning);
            }

            if (!skipMin && Quantity > 0 && Quantity < Static_SettingsVariable.MinBetQuantiy(ChanceType))
            {
                Quantity = 0;
                popupMsg.ShowPopup(Static_FixedVariable.Message_LimitLow,
                    Utility.ErrorSeverity.Warning);
            }

            // Zero puts the label back at its starting position with black text; a nonzero
            // quantity lifts it by ItemPaddingUpward and turns it white.
            if (Quantity == 0)
            {

                if ((txtItem != null) && (ItemPaddingUpward != 0))
                    txtItem.transform.localPosition = ItemBeginPosition;

                if ((txtItem != null) && ChangeItemTextColor)
                    txtItem.color = Color.black;
            }
            else
            {

                if ((txtItem != null) && (ItemPaddingUpward != 0))
                    txtItem.transform.localPosition = new Vector3(ItemBeginPosition.x, ItemBeginPosition.y + ItemPaddingUpward, ItemBeginPosition.z);

                if ((txtItem != null) && ChangeItemTextColor)
                    txtItem.color = Color.white;
            }

            txtCount.text = Quantity == 0 ? "" : Quantity.ToString();
            m_Animator?.SetInteger("PlayCount", Quantity);
            // Every call, including the zeroing done by SingleItemRestrict, marks this card as
            // LastPlacedItem.
            Static_RuntimeVariable.LastPlacedItem = this;

            if (CoinStack != null && CoinStackImg != null && CoinStack.Length != 0)
            {
                CoinStackImg.ToList().ForEach(x =>
                {
                    x.enabled = false;
                });

                // Each entry pairs a chip Key, which is looked up in notes to choose the sprite,
                // with a Value that says how many images show that sprite. Filling stops after 10
                // images and the remainder is not drawn.
                var chips = Static_Function.ChipCounter(Quantity);
                var listPosition = 0;
                foreach (var chip in chips)
                {
                    for (var j = 0; j < chip.Value; j++)
                        if (listPosition < 10)
                        {

                            CoinStackImg[listPosition].sprite = CoinStack[Static_Function.notes.IndexOf(chip.Key)];
                            CoinStackImg[listPosition].enabled = true;
                            listPosition++;
                        }                }
            }
        }

        /// <summary>
        /// A press schedules OnLongPress after holdTime (0.5 s). Releasing earlier cancels it and
        /// counts as one click, while holding lets Update repeat ClickEvent.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            held = false;
            pressed = true;
            currentButton = eventData.button;
            Invoke("OnLongPress", holdTime);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            CancelInvoke("OnLongPress");
            // After a long press held is true, so the release adds no extra click. Leaving the
            // card clears pressed, so a release elsewhere adds nothing either.
            if (!held && pressed) ClickEvent(eventData.button);
            held = false;
            // Resetting nextClickTime lets the first repeat of the next hold fire as soon as held
            // becomes true.
            nextClickTime = 0;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            CancelInvoke("OnLongPress");
            held = false;
            pressed = false;
            nextClickTime = 0;
        }

        #region RepeatableButton

        private float holdTime = 0.5f;
        private float repeatRate = 0.2f;

        private void OnLongPress()
        {
            held = true;
        }

        private bool held;
        private bool pressed;
        private float nextClickTime;
        private PointerEventData.InputButton currentButton;

        private void Update()
        {
            // While held, this fires every repeatRate (0.2 s). For example, if held becomes true
            // at t=1.0, it fires at 1.0, 1.2, 1.4 and so on until pointer up or exit.
            if (held && Time.time >= nextClickTime)
            {
                // Do whatever it is this button does
                ClickEvent(currentButton, true);
                nextClickTime = Time.time + repeatRate;
            }
        }

        #endregion

        /// <summary>
        /// A repeat with longPress true adds the chip once, in the longPress branch, checked
        /// against the limits there.
        /// </summary>
        private void ClickEvent(PointerEventData.InputButton btn, bool longPress = false)
        {
            if (Static_RuntimeVariable.LockUserInput) return;
            // Erase mode turns every press, including left-button holds, into a removal.
            if (Static_RuntimeVariable.EraseModeEnabled) btn = PointerEventData.InputButton.Right;
            Animate_ClearAll();

            if (btn == PointerEventData.InputButton.Left && !longPress)
            {
                // Other cards are cleared before this add. SetQuantity makes each of them
                // LastPlacedItem, and the assignment at the end of this branch then sets it back
                // to this card.
                if (RestrictToSingleItem) SingleItemRestrict();

                // With a maximum of 500 and SelectedChip 100, a quantity of 450 becomes 550, is
                // capped to 500 and shows the limit warning.
                Quantity = Quantity + Static_RuntimeVariable.SelectedChip;
                if (Quantity > Static_SettingsVariable.MaxBetQuantiy(ChanceType))
                {
                    Quantity = Static_SettingsVariable.MaxBetQuantiy(ChanceType);
                    popupMsg.ShowPopup(Static_FixedVariable.Message_LimitExceeded,
                        Utility.ErrorSeverity.Warning);
                }

                // A nonzero total under the minimum is zeroed with a warning. On an empty card, a
                // chip smaller than the minimum therefore cannot start a bet.
                if (Quantity > 0 && Quantity < Static_SettingsVariable.MinBetQuantiy(ChanceType))
                {
                    Quantity = 0;
                    popupMsg.ShowPopup(Static_FixedVariable.Message_LimitLow,
                        Utility.ErrorSeverity.Warning);
                }

                txtCount.text = Quantity == 0 ? "" : Quantity.ToString();
                m_Animator?.SetInteger("PlayCount", Quantity);
                audioSource.PlayOneShot(clipClick);

                if (ChipMovingAnimation)
                {
                    FindObjectOfType<ChipPositionAni>().StartChipAnimation(transform.position);
                }

                if ((txtItem != null) && (ItemPaddingUpward != 0) && (Quantity != 0))
                    txtItem.transform.localPosition = new Vector3(ItemBeginPosition.x, ItemBeginPosition.y + ItemPaddingUpward, ItemBeginPosition.z);

                if ((txtItem != null) && ChangeItemTextColor && (Quantity != 0))
                    txtItem.color = Color.white;

                // Listeners run after the text, animator and label have been updated, so they see
                // the new Quantity.
                Quantity_Changed.Invoke();
                Static_RuntimeVariable.LastPlacedItem = this;
            }

            // This branch does not check longPress, so holding the right button, or any button in
            // erase mode, removes chips repeatedly.
            if (btn == PointerEventData.InputButton.Right)
            {
                // The clamp keeps the result non-negative: with Quantity 10 and SelectedChip 25,
                // only 10 is removed. With Quantity 30, chip 25 and a minimum of 20, the remaining
                // 5 is below the minimum and is zeroed without a popup.
                if (Quantity > 0) Quantity = Quantity - Mathf.Clamp(Static_RuntimeVariable.SelectedChip, 0, Quantity);
                if (Quantity > 0 && Quantity < Static_SettingsVariable.MinBetQuantiy(ChanceType))
                {
                    Quantity = 0;
                }

                txtCount.text = Quantity == 0 ? "" : Quantity.ToString();
                m_Animator?.SetInteger("PlayCount", Quantity);
                audioSource.PlayOneShot(clipRightClick);

                if ((txtItem != null) && (ItemPaddingUpward != 0) && (Quantity == 0))
                    txtItem.transform.localPosition = ItemBeginPosition;

                if ((txtItem != null) && ChangeItemTextColor && (Quantity == 0))
                    txtItem.color = Color.black;

                Quantity_Changed.Invoke();
            }

            // Runs the same steps as a single left click, except that this branch does not set
            // LastPlacedItem.
            if (btn == PointerEventData.InputButton.Left && longPress)
            {
                if (RestrictToSingleItem) SingleItemRestrict();
                Quantity = Quantity + Static_RuntimeVariable.SelectedChip;
                if (Quantity > Static_SettingsVariable.MaxBetQuantiy(ChanceType))
                {
                    Quantity = Static_SettingsVariable.MaxBetQuantiy(ChanceType);
                    popupMsg.ShowPopup(Static_FixedVariable.Message_LimitExceeded,
                        Utility.ErrorSeverity.Warning);
                }

                if (Quantity > 0 && Quantity < Static_SettingsVariable.MinBetQuantiy(ChanceType))
                {
                    Quantity = 0;
                    popupMsg.ShowPopup(Static_FixedVariable.Message_LimitLow,
                        Utility.ErrorSeverity.Warning);
                }

                txtCount.text = Quantity == 0 ? "" : Quantity.ToString();
                m_Animator?.SetInteger("PlayCount", Quantity);
                audioSource.PlayOneShot(clipClick);
                if (ChipMovingAnimation)
                {
                    FindObjectOfType<ChipPositionAni>().StartChipAnimation(transform.position);
                }

                if ((txtItem != null) && (ItemPaddingUpward != 0) && (Quantity != 0))
                    txtItem.transform.localPosition = new Vector3(ItemBeginPosition.x, ItemBeginPosition.y + ItemPaddingUpward, ItemBeginPosition.z);

                if ((txtItem != null) && ChangeItemTextColor && (Quantity != 0))
                    txtItem.color = Color.white;
                Quantity_Changed.Invoke();
            }

            // Rebuilds the coin stack after whichever branch ran, in the same way as
            // SetQuantityInternal.
            if (CoinStack != null && CoinStackImg != null && CoinStack.Length != 0)
            {
                CoinStackImg.ToList().ForEach(x =>
                {
                    x.enabled = false;
                });

                var chips = Static_Function.ChipCounter(Quantity);
                var listPosition = 0;
                foreach (var chip in chips)
                {
                    for (var j = 0; j < chip.Value; j++)
                        if (listPosition < 10)
                        {

                            CoinStackImg[listPosition].sprite = CoinStack[Static_Function.notes.IndexOf(chip.Key)];
                            CoinStackImg[listPosition].enabled = true;
                            listPosition++;
                        }
                }
            }
        }


        /// <summary>
        /// Zeroes every other card that has a bet, shares this ChanceType and has a different Item,
        /// so only one item per chance type holds chips. Cards with the same Item keep their bets.
        /// </summary>
        private void SingleItemRestrict()
        {
            if (!RestrictToSingleItem) return;
            var cards = FindObjectsOfType<PlayCards>();
            if (cards != null)
            {
                cards.Where(x => x.Quantity > 0 && (x.Item != Item) && x.ChanceType == ChanceType).ToList().ForEach(x =>
                {
                    x.SetQuantity(0);
                });
            }
        }

    }



}
