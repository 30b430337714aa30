/*
 * A game-selection button that stores a favourites list of at most five game IDs in ZPlayerPrefs.
 * It shows one hover image both while the pointer is over it and when SetFocus turns focus on.
 */
using Static;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.scripts.common
{
    public class GameSelectionBtn : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        public int GameID;

        [HideInInspector]
        public bool IsFocused;

        [SerializeField]
        private Image imageHover;
        [SerializeField]
        private Button.ButtonClickedEvent onFavClick = new Button.ButtonClickedEvent();

        /// <summary>
        /// Toggles GameID in the stored comma-separated favourites string. Trim(',') drops stray
        /// edge commas, and an empty string yields an empty list instead of a parse; every
        /// remaining entry must parse as int. E.g. with "3,7" stored, GameID 7 saves "3" and GameID
        /// 9 saves "3,7,9". With five IDs already stored, a new ID is not added, but the list is
        /// still rewritten and onFavClick still fires.
        /// </summary>
        public void SaveToFav()
        {
            var storedFavList = ZPlayerPrefs.GetString(Static_FixedVariable.key_FavList).Trim(',');
            List<int> favGame = new List<int>();
            if (!string.IsNullOrEmpty(storedFavList))
                favGame = storedFavList.Split(',').Select(int.Parse).ToList();
                

            if (favGame.Contains(GameID))
                favGame.Remove(GameID);
            else
                if(favGame.Count<5)
                favGame.Add(GameID);

            ZPlayerPrefs.SetString(Static_FixedVariable.key_FavList, string.Join(",", favGame));
            onFavClick.Invoke();
        }

        /// <summary>
        /// Sets IsFocused and shows or hides the hover image to match, calling SetActive only when
        /// the image's state differs.
        /// </summary>
        public void SetFocus(bool value)
        {
            IsFocused = value;
            if (imageHover != null && imageHover.gameObject.activeInHierarchy != value)
                imageHover.gameObject.SetActive(value);
        }

        /// <summary>
        /// Pointer hover changes only the image, never IsFocused, so hover and focus share one
        /// image and either can hide what the other showed.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (imageHover != null && !imageHover.gameObject.activeInHierarchy)
                imageHover.gameObject.SetActive(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (imageHover != null && imageHover.gameObject.activeInHierarchy)
                imageHover.gameObject.SetActive(false);
        }
    }
}
