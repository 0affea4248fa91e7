/*
 * Game tile on the selection screen. SaveToFav toggles GameID in a comma-separated favourites list
 * stored under key_FavList in ZPlayerPrefs, then raises onFavClick. SetFocus records IsFocused and
 * syncs the hover image. Pointer enter and exit change only the image and leave IsFocused as it
 * is.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.scripts.common
{
    /// <summary>
    /// Class for selecting a certain game from login[selection] screen
    /// </summary>
    public class GameSelectionBtn : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        private Button.ButtonClickedEvent onFavClick = new Button.ButtonClickedEvent();
        [SerializeField]
        public int GameID;
        [HideInInspector]
        public bool IsFocused;
        [SerializeField]
        private Image imageHover;
        public void SaveToFav()
        {
            // Trim(',') drops stray outer commas, so ",3,7," becomes "3,7" and parses to [3, 7];
            // any non-numeric entry makes int.Parse throw.
            var storedFavList = ZPlayerPrefs.GetString(Static.Static_FixedVariable.key_FavList).Trim(',');
            var fav_GameList = new List<int>();
            if (!string.IsNullOrEmpty(storedFavList))
                fav_GameList = storedFavList.Split(',').Select(int.Parse).ToList();

            // An ID already present is removed; a new one is added only while fewer than five are
            // stored. A sixth add is silently ignored, yet the list is still saved and onFavClick
            // still fires.
            if (fav_GameList.Contains(GameID))
                fav_GameList.Remove(GameID);
            else if (fav_GameList.Count < 5)
                fav_GameList.Add(GameID);

            ZPlayerPrefs.SetString(Static.Static_FixedVariable.key_FavList, string.Join(",", fav_GameList));
            onFavClick.Invoke();
        }

        public void SetFocus(bool value)
        {
            IsFocused = value;
            if (imageHover != null && imageHover.gameObject.activeInHierarchy != value)
                imageHover.gameObject.SetActive(value);
        }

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
