/*
 * A betting cell holding a Quantity of chips for one Item. A left click adds the selected chip
 * value and a right click subtracts it. A 0.5 s hold, or a left click in erase mode, clears the
 * cell. Each path clamps to the per-ChanceType max and min from Static_SettingsVariable. It then
 * updates the count text, the Animator "PlayCount", the sound and the label position and colour,
 * and raises Quantity_Changed. Other code sets values through SetQuantity or SetQuantityExclMin.
 * The cell reads the shared globals SelectedChip, LockUserInput, EraseModeEnabled and
 * SelectedGameType.
 */
using Assets.scripts.Games;
using Assets.scripts.Utility;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Static.Static_RuntimeVariable;

namespace Assets.scripts.Common
{
    /// <summary>
    /// Class to increment count of card.
    /// if increment exceeds Min and Max limit allowed.
    /// Left click - for incremnt count | Right click - for decrement count|
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(Animator))]
    public class PlayCards : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
    {
        [SerializeField]
        public string Item;
        [SerializeField]
        public int RowPosition;
        [SerializeField]
        public int ColPosition;
        [SerializeField]
        public popupScript popupMsg;
        [SerializeField]
        public Text txtCount;
        [SerializeField]
        public Text txtItem;
        [SerializeField]
        public float ItemPaddingUpward;
        [SerializeField]
        public float ItemPaddingLeft;
        [SerializeField]
        public int TabLocation;
        [SerializeField]
        public AudioClip clipClick, clipRightClick;
        [SerializeField]
        public string customTag;
        [SerializeField]
        public int ChanceType = 1;
        [SerializeField]
        public bool ShowWinnerAnimation = true;
        [SerializeField]
        public bool ShowResultAnimation = true;
        /// <summary>
        /// Assigned in Start; OnEnable runs before Start on first activation, which is why Animator
        /// calls go through ?.
        /// </summary>
        Animator m_Animator;
        AudioSource audioSource;
        /// <summary>
        /// Looked up once in Start and used only for the Andar_Bahar family copy; stays null if the
        /// scene has no GameController.
        /// </summary>
        private Assets.scripts.Games.GameController maincontroller;
        [SerializeField]
        public bool ChangeItemTextColor;
        [SerializeField]
        private string HoverAnmTrigger = string.Empty;
        [SerializeField]
        public bool RestrictToSingleItem;
        public UnityEvent Quantity_Changed;
        /// <summary>
        /// Label position captured in Start; zero-quantity cells return here, and non-zero cells
        /// are offset from it by ItemPaddingLeft and ItemPaddingUpward.
        /// </summary>
        private Vector3 ItemBeginPosition;
        /// <summary>
        /// Multiplier for the hover popup, where 0 disables it. With Quantity 4 and PopupMultiply
        /// 9, the popup's first two Text children show "4" and "36".
        /// </summary>
        [SerializeField]
        private int PopupMultiply;
        [SerializeField]
        private GameObject PopupMultiplyObject;
        [SerializeField]
        public popupScript _MinimumBetMsg;
        #region PUBLIC_FIELDS

        /// <summary>
        /// Never negative: every setter clamps at 0, and right clicks subtract at most the current
        /// amount.
        /// </summary>
        public int Quantity { get; private set; }
        #endregion

        void Start()
        {
            m_Animator = this.gameObject.GetComponent<Animator>();
            audioSource = this.GetComponent<AudioSource>();
            maincontroller = FindObjectOfType<Assets.scripts.Games.GameController>();

            if (txtItem != null)
            {
                txtItem.text = Item;
                ItemBeginPosition = txtItem.transform.localPosition;
            }
        }

        /// <summary>
        /// Re-sends the stored count so a re-enabled cell shows its bet again; on first enable
        /// m_Animator is still null and the call is skipped.
        /// </summary>
        void OnEnable()
        {
            if (Quantity > 0)
                m_Animator?.SetInteger("PlayCount", Quantity);
        }

        public void Animate_Winner()
        {
            if (ShowWinnerAnimation)
                m_Animator?.SetTrigger("Winner");
        }

        public void Animate_Result()
        {
            if (ShowResultAnimation)
                m_Animator?.SetTrigger("Result");
        }

        public void Animate_ClearAll()
        {
            m_Animator?.ResetTrigger("Click");
        }

        /// <summary>
        /// Keeps values below the minimum bet, such as restored amounts, which SetQuantity would
        /// zero.
        /// </summary>
        public void SetQuantityExclMin(int _qty)
        {
            SetQuantityInternal(_qty, true);
        }

        public void SetQuantity(int _qty)
        {
            SetQuantityInternal(_qty, false);
        }

        /// <summary>
        /// Order: negatives to 0, cap at max with a warning, then (unless skipMin) zero values
        /// below min with a warning, then update visuals. With min 10 and max 500: SetQuantity(5)
        /// gives 0, SetQuantityExclMin(5) keeps 5, and 600 gives 500. Unlike clicks, it plays no
        /// sound and does not raise Quantity_Changed.
        /// </summary>
        void SetQuantityInternal(int _qty, bool skipMin)
        {
            Quantity = _qty < 0 ? 0 : _qty;
            if (Quantity > Static.Static_SettingsVariable.MaxBetQuantiy(ChanceType))
            {
                Quantity = Static.Static_SettingsVariable.MaxBetQuantiy(ChanceType);
                popupMsg.ShowPopup(Static.Static_FixedVariable.Message_LimitExceeded, ErrorSeverity.Warning);
            }

            if (!skipMin && Quantity > 0 && Quantity < Static.Static_SettingsVariable.MinBetQuantiy(ChanceType))
            {
                Quantity = 0;
                popupMsg.ShowPopup(Static.Static_FixedVariable.Message_LimitLow, ErrorSeverity.Warning);
            }

            // LC220 leaves the label's position and colour unchanged.
            if (Static.Static_RuntimeVariable.SelectedGameType != Static.GameType.LC220)
            {
                if (Quantity == 0)
                {
                    if (txtItem != null && ItemPaddingUpward != 0 && Quantity == 0)
                        txtItem.transform.localPosition = ItemBeginPosition;
                    if (txtItem != null && ChangeItemTextColor)
                        txtItem.color = Color.black;
                }
                else
                {
                    if (txtItem != null && ItemPaddingUpward != 0 && Quantity != 0)
                        txtItem.transform.localPosition = new Vector3(ItemBeginPosition.x + ItemPaddingLeft, ItemBeginPosition.y + ItemPaddingUpward, ItemBeginPosition.z);
                    if (txtItem != null && ChangeItemTextColor)
                        txtItem.color = Color.white;
                }
            }

            // Clears any Winner or Result trigger set but not yet consumed, so it cannot fire on
            // the new quantity.
            if (ShowWinnerAnimation)
                m_Animator?.ResetTrigger("Winner");
            if (ShowResultAnimation)
                m_Animator?.ResetTrigger("Result");

            // Zero shows no number, so empty cells look blank.
            txtCount.text = Quantity == 0 ? "" : Quantity.ToString();
            m_Animator?.SetInteger("PlayCount", Quantity);
        }

        /// <summary>
        /// Schedules the long press; held is reset so a previous long press does not swallow this
        /// click.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            held = false;
            Invoke("OnLongPress", holdTime);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Releasing before holdTime cancels the pending clear.
            CancelInvoke("OnLongPress");
            // Releasing over the multiply popup, or over a child of it, ends without a click.
            if (PopupMultiplyObject != null && (eventData.pointerEnter == PopupMultiplyObject || eventData.pointerEnter?.transform.parent?.gameObject == PopupMultiplyObject))
            {
                return;
            }
            // held means OnLongPress already cleared the cell, so the release must not also add a
            // chip.
            if (!held)
                ClickEvent(eventData.button);
        }

        /// <summary>
        /// Dragging off the cell cancels the long press and hides the multiply popup.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            CancelInvoke("OnLongPress");
            if (PopupMultiply > 0 && PopupMultiplyObject != null)
                if (PopupMultiplyObject.activeInHierarchy)
                    PopupMultiplyObject.SetActive(false);
        }
        bool held = false;
        /// <summary>
        /// Sets held before clearing so the coming OnPointerUp skips its click.
        /// </summary>
        void OnLongPress()
        {
            held = true;
            ClickEvent(PointerEventData.InputButton.Left, true);
        }
        /// <summary>
        /// Seconds a press must last before Invoke runs OnLongPress.
        /// </summary>
        float holdTime = 0.5f;

        /// <summary>
        /// Click Events
        /// </summary>
        /// <param name="btn"></param>
        void ClickEvent(PointerEventData.InputButton btn, bool longPress = false)
        {
            // Blocks every path, including long-press clears.
            if (Static.Static_RuntimeVariable.LockUserInput) return;

            // A long press only clears this cell below, so it neither adds nor restricts.
            if (btn == PointerEventData.InputButton.Left && !longPress)
            {
                // Zeroes other items before this cell adds its chip.
                SingleItemRestrict();

                // With Quantity 480, SelectedChip 50 and max 500, the sum 530 is capped to 500 and
                // the limit popup shows.
                Quantity += Static.Static_RuntimeVariable.SelectedChip;
                if (Quantity > Static.Static_SettingsVariable.MaxBetQuantiy(ChanceType))
                {
                    Quantity = Static.Static_SettingsVariable.MaxBetQuantiy(ChanceType);
                    popupMsg.ShowPopup(Static.Static_FixedVariable.Message_LimitExceeded, ErrorSeverity.Warning);
                }

                // In Triple_Chance, the below-minimum warning text is chosen by ChanceType (1, 2,
                // other). Other games use Message_LimitLow. All of them show on _MinimumBetMsg and
                // reset the cell to 0. Example with min 10: a first chip of 5 yields 0.
                if (Static.Static_RuntimeVariable.SelectedGameType == Static.GameType.Triple_Chance && Quantity > 0 && Quantity < Static.Static_SettingsVariable.MinBetQuantiy(ChanceType) && ChanceType == 1)
                {
                    Quantity = 0;
                    _MinimumBetMsg.ShowPopup("Min 10 chip required each.", ErrorSeverity.Warning);
                }
                else if (Static.Static_RuntimeVariable.SelectedGameType == Static.GameType.Triple_Chance && Quantity > 0 && Quantity < Static.Static_SettingsVariable.MinBetQuantiy(ChanceType) && ChanceType == 2)
                {
                    Quantity = 0;
                    _MinimumBetMsg.ShowPopup("Min 2 chip required each.", ErrorSeverity.Warning);
                }
                else if (Static.Static_RuntimeVariable.SelectedGameType == Static.GameType.Triple_Chance && Quantity > 0 && Quantity < Static.Static_SettingsVariable.MinBetQuantiy(ChanceType))
                {
                    Quantity = 0;
                    _MinimumBetMsg.ShowPopup("Min 1 chip required each.", ErrorSeverity.Warning);
                }
                else if (Quantity > 0 && Quantity < Static.Static_SettingsVariable.MinBetQuantiy(ChanceType))
                {
                    Quantity = 0;
                    _MinimumBetMsg.ShowPopup(Static.Static_FixedVariable.Message_LimitLow, ErrorSeverity.Warning);
                }

                txtCount.text = Quantity == 0 ? "" : Quantity.ToString();

                m_Animator?.SetInteger("PlayCount", Quantity);

                audioSource.PlayOneShot(clipClick);

                // LC220 only raises the event; other games also shift and whiten the label when
                // the cell is non-zero.
                if (Static.Static_RuntimeVariable.SelectedGameType == Static.GameType.LC220)
                    Quantity_Changed.Invoke();
                else
                {
                    if (txtItem != null && ItemPaddingUpward != 0 && Quantity != 0)
                        txtItem.transform.localPosition = new Vector3(ItemBeginPosition.x + ItemPaddingLeft, ItemBeginPosition.y + ItemPaddingUpward, ItemBeginPosition.z);

                    if (txtItem != null && ChangeItemTextColor && Quantity != 0)
                        txtItem.color = Color.white;

                    Quantity_Changed.Invoke();
                }
            }

            // Clamp stops the subtraction at the current amount: 30 minus a 50 chip gives 0, 30
            // minus 10 gives 20. If the minimum is 25, that 20 drops to 0 without a popup.
            if (btn == PointerEventData.InputButton.Right)
            {
                if (Quantity > 0)
                    Quantity -= Mathf.Clamp(Static.Static_RuntimeVariable.SelectedChip, 0, Quantity);

                if (Quantity > 0 && Quantity < Static.Static_SettingsVariable.MinBetQuantiy(ChanceType))
                    Quantity = 0;


                txtCount.text = Quantity == 0 ? "" : Quantity.ToString();

                m_Animator?.SetInteger("PlayCount", Quantity);

                audioSource.PlayOneShot(clipRightClick);

                if (Static.Static_RuntimeVariable.SelectedGameType == Static.GameType.LC220)
                    Quantity_Changed.Invoke();
                else
                {
                    if (txtItem != null && ItemPaddingUpward != 0 && Quantity == 0)
                        txtItem.transform.localPosition = ItemBeginPosition;

                    if (txtItem != null && ChangeItemTextColor && Quantity == 0)
                        txtItem.color = Color.black;

                    Quantity_Changed.Invoke();
                }
            }

            // Runs after the add branch, so in erase mode a left click first adds and then clears
            // the cell to 0. A long press clears only this cell.
            if (btn == PointerEventData.InputButton.Left && Static.Static_RuntimeVariable.EraseModeEnabled || longPress)
            {
                if (Quantity > 0)
                    Quantity = 0;

                if (Quantity > 0 && Quantity < Static.Static_SettingsVariable.MinBetQuantiy(ChanceType))
                    Quantity = 0;

                txtCount.text = Quantity == 0 ? "" : Quantity.ToString();

                m_Animator?.SetInteger("PlayCount", Quantity);

                audioSource.PlayOneShot(clipRightClick);

                if (Static.Static_RuntimeVariable.SelectedGameType == Static.GameType.LC220)
                    Quantity_Changed.Invoke();
                else
                {
                    if (txtItem != null && ItemPaddingUpward != 0)
                        txtItem.transform.localPosition = ItemBeginPosition;

                    if (txtItem != null && ChangeItemTextColor)
                        txtItem.color = Color.black;

                    Quantity_Changed.Invoke();
                }
            }

            // Popup numbers are refreshed after every click, even while the popup is hidden; the
            // popup needs at least two Text children.
            if (PopupMultiply > 0 && PopupMultiplyObject != null)
            {
                PopupMultiplyObject.GetComponentsInChildren<Text>()[0].text = Quantity.ToString();
                PopupMultiplyObject.GetComponentsInChildren<Text>()[1].text = (Quantity * PopupMultiply).ToString();
            }
            // In Andar_Bahar with the family toggle on, this item's quantity is copied to the
            // family board. Counting the branch calls above, a plain left click raises
            // Quantity_Changed twice, and three times here.
            if (Static.Static_RuntimeVariable.SelectedGameType == Static.GameType.Andar_Bahar)
            {
                if (maincontroller != null && maincontroller.checkFamily.isOn)
                {
                    maincontroller.CopyBoardToFamily(Item, Quantity);
                    Quantity_Changed.Invoke();
                }
                Quantity_Changed.Invoke();
            }
            else
                Quantity_Changed.Invoke();
        }

        /// <summary>
        /// Zeroes every other PlayCards in the scene with a positive Quantity and a different Item
        /// string, whether or not that cell sets the flag. Cells sharing this Item string are kept.
        /// SetQuantity raises none of their Quantity_Changed events.
        /// </summary>
        private void SingleItemRestrict()
        {
            if (!RestrictToSingleItem) return;

            var container = FindObjectsOfType<PlayCards>();
            if (container != null)
                container.ToList()
                    .Where(x => x.Quantity > 0 && x.Item != this.Item)
                    .ToList()
                    .ForEach(x => x.SetQuantity(0));
        }

        /// <summary>
        /// The popup is filled with the current values and shown only if hidden, so repeated enters
        /// do not rewrite it.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!string.IsNullOrEmpty(HoverAnmTrigger))
                m_Animator?.SetTrigger(HoverAnmTrigger);
            if (PopupMultiply > 0 && PopupMultiplyObject != null)
                if (!PopupMultiplyObject.activeInHierarchy)
                {
                    PopupMultiplyObject.GetComponentsInChildren<Text>()[0].text = Quantity.ToString();
                    PopupMultiplyObject.GetComponentsInChildren<Text>()[1].text = (Quantity * PopupMultiply).ToString();
                    PopupMultiplyObject.SetActive(true);
                }

        }
    }
}
