/*
 * Runs the round countdown and status bar for a draw-based game screen. StartTimer seeds the
 * countdown from the server's draw and current times, resets the one-shot event flags and starts a
 * once-per-second wall-clock tick. Update then counts down per frame, colours the progress
 * indicators and fires each timer event on the listener once, from last chance through to after
 * the draw. It also sets the shared LockUserInput flag so input is allowed only inside a window
 * before the draw. StartTimer must run before Update's events mean anything, and Start must have
 * found retailer data.
 */
using System;
using Static;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.scripts.Timer {
    [RequireComponent(typeof(AudioSource))]
    public class HealthBar : MonoBehaviour {
        public Text txtRetailerName;
        public Text txtDrawTime;
        public Text txtRetailerBalance;
        public Text txtTimeLeft;
        public Text txtCurrentTime;
        public Text txtGameId;
        public Text txtVersionInfo;
        public ProgressBar progressBar;
        public GameObject TimerItem;

        public Games.GameEventHandler EventCompleteListener;
        [SerializeField]
        public AudioClip ClipNoMore;
        [SerializeField]
        public AudioClip ClipLastChance;
        [SerializeField]
        public AudioClip ClipPlaceBet;

        public DateTime DrawTime {
            get;
            set;
        }

        [SerializeField]
        Image CircularProgress;

        [SerializeField]
        bool MoveProgress;


        [SerializeField]
        Color GreenColor;
        [SerializeField]
        Color RedColor;
        [SerializeField]
        Color YellowColor;

        [SerializeField]
        bool MinuteSeconds;

        /// <summary>
        /// Real seconds left until the draw. It goes negative after the draw and stops changing
        /// once it reaches -10.
        /// </summary>
        private float _TimeLeft = 180;
        /// <summary>
        /// Displayed countdown. It counts down with _TimeLeft but wraps back to _timeSpan when it
        /// drops below zero, so the text starts a new round.
        /// </summary>
        private float _TimeLeftFalse;
        /// <summary>
        /// Upper bound of the window in which input is unlocked. StartTimer overwrites it with
        /// timeSpan + 2, so a 90-second span gives the default of 92.
        /// </summary>
        [SerializeField]
        private float FixedDrawTime = 92;


        private DateTime _CurrentTimeLocal;

        /// <summary>
        /// Denominator for the circular fill and the movement fraction; it is set to the round
        /// length.
        /// </summary>
        private float _CountdownStartedFrom;
        private int _timeSpan;

        /// <summary>
        /// Each flag lets its timer event fire once per StartTimer call. StartTimer resets all of
        /// them.
        /// </summary>
        private bool _LastChanceTriggered;
        private bool _NoMoreBetTriggered;
        private bool _CollectResultTriggered;
        private bool _CollectResultSecondTriggered;
        private bool _StartSpinTriggered;

        /// <summary>
        /// Accumulates frame time so the countdown text is rewritten about once a second instead of
        /// every frame.
        /// </summary>
        private float _frameTimer;

        private Vector3 _startPositionTimerBg;
        private Vector3 _targetPositionTimerBg;
        private float _movementTimeTimerBg;

        AudioSource audioSource;

        [SerializeField]
        Animator LastChanceAnimator;
        [SerializeField]
        public AudioClip TimerTickClip;

        private void Start() {
            if (Static_RuntimeVariable.Retailer_Data == null) {
                EventCompleteListener.Event_BackToSelectionScene();
                // Skips the rest of setup when no retailer is loaded and returns to the selection
                // scene.
                return;
            }
            _startPositionTimerBg = new Vector3(-43.5f, 0, 0);
            _targetPositionTimerBg = new Vector3(-380, 0, 0);
            audioSource = GetComponent<AudioSource>();
        }

        public void StartTimer(DateTime drawTime, DateTime CurrentTime, int timeSpan) {
            _timeSpan = timeSpan;
            txtDrawTime.enabled = true;
            txtDrawTime.text = drawTime.ToString("hh:mm tt");

            // Shifted back one second because InvokeRepeating below fires at once with zero delay
            // and adds a second. The first display therefore shows CurrentTime itself.
            _CurrentTimeLocal = CurrentTime.AddSeconds(-1);
            // Rounded up, so 59.2 seconds to draw becomes 60. Taken from the server's time, not
            // the clock shifted back above.
            _TimeLeft = Mathf.Ceil(Convert.ToSingle((drawTime - CurrentTime).TotalSeconds));
            _TimeLeftFalse = _TimeLeft;

            // Cancelling first stops repeated StartTimer calls from stacking ticks, which would
            // advance the clock two or more seconds per real second.
            CancelInvoke("UpdateCurrentTime");
            InvokeRepeating("UpdateCurrentTime", 0f, 1.0f);
            _CountdownStartedFrom = timeSpan;

            FixedDrawTime = timeSpan + 2;

            _movementTimeTimerBg = 0f;
            if (progressBar != null)
                progressBar.Maximum = (int)_CountdownStartedFrom;
            if (progressBar != null)
                progressBar.Minimum = 0;
            if (CircularProgress != null)
                CircularProgress.fillAmount = 0;

            _LastChanceTriggered = false;
            _NoMoreBetTriggered = false;
            _CollectResultTriggered = false;
            _CollectResultSecondTriggered = false;
            _StartSpinTriggered = false;

            audioSource.PlayOneShot(ClipPlaceBet);
            // Reads the game ID from the shared draw data, not from the arguments.
            txtGameId.text = Static_RuntimeVariable.Draw_Data.GameID.ToString();
            // LC game types show a greeting and a "Balance | " prefix; other types show the bare
            // code and balance.
            if (Static_RuntimeVariable.SelectedGameType == GameType.LC10 || Static_RuntimeVariable.SelectedGameType == GameType.LC12 || Static_RuntimeVariable.SelectedGameType == GameType.LCAbc) {
                txtRetailerName.text = "Hi, " + Static_RuntimeVariable.Retailer_Data.Code;
                txtRetailerBalance.text = "Balance | " + Static_RuntimeVariable.Retailer_Data.Balance.ToString();
            } else {
                txtRetailerName.text = Static_RuntimeVariable.Retailer_Data.Code;
                txtRetailerBalance.text = Static_RuntimeVariable.Retailer_Data.Balance.ToString();
            }

            txtVersionInfo.text = "Version: " + Static_FixedVariable.AppVersionID.ToString();
        }

        private void UpdateCurrentTime() {
            _CurrentTimeLocal = _CurrentTimeLocal.AddSeconds(1);
            txtCurrentTime.text = _CurrentTimeLocal.ToString("dd/MM/yyyy hh:mm:ss tt");
        }

        private void Update() {
            // Countdown and events stop at 10 seconds past the draw. The text refresh and input
            // lock below keep running.
            if (_TimeLeft > -10) {
                _TimeLeft -= 1 * Time.deltaTime;
                _TimeLeftFalse -= 1 * Time.deltaTime;
                if (_TimeLeftFalse < 0) {
                    _TimeLeftFalse = _timeSpan;
                    _CountdownStartedFrom = _timeSpan;
                }
                // Grows by deltaTime / round length, so it reaches 1 after one full round.
                _movementTimeTimerBg += Time.deltaTime / _CountdownStartedFrom;

                if (progressBar != null)
                    progressBar.Current = (int)_TimeLeft;

                if (CircularProgress != null) {
                    // Fill is the share of the round left. With a 90-second round, 50 s gives 0.56
                    // (green), 20 s gives 0.22 (red), and anything between 0.3 and 0.5 is yellow.
                    CircularProgress.fillAmount = _TimeLeft / this._CountdownStartedFrom;
                    if (CircularProgress.fillAmount > 0.5) {
                        CircularProgress.color = GreenColor;
                    } else if (CircularProgress.fillAmount > 0.3) {
                        CircularProgress.color = YellowColor;
                    } else {
                        CircularProgress.color = RedColor;
                    }
                }

                if (Static_RuntimeVariable.SelectedGameType == GameType.Spin_to_Win) {
                    if (_TimeLeftFalse > 10) {
                        txtTimeLeft.color = GreenColor;
                    } else {
                        txtTimeLeft.color = RedColor;
                    }
                }

                // Each event fires on the first frame whose time falls inside its one-second band.
                // A single frame longer than a second that jumps over the band leaves that event
                // unfired.
                if (!_LastChanceTriggered && _TimeLeft > 15 && _TimeLeft < 16) {
                    EventCompleteListener.Event_OnTimer_LastChance();
                    audioSource.PlayOneShot(ClipLastChance);
                    if (LastChanceAnimator != null)
                        LastChanceAnimator.SetTrigger("Animate");
                    _LastChanceTriggered = true;
                }
                // "No more bets" plays its clip and the tick clip together.
                if (!_NoMoreBetTriggered && _TimeLeft > 5 && _TimeLeft < 6) {
                    EventCompleteListener.Event_OnTimer_NoMoreBet();
                    audioSource.PlayOneShot(ClipNoMore);
                    _NoMoreBetTriggered = true;
                    if (TimerTickClip != null && audioSource != null) {
                        audioSource.PlayOneShot(TimerTickClip);
                    }
                }
                if (!_CollectResultTriggered && _TimeLeft > 1 && _TimeLeft < 2) {
                    EventCompleteListener.Event_OnTimer_CollectResult();
                    _CollectResultTriggered = true;
                }
                // This band, -2 to -1, comes after the StartSpin band below in time, so StartSpin
                // fires before CollectResultSecond despite the code order.
                if (!_CollectResultSecondTriggered && _TimeLeft > -2 && _TimeLeft < -1) {
                    EventCompleteListener.Event_OnTimer_CollectResultSecond();
                    _CollectResultSecondTriggered = true;
                }
                if (!_StartSpinTriggered && _TimeLeft > -1 && _TimeLeft < 0) {
                    EventCompleteListener.Event_OnTimer_StartSpin();
                    _StartSpinTriggered = true;
                }
            }

            if (_frameTimer > 1.0f) {
                // One less than the floored display value; 59.7 shows 58. The text is blank at
                // zero or below.
                var displayTime = Math.Floor(_TimeLeftFalse) - 1;
                // The flag is passed negated: MinuteSeconds set shows plain seconds, cleared shows
                // mm:ss.
                txtTimeLeft.text = displayTime > 0 ? SecongToMinSec(displayTime, !MinuteSeconds) : string.Empty;
                _frameTimer = 0;
            }

            _frameTimer += Time.deltaTime;

            // Input is open only while 5 < _TimeLeft < FixedDrawTime, for example between 5 and 92
            // seconds for a 90-second span. The shared flag is written only when it changes.
            if (_TimeLeft > 5 && _TimeLeft < FixedDrawTime) {
                if (Static_RuntimeVariable.LockUserInput) {
                    Static_RuntimeVariable.LockUserInput = false;
                }
            } else {
                if (Static_RuntimeVariable.LockUserInput == false) {
                    Static_RuntimeVariable.LockUserInput = true;
                }
            }
        }

        private string SecongToMinSec(double seconds, bool asMinutesSeconds) {
            if (!asMinutesSeconds) { return seconds.ToString(); }

            var spanNumber = new TimeSpan(0, 0, Convert.ToInt32(seconds));
            // Whole minutes and remaining seconds, each padded to two digits; 125 seconds gives
            // "02:05".
            return string.Format("{0:00}:{1:00}", (int)spanNumber.TotalMinutes, spanNumber.Seconds);
        }

        public bool IsTimerRunning() {
            return _TimeLeft > 0;
        }

        public bool AllowBet() {
            // Bets are allowed only while more time is left than the configured cutoff before the
            // draw.
            return _TimeLeft > Static_SettingsVariable.LastBetBeforeDrawTime;
        }

        public void RequestBalanceClick() {
            if (Static_RuntimeVariable.LockUserInput) { return; }
        }
        public void TimeSpanChangeClick() {
            if (Static_RuntimeVariable.LockUserInput) { return; }
        }

        public void RefreshBalance(decimal boardPoint) {
            if (Static_RuntimeVariable.SelectedGameType == GameType.Spin_to_Win || Static_RuntimeVariable.SelectedGameType == GameType.Andar_Bahar ||
                    Static_RuntimeVariable.SelectedGameType == GameType.Triple_Chance || Static_RuntimeVariable.SelectedGameType == GameType.Card_Joker || Static_RuntimeVariable.SelectedGameType == GameType.Card_12Twist) {
                // Shows the stored balance minus the points on the board, with at most four
                // decimals: 100 minus 12.5 gives "87.5". These game types show no "Balance | "
                // prefix.
                txtRetailerBalance.text = (Static_RuntimeVariable.Retailer_Data.Balance - boardPoint).ToString("0.####");
            } else {
                txtRetailerBalance.text = "Balance | " + (Static_RuntimeVariable.Retailer_Data.Balance - boardPoint).ToString("0.####");
            }

        }


    }
}
