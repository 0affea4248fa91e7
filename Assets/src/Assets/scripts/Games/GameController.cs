/*
 * Runs one betting game scene: it loads the current draw from the server and lets the player stake
 * chips on board cards by mouse, keyboard and bulk buttons. It checks the stakes, posts the ticket
 * and prints it, then reacts to the timer hooks it overrides to lock the board, fetch the result,
 * animate it and load the next draw. Shared values not declared in this class, such as
 * LockUserInput, SelectedChip, Retailer_Data, Draw_Data, Result_Data and RepeatCardData, carry
 * state between these steps and across requests. A card's Quantity is its stake, and
 * UpdateTotalText must run after any change so the total and the health bar's balance stay in
 * step. Manual spin games skip the timer: their bet post returns the result directly, and the spin
 * is started at once.
 */
using Assets.scripts.Common;
using TicketPost_Request = Models.TicketPost_Request;
using Assets.scripts.Print;
using Static;
using Assets.scripts.Utility;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Static.Static_Function;
using static Static.Static_RuntimeVariable;
using static Static.Static_FixedVariable;
using static Static.Static_ResultList;

namespace Assets.scripts.Games
{
    /// <summary>
    /// Overrides the event hooks of GameEventHandler. The betting cycle runs as follows:
    /// GetDrawtimeDetails starts the timer, NoMoreBet locks input, CollectResult fetches
    /// Result_Data, StartSpin animates, and the spin-completed event unlocks input and schedules
    /// the next draw.
    /// </summary>
    public class GameController : GameEventHandler
    {
        #region - Editor Variables
        // Game Board Cards
        [SerializeField] public List<PlayCards> _CardList;
        // Roulette Spin Wheel
        [SerializeField] public Wheel.SpinWheel _ResultWheel;
        // Health Bar
        [SerializeField] public Timer.HealthBar _HealthBar;
        // Old Result Board
        [SerializeField] public OldResultCard[] _OldResultList;
        // Popup Message
        [SerializeField] public popupScript _PopupMessageBox;
        /// <summary>
        /// Used only for the "no more bet" notice when betting closes with nothing to post, leaving
        /// _PopupMessageBox free for other messages.
        /// </summary>
        [SerializeField] public popupScript _DrawClosedMsg;
        // Error Dialogs
        [SerializeField] public ErrorMessageBox _ErrorDialog;
        /// <summary>
        /// Shown only for a winning manual spin, with the win points as text.
        /// </summary>
        [SerializeField] public WinMsgBox _WinMsgBox;

        /// <summary>
        /// Optional; every use in this class checks it for null first, so boards without a ball
        /// still work.
        /// </summary>
        [SerializeField] public BallSphere _BallSphere;

        /// <summary>
        /// Shows the stake sum, multiplied by the number of advance draws when any are selected.
        /// </summary>
        [SerializeField] public Text _TotalPlacedText;
        // Game Tabs
        [SerializeField] public TabController tabControl;
        /// <summary>
        /// Hidden when the retailer uses AutoBet, because Event_OnTimer_NoMoreBet then posts the
        /// board by itself.
        /// </summary>
        [SerializeField] Button BetButton;

        /// <summary>
        /// Found at Start; it stays null when the scene has no PrintHandler, and every print call
        /// checks for that.
        /// </summary>
        [HideInInspector] public PrintHandler printController;

        /// <summary>
        /// Its checked state is copied into EraseModeEnabled; it is unchecked again on each new
        /// draw and after each successful bet.
        /// </summary>
        public CheckButton _EraseButton;
        /// <summary>
        /// These three labels are filled only when a spin starts, from Retailer_Data.Code and the
        /// current Draw_Data.
        /// </summary>
        public Text txtRetailerName;
        public Text txtDrawTime;
        public Text txtdraw;
        /// <summary>
        /// Holds the last win points; WinMsgChanging also colours it, green for a win and black
        /// when empty.
        /// </summary>
        public Text txtWinPoint;

        /// <summary>
        /// Hidden at Start, shown when a spin starts, and hidden again five seconds after the spin
        /// completes.
        /// </summary>
        public GameObject _ResultWindow;
        /// <summary>
        /// Its "Play" bool is true from spin start until the spin completes.
        /// </summary>
        [SerializeField] Animator lightBulb;

        [SerializeField] public ClaimWindow _claimWindow;
        /// <summary>
        /// Its "start" trigger is fired once per completed spin.
        /// </summary>
        [SerializeField] public Animator _ResultStageAnimator;

        /// <summary>
        /// Shows the newest old result between draws and is hidden while a spin runs.
        /// </summary>
        [SerializeField] RoulettePreview LastResultPreview;
        /// <summary>
        /// Hidden at Start and only started when a spin starts.
        /// </summary>
        [SerializeField] HorseRace HorseRaceWindow;
        /// <summary>
        /// Supplies SelectedAdvance, the extra draws a ticket is posted for when
        /// AdvanceSelectedCount is above zero.
        /// </summary>
        [SerializeField] AdvanceController advanceController;
        /// <summary>
        /// Activated and set to blink after each completed spin.
        /// </summary>
        [SerializeField] public Animator _IndicatorAnimation;

        [HideInInspector] public int MultiSeries_FocusedChance;
        #endregion
        #region - Basic Properties
        /// <summary>
        /// Unity calls this after Awake, so the Retailer_Data check there has already run; Start
        /// still proceeds when it failed.
        /// </summary>
        private void Start()
        {
            // Scene loaded
            Debug.Log(SceneManager.GetActiveScene().name + "started.");
            // Either may be missing, and both are checked before the bet button is shown or
            // hidden.
            if (BetButton != null && Retailer_Data != null)
                BetButton.gameObject.SetActive(!Retailer_Data.AutoBet);
            // Advance draws are counted from this scene's selection, empty until one is ticked.
            AdvanceSelectedCount = 0;
            // get the first active draw details
            StartCoroutine(GetDrawtimeDetails(true));
            //Display Flash Message
            var flashWindow = Resources.FindObjectsOfTypeAll<FlashMsgBox>().FirstOrDefault();
            // FindObjectsOfTypeAll also finds inactive objects, so the game is recorded in
            // LastOpenedGame even if the flash window is currently hidden.
            if (flashWindow != null)
            {
                LastOpenedGame = Common_Request.GameTypeID;
            }

            // Hands the printer this scene's popup box so that printer messages appear here, then
            // connects before any ticket is printed.
            printController = FindObjectOfType<PrintHandler>();
            if (printController != null)
            {
                printController.popupMsg = _PopupMessageBox;
                printController.ConnectPrinter();
            }

            //No Game Game Display
            if (HorseRaceWindow != null)
            {
                // Neither window may show before a draw spins; StartSpin turns them on.
                HorseRaceWindow.gameObject.SetActive(false);
            }
            //Result Window
            if (_ResultWindow != null)
            {
                _ResultWindow.gameObject.SetActive(false);
            }
        }

        private void Awake()
        {
            // Without retailer data, a network error is shown instead, and the screen keeps its
            // normal sleep timeout.
            if (Retailer_Data == null)
            {
                _ErrorDialog.ShowError(Error_Code_NetworkIssue, Error_Code_NetworkIssue, ErrorSeverity.Warning, "Reload", ErrorCategory.Ethernet);
                return;
            }
            // Keeps the terminal awake for the whole scene, because draws run on a timer with no
            // user input.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        private void Update()
        {
            // Any key press while the board is unlocked is routed to the shortcut handler; while
            // locked, keys are ignored entirely.
            if (Input.anyKeyDown && !LockUserInput)
                KeyboardFunction();
        }

        /// <summary>
        /// The shortcut keys of Static_Keyboard run the handler of the same name; the arrows move
        /// the board cursor and Return places the selected chip on the card under it.
        /// </summary>
        private void KeyboardFunction()
        {
            if (Input.GetKeyDown(Static_Keyboard.Key_Bet)) ButtonClick_Bet();
            if (Input.GetKeyDown(Static_Keyboard.Key_Clear)) ButtonClick_Clear();
            if (Input.GetKeyDown(Static_Keyboard.Key_Repeat)) ButtonClick_Repeat();
            if (Input.GetKeyDown(Static_Keyboard.Key_Double)) ButtonClick_Double();
            if (Input.GetKeyDown(Static_Keyboard.Key_Claim)) ToolsBtnClick_Claim();
            if (Input.GetKeyDown(Static_Keyboard.Key_Ticket)) ToolsBtnClick_Ticket();
            if (Input.GetKeyDown(Static_Keyboard.Key_Log)) ToolsBtnClick_Log();
            if (Input.GetKeyDown(Static_Keyboard.Key_Close)) Event_BackToSelectionScene();
            // Moves focus to the ticket number field so that a typed number is ready for
            // ToolsBtnClick_Claim.
            if (Input.GetKeyDown(Static_Keyboard.Key_Barcode)) _txtTicketNo.Select();
            // Cycles tabs with wrap-around: with 3 tabs and tab 2 selected, (2 + 1) % 3 = 0
            // selects the first tab again.
            if (Input.GetKeyDown(Static_Keyboard.Key_BoardChange) && tabControl != null)
            {
                tabControl.ButtonMouseClick((tabControl.selectedIndex + 1) % tabControl.TabPages.Length);
                // Runs with no arrow only when a cursor already exists, so the cursor card is
                // looked up again on the newly selected tab's board.
                if (cursorPosition != null) MoveCursor(KeyCode.None);
            }
            foreach (var arrow in new[] { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow })
                if (Input.GetKeyDown(arrow)) MoveCursor(arrow);
            // Feeds the card a synthetic left-button press and release, so Return places a chip
            // through the same handlers as a mouse click.
            if (Input.GetKeyDown(KeyCode.Return) && cursorCard != null)
            {
                var click = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, pointerEnter = cursorCard.gameObject };
                cursorCard.OnPointerDown(click);
                cursorCard.OnPointerUp(click);
            }
        }

        /// <summary>
        /// Null until the first cursor move; it then holds the grid cell used by Static_Keyboard
        /// for the current game type and board.
        /// </summary>
        private Tuple<int, int> cursorPosition;
        /// <summary>
        /// The card currently shown as under the pointer, or null when the cursor cell names no
        /// card.
        /// </summary>
        private PlayCards cursorCard;

        /// <summary>
        /// Steps the cursor on the grid of the game and the selected tab's board; it starts at the
        /// grid's first cell that is not blank. The card named by the cell's "item/chance" label
        /// shows focus as under the pointer.
        /// </summary>
        private void MoveCursor(KeyCode key)
        {
            // Boards are numbered from TripleBoard_0 by tab index, so tab 2 selects TripleBoard_0
            // + 2; without tabs the single board is used.
            var board = tabControl != null ? Static_Keyboard.BoardType.TripleBoard_0 + tabControl.selectedIndex : Static_Keyboard.BoardType.SingleBoard;
            // On first use the cursor starts at cell (0, 0). If that cell is "blank", it is
            // stepped right once before the key's own step is applied.
            if (cursorPosition == null)
            {
                cursorPosition = Tuple.Create(0, 0);
                if (Static_Keyboard.MovementGridItem(SelectedGameType, board, cursorPosition) == "blank")
                    cursorPosition = Static_Keyboard.GetNextPosition(KeyCode.RightArrow, cursorPosition, board, SelectedGameType);
            }
            cursorPosition = Static_Keyboard.GetNextPosition(key, cursorPosition, board, SelectedGameType);
            // A label such as "5/1" yields Item "5" and ChanceType 1; a label that does not split
            // into exactly two parts selects no card.
            var label = Static_Keyboard.MovementGridItem(SelectedGameType, board, cursorPosition).Split('/');
            // The old card loses its hover look before the new one gains it, so at most one card
            // appears focused.
            cursorCard?.OnPointerExit(null);
            cursorCard = label.Length == 2 ? _CardList.FirstOrDefault(x => x.Item == label[0] && x.ChanceType.ToString() == label[1]) : null;
            cursorCard?.OnPointerEnter(null);
        }
        #endregion
        #region - Board Events

        /// <summary>
        /// When on, CopyBoardToFamily spreads a stake to related items; clearing the board turns it
        /// off without firing its change event.
        /// </summary>
        [SerializeField] public Toggle checkFamily;

        public void ButtonClick_Bet()
        {
            // The checks below run in a fixed order, and the first failure shows its message and
            // stops the bet.
            if (LockUserInput)
                return;

            // Betting is refused once the health bar says the draw's betting time is over.
            if (!_HealthBar.AllowBet())
            {
                _PopupMessageBox.ShowPopup(Message_BetTimeOver, ErrorSeverity.Info);
                return;
            }
            //Advance Selected Count
            var AdvanceCount = AdvanceSelectedCount > 0;
            // A board of 50 with 3 advance draws needs 150 balance, because the same stakes are
            // posted once per draw.
            int AdvanceCountInt = AdvanceCount ? AdvanceSelectedCount : 1;
            //Check Placed Items
            var totalAmount = _CardList.Where(x => x.Quantity > 0).Sum(s => s.Quantity);
            if (totalAmount < 1)
            {
                _PopupMessageBox.ShowPopup(Message_PlaceYourBetPlz, ErrorSeverity.Warning);
                return;
            }
            // The total must also reach the configured minimum for the whole ticket, separate from
            // the per-card limits below.
            if (totalAmount < Static_SettingsVariable.MinTotalBet())
            {
                _PopupMessageBox.ShowPopup(Message_MinimumBet, ErrorSeverity.Warning);
                return;
            }
            if (totalAmount * AdvanceCountInt > Retailer_Data.Balance)
            {
                _PopupMessageBox.ShowPopup(Message_LowBalance, ErrorSeverity.Warning);
                return;
            }
            // Every staked card must be within its chance type's per-card minimum and maximum.
            if (_CardList.Where(d => d.Quantity > 0).ToList().Exists(x => x.Quantity < Static_SettingsVariable.MinBetQuantiy(x.ChanceType)))
            {
                _PopupMessageBox.ShowPopup(Message_LimitLow, ErrorSeverity.Warning);
                return;
            }
            if (_CardList.Where(d => d.Quantity > 0).ToList().Exists(x => x.Quantity > Static_SettingsVariable.MaxBetQuantiy(x.ChanceType)))
            {
                _PopupMessageBox.ShowPopup(Message_LimitExceeded, ErrorSeverity.Warning);
                return;
            }
            //Prepare Post Request
            TicketPost_Request ticketPost = new TicketPost_Request
            {
                AccessCode = Common_Request.AccessCode,
                AuthToken = Common_Request.AuthToken,
                AutoClaim = Retailer_Data.AutoClaim,
                GameID = AdvanceCount ? 0 : Draw_Data.GameID,
                GameTypeID = Draw_Data.GameTypeID,
                RetailerID = Retailer_Data.ID,
                Details = _CardList.Where(x => x.Quantity > 0).ToList().Select(y =>
                new TicketPost_Request.TicketDetails
                {
                    ChanceID = y.ChanceType,
                    Item = y.Item,
                    Point = y.Quantity
                }).ToList(),
                TotalAmount = totalAmount,
                GameIDLists = AdvanceCount ? advanceController.SelectedAdvance.OrderBy(x => x.GameID).Select(item => new TicketPost_Request.GameIDList { ID = item.GameID, DrawTime = item.DrawTime }).ToList() : null
            };
            //Keep Card Data for Repeat
            RepeatCardData.Clear();
            // Repeat data gets fresh detail objects, because PostBetDetails later rewrites Item on
            // ticketPost.Details for printing. The ticket sent has GameID 0 for advance tickets,
            // which list their draws in GameIDLists ordered by GameID.
            RepeatCardData.AddRange(ticketPost.Details.Select(p => new TicketPost_Request.TicketDetails
            {
                Item = p.Item,
                ChanceID = p.ChanceID,
                Point = p.Point
            }).ToList());
            //Reset Text
            if (SelectedGameType == GameType.Spin_to_Win)
            {
                // The previous win display is cleared once a new bet is made; Spin_to_Win writes
                // the label directly, while other games go through WinMsgChanging.
                txtWinPoint.text = string.Empty;
            }
            else
            {
                WinMsgChanging(string.Empty);
            }
            //Post
            if (_BetInProgress)
            {
                // Only one post may be in flight; a second press before the response shows a
                // warning. By this point RepeatCardData already holds the new board.
                _PopupMessageBox.ShowPopup(Message_BetInProgress, ErrorSeverity.Danger);
                return;
            }
            // Set before the coroutine starts and cleared at the end of PostBetDetails, whatever
            // the response.
            _BetInProgress = true;
            StartCoroutine(PostBetDetails(ticketPost, AdvanceCount));
        }

        public void ButtonClick_Clear()
        {
            if (LockUserInput)
                return;
            // Clears stakes and then the advance selection, so the next total is computed for a
            // single draw.
            BoadClear();
            if (advanceController != null)
                advanceController.ResetAdvance();
            _PopupMessageBox.ShowPopup(Message_BoardCleared, ErrorSeverity.Info);
        }

        private void BoadClear()
        {
            if (LockUserInput)
                return;
            // Only staked cards are touched, and each is set to exactly zero.
            _CardList.Where(x => x.Quantity > 0).ToList().ForEach(x => { x.SetQuantity(0); });
            // SetIsOnWithoutNotify turns the toggle off without running its listeners.
            if (checkFamily != null)
                checkFamily.SetIsOnWithoutNotify(false);
            UpdateTotalText();
        }

        public void ButtonClick_Erase()
        {
            if (LockUserInput)
                return;
            // A missing erase button always means erase mode is off.
            EraseModeEnabled = _EraseButton != null ? _EraseButton.IsChecked : false;
        }

        public void ButtonClick_Random(string RandomAndChance)
        {
            // The argument is "count_chance": "5_3" stakes 5 random cards of chance 3 with
            // SelectedChip each.
            string[] Value = RandomAndChance.Split('_');
            var ChanceType = Convert.ToInt32(Value[1]);
            var RandomCount = Convert.ToInt32(Value[0]);
            //Lock Condition
            if (LockUserInput)
                return;
            // Chance 3 is limited to the selected tab, and other chances use every tab. Earlier
            // stakes of that chance are zeroed, the cards are shuffled by random Guid keys and the
            // first count of them are taken; if the count exceeds the number of cards, all of them
            // get the chip.
            int selectedTab = 0;
            if (tabControl != null)
                selectedTab = tabControl.selectedIndex;
            //Chance type checking
            if (ChanceType == 3)
            {
                //Clear existing
                _CardList.Where(x => x.Quantity > 0 && x.ChanceType == ChanceType && x.TabLocation == selectedTab).ToList().ForEach(x => x.SetQuantity(0));
                //Random Cards Max choice
                _CardList.Where(x => x.ChanceType == ChanceType && x.TabLocation == selectedTab).OrderBy(a => Guid.NewGuid()).Take(RandomCount).ToList().ForEach(b => { b.SetQuantity(SelectedChip); });
            }
            else
            {
                //Clear existing
                _CardList.Where(x => x.Quantity > 0 && x.ChanceType == ChanceType).ToList().ForEach(x => x.SetQuantity(0));
                //Random Cards Max choice
                _CardList.Where(x => x.ChanceType == ChanceType).OrderBy(a => Guid.NewGuid()).Take(RandomCount).ToList().ForEach(b => { b.SetQuantity(SelectedChip); });
            }
            //update balance
            UpdateTotalText();
        }

        /// <summary>
        /// The argument is "code_chance". Each known code adds SelectedChip to a group of that
        /// chance's cards, taken in _CardList order; unknown codes change nothing, but the total is
        /// still refreshed.
        /// </summary>
        public void ButtonClick_EvenOdd_Left(string RandomAndChance)
        {
            if (LockUserInput)
                return;
            string[] Value = RandomAndChance.Split('_');
            var ChanceType = Convert.ToInt32(Value[1]);
            if (Value[0] == "l" || Value[0] == "h" || Value[0] == "e" || Value[0] == "o" || Value[0] == "r" || Value[0] == "b" || Value[0] == "aa" || Value[0] == "bb" || Value[0] == "cc" || Value[0] == "dd" || Value[0] == "ee" || Value[0] == "ff")
            {
                if (Value[0] == "l")
                {
                    // "l" takes the first half by integer division: with 37 cards of the chance,
                    // the first 18.
                    _CardList.Where(x => x.ChanceType == ChanceType).Take(_CardList.Where(d => d.ChanceType == ChanceType).ToList().Count / 2).ToList().ForEach(b => { b.SetQuantity(b.Quantity + SelectedChip); });
                }
                if (Value[0] == "h")
                {
                    // "h" skips that same first half, taking at most _CardList.Count / 2 cards
                    // after it.
                    _CardList.Where(x => x.ChanceType == ChanceType).Skip(_CardList.Where(d => d.ChanceType == ChanceType).ToList().Count / 2).Take(_CardList.Count / 2).ToList().ForEach(b => { b.SetQuantity(b.Quantity + SelectedChip); });
                }
                if (Value[0] == "o")
                {
                    // "o" picks positions 1, 3, 5... in the filtered order, the second, fourth and
                    // later alternate cards.
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => i % 2 != 0).ToList().ForEach(b => { b.SetQuantity(b.Quantity + SelectedChip); });
                }
                if (Value[0] == "e")
                {
                    // "e" picks positions 0, 2, 4..., the first card and every second card after
                    // it.
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => i % 2 == 0).ToList().ForEach(b => { b.SetQuantity(b.Quantity + SelectedChip); });
                }
                if (Value[0] == "r")
                {
                    // These codes select by each card's customTag instead of by position.
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "r").ToList().ForEach(b => { b.SetQuantity(b.Quantity + SelectedChip); });
                }
                if (Value[0] == "b")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "b").ToList().ForEach(b => { b.SetQuantity(b.Quantity + SelectedChip); });
                }
                if (Value[0] == "aa")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "aa").ToList().ForEach(b => { b.SetQuantity(b.Quantity + SelectedChip); });
                }
                if (Value[0] == "bb")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "bb").ToList().ForEach(b => { b.SetQuantity(b.Quantity + SelectedChip); });
                }
                if (Value[0] == "cc")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "cc").ToList().ForEach(b => { b.SetQuantity(b.Quantity + SelectedChip); });
                }
                if (Value[0] == "dd")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "dd").ToList().ForEach(b => { b.SetQuantity(b.Quantity + SelectedChip); });
                }
                if (Value[0] == "ee")
                {
                    // "ee" covers both the "aa" and "cc" tags, and "ff" below covers "bb" and
                    // "dd".
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "aa" || c.customTag == "cc").ToList().ForEach(b => { b.SetQuantity(b.Quantity + SelectedChip); });
                }
                if (Value[0] == "ff")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "bb" || c.customTag == "dd").ToList().ForEach(b => { b.SetQuantity(b.Quantity + SelectedChip); });
                }
            }
            UpdateTotalText();
        }

        /// <summary>
        /// Same codes and card groups as ButtonClick_EvenOdd_Left, but each card's quantity is
        /// lowered by SelectedChip instead of raised.
        /// </summary>
        public void ButtonClick_EvenOdd_Right(string RandomAndChance)
        {
            if (LockUserInput)
                return;
            string[] Value = RandomAndChance.Split('_');
            var ChanceType = Convert.ToInt32(Value[1]);
            // Every branch passes Quantity - SelectedChip to SetQuantity, even for cards at zero.
            if (Value[0] == "l" || Value[0] == "h" || Value[0] == "e" || Value[0] == "o" || Value[0] == "r" || Value[0] == "b" || Value[0] == "aa" || Value[0] == "bb" || Value[0] == "cc" || Value[0] == "dd" || Value[0] == "ee" || Value[0] == "ff")
            {
                if (Value[0] == "l")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Take(_CardList.Where(d => d.ChanceType == ChanceType).ToList().Count / 2).ToList().ForEach(b => { b.SetQuantity(b.Quantity - SelectedChip); });
                }
                if (Value[0] == "h")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Skip(_CardList.Where(d => d.ChanceType == ChanceType).ToList().Count / 2).Take(_CardList.Count / 2).ToList().ForEach(b => { b.SetQuantity(b.Quantity - SelectedChip); });
                }
                if (Value[0] == "o")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => i % 2 != 0).ToList().ForEach(b => { b.SetQuantity(b.Quantity - SelectedChip); });
                }
                if (Value[0] == "e")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => i % 2 == 0).ToList().ForEach(b => { b.SetQuantity(b.Quantity - SelectedChip); });
                }
                if (Value[0] == "r")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "r").ToList().ForEach(b => { b.SetQuantity(b.Quantity - SelectedChip); });
                }
                if (Value[0] == "b")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "b").ToList().ForEach(b => { b.SetQuantity(b.Quantity - SelectedChip); });
                }
                if (Value[0] == "aa")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "aa").ToList().ForEach(b => { b.SetQuantity(b.Quantity - SelectedChip); });
                }
                if (Value[0] == "bb")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "bb").ToList().ForEach(b => { b.SetQuantity(b.Quantity - SelectedChip); });
                }
                if (Value[0] == "cc")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "cc").ToList().ForEach(b => { b.SetQuantity(b.Quantity - SelectedChip); });
                }
                if (Value[0] == "dd")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "dd").ToList().ForEach(b => { b.SetQuantity(b.Quantity - SelectedChip); });
                }
                if (Value[0] == "ee")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "aa" || c.customTag == "cc").ToList().ForEach(b => { b.SetQuantity(b.Quantity - SelectedChip); });
                }
                if (Value[0] == "ff")
                {
                    _CardList.Where(x => x.ChanceType == ChanceType).Where((c, i) => c.customTag == "bb" || c.customTag == "dd").ToList().ForEach(b => { b.SetQuantity(b.Quantity - SelectedChip); });
                }
            }
            UpdateTotalText();
        }

        public void ButtonClickLeft_SelectRowCol(string senderName)
        {
            // Left click on a row or column header adds the selected chip; right click, below,
            // takes it away.
            RowColMultiValueChange(senderName, SelectedChip, MathAction.Add);
        }

        public void ButtonClickRight_SelectRowCol(string senderName)
        {
            RowColMultiValueChange(senderName, SelectedChip, MathAction.Substract);
        }

        /// <summary>
        /// The argument is "kind_index_chance": "r_2_1" is row 2 of chance 1, and any kind other
        /// than "r" is treated as a column.
        /// </summary>
        public void RowColMultiValueChange(string senderName, int value, MathAction action)
        {
            //Lock Condition
            if (LockUserInput)
                return;
            string[] Value = senderName.Split('_');
            var IsRow = Value[0] == "r";
            var Index = Convert.ToInt32(Value[1]);
            var ChanceType = Convert.ToInt32(Value[2]);
            int selectedTab = 0;
            if (tabControl != null)
                selectedTab = tabControl.selectedIndex;
            var cardData = new List<PlayCards>();
            //Game Type checking
            if (ChanceType == 3 && ((SelectedGameType == GameType.TripleTwist) || (SelectedGameType == GameType.Triple_Chance)))
            {
                // Chance 3 in TripleTwist and Triple_Chance repeats on each tab, so only the
                // selected tab's row or column is changed; otherwise all tabs match.
                if (IsRow)
                    cardData = _CardList.Where(a => a.RowPosition == Index && a.ChanceType == ChanceType && a.TabLocation == selectedTab).ToList();
                else
                    cardData = _CardList.Where(a => a.ColPosition == Index && a.ChanceType == ChanceType && a.TabLocation == selectedTab).ToList();
            }
            else
            {
                if (IsRow)
                    cardData = _CardList.Where(a => a.RowPosition == Index && a.ChanceType == ChanceType).ToList();
                else
                    cardData = _CardList.Where(a => a.ColPosition == Index && a.ChanceType == ChanceType).ToList();
            }
            // Fixed overwrites the stake, while Add and Substract change it relative to the
            // current value; any other action leaves the cards as they are.
            switch (action)
            {
                case MathAction.Add:
                    cardData.ForEach(b => { b.SetQuantity(b.Quantity + value); });
                    break;
                case MathAction.Substract:
                    cardData.ForEach(b => { b.SetQuantity(b.Quantity - value); });
                    break;
                case MathAction.Fixed:
                    cardData.ForEach(b => { b.SetQuantity(value); });
                    break;
                default:
                    break;
            }
            // Runs in every case, including an empty selection.
            UpdateTotalText();
        }

        public void ButtonClick_Double()
        {
            if (LockUserInput)
                return;
            // Doubles only staked cards, so 10 becomes 20. The maximum per card is not checked
            // here; ButtonClick_Bet checks it when posting.
            _CardList.Where(a => a.Quantity > 0).ToList().ForEach(x => { x.SetQuantity(x.Quantity * 2); });
            _PopupMessageBox.ShowPopup(Message_BoardMultiplied, ErrorSeverity.Info);
            UpdateTotalText();
        }

        public void ButtonClick_Repeat()
        {
            if (LockUserInput)
                return;
            // Each saved detail sets its stake on the first card with the same Item and ChanceID.
            // Cards not in the saved list keep their current quantity.
            RepeatCardData.ForEach(item => _CardList.Where(x => x.Item == item.Item && x.ChanceType == item.ChanceID).FirstOrDefault().SetQuantity(item.Point));
            _PopupMessageBox.ShowPopup(Message_BoardRepeated, ErrorSeverity.Info);
            UpdateTotalText();
        }

        public void UpdateTotalText()
        {
            var AdvanceCount = AdvanceSelectedCount;
            // The sum over every card, not only the selected tab.
            var totalAmount = _CardList.Sum(x => x.Quantity);
            // With no advance draws, the raw total is shown, and an LCard deal still showing is
            // reset as soon as something is staked.
            if (AdvanceCount == 0)
            {
                _TotalPlacedText.text = totalAmount.ToString();
                _HealthBar.RefreshBalance(totalAmount);
                if (SelectedGameType == GameType.LCard && totalAmount > 0 && LCardWindow != null)
                {
                    if (!LCardWindow.IsReset)
                        LCardWindow.ResetCards();
                }
            }
            else
            {
                // With advance draws, the total is multiplied: 40 on the board with 3 draws shows
                // and reserves 120.
                _TotalPlacedText.text = (totalAmount * AdvanceCount).ToString();
                _HealthBar.RefreshBalance(totalAmount * AdvanceCount);
            }
        }

        #endregion
        #region - API Calls

        /// <summary>
        /// Asks for the active draw with a GET that carries the serialized Common_Request as a JSON
        /// body. FirstTimeRun is formatted into the URL.
        /// </summary>
        private IEnumerator GetDrawtimeDetails(bool FirstTimeRun)
        {
            var encoding = new UTF8Encoding();
            var DataPostBody = JsonConvert.SerializeObject(Common_Request);
            var bodyRaw = encoding.GetBytes(DataPostBody);
            string uri = string.Format(Static_ServiceVariable.ServiceURL_GetGameDetails, FirstTimeRun);
            // The using block disposes the request once the coroutine leaves it, after the
            // response has been read.
            using (UnityWebRequest www = UnityWebRequest.Get(uri))
            {
                www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
                www.downloadHandler = new DownloadHandlerBuffer();
                // UnityWebRequest.Get has no body by default, so the raw UTF-8 JSON is attached
                // here along with the content header.
                www.uploadHandler = new UploadHandlerRaw(bodyRaw);
                www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
                yield return www.SendWebRequest();
                if (www.error == null)
                {
                    var response = JsonConvert.DeserializeObject<Models.GetGameDetails_Response>(www.downloadHandler.text);
                    if (response.Status)
                    {
                        // Replacing Draw_Data and Common_Request.GameID makes the later result
                        // requests, which serialize Common_Request, ask about this draw.
                        Draw_Data = response;
                        Common_Request.GameID = response.GameID;
                        // Draw length is scaled by DrawSkipID: 0 gives x1, 1 gives x2, 2 gives x4
                        // and 3 gives x6, so TimeSpan 60 with DrawSkipID 2 gives 240. Other values
                        // keep TimeSpan, and the three listed game types always do.
                        int drawCeck = Draw_Data.TimeSpan;
                        if (SelectedGameType == GameType.LCAbc || SelectedGameType == GameType.Spin_to_Win || SelectedGameType == GameType.Card_Joker)
                        {
                            drawCeck = Draw_Data.TimeSpan;
                        }
                        else
                        {
                            if (Retailer_Data.DrawSkipID == 0)
                                drawCeck = Draw_Data.TimeSpan;
                            if (Retailer_Data.DrawSkipID == 1)
                                drawCeck = Draw_Data.TimeSpan * 2;
                            if (Retailer_Data.DrawSkipID == 2)
                                drawCeck = Draw_Data.TimeSpan * 4;
                            if (Retailer_Data.DrawSkipID == 3)
                                drawCeck = Draw_Data.TimeSpan * 6;
                        }
                        // Manual spin games get no countdown; their spin starts from
                        // ButtonClick_ManualSpin.
                        if (!ManualSpinGame)
                            _HealthBar.StartTimer(Draw_Data.DrawTime, Draw_Data.CurrentTime, drawCeck);
                        _PopupMessageBox.ShowPopup(Message_PlaceYourBetPlz, ErrorSeverity.Info);
                        _HealthBar.RefreshBalance(0);
                        if (_EraseButton != null)
                            _EraseButton.IsChecked = false;
                        // Stakes left from the previous draw are wiped so they cannot be posted to
                        // the new one.
                        if (_CardList.Exists(x => x.Quantity > 0))
                        {
                            _CardList.Where(x => x.Quantity > 0).ToList().ForEach(x => { x.SetQuantity(0); });
                            UpdateTotalText();
                        }
                        RefreshOldResultList(FirstTimeRun);
                        // Re-applies the current chip so its button shows as selected after the
                        // reload.
                        ChipChange(SelectedChip);
                    }
                    else
                    {
                        // The server answered but reported failure, which is treated as a server
                        // error.
                        _ErrorDialog.ShowError(Error_Code_UnableToGetDrawDetails, Error_Code_UnableToGetDrawDetails, ErrorSeverity.Warning, "Reload", ErrorCategory.Server);
                    }
                }
                else
                {
                    // Connection failures use the Ethernet category and other HTTP errors use
                    // Server; OnSystemError_Handler sends both to the login scene.
                    if (www.isNetworkError)
                        _ErrorDialog.ShowError(Error_Code_NetworkIssue, TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet);
                    else
                        _ErrorDialog.ShowError(Message_TicketPostError, TruncateLongString(www.error, 100), ErrorSeverity.Warning, "Reload", ErrorCategory.Server);
                }
            }
        }

        /// <summary>
        /// Posts one ticket and prints it on success. advanceExist takes precedence over
        /// ManualSpinGame when choosing the endpoint.
        /// </summary>
        private IEnumerator PostBetDetails(Models.TicketPost_Request objReqData, bool advanceExist)
        {
            string STR_URL = string.Empty;
            if (advanceExist)
                STR_URL = Static_ServiceVariable.ServiceURL_TicketPostAdvance;
            else if (ManualSpinGame)
                STR_URL = Static_ServiceVariable.ServiceURL_ManualSpin;
            else
                STR_URL = Static_ServiceVariable.ServiceURL_TicketPost;
            var DataPostBody = JsonConvert.SerializeObject(objReqData);
            // PostWwwForm would form-encode the body, so the upload handler is replaced with raw
            // UTF-8 JSON and the JSON content header.
            using (UnityWebRequest www = UnityWebRequest.PostWwwForm(STR_URL, DataPostBody))
            {
                www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
                www.downloadHandler = new DownloadHandlerBuffer();
                var encoding = new UTF8Encoding();
                var bodyRaw = encoding.GetBytes(DataPostBody);
                www.uploadHandler = new UploadHandlerRaw(bodyRaw);
                www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
                yield return www.SendWebRequest();
                if (www.error == null)
                {
                    if (ManualSpinGame)
                    {
                        // A manual spin answers with its result at once; it is copied into
                        // Result_Data in the same shape the timer's result requests use, so the
                        // spin-completed handler can read either.
                        var response = JsonConvert.DeserializeObject<Models.ManualSpin_Response>(www.downloadHandler.text);
                        if (response.Status)
                        {
                            Result_Data = new Models.GetResult_Response
                            {
                                Result = response.Result,
                                GameID = response.GameID,
                                JackpotMultiply = response.JackpotMultiply,
                                Balance = Convert.ToDouble(response.Balance),
                                WinPoint = response.WinPoint
                            };
                        }
                        else
                        {
                            // On failure, Result_Data stays null, as set by
                            // ButtonClick_ManualSpin.
                            _PopupMessageBox.ShowPopup(Message_TicketPostError + response.Message, ErrorSeverity.Danger);
                        }
                    }
                    else
                    {
                        var response = JsonConvert.DeserializeObject<Models.TicketPost_Response>(www.downloadHandler.text);
                        if (response.Status)
                        {
                            // ButtonClick_Clear returns early while input is locked, as after an
                            // auto-bet placed when betting closes; the board is then emptied by
                            // the next GetDrawtimeDetails.
                            ButtonClick_Clear();
                            // The server's balance replaces the local one, and the health bar is
                            // refreshed with nothing staked.
                            Retailer_Data.Balance = response.Balance;
                            _HealthBar.RefreshBalance(0);
                            if (_EraseButton != null)
                                _EraseButton.IsChecked = false;
                            // Advance tickets report how many tickets were made, for example "
                            // Count#3"; single tickets report their ticket ID.
                            _PopupMessageBox.ShowPopup(Message_TicketPostSucceded + (advanceExist ? " Count#" + response.TicketIDList.Count.ToString() : response.TicketID.ToString()), ErrorSeverity.Info);
                            var isDisplay = true;
                            // The details are reordered before printing only; RepeatCardData
                            // already holds its own copy.
                            objReqData.Details = ItemListOrderForPrint(objReqData.Details, SelectedGameType);
                            if (SelectedGameType == GameType.LCHorse)
                            {
                                // Horse items print as "item-name", for example "7-" followed by
                                // the horse name, and such tickets pass isDisplay as false.
                                objReqData.Details.ForEach(x => { x.Item = x.Item + "-" + GetHorseNameByResult(x.Item); });
                                isDisplay = false;
                            }
                            if (SelectedGameType == GameType.LC220)
                            {
                                objReqData.Details.ForEach(x => { x.Item = GetItemForLC220(x.Item, true); });
                                isDisplay = false;
                            }
                            // Andar_Bahar items are prefixed with their board name but keep
                            // isDisplay true.
                            if (SelectedGameType == GameType.Andar_Bahar)
                                objReqData.Details.ForEach(x => { x.Item = GetBoardNameByChance(x.ChanceID) + x.Item; });
                            if (advanceExist)
                            {
                                // One ticket per advance draw: ticket i is paired with
                                // GameIDLists[i], which was sorted by GameID when the request was
                                // built.
                                for (int i = 0; i < response.TicketIDList.Count; i++)
                                {
                                    var TicketID = response.TicketIDList[i];
                                    int GameID = objReqData.GameIDLists[i].ID;
                                    DateTime DrawTime = objReqData.GameIDLists[i].DrawTime;
                                    // A print exception is swallowed, so the remaining tickets
                                    // still print and _BetInProgress is still reset.
                                    try
                                    {
                                        if (printController != null)
                                            printController.PrintTicket(Draw_Data.GameName, GameID, DrawTime, response.TicketTime, objReqData.TotalAmount, objReqData.Details, TicketID.ToString(), false, isDisplay, (GameType)objReqData.GameTypeID);
                                    }
                                    catch (Exception) { }
                                }
                            }
                            else
                            {
                                try
                                {
                                    if (printController != null)
                                        printController.PrintTicket(Draw_Data.GameName, Draw_Data.GameID, Draw_Data.DrawTime, response.TicketTime, objReqData.TotalAmount, objReqData.Details, response.TicketID.ToString(), false, isDisplay, (GameType)objReqData.GameTypeID);
                                }
                                catch (Exception) { }
                            }
                        }
                        else
                        {
                            // A rejected ticket leaves the board staked, so the player can change
                            // it and post again.
                            _PopupMessageBox.ShowPopup(Message_TicketPostError + response.Message, ErrorSeverity.Danger);
                        }
                    }
                }
                else
                {
                    // Same error routing as GetDrawtimeDetails.
                    if (www.isNetworkError)
                        _ErrorDialog.ShowError(Error_Code_NetworkIssue, TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet);
                    else
                        _ErrorDialog.ShowError(Message_TicketPostError, TruncateLongString(www.error, 100), ErrorSeverity.Warning, "Reload", ErrorCategory.Server);
                }
                // Reached after every response or error, which re-enables posting.
                _BetInProgress = false;
            }
        }

        void ChipChange(int value)
        {
            // Only active chip buttons are found. Exactly the ones whose value matches get the
            // "Selected" animator flag.
            var ChipButtons = FindObjectsOfType<CasinoChip>();
            foreach (var chip in ChipButtons)
            {
                if (chip.ChipValue == value)
                    chip.GetComponent<Animator>().SetBool("Selected", true);
                else
                    chip.GetComponent<Animator>().SetBool("Selected", false);
            }
            // SelectedChip is the amount added or removed by every board action in this class.
            SelectedChip = value;
        }

        void RefreshOldResultList(bool FirstTimeRun)
        {
            // With no list, the old-result slots and previews keep whatever they showed before.
            if (Draw_Data.OldResultList == null)
                return;
            int MaxOldResult = Draw_Data.OldResultList.Count;
            // Fills each slot from the newest result onward: with 5 slots and 3 results, slots 3
            // and 4 are blanked.
            for (int i = 0, j = _OldResultList.Length; i < j; i++)
            {
                if (i + 1 <= MaxOldResult)
                {
                    var Result = Draw_Data.OldResultList[i];
                    // Skipping draws shows hour and minute with AM/PM; otherwise seconds are shown
                    // too.
                    if (Retailer_Data.DrawSkipID != 0)
                    {
                        _OldResultList[i].ShowResult(Result.Result, Result.DrawTime.ToString("hh:mm tt"), Result.Multiply);
                    }
                    else
                    {
                        _OldResultList[i].ShowResult(Result.Result, Result.DrawTime.ToString("hh:mm:ss"), Result.Multiply);
                    }
                }
                else
                {
                    _OldResultList[i].ShowResult("", "", "");
                }
            }
            //--
            if (_ResultWheel != null && Draw_Data.OldResultList.Count > 0)
            {
                // Index 0 is treated as the most recent result throughout this method.
                _ResultWheel.Drawtime = Draw_Data.OldResultList[0].DrawTime;
                // Roulette wheels take the last result only on the first load, while other wheels
                // take it on every refresh.
                if (SelectedGameType == GameType.Amerikan_Roulette || SelectedGameType == GameType.European_Roulette || SelectedGameType == GameType.Mini_Roulette || SelectedGameType == GameType.RouletteSpin)
                {
                    if (FirstTimeRun)
                        _ResultWheel.SetLastResult(Draw_Data.OldResultList[0].Result, Draw_Data.OldResultList[0].Multiply);
                }
                else
                {
                    _ResultWheel.SetLastResult(Draw_Data.OldResultList[0].Result, Draw_Data.OldResultList[0].Multiply);
                }
            }
            //--
            if (_BallSphere != null && Draw_Data.OldResultList.Count > 0)
            {
                _BallSphere.SetLastResult(Draw_Data.OldResultList[0].Result, Draw_Data.OldResultList[0].Multiply);
            }
            //--
            if (LastResultPreview != null)
            {
                // An empty list hides the preview instead of leaving a stale one.
                if (Draw_Data.OldResultList.Count > 0)
                    LastResultPreview.PreviewResult(Draw_Data.OldResultList[0].Result, Draw_Data.OldResultList[0].Multiply, Draw_Data.OldResultList[0].DrawTime);
                else
                    LastResultPreview.HidePreview();
            }
        }

        #endregion
        #region - System Events

        /// <summary>
        /// Ends the locked period that Event_OnTimer_NoMoreBet started, then shows the result from
        /// Result_Data. Result_Data is read without a null check, so it must already be filled.
        /// </summary>
        public override void Event_OnResultSpinCompleted()
        {
            LockUserInput = false;

            if (lightBulb != null)
                lightBulb?.SetBool("Play", false);

            if (_BallSphere != null)
            {
                // The ball stops on the result and jackpot multiplier taken from Result_Data.
                _BallSphere.StopSpin(Result_Data.Result, Result_Data.JackpotMultiply);
            }

            // The balance sent with the result is used only when a result string is present.
            if (!string.IsNullOrEmpty(Result_Data.Result))
                Retailer_Data.Balance = (decimal)Result_Data.Balance;
            _HealthBar.RefreshBalance(0);
            if (_EraseButton != null)
                _EraseButton.IsChecked = false;
            // A win sparkles the winning cards; otherwise, the result cards get the plainer result
            // animation.
            if (Result_Data.WinPoint > 0)
            {
                //Tab Switch
                if (tabControl != null)
                {
                    // Brings up the tab that holds the card whose Item equals the result, so the
                    // highlight below is visible. With no such card the tab stays as it is.
                    int TabSwitchIndex = _CardList.Where(x => x.Item == Result_Data.Result).FirstOrDefault()?.TabLocation ?? tabControl.selectedIndex;
                    tabControl.ButtonMouseClick(TabSwitchIndex);
                }
                //Sparkle Animation
                SearchWinningCards(SelectedGameType, _CardList, Result_Data.Result).ForEach(x => { x.Animate_Winner(); });
                //ToolTip Win Msg
                if (ManualSpinGame)
                    _WinMsgBox.ShowWinMsg(Result_Data.WinPoint.ToString());
                //Spin Ball Win Animation
                if (_BallSphere != null)
                {
                    // The big-win animation starts above 500 points: 500 plays the normal win, 501
                    // the big win.
                    if (Result_Data.WinPoint > 500)
                        _BallSphere.Animate_BigWin();
                    else
                        _BallSphere.Animate_Win();
                }
            }
            else
            {
                //Tab Switch
                if (tabControl != null)
                {
                    // As in the winning branch, the tab with the result's card is brought up, or
                    // the current tab stays.
                    int TabSwitchIndex = _CardList.Where(x => x.Item == Result_Data.Result).FirstOrDefault()?.TabLocation ?? tabControl.selectedIndex;
                    tabControl.ButtonMouseClick(TabSwitchIndex);
                }

                SearchWinningCards(SelectedGameType, _CardList, Result_Data.Result).ForEach(x => { x.Animate_Result(); });

                //Spin Ball Stop Animation
                if (_BallSphere != null)
                {
                    _BallSphere.Animate_Fire();
                }
            }

            // Spin_to_Win writes the raw number, while other games go through WinMsgChanging,
            // which blanks "0".
            if (SelectedGameType == GameType.Spin_to_Win)
            {
                if (txtWinPoint != null)
                    txtWinPoint.text = Result_Data.WinPoint.ToString();
            }
            else
            {
                WinMsgChanging(Result_Data.WinPoint.ToString());
            }
            if (_ResultStageAnimator != null)
            {
                // Resetting first drops any trigger still pending from an earlier spin, so "start"
                // fires exactly once.
                _ResultStageAnimator.ResetTrigger("start");
            }
            if (_ResultStageAnimator != null)
            {
                _ResultStageAnimator.SetTrigger("start");
            }
            if (_IndicatorAnimation != null)
            {
                _IndicatorAnimation.gameObject.SetActive(true);
                _IndicatorAnimation.SetTrigger("blink");
            }
            // The next draw is loaded only after the result has been on screen for a while.
            StartCoroutine(HideResultWindow());
        }

        private IEnumerator HideResultWindow()
        {
            // The result window stays up for five seconds.
            yield return new WaitForSeconds(5);
            if (_ResultWindow != null)
            {
                _ResultWindow.SetActive(false);
            }
            // false tells the load that this is not the scene's first draw, so roulette wheels
            // keep the result they just showed.
            StartCoroutine(GetDrawtimeDetails(false));
        }

        /// <summary>
        /// Stops the ball turning and reports a server error, which leads to the login scene
        /// through OnSystemError_Handler.
        /// </summary>
        public override void Event_OnNoResultFoundError()
        {
            //Reset Button UI
            if (_BallSphere != null)
                _BallSphere.RotateBall = false;
            _ErrorDialog.ShowError(Message_TicketPostError, Message_TicketPostError, ErrorSeverity.Warning, "Reload", ErrorCategory.Server);
        }

        public override void Event_OnTimer_LastChance()
        {
            _PopupMessageBox.ShowPopup(Message_LastChance, ErrorSeverity.Info);
        }

        /// <summary>
        /// Runs while LockUserInput is still false, so the auto-bet below passes ButtonClick_Bet's
        /// lock check; the lock is set afterward.
        /// </summary>
        public override void Event_OnTimer_NoMoreBet()
        {
            // With AutoBet, a staked board is posted; without it, the stakes are cleared because
            // betting has closed.
            if (Retailer_Data.AutoBet)
            {
                if (_CardList.Where(x => x.Quantity > 0).Sum(s => s.Quantity) > 0)
                {
                    ButtonClick_Bet();
                }
                else
                {
                    _DrawClosedMsg.ShowPopup(Message_NoMoreBet, ErrorSeverity.Warning);
                }
            }
            else
            {
                if (_CardList.Where(x => x.Quantity > 0).Sum(s => s.Quantity) > 0)
                {
                    BoadClear();
                }
                else
                {
                    _DrawClosedMsg.ShowPopup(Message_NoMoreBet, ErrorSeverity.Warning);
                }
            }
            if (_ResultWheel != null)
                _ResultWheel.HideRouletteBall();
            // Blocks every board and tool action until Event_OnResultSpinCompleted unlocks input.
            LockUserInput = true;

            if (SelectedGameType == GameType.Spin_to_Win)
            {
                txtWinPoint.text = string.Empty;
            }
            else
            {
                WinMsgChanging(string.Empty);
            }
        }

        /// <summary>
        /// A GameID of 0 means no draw was loaded, so no result is requested.
        /// </summary>
        public override void Event_OnTimer_CollectResult()
        {
            if (Draw_Data.GameID == 0)
                return;
            // Result_Data is cleared first so a result from an earlier draw cannot be used if the
            // request fails.
            Result_Data = null;
            StartCoroutine(GetPreResult());
        }

        /// <summary>
        /// Asks again with the plain result URL, replacing whatever GetPreResult stored.
        /// </summary>
        public override void Event_OnTimer_CollectResultSecond()
        {
            if (Draw_Data.GameID == 0)
                return;
            StartCoroutine(GetCurrentResult());
        }

        /// <summary>
        /// Same GET-with-body pattern as GetDrawtimeDetails, using the result URL without
        /// parameters.
        /// </summary>
        private IEnumerator GetCurrentResult()
        {
            var encoding = new UTF8Encoding();
            var DataPostBody = JsonConvert.SerializeObject(Common_Request);
            var bodyRaw = encoding.GetBytes(DataPostBody);
            string uri = Static_ServiceVariable.ServiceURL_GetResult;
            using (UnityWebRequest www = UnityWebRequest.Get(uri))
            {
                www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
                www.downloadHandler = new DownloadHandlerBuffer();
                www.uploadHandler = new UploadHandlerRaw(bodyRaw);
                www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
                yield return www.SendWebRequest();
                if (www.error == null)
                {
                    var response = JsonConvert.DeserializeObject<Models.GetResult_Response>(www.downloadHandler.text);
                    if (response.Status)
                    {
                        Result_Data = response;
                    }
                    else
                    {
                        // A server failure resets Result_Data through Result_Data_clear instead of
                        // leaving the old value.
                        Result_Data_clear();
                    }
                }
                else
                {
                    if (www.isNetworkError)
                        _ErrorDialog.ShowError(Error_Code_NetworkIssue, TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet);
                    else
                        _ErrorDialog.ShowError(Message_TicketPostError, TruncateLongString(www.error, 100), ErrorSeverity.Warning, "Reload", ErrorCategory.Server);
                }
            }
        }

        /// <summary>
        /// Like GetCurrentResult, but with Retailer_Data.ShowJackpot formatted into the URL.
        /// </summary>
        private IEnumerator GetPreResult()
        {
            var encoding = new UTF8Encoding();
            var DataPostBody = JsonConvert.SerializeObject(Common_Request);
            var bodyRaw = encoding.GetBytes(DataPostBody);
            string uri = string.Format(Static_ServiceVariable.ServiceURL_GetPreResult, Retailer_Data.ShowJackpot);
            using (UnityWebRequest www = UnityWebRequest.Get(uri))
            {
                www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
                www.downloadHandler = new DownloadHandlerBuffer();
                www.uploadHandler = new UploadHandlerRaw(bodyRaw);
                www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
                yield return www.SendWebRequest();
                if (www.error == null)
                {
                    var response = JsonConvert.DeserializeObject<Models.GetResult_Response>(www.downloadHandler.text);
                    if (response.Status)
                    {
                        Result_Data = response;
                    }
                    else
                    {
                        Result_Data_clear();
                    }
                    // Logged after either branch, so it shows whatever Result_Data holds after the
                    // reset as well.
                    Debug.Log("pre result received : " + Result_Data.Result);
                }
                else
                {
                    // Connection errors go to the login flow; other errors use the server
                    // category.
                    if (www.result == UnityWebRequest.Result.ConnectionError)
                        _ErrorDialog.ShowError(Error_Code_NetworkIssue, TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet);
                    else
                        _ErrorDialog.ShowError(Message_TicketPostError, TruncateLongString(www.error, 100), ErrorSeverity.Warning, "Reload", ErrorCategory.Server);
                }
            }
        }

        /// <summary>
        /// Called by the timer and directly by ButtonClick_ManualSpin. It starts every animation
        /// the scene has, and each one is checked for null.
        /// </summary>
        public override void Event_OnTimer_StartSpin()
        {
            if (_ResultWindow != null)
            {
                _ResultWindow.SetActive(true);
            }
            if (_ResultWheel != null)
            {
                _ResultWheel.StartSpin();
            }

            if (HorseRaceWindow != null)
            {
                HorseRaceWindow.StartRace();
            }

            if (lightBulb != null)
                lightBulb.SetBool("Play", true);

            if (_BallSphere != null)
            {
                // The ball's old result is cleared before the new spin starts.
                _BallSphere.ClearResult();
            }
            if (_BallSphere != null)
            {
                _BallSphere.StartSpin();
            }

            // The labels show the draw being spun, taken from the Draw_Data loaded for it.
            txtRetailerName.text = Retailer_Data.Code;
            txtDrawTime.text = Draw_Data.DrawTime.ToString("hh:mm tt");
            txtdraw.text = Draw_Data.GameID.ToString();
            if (LastResultPreview != null)
                LastResultPreview.HidePreview();
        }

        /// <summary>
        /// Nothing happens here; the next draw is loaded from HideResultWindow.
        /// </summary>
        public override void Event_OnTimer_StartNextDraw()
        {
        }

        /// <summary>
        /// Ethernet and Server errors both return to the login scene, Danger reloads this scene,
        /// and every other category only closes the dialog.
        /// </summary>
        public void OnSystemError_Handler(ErrorCategory errorCategory)
        {
            switch (errorCategory)
            {
                case ErrorCategory.Ethernet:
                    SceneManager.LoadScene(Static_FixedVariable.SceneName_Login);
                    break;
                case ErrorCategory.Server:
                    SceneManager.LoadScene(Static_FixedVariable.SceneName_Login);
                    break;
                case ErrorCategory.Danger:
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    break;
                case ErrorCategory.Warning:
                    break;
                case ErrorCategory.Printer:
                    break;
                case ErrorCategory.Password:
                    break;
                case ErrorCategory.Update:
                    break;
                case ErrorCategory.Gift:
                    break;
                case ErrorCategory.Settings:
                    break;
                default:
                    break;
            }
            // Also runs after a scene load has been requested, closing the dialog in the current
            // frame.
            _ErrorDialog.CloseError();
        }

        #endregion
        #region - Tools Button

        //Ticket_Details,Settings,Log,Password,Reports
        public void ToolsBtnClick_Ticket()
        {
            // Each tool button is blocked while a draw is locked, so the scene cannot be left
            // mid-spin.
            if (LockUserInput)
                return;
            SceneManager.LoadScene(Static_FixedVariable.SceneName_TicketDetails);
        }

        public void ToolsBtnClick_Settings()
        {
            if (LockUserInput)
                return;
            SceneManager.LoadScene(Static_FixedVariable.SceneName_Settings);
        }

        public void ToolsBtnClick_Log()
        {
            if (LockUserInput)
                return;
            // Log and Reports open the same ticket details scene as Ticket.
            SceneManager.LoadScene(Static_FixedVariable.SceneName_TicketDetails);
        }

        public void ToolsBtnClick_Password()
        {
            if (LockUserInput)
                return;
            SceneManager.LoadScene(Static_FixedVariable.scene_Password);
        }

        public void ToolsBtnClick_Reports()
        {
            if (LockUserInput)
                return;
            SceneManager.LoadScene(Static_FixedVariable.SceneName_TicketDetails);
        }

        //TicketNoPanel

        [SerializeField] public InputField _txtTicketNo;

        public void ToolsBtnClick_Claim()
        {
            if (LockUserInput)
                return;
            int TicketNo = 0;
            // Empty or non-numeric text parses to 0, which just opens the claim window for manual
            // entry.
            int.TryParse(_txtTicketNo.text.Trim(), out TicketNo);
            if (TicketNo == 0)
            {
                if (_claimWindow != null)
                {
                    _claimWindow.ToggleWindow(true);
                }
            }
            else
            {
                if (_claimWindow != null)
                {
                    _claimWindow.ToggleWindow(true);
                }
                // The parsed number goes into the claim window's barcode field, the claim runs at
                // once, and the input is cleared for the next ticket.
                _claimWindow._BarcodeField.text = TicketNo.ToString();
                _claimWindow.ClaimProcess();
                _txtTicketNo.text = string.Empty;
            }
        }

        /// <summary>
        /// Toggles the advance panel: an open panel has its selection reset, while a closed one is
        /// shown and loaded.
        /// </summary>
        public void ButtonClick_Advance()
        {
            if (LockUserInput)
                return;
            if (advanceController == null)
                return;
            if (advanceController.gameObject.activeInHierarchy)
            {
                advanceController.ResetAdvance();
            }
            else
            {
                advanceController.gameObject.SetActive(true);
                advanceController.RefreshData();
            }
        }

        /// <summary>
        /// Set in the editor; it picks the manual-spin endpoint, the shape of the post response,
        /// and whether the draw timer runs.
        /// </summary>
        [SerializeField] public bool ManualSpinGame = false;

        /// <summary>
        /// Posts the board and starts the spin straight away instead of waiting for the timer. It
        /// uses no advance draws and always asks for auto-claim.
        /// </summary>
        public void ButtonClick_ManualSpin()
        {
            if (!ManualSpinGame)
                return;
            if (LockUserInput)
                return;

            var totalAmount = _CardList.Where(x => x.Quantity > 0).Sum(s => s.Quantity);
            if (totalAmount < 1)
            {
                _PopupMessageBox.ShowPopup(Message_PlaceYourBetPlz, ErrorSeverity.Warning);
                return;
            }
            // The first card's RestrictToSingleItem flag decides the rule for the whole board: at
            // most one staked card.
            if (_CardList.FirstOrDefault().RestrictToSingleItem)
            {
                if (_CardList.Where(x => x.Quantity > 0).ToList().Count > 1)
                {
                    _PopupMessageBox.ShowPopup(Message_SingleItemAllowed, ErrorSeverity.Warning);
                    return;
                }
            }
            // Unlike ButtonClick_Bet, there is no minimum-total check, and the per-card minimum is
            // checked before the balance.
            if (_CardList.Where(d => d.Quantity > 0).ToList().Exists(x => x.Quantity < Static_SettingsVariable.MinBetQuantiy(x.ChanceType)))
            {
                _PopupMessageBox.ShowPopup(Message_LimitLow, ErrorSeverity.Warning);
                return;
            }
            if (totalAmount > Retailer_Data.Balance)
            {
                _PopupMessageBox.ShowPopup(Message_LowBalance, ErrorSeverity.Warning);
                return;
            }
            if (_CardList.Where(d => d.Quantity > 0).ToList().Exists(x => x.Quantity > Static_SettingsVariable.MaxBetQuantiy(x.ChanceType)))
            {
                _PopupMessageBox.ShowPopup(Message_LimitExceeded, ErrorSeverity.Warning);
                return;
            }

            //Prepare Post Request
            TicketPost_Request ticketPost = new TicketPost_Request
            {
                AccessCode = Common_Request.AccessCode,
                AuthToken = Common_Request.AuthToken,
                AutoClaim = true,
                GameTypeID = Draw_Data.GameTypeID,
                RetailerID = Retailer_Data.ID,
                Details = _CardList.Where(x => x.Quantity > 0).ToList().Select(y =>
                new TicketPost_Request.TicketDetails
                {
                    ChanceID = y.ChanceType,
                    Item = y.Item,
                    Point = y.Quantity
                }).ToList(),
                TotalAmount = totalAmount,
                GameIDLists = null
            };
            // Repeat data is copied here just as in ButtonClick_Bet.
            RepeatCardData.Clear();
            RepeatCardData.AddRange(ticketPost.Details.Select(p => new TicketPost_Request.TicketDetails
            {
                Item = p.Item,
                ChanceID = p.ChanceID,
                Point = p.Point
            }).ToList());
            //Post
            if (_BetInProgress)
            {
                _PopupMessageBox.ShowPopup(Message_BetInProgress, ErrorSeverity.Danger);
                return;
            }


            // Input is locked before the spin starts and stays locked until the spin-completed
            // event.
            _BetInProgress = true;

            //Lock User Action
            LockUserInput = true;

            // LCard deals using the first staked card's Item; other games run the normal spin
            // start.
            if (SelectedGameType == GameType.LCard)
            {
                if (LCardWindow != null)
                    LCardWindow.StartDeal(_CardList.Where(x => x.Quantity > 0).FirstOrDefault().Item);
            }
            else
            {
                Event_OnTimer_StartSpin();
            }
            //result clear before post
            Result_Data = null;
            // Result_Data is cleared just above so the spin can only finish with the result from
            // this post.
            StartCoroutine(PostBetDetails(ticketPost, false));
        }

        /// <summary>
        /// Optional; every use in this class checks it for null first.
        /// </summary>
        [SerializeField] public LCardDeal LCardWindow;

        /// <summary>
        /// True while a ticket post is in flight; it is checked by both bet buttons.
        /// </summary>
        private bool _BetInProgress;

        #endregion


        /// <summary>
        /// Does nothing unless the family toggle is on. It then gives every card in the item's
        /// family the same stake value.
        /// </summary>
        public void CopyBoardToFamily(string Item, int value)
        {
            if (checkFamily == null || !checkFamily.isOn)
                return;
            string[] FamilyList = FindFamilyItem(Item);
            // Matching is by Item only, so cards of every chance type that share a family item are
            // set.
            _CardList.Where(x => FamilyList.Contains(x.Item)).ToList().ForEach(x => { x.SetQuantity(value); });
            UpdateTotalText();
        }

        //Quickfix
        private void WinMsgChanging(string msg)
        {
            // Null, empty and "0" all mean no win: the label is blanked and set to black.
            if (msg == null || msg == "" || msg.Equals("0"))
            {
                txtWinPoint.text = string.Empty;
                txtWinPoint.color = Color.black;
                return;
            }
            else
                txtWinPoint.text = msg;

            // Reached only with a non-empty message other than "0", which shows green.
            if (!string.IsNullOrEmpty(msg) || msg != "" || msg != "0")
                txtWinPoint.color = Color.green;
            else
                txtWinPoint.color = Color.black;
        }
    }
}
