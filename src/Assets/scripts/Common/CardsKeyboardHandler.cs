using UnityEngine;

namespace Assets.scripts.Common
{
    /// <summary>
    /// Keyboard focus target on a board: a bet spot (on the PlayCards object, RowColName = Item) or
    /// a row/column entry (IsRowOrCol, RowColName = its GameObject name, e.g. "r_3_2"). The names
    /// are those Static_Keyboard.MovementGridItem returns.
    /// </summary>
    public class CardsKeyboardHandler : MonoBehaviour
    {
        [SerializeField]
        public string RowColName = string.Empty;

        [SerializeField]
        public bool IsRowOrCol;

        [SerializeField]
        private GameObject FocusFrame;

        [HideInInspector]
        public int TempQnty;

        public bool IsFocused { get; private set; }

        public void SetFocus(bool value)
        {
            IsFocused = value;

            if (FocusFrame != null)
            {
                FocusFrame.SetActive(value);
            }
        }
    }
}
