// Host example: plays the part of the Unity engine host for the game scripts (a plain stand-in).
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.Common;
using Assets.scripts.Games;
using Assets.scripts.Timer;
using Assets.scripts.Wheel;
using Static;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static GameHost.UI;

namespace GameHost
{
    /// <summary>
    /// Builds one game scene in code, as the Unity scene would be: the GameController with its
    /// board (a card "Card_ITEM" per board item), chips "Chip_VALUE", the wheel that suits the game,
    /// countdown, old results, dialogs and tool buttons. Board tool buttons are named after the
    /// argument they pass: "Random_5_1", "RowCol_r_0_1", "EvenOdd_e_1".
    /// </summary>
    public static class GameScene
    {
        /// <summary>
        /// Base chip set. BuildBoard merges in Static_RuntimeVariable.DefaultChip, drops values of
        /// zero or less and duplicates, and sorts the rest. For example, a default of 25 gives 1,
        /// 2, 5, 10, 20, 25, 50, 100, 500, while a default of 10 or 0 leaves these eight unchanged.
        /// </summary>
        static readonly int[] ChipValues = { 1, 2, 5, 10, 20, 50, 100, 500 };

        /// <summary>
        /// The order of steps matters. Popup must be set before BuildBoard, because every card
        /// takes gc._PopupMessageBox. The preview must exist before Wheel, which receives it.
        /// BuildTools must come last, because it groups the cards in gc._CardList.
        /// </summary>
        public static GameController Build(GameType type)
        {
            var root = Obj(null, "Canvas").transform;
            EventSystem(root);
            Scenes.Printer();
            // Only LCard counts as a manual-spin game. This flag picks the deal window over a
            // wheel, a Spin button over Bet and Advance, and a disabled countdown.
            bool manual = type == GameType.LCard;
            var gc = Add<GameController>(root, "GameController");
            gc.ManualSpinGame = manual;
            gc._PopupMessageBox = Popup(root, "Popup");
            gc._DrawClosedMsg = Popup(root, "DrawClosedMsg");
            // Errors raised through this dialog go to the controller's OnSystemError_Handler.
            gc._ErrorDialog = ErrorBox(root, gc.OnSystemError_Handler);
            var win = Add<WinMsgBox>(root, "WinMsgBox");
            win.txtMessage = Text(win.transform, "WinMsgBoxMessage");
            // Starts hidden; ShowPopup makes it active and hides it again after ShowSeconds.
            win.gameObject.SetActive(false);
            gc._WinMsgBox = win;

            // The countdown and the cards both report to gc, which is their listener.
            BuildBoard(root, gc, type);
            BuildCountdown(root, gc, type, manual);

            // Old results, newest first.
            gc._OldResultList = Enumerable.Range(0, 10).Select(i => OldResult(root, "OldResult_" + i, type)).ToArray();

            // The ball view, and its animator, are added whatever the game type.
            var ball = Add<BallSphere>(root, "BallSphere");
            ball.Ball = Obj(ball.transform, "Ball");
            ball.txtResult = Text(ball.transform, "txtBallResult");
            ball.txtMultiply = Text(ball.transform, "txtBallMultiply");
            ball.BallAnimator = ball.gameObject.AddComponent<Animator>();
            gc._BallSphere = ball;

            // Built before the wheel so that slot and roulette wheels can be given it as
            // RltPreviewBoard.
            var preview = Add<RoulettePreview>(root, "LastResult");
            preview.txtResult = Text(preview.transform, "txtLastResult");
            preview.txtMultiply = Text(preview.transform, "txtLastMultiply");
            preview.txtDrawTime = Text(preview.transform, "txtLastDrawTime");
            // Set assigns by field name, for fields that are not assigned directly here.
            Set(gc, "LastResultPreview", preview);

            // Exactly one result view is built: the horse race for LCHorse, the card deal for the
            // manual LCard game, or a wheel for every other type.
            if (type == GameType.LCHorse)
                Set(gc, "HorseRaceWindow", BuildRace(root, gc));
            else if (manual)
            {
                var deal = Add<LCardDeal>(root, "LCardDeal");
                deal.txtPlayedCard = Text(deal.transform, "txtPlayedCard");
                deal.txtResultCard = Text(deal.transform, "txtResultCard");
                deal.DealAnimator = deal.gameObject.AddComponent<Animator>();
                // gc is told when the deal animation completes.
                deal.EventCompleteListener = gc;
                gc.LCardWindow = deal;
            }
            else
                gc._ResultWheel = Wheel(root, gc, type, preview);

            // The retailer name, draw time and draw texts sit inside the result window. The
            // win-point text goes on the root, so it is not hidden together with that window.
            var result = Obj(root, "ResultWindow").transform;
            gc._ResultWindow = result.gameObject;
            gc.txtRetailerName = Text(result, "ResultRetailerName");
            gc.txtDrawTime = Text(result, "ResultDrawTime");
            gc.txtdraw = Text(result, "ResultDraw");
            gc.txtWinPoint = Text(root, "txtWinPoint");
            Set(gc, "lightBulb", Add<Animator>(root, "LightBulb"));
            gc._ResultStageAnimator = Add<Animator>(root, "ResultStage");
            gc._IndicatorAnimation = Add<Animator>(root, "Indicator");

            // Last, because the per-chance tool buttons read the positions and tags of the cards
            // built above.
            BuildTools(root, gc, type, manual);
            return gc;
        }

        /// <summary>
        /// Builds one card per board item, grouped by chance, and then the chip row.
        /// Static_ResultList.GetBoardItems pairs each item (Key) with its chance (Value), so the
        /// same item can appear once for each board it belongs to.
        /// </summary>
        static void BuildBoard(Transform root, GameController gc, GameType type)
        {
            var items = Static_ResultList.GetBoardItems(type);
            // Only the two triple games split a board across pages.
            bool tabs = type == GameType.Triple_Chance || type == GameType.TripleTwist;
            var board = Obj(root, "Board").transform;
            gc._TotalPlacedText = Text(root, "txtTotalPlaced", "0");
            if (tabs)
            {
                // The 1000 three-digit cards on ten pages of a hundred.
                var tab = Add<TabController>(root, "Tabs");
                // Ten pages under the board object. TabController shows one of them at a time.
                tab.TabPages = Enumerable.Range(0, 10).Select(i => Obj(board, "Tab_" + i)).ToArray();
                for (int i = 0; i < 10; i++)
                {
                    // The for loop shares a single i across all iterations. Without this copy,
                    // every tab button would pass 10 when clicked.
                    int index = i;
                    // Labels run "0-99", "100-199" … "900-999".
                    Button(tab.transform, "TabButton_" + i, () => tab.ButtonMouseClick(index), (i * 100) + "-" + (i * 100 + 99));
                }
                gc.tabControl = tab;
            }
            gc._CardList = new List<PlayCards>();
            foreach (var chance in items.GroupBy(x => x.Value))
            {
                var list = chance.Select(x => x.Key).ToList();
                // Column count: 10 when the chance has a multiple of 10 cards, else 4 for a
                // multiple of 4, else all cards in one row. For example, 1000 cards give 10
                // columns, 12 cards give 4 (12 % 10 = 2, 12 % 4 = 0), and 7 cards give 7 columns.
                int cols = list.Count % 10 == 0 ? 10 : list.Count % 4 == 0 ? 4 : list.Count;
                // Only the three-digit chance of a tab game is spread over the pages; its other
                // chances stay under their own Chance_ object.
                bool paged = tabs && chance.Key == 3;
                var parent = Obj(board, "Chance_" + chance.Key).transform;
                for (int i = 0; i < list.Count; i++)
                {
                    string item = list[i];
                    // An item on more than one board (Andar_Bahar's digits) is named by its board.
                    string prefix = items.Count(x => x.Key == item) > 1 ? Static_Function.GetBoardNameByChance(chance.Key) : "";
                    // If the board name for this chance is empty, the chance number is used
                    // instead. For example, item "5" on chance 1 then becomes "Card_1_5", so the
                    // names of duplicated items stay unique.
                    if (prefix == "" && items.Count(x => x.Key == item) > 1) prefix = chance.Key + "_";
                    // Positions restart on each page. Card 257 goes to page 2, cell 57, which is
                    // row 5 and column 7 with 10 columns.
                    int cell = paged ? i % 100 : i;
                    var card = Add<PlayCards>(paged ? gc.tabControl.TabPages[i / 100].transform : parent, "Card_" + prefix + item);
                    card.Item = item;
                    card.ChanceType = chance.Key;
                    card.RowPosition = cell / cols;
                    card.ColPosition = cell % cols;
                    card.TabLocation = paged ? i / 100 : 0;
                    // Used by the Even/Odd tool buttons built in BuildTools.
                    card.customTag = CustomTag(type, item);
                    // Set only for LCard.
                    card.RestrictToSingleItem = type == GameType.LCard;
                    card.popupMsg = gc._PopupMessageBox;
                    card._MinimumBetMsg = gc._PopupMessageBox;
                    card.txtCount = Text(card.transform, card.name + "_Count");
                    // The total-placed text is refreshed whenever any card's quantity changes.
                    card.Quantity_Changed.AddListener(gc.UpdateTotalText);
                    gc._CardList.Add(card);
                }
            }
            // The family toggle exists only on the Andar_Bahar board.
            if (type == GameType.Andar_Bahar)
                gc.checkFamily = Toggle(root, "checkFamily");

            var chips = Obj(root, "Chips").transform;
            // One chip per value, in rising order, each with its own animator and value text.
            foreach (var value in ChipValues.Concat(new[] { Static_RuntimeVariable.DefaultChip }).Where(v => v > 0).Distinct().OrderBy(v => v))
            {
                var chip = Add<CasinoChip>(chips, "Chip_" + value);
                chip.gameObject.AddComponent<Animator>();
                chip.ChipValue = value;
                chip.txtChipText = Text(chip.transform, "Chip_" + value + "_Text");
            }
        }

        // Tags the Even/Odd tool buttons pick: roulette red "r" / black "b"; suits H, S, D, C as
        // aa, bb, cc, dd (so "ee" takes the red suits and "ff" the black ones).
        static string CustomTag(GameType type, string item)
        {
            // "0" and "00" get no colour tag. Every other number gets "b" when
            // RouletteColorByResult returns white and "r" otherwise; the Mini_Roulette flag is
            // passed through.
            if (IsRoulette(type))
                return item == "0" || item == "00" ? "" : Static_Function.RouletteColorByResult(item, type == GameType.Mini_Roulette) == Color.white ? "b" : "r";
            // The suit is the last character of any item longer than one character. A
            // one-character item looks up ' ', which gives -1 and therefore no tag.
            int suit = "HSDC".IndexOf(item.Length > 1 ? item[item.Length - 1] : ' ');
            // All-digit items get no tag even when their last digit would match. For example, "KH"
            // gives "aa", "QD" gives "cc" and "10S" gives "bb".
            return suit >= 0 && !item.All(char.IsDigit) ? new[] { "aa", "bb", "cc", "dd" }[suit] : "";
        }

        /// <summary>
        /// The four roulette types: they get roulette colour tags and the roulette wheel.
        /// </summary>
        static bool IsRoulette(GameType type) =>
            type == GameType.Amerikan_Roulette || type == GameType.European_Roulette || type == GameType.Mini_Roulette || type == GameType.RouletteSpin;

        /// <summary>
        /// The countdown bar, with the retailer, balance, time, game id and version texts and a
        /// progress bar. It reports to gc, which is its event listener.
        /// </summary>
        static void BuildCountdown(Transform root, GameController gc, GameType type, bool manual)
        {
            var bar = Add<HealthBar>(root, "HealthBar");
            bar.txtRetailerName = Text(bar.transform, "txtRetailerName");
            bar.txtDrawTime = Text(bar.transform, "txtDrawTime");
            bar.txtRetailerBalance = Text(bar.transform, "txtBalance");
            bar.txtTimeLeft = Text(bar.transform, "txtTimeLeft");
            bar.txtCurrentTime = Text(bar.transform, "txtCurrentTime");
            bar.txtGameId = Text(bar.transform, "txtGameId");
            bar.txtVersionInfo = Text(bar.transform, "txtVersionInfo");
            bar.progressBar = Add<ProgressBar>(bar.transform, "Progress");
            bar.progressBar.Fill = Image(bar.progressBar.transform, "ProgressFill");
            bar.EventCompleteListener = gc;
            // Colours are given by field name through Set, as the scene would serialize them.
            Set(bar, "GreenColor", Color.green);
            Set(bar, "YellowColor", Color.yellow);
            Set(bar, "RedColor", Color.red);
            // A manual-spin game has no countdown (GameController never starts it).
            if (manual)
                bar.enabled = false;
            // gc keeps the bar whether or not it is enabled.
            gc._HealthBar = bar;
        }

        /// <summary>
        /// One old-result card whose parts depend on the game type: an image with normal and
        /// "_jackpot" sprites for the listed image games, or text for the others. Games that need
        /// them also get extra texts, a card image or a jackpot image.
        /// </summary>
        static OldResultCard OldResult(Transform root, string name, GameType type)
        {
            var card = Add<OldResultCard>(root, name);
            card.gameType = type;
            card.txtDrawTime = Text(card.transform, name + "_DrawTime");
            card.txtMultiply = Text(card.transform, name + "_Multiply");
            var image = new[] { GameType.Spin_to_Win, GameType.Spin2WinTwist, GameType.Amerikan_Roulette, GameType.Card_16, GameType.Card16Twist, GameType.Card_Joker,
                GameType.Card_24, GameType.Card_12Twist, GameType.Card52, GameType.LC10, GameType.LC12, GameType.LCHorse, GameType.LCard };
            if (image.Contains(type))
            {
                card.imgResult = Image(card.transform, name + "_Image");
                card.resultImages = Sprites(Static_ResultList.GetResultList(type));
                card.resultImages_Snd = Sprites(Static_ResultList.GetResultList(type).Select(x => x + "_jackpot"));
            }
            // LC10, LC12 and LCHorse get both the image and a result text. Every type not in the
            // list gets the text only.
            if (!image.Contains(type) || type == GameType.LC10 || type == GameType.LC12 || type == GameType.LCHorse)
                card.ResultText = Text(card.transform, name + "_Result");
            // These three types get three result texts instead of one.
            if (type == GameType.Andar_Bahar || type == GameType.DoubleTwist || type == GameType.LCAbc)
            {
                card.ResultText2 = Text(card.transform, name + "_Result2");
                card.ResultText3 = Text(card.transform, name + "_Result3");
            }
            if (type == GameType.LCHorse)
                card.ResultTextHorse = Text(card.transform, name + "_Horse");
            if (type == GameType.LCard)
            {
                card.imgResultAnother = Image(card.transform, name + "_Card");
                // LCard also gets a second image, drawn from its own card-only sprite list.
                card.resultImagesAonther = Sprites(Static_ResultList.ResultList_LCARD_Only);
            }
            if (type == GameType.Card_Joker || type == GameType.Card_12Twist)
            {
                // Only Card_Joker and Card_12Twist get a jackpot image, which uses the multiplier
                // sprites.
                Set(card, "jackpotImage", Image(card.transform, name + "_Jackpot"));
                card.jackpotSprites = Sprites(Static_ResultList.ResultList_Multiply);
            }
            return card;
        }

        /// <summary>
        /// Each sprite carries only its name, which is enough for it to be matched to a result by
        /// name.
        /// </summary>
        static Sprite[] Sprites(IEnumerable<string> names) => names.Select(n => new Sprite { name = n }).ToArray();

        /// <summary>
        /// Picks one of three wheel layouts in this order: slot reels for slot games, the roulette
        /// wheel with its ball, or one to three digit wheels. Each path returns on its own.
        /// </summary>
        static SpinWheel Wheel(Transform root, GameController gc, GameType type, RoulettePreview preview)
        {
            var wheel = Add<SpinWheel>(root, "Wheel");
            wheel.WheelType = type;
            wheel.EventCompleteListener = gc;
            Set(wheel, "WheelAnimationCurve", AnimationCurve.Linear(0, 0, 1, 1));
            Set(wheel, "RltBallAnimation", AnimationCurve.Linear(0, 0, 1, 1));
            if (Static_ResultList.IsSlotGame(type))
            {
                // Card120 uses split slots, LCAbc four slots, and every other slot game individual
                // slots.
                wheel.wheelStyle = type == GameType.Card120 ? SpinWheel.WheelStyle.SplitSlot : type == GameType.LCAbc ? SpinWheel.WheelStyle.FourSlot : SpinWheel.WheelStyle.IndividualSlot;
                Set(wheel, "SlotImageLength", Static_ResultList.SlotCellHeight);
                Set(wheel, "SlotRotate1", Obj(wheel.transform, "Reel1"));
                Set(wheel, "SlotRotate2", Obj(wheel.transform, "Reel2"));
                // Only LCAbc has a third reel; every slot style gets ReelX.
                if (type == GameType.LCAbc)
                    Set(wheel, "SlotRotate3", Obj(wheel.transform, "Reel3"));
                Set(wheel, "SlotRotateX", Obj(wheel.transform, "ReelX"));
                Set(wheel, "RltPreviewBoard", preview);
                return wheel;
            }
            if (IsRoulette(type))
            {
                wheel.wheelStyle = SpinWheel.WheelStyle.RouletteWheel;
                // A sibling of the wheel: both turn on their own while idle.
                var ball = Obj(root, "RouletteBall");
                ((RectTransform)ball.transform).sizeDelta = new Vector2(40, 40);
                Set(wheel, "RouletteBall", ball);
                Set(wheel, "HeightReduceRltBall", 20f);
                Set(wheel, "RltPreviewBoard", preview);
                return wheel;
            }
            // Andar_Bahar and DoubleTwist have two wheels, the two triple games three, and every
            // other non-slot, non-roulette game one.
            int wheels = type == GameType.Andar_Bahar || type == GameType.DoubleTwist ? 2 : type == GameType.Triple_Chance || type == GameType.TripleTwist ? 3 : 1;
            wheel.wheelStyle = wheels == 3 ? SpinWheel.WheelStyle.TripleWheel : wheels == 2 ? SpinWheel.WheelStyle.DoubleWheel : SpinWheel.WheelStyle.SingleWheel;
            // The main wheel object is the first wheel; extra wheels are separate images on the
            // root.
            if (wheels > 1) wheel.SecondWheel = Image(root, "Wheel2");
            if (wheels > 2) wheel.ThirdWheel = Image(root, "Wheel3");
            // The digit each wheel stopped on: 1 the last wheel, 3 the first of three.
            wheel.ResultHighlight_T1 = Text(root, "txtWheel1");
            // Each wheel's text and mark are created only for the wheels that exist.
            wheel.ResultHighlight_Bg1 = Image(root, "WheelMark1");
            if (wheels > 1)
            {
                wheel.ResultHighlight_T2 = Text(root, "txtWheel2");
                wheel.ResultHighlight_Bg2 = Image(root, "WheelMark2");
            }
            if (wheels > 2)
            {
                wheel.ResultHighlight_T3 = Text(root, "txtWheel3");
                wheel.ResultHighlight_Bg3 = Image(root, "WheelMark3");
            }
            return wheel;
        }

        static HorseRace BuildRace(Transform root, GameController gc)
        {
            // The camera sits at the top level, outside the canvas.
            Add<Camera>(null, "Main Camera");
            var race = Add<HorseRace>(root, "HorseRace");
            // Horses race along x toward 1000, where the finish line is placed.
            race.FinishX = 1000;
            race.EventCompleteListener = gc;
            // One horse per LCHR result, each with an animator and a 100 by 50 collider, so a
            // touch with the line can be detected.
            race.HorseList = Static_ResultList.ResultList_LCHR.Select(item =>
            {
                var horse = Add<Horses>(race.transform, "Horse_" + item);
                horse.Item = item;
                horse.HorseAnimator = horse.gameObject.AddComponent<Animator>();
                horse.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 50);
                return horse;
            }).ToArray();
            // The line stands at FinishX; the first horse to touch it is captured.
            var line = Obj(race.transform, "FinishLine");
            line.transform.localPosition = new Vector3(race.FinishX, 0, 0);
            // A thin, tall collider, so that any horse crossing x = 1000 touches it whatever its
            // height.
            line.AddComponent<BoxCollider2D>().size = new Vector2(10, 1000);
            var window = Image(line.transform, "FinishPreview");
            var capture = line.AddComponent<HorseFinishCapture>();
            // The capture shows its picture in a preview window that is a child of the line.
            Set(capture, "previewWindow", window);
            Set(capture, "previewImage", Image(window.transform, "FinishPreviewImage"));
            race.FinishLine = capture;
            return race;
        }

        /// <summary>
        /// Builds the tool row. Manual games get Spin; the others get Bet and a hidden Advance
        /// panel. Then come Double, Repeat, Clear and Erase, the per-chance board buttons, claim,
        /// and the scene and page buttons.
        /// </summary>
        static void BuildTools(Transform root, GameController gc, GameType type, bool manual)
        {
            var tools = Obj(root, "Tools").transform;
            if (manual)
                Button(tools, "SpinButton", gc.ButtonClick_ManualSpin, "Spin");
            else
            {
                Set(gc, "BetButton", Button(tools, "BetButton", gc.ButtonClick_Bet, "Bet"));
                var panel = Add<AdvanceController>(root, "AdvancePanel");
                panel.RowContainer = Obj(panel.transform, "AdvanceRows").transform;
                // The row prefab is a hidden toggle with a text child. AdvanceController is given
                // it as RowPrefab.
                var row = Toggle(panel.transform, "AdvanceRowPrefab");
                Text(row.transform, "AdvanceRowText");
                row.gameObject.SetActive(false);
                panel.RowPrefab = row;
                panel.gameObject.SetActive(false);
                Set(gc, "advanceController", panel);
                Button(tools, "AdvanceButton", gc.ButtonClick_Advance, "Advance");
            }
            Button(tools, "DoubleButton", gc.ButtonClick_Double, "Double");
            Button(tools, "RepeatButton", gc.ButtonClick_Repeat, "Repeat");
            Button(tools, "ClearButton", gc.ButtonClick_Clear, "Clear");
            var erase = Add<CheckButton>(tools, "EraseButton");
            erase.CheckMark = Obj(erase.transform, "EraseCheckMark", false);
            erase.onClick.AddListener(gc.ButtonClick_Erase);
            gc._EraseButton = erase;

            // For each chance, the "Random 5" button, one left/right button for each distinct row
            // index and each distinct column index, and the group buttons. A 100-card chance with
            // 10 columns gets 10 row and 10 column buttons. A paged chance reuses rows 0 to 9 on
            // every page.
            foreach (var chance in gc._CardList.GroupBy(x => x.ChanceType))
            {
                int c = chance.Key;
                Button(tools, "Random_5_" + c, () => gc.ButtonClick_Random("5_" + c), "Random 5");
                foreach (var kind in new[] { "r", "c" })
                    foreach (var index in chance.Select(x => kind == "r" ? x.RowPosition : x.ColPosition).Distinct())
                    {
                        // The argument is built once for each button, and the click handlers
                        // capture this local.
                        string arg = kind + "_" + index + "_" + c;
                        Sides(tools, "RowCol_" + arg, () => gc.ButtonClickLeft_SelectRowCol(arg), () => gc.ButtonClickRight_SelectRowCol(arg));
                    }
                // Even, odd, low and high come first for every chance, followed by the sorted
                // custom tags of that chance. For example, a roulette chance gets e, o, l, h, b,
                // r.
                var groups = new List<string> { "e", "o", "l", "h" };
                groups.AddRange(chance.Select(x => x.customTag).Where(t => t != "").Distinct().OrderBy(t => t));
                // A chance with a hearts card ("aa") also gets "ee" for the red suits and "ff" for
                // the black ones.
                if (groups.Contains("aa")) groups.AddRange(new[] { "ee", "ff" });
                foreach (var g in groups)
                {
                    string arg = g + "_" + c;
                    Sides(tools, "EvenOdd_" + arg, () => gc.ButtonClick_EvenOdd_Left(arg), () => gc.ButtonClick_EvenOdd_Right(arg));
                }
            }

            gc._txtTicketNo = Input(tools, "txtTicketNo");
            Button(tools, "ClaimButton", gc.ToolsBtnClick_Claim, "Claim");
            // The claim window starts hidden. Its Claim button runs ClaimProcess and Close calls
            // ToggleWindow(false).
            var claim = Add<ClaimWindow>(root, "ClaimWindow");
            claim._BarcodeField = Input(claim.transform, "txtBarcode");
            claim.txtMessage = Text(claim.transform, "txtClaimMessage");
            Button(claim.transform, "ClaimOK", claim.ClaimProcess, "Claim");
            Button(claim.transform, "ClaimClose", () => claim.ToggleWindow(false), "Close");
            claim.gameObject.SetActive(false);
            gc._claimWindow = claim;

            Button(tools, "TicketButton", gc.ToolsBtnClick_Ticket, "Tickets");
            Button(tools, "SettingsButton", gc.ToolsBtnClick_Settings, "Settings");
            Button(tools, "LogButton", gc.ToolsBtnClick_Log, "Log");
            Button(tools, "PasswordButton", gc.ToolsBtnClick_Password, "Password");
            Button(tools, "ReportsButton", gc.ToolsBtnClick_Reports, "Reports");
            // The result window is built here, and its Show method is bound to the button.
            Button(tools, "ResultButton", Scenes.ResultWindow(root).ShowResultWindow, "Results");
            Button(tools, "BackButton", gc.Event_BackToSelectionScene, "Back");
        }

        static SideClick Sides(Transform parent, string name, UnityAction left, UnityAction right)
        {
            // Left clicks fire the left actions and right clicks the right ones.
            var s = Add<SideClick>(parent, name);
            s.Left.AddListener(left);
            s.Right.AddListener(right);
            return s;
        }
    }

    /// <summary>
    /// A board tool button that adds on a left click and takes off on a right click.
    /// </summary>
    public class SideClick : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Both events are created when the object is, so AddListener can be called on them
        /// straight away.
        /// </summary>
        public UnityEvent Left = new UnityEvent(), Right = new UnityEvent();

        /// <summary>
        /// A middle click maps to null, so nothing is invoked.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            (eventData.button == PointerEventData.InputButton.Right ? Right : eventData.button == PointerEventData.InputButton.Left ? Left : null)?.Invoke();
        }
    }
}
