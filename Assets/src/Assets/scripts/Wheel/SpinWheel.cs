/*
 * Animates a result reveal on Unity UI wheels, a roulette ball and wheel, or vertical slot reels.
 * StartSpin copies the result, multiplier and draw time from shared runtime data, and the
 * RotateWheelAnimation coroutine then turns each result character into a start value and a stop
 * offset, using Static_ResultList.GetWheelAngle. Each frame it eases every wheel or reel along an
 * AnimationCurve, and it staggers when the wheels come to rest. When the loop ends it notifies the
 * listener and shows the result on the preview board; for roulette it also starts a continuous
 * idle spin after half a second. SetLastResult puts everything straight into its final pose
 * without animation, using the same lookups. OnEnable must run before either path, because it
 * derives the staggered times, the total turn angle, the spin clip and the ball's original size.
 */
using Assets.scripts.Games;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Static;
using static Static.Static_RuntimeVariable;

namespace Assets.scripts.Wheel
{
    /// <summary>
    /// Unity adds an AudioSource whenever this component is added, so the lookup in OnEnable finds
    /// one; the clip assigned to it becomes the spin sound.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class SpinWheel : MonoBehaviour
    {
        /// <summary>
        /// For wheel styles this is the number of full turns, so 10 gives RotateTotalAngle = 3600
        /// degrees. For slot styles it is multiplied by SlotImageLength to set how far each reel
        /// travels.
        /// </summary>
        [SerializeField]
        private float NoOfRotation = 10;
        /// <summary>
        /// Seconds for the whole animation. OnEnable derives the earlier stop times for the
        /// staggered wheels by subtracting 1, 2 and 3 from it.
        /// </summary>
        [SerializeField]
        private float RotationTime = 5;
        [SerializeField]
        private AnimationCurve WheelAnimationCurve;
        /// <summary>
        /// Gives the interpolation factor between the ball's original size and its reduced size
        /// during scaleOverTime.
        /// </summary>
        [SerializeField]
        private AnimationCurve RltBallAnimation;

        /// <summary>
        /// Passed to every GetWheelAngle lookup, together with the character or text being placed.
        /// </summary>
        public GameType WheelType;

        /// <summary>
        /// Overwritten from Result_Data on each StartSpin; a null or empty value stops the spin
        /// before anything moves.
        /// </summary>
        [HideInInspector]
        public string Result;

        /// <summary>
        /// Used only when handing the result to the preview board.
        /// </summary>
        public DateTime Drawtime;

        /// <summary>
        /// Looked up as its own angle for the extra reel SlotRotateX in the slot styles, and passed
        /// to the preview board.
        /// </summary>
        [HideInInspector]
        public string Multiply;

        /// <summary>
        /// Receives the no-result error from StartSpin and the spin-completed event at the end of
        /// the animation.
        /// </summary>
        public GameEventHandler EventCompleteListener;

        /// <summary>
        /// Rotated only by the DoubleWheel and TripleWheel styles; the roulette style rotates this
        /// component's own transform as its wheel.
        /// </summary>
        public Image SecondWheel;
        public Image ThirdWheel;
        #region Private Values

        /// <summary>
        /// Chooses the branch taken in every switch here. The first three styles rotate Image
        /// transforms, RouletteWheel rotates the ball and this transform, and the slot styles move
        /// reel objects along local y.
        /// </summary>
        public enum WheelStyle
        {
            SingleWheel,
            DoubleWheel,
            TripleWheel,
            RouletteWheel,
            IndividualSlot,
            SplitSlot,
            FourSlot,
        }

        public WheelStyle wheelStyle = WheelStyle.SingleWheel;

        /// <summary>
        /// Condition of the animation loop. It is set when a spin starts and cleared by OnEnable
        /// and by an empty result.
        /// </summary>
        private bool _IsSpin = false;
        /// <summary>
        /// Angles or reel offsets returned by GetWheelAngle. Both the spin and SetLastResult
        /// overwrite them, so they hold whichever pose was set last.
        /// </summary>
        private int _resultAngle = 0;
        private int _resultAngleSecond = 0;
        private int _resultAngleThird = 0;
        private int _resultAngleForth = 0;
        /// <summary>
        /// Elapsed seconds of the current spin; it is zeroed both in StartSpin and again at the
        /// start of the coroutine.
        /// </summary>
        private float timer;
        private AudioSource audioSource;

        [SerializeField]
        private RoulettePreview RltPreviewBoard;
        [SerializeField]
        private GameObject RouletteBall;
        /// <summary>
        /// While true, Update turns the ball and the wheel together. It is set half a second after
        /// a roulette spin and immediately by SetLastResult, and cleared by StartSpin and
        /// HideRouletteBall.
        /// </summary>
        private bool RouletteRotateAlways = false;
        /// <summary>
        /// Subtracted from the ball's height, both as the target of the spin-time shrink and for
        /// the last-result pose.
        /// </summary>
        [SerializeField]
        private float HeightReduceRltBall;

        //slot game

        [SerializeField]
        private GameObject SlotRotate1;
        [SerializeField]
        private GameObject SlotRotate2;
        [SerializeField]
        private GameObject SlotRotate3;
        [SerializeField]
        private GameObject SlotRotateX;
        /// <summary>
        /// Local-y distance used as the unit of reel travel. With 100 and NoOfRotation 10, every
        /// reel starts a spin at y = -500.
        /// </summary>
        [SerializeField]
        private int SlotImageLength;

        #endregion
        #region ADUIO
        /// <summary>
        /// These initial values are replaced in OnEnable. With RotationTime 5 they become 4, 3 and
        /// 2 seconds.
        /// </summary>
        private float RotationTime_2 = 4f;
        private float RotationTime_3 = 3f;
        private float RotationTime_4 = 2f;
        /// <summary>
        /// Copied from the AudioSource's assigned clip in OnEnable and played as a one-shot at the
        /// start of each spin.
        /// </summary>
        private AudioClip MainAudioClip;
        [SerializeField]
        private AudioClip BallDropSound;
        #endregion

        private void OnEnable()
        {
            // A spin interrupted by a disable is not resumed, so the loop flag starts clear.
            _IsSpin = false;
            // A scaling cut short by a disable would otherwise block every later one.
            isScaling = false;
            // Staggered stop times: the outer wheels of the double and triple styles finish
            // earlier, so their highlights appear one after another.
            RotationTime_2 = RotationTime - 1;
            RotationTime_3 = RotationTime - 2;
            RotationTime_4 = RotationTime - 3;

            audioSource = GetComponent<AudioSource>();
            MainAudioClip = audioSource.clip;

            // Whole turns in degrees, added to each wheel's target so the wheel spins before
            // landing; 10 turns give 3600.
            RotateTotalAngle = NoOfRotation * 360;

            // The ball's size is captured only here, at the first enable, before any shrink. The
            // spin and the last-result display both scale relative to it, so for roulette this
            // must run before either.
            if (wheelStyle == WheelStyle.RouletteWheel && !BallSizeCaptured)
            {
                BallOriginalSize = RouletteBall.GetComponent<RectTransform>().sizeDelta;
                BallSizeCaptured = true;
            }

            //turn off all highligher
            HideSelectorAll();

        }

        /// <summary>
        /// Both rotations use the same rate and direction in world space, so during the idle spin
        /// the ball keeps its angle relative to the wheel.
        /// </summary>
        private void Update()
        {
            if (RouletteRotateAlways)
            {
                RouletteBall.transform.Rotate(0, 0, -50 * Time.deltaTime, Space.World);
                transform.transform.Rotate(0, 0, -50 * Time.deltaTime, Space.World);
            }
        }

        /// <summary>
        /// Takes the result, multiplier and draw time from the shared runtime data and starts the animation.
        /// With a null or empty result it reports an error through the listener and does not spin.
        /// </summary>
        public void StartSpin()
        {
            // These values are copied before the empty check, so even a rejected spin replaces the
            // previous Result, Multiply and Drawtime.
            Result = Static_RuntimeVariable.Result_Data.Result;
            Multiply = Static_RuntimeVariable.Result_Data.JackpotMultiply;
            Drawtime = Static_RuntimeVariable.Draw_Data.DrawTime;

            if (string.IsNullOrEmpty(Result))
            {
                _IsSpin = false;
                EventCompleteListener.Event_OnNoResultFoundError();
                Debug.Log("No pre result");
                return;
            }

            // The timer is cleared and the flag set before the coroutine starts, because the loop
            // tests both from its first frame.
            timer = 0;
            _IsSpin = true;

            if (wheelStyle == WheelStyle.RouletteWheel)
            {
                if (RltPreviewBoard != null)
                {
                    RltPreviewBoard.HidePreview();
                }
                // Stops the idle spin so Update does not rotate the ball and wheel on top of the
                // eased animation.
                RouletteRotateAlways = false;
                RouletteBall.gameObject.SetActive(true);
                // The ball is reset to full size first, so the shrink below starts from
                // BallOriginalSize even after a previous reduced pose.
                RouletteBall.GetComponent<RectTransform>().sizeDelta = BallOriginalSize;

                // The shrink lasts as long as the spin. If an earlier scale is still running, this
                // call exits at once and does nothing.
                StartCoroutine(scaleOverTime(RouletteBall, BallOriginalSize - new Vector2(0, HeightReduceRltBall), RotationTime));
            }

            if (wheelStyle == WheelStyle.SplitSlot || wheelStyle == WheelStyle.IndividualSlot)
            {
                if (RltPreviewBoard != null)
                {
                    RltPreviewBoard.HidePreview();
                }
            }

            // Clears the text and the shown flags, so each ShowSelector call can fire once again
            // during this spin.
            HideSelectorAll();
            StartCoroutine(RotateWheelAnimation());
        }

        /// <summary>
        /// Acts only for the roulette style: it hides the preview, stops the idle spin and
        /// deactivates the ball; any other style is left untouched.
        /// </summary>
        public void HideRouletteBall()
        {
            if (wheelStyle == WheelStyle.RouletteWheel)
            {
                if (RltPreviewBoard != null)
                {
                    RltPreviewBoard.HidePreview();
                }
                RouletteRotateAlways = false;
                RouletteBall.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Guard that lets only one scaleOverTime run at a time; OnEnable clears it.
        /// </summary>
        bool isScaling = false;
        Vector2 BallOriginalSize;
        bool BallSizeCaptured = false;
        /// <summary>
        /// Each frame sets the size by lerping from BallOriginalSize, not from the object's current
        /// size, toward toScale. On the last frame the counter can pass duration, so the curve is
        /// sampled slightly beyond 1.
        /// </summary>
        IEnumerator scaleOverTime(GameObject objectToScale, Vector2 toScale, float duration)
        {
            //Make sure there is only one instance of this function running
            if (isScaling)
            {
                yield break; ///exit if this is still running
            }
            isScaling = true;

            float counter = 0;

            while (counter < duration)
            {
                counter += Time.deltaTime;
                objectToScale.GetComponent<RectTransform>().sizeDelta = Vector2.Lerp(BallOriginalSize, toScale, RltBallAnimation.Evaluate(counter / duration));
                yield return null;
            }

            isScaling = false;
        }

        /// <summary>
        /// Runs in two phases: one switch fixes start values and stop offsets for every wheel or
        /// reel, then a per-frame loop applies the eased offsets. Afterward it fires the completion
        /// event, shows the preview and switches the sound.
        /// </summary>
        private IEnumerator RotateWheelAnimation()
        {
            audioSource.PlayOneShot(MainAudioClip);

            float startAngle = 0;
            float stopAngle = 0;
            float StartAngleSecondWheel = 0;
            float StopAngleSecondWheel = 0;
            float StartAngleThirdWheel = 0;
            float StartAngleForthWheel = 0;
            float StopAngleThirdWheel = 0;
            float StopAngleForthWheel = 0;

            switch (wheelStyle)
            {
                case WheelStyle.SingleWheel:
                    // The stop value is an offset added to the start angle. Subtracting the start
                    // cancels it, so the final angle is RotateTotalAngle + _resultAngle. For
                    // example, start 30, result 72 and total 3600 give an offset of 3642, a final
                    // angle of 3672, and a rest at 72 degrees.
                    startAngle = transform.eulerAngles.z;
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, Result, WheelPosition.Single);
                    stopAngle = RotateTotalAngle - startAngle + _resultAngle;
                    break;
                case WheelStyle.DoubleWheel:
                    startAngle = transform.eulerAngles.z;
                    StartAngleSecondWheel = SecondWheel.transform.eulerAngles.z;
                    // Every character but the last goes to this wheel with WheelPosition.Double,
                    // and the last character goes to SecondWheel; "47" becomes "4" and "7".
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, Result.Substring(0, Result.Length - 1), WheelPosition.Double);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, Result.Substring(Result.Length - 1, 1), WheelPosition.Single);
                    stopAngle = RotateTotalAngle - startAngle + _resultAngle;
                    // Negated, so the second wheel turns the other way. Its final angle is start +
                    // offset = _resultAngleSecond - RotateTotalAngle, which is the same resting
                    // angle as the result.
                    StopAngleSecondWheel = -(RotateTotalAngle + StartAngleSecondWheel - _resultAngleSecond);
                    break;


                case WheelStyle.TripleWheel:
                    startAngle = transform.eulerAngles.z;
                    StartAngleSecondWheel = SecondWheel.transform.eulerAngles.z;
                    StartAngleThirdWheel = ThirdWheel.transform.eulerAngles.z;
                    // One character per wheel, from the outer Triple position inward. A result
                    // shorter than three characters makes Substring throw
                    // ArgumentOutOfRangeException.
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, Result.Substring(0, 1), WheelPosition.Triple);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, Result.Substring(1, 1), WheelPosition.Double);
                    _resultAngleThird = Static_ResultList.GetWheelAngle(WheelType, Result.Substring(2, 1), WheelPosition.Single);
                    stopAngle = RotateTotalAngle - startAngle + _resultAngle;
                    StopAngleSecondWheel = -(RotateTotalAngle + StartAngleSecondWheel - _resultAngleSecond);
                    StopAngleThirdWheel = RotateTotalAngle - StartAngleThirdWheel + _resultAngleThird;
                    break;
                case WheelStyle.RouletteWheel:
                    // Here the ball is the first rotating object and this transform is the second;
                    // the ball lands on the looked-up angle.
                    startAngle = RouletteBall.transform.eulerAngles.z;
                    StartAngleSecondWheel = transform.eulerAngles.z;
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, Result, WheelPosition.Single);
                    _resultAngleSecond = 360;
                    stopAngle = RotateTotalAngle - startAngle + _resultAngle;
                    // With NoOfRotation 10, the wheel's final angle is 360 - 180 × 10 = -1440, a
                    // whole number of turns, so it rests at 0 as in SetLastResult. An odd count
                    // would leave it at 180.
                    StopAngleSecondWheel = -((360 / 2) * NoOfRotation + StartAngleSecondWheel - _resultAngleSecond);
                    break;
                case WheelStyle.IndividualSlot:
                    // Reels are snapped below their rest position before animating. With
                    // SlotImageLength 100 and NoOfRotation 10 they start at -500, travel 900 plus
                    // the offset, and end at 400 plus the offset, which is exactly the pose
                    // SetLastResult uses.
                    startAngle = SlotImageLength * NoOfRotation / 2 * -1;
                    StartAngleSecondWheel = startAngle;
                    StartAngleThirdWheel = startAngle;

                    SlotRotate1.transform.localPosition = new Vector2(SlotRotate1.transform.localPosition.x, startAngle);
                    if (SlotRotate2 != null)
                    {
                        SlotRotate2.transform.localPosition = new Vector2(SlotRotate2.transform.localPosition.x, StartAngleSecondWheel);
                    }
                    if (SlotRotateX != null)
                    {
                        SlotRotateX.transform.localPosition = new Vector2(SlotRotateX.transform.localPosition.x, StartAngleThirdWheel);
                    }

                    // Both of the first two reels look up the whole Result, so they show the same
                    // symbol; the third looks up the multiplier.
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, Result, WheelPosition.Single);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, Result, WheelPosition.Single);
                    _resultAngleThird = Static_ResultList.GetWheelAngle(WheelType, Multiply, WheelPosition.Single);
                    stopAngle = SlotImageLength * (NoOfRotation - 1) + _resultAngle;
                    StopAngleSecondWheel = SlotImageLength * (NoOfRotation - 1) + _resultAngleSecond;

                    StopAngleThirdWheel = SlotImageLength * (NoOfRotation - 1) + _resultAngleThird;
                    break;
                case WheelStyle.SplitSlot:
                    startAngle = SlotImageLength * NoOfRotation / 2 * -1;
                    StartAngleSecondWheel = startAngle;
                    StartAngleThirdWheel = startAngle;

                    SlotRotate1.transform.localPosition = new Vector2(SlotRotate1.transform.localPosition.x, startAngle);
                    if (SlotRotate2 != null)
                    {
                        SlotRotate2.transform.localPosition = new Vector2(SlotRotate2.transform.localPosition.x, StartAngleSecondWheel);
                    }
                    if (SlotRotateX != null)
                    {
                        SlotRotateX.transform.localPosition = new Vector2(SlotRotateX.transform.localPosition.x, StartAngleThirdWheel);
                    }

                    // The first two characters go to reel 1 and the next two to reel 2, so Result
                    // needs at least four characters.
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, Result.Substring(0, 2), WheelPosition.Single);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, Result.Substring(2, 2), WheelPosition.Single);
                    _resultAngleThird = Static_ResultList.GetWheelAngle(WheelType, Multiply, WheelPosition.Single);
                    stopAngle = SlotImageLength * (NoOfRotation - 1) + _resultAngle;
                    StopAngleSecondWheel = SlotImageLength * (NoOfRotation - 1) + _resultAngleSecond;

                    StopAngleThirdWheel = SlotImageLength * (NoOfRotation - 1) + _resultAngleThird;
                    break;
                case WheelStyle.FourSlot:
                    startAngle = SlotImageLength * NoOfRotation / 2 * -1;
                    StartAngleSecondWheel = startAngle;
                    StartAngleThirdWheel = startAngle;
                    StartAngleForthWheel = startAngle;

                    SlotRotate1.transform.localPosition = new Vector2(SlotRotate1.transform.localPosition.x, startAngle);
                    if (SlotRotate2 != null)
                    {
                        SlotRotate2.transform.localPosition = new Vector2(SlotRotate2.transform.localPosition.x, StartAngleSecondWheel);
                    }
                    if (SlotRotate3 != null)
                    {
                        SlotRotate3.transform.localPosition = new Vector2(SlotRotate3.transform.localPosition.x, StartAngleThirdWheel);
                    }
                    if (SlotRotateX != null)
                    {
                        SlotRotateX.transform.localPosition = new Vector2(SlotRotateX.transform.localPosition.x, StartAngleForthWheel);
                    }

                    // Each of the first three dash-separated parts contributes its second
                    // character. For example, "X1-Y2-Z3" gives "1", "2" and "3". Fewer parts, or a
                    // part shorter than two characters, throws IndexOutOfRangeException.
                    string[] resultList = Result.Split('-');
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, resultList[0][1].ToString(), WheelPosition.Single);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, resultList[1][1].ToString(), WheelPosition.Single);
                    _resultAngleThird = Static_ResultList.GetWheelAngle(WheelType, resultList[2][1].ToString(), WheelPosition.Single);
                    _resultAngleForth = Static_ResultList.GetWheelAngle(WheelType, Multiply, WheelPosition.Single);

                    stopAngle = SlotImageLength * (NoOfRotation - 1) + _resultAngle;
                    StopAngleSecondWheel = SlotImageLength * (NoOfRotation - 1) + _resultAngleSecond;
                    StopAngleThirdWheel = SlotImageLength * (NoOfRotation - 1) + _resultAngleThird;
                    StopAngleForthWheel = SlotImageLength * (NoOfRotation - 1) + _resultAngleForth;
                    break;
            }

            timer = 0;

            // The timer is advanced at the top of the body, so the final pass sees timer at or
            // past RotationTime. That pass is the only one on which the end-of-spin highlight
            // checks can succeed.
            while (_IsSpin & timer < RotationTime)
            {
                timer += Time.deltaTime;
                switch (wheelStyle)
                {
                    case WheelStyle.SingleWheel:
                        float animateStep = stopAngle * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        transform.eulerAngles = new Vector3(0, 0, startAngle + animateStep);

                        if (timer >= RotationTime && !bool_ShowHighlighter_1)
                        {
                            ShowSelector_1(Result, wheelStyle);
                        }

                        break;

                    case WheelStyle.DoubleWheel:
                        // The outer wheel eases over RotationTime_3, three seconds with the
                        // defaults, so it settles and gets highlight 2 before SecondWheel finishes
                        // at the full time and gets highlight 1.
                        float animateStep_2 = stopAngle * WheelAnimationCurve.Evaluate(timer / RotationTime_3);
                        transform.eulerAngles = new Vector3(0, 0, startAngle + animateStep_2);

                        float animateStepSecond = StopAngleSecondWheel * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        SecondWheel.transform.eulerAngles = new Vector3(0, 0, StartAngleSecondWheel + animateStepSecond);

                        if (timer >= RotationTime_3 && !bool_ShowHighlighter_2)
                        {
                            ShowSelector_2(Result, wheelStyle);
                        }

                        if (timer >= RotationTime && !bool_ShowHighlighter_1)
                        {
                            ShowSelector_1(Result, wheelStyle);
                        }

                        break;

                    case WheelStyle.TripleWheel:
                        // The wheels settle at RotationTime_3, RotationTime_2 and RotationTime,
                        // which is 3, 4 and 5 seconds with the defaults. Highlights 3, 2 and 1
                        // appear in that order.
                        float animateStep_3 = stopAngle * WheelAnimationCurve.Evaluate(timer / RotationTime_3);
                        transform.eulerAngles = new Vector3(0, 0, startAngle + animateStep_3);

                        float animateStepSecond_3 = StopAngleSecondWheel * WheelAnimationCurve.Evaluate(timer / RotationTime_2);
                        SecondWheel.transform.eulerAngles = new Vector3(0, 0, StartAngleSecondWheel + animateStepSecond_3);

                        float animateStepThird = StopAngleThirdWheel * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        ThirdWheel.transform.eulerAngles = new Vector3(0, 0, StartAngleThirdWheel + animateStepThird);

                        if (timer >= RotationTime_3 && !bool_ShowHighlighter_3)
                        {
                            ShowSelector_3(Result, wheelStyle);
                        }

                        if (timer >= RotationTime_2 && !bool_ShowHighlighter_2)
                        {
                            ShowSelector_2(Result, wheelStyle);
                        }

                        if (timer >= RotationTime && !bool_ShowHighlighter_1)
                        {
                            ShowSelector_1(Result, wheelStyle);
                        }

                        break;

                    case WheelStyle.RouletteWheel:
                        float animateStep_4 = stopAngle * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        // Only z changes; x and y are kept from the current rotation.
                        RouletteBall.transform.eulerAngles = new Vector3(RouletteBall.transform.eulerAngles.x, RouletteBall.transform.eulerAngles.y, startAngle + animateStep_4);

                        float animateStepSecond_4 = StopAngleSecondWheel * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, StartAngleSecondWheel + animateStepSecond_4);

                        break;
                    // All reels share the full duration and stop together, each moving from its
                    // start by the eased share of its travel distance.
                    case WheelStyle.IndividualSlot:
                    case WheelStyle.SplitSlot:
                        float animateFirstSlot = stopAngle * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        SlotRotate1.transform.localPosition = new Vector2(SlotRotate1.transform.localPosition.x, startAngle + animateFirstSlot);

                        float animateSecondSlot = StopAngleSecondWheel * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        if (SlotRotate2 != null)
                        {
                            SlotRotate2.transform.localPosition = new Vector2(SlotRotate2.transform.localPosition.x, StartAngleSecondWheel + animateSecondSlot);
                        }
                        float animateThirdSlot = StopAngleThirdWheel * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        if (SlotRotateX != null)
                        {
                            SlotRotateX.transform.localPosition = new Vector2(SlotRotateX.transform.localPosition.x, StartAngleThirdWheel + animateThirdSlot);
                        }
                        break;
                    case WheelStyle.FourSlot:
                        float animateFirst = stopAngle * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        SlotRotate1.transform.localPosition = new Vector2(SlotRotate1.transform.localPosition.x, startAngle + animateFirst);

                        float animateSecond = StopAngleSecondWheel * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        if (SlotRotate2 != null)
                        {
                            SlotRotate2.transform.localPosition = new Vector2(SlotRotate2.transform.localPosition.x, StartAngleSecondWheel + animateSecond);
                        }
                        float animateThird = StopAngleThirdWheel * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        if (SlotRotate3 != null)
                        {
                            SlotRotate3.transform.localPosition = new Vector2(SlotRotate3.transform.localPosition.x, StartAngleThirdWheel + animateThird);
                        }
                        float animateFourth = StopAngleForthWheel * WheelAnimationCurve.Evaluate(timer / RotationTime);
                        if (SlotRotateX != null)
                        {
                            SlotRotateX.transform.localPosition = new Vector2(SlotRotateX.transform.localPosition.x, StartAngleForthWheel + animateFourth);
                        }
                        break;
                }
                yield return 0;
            }
            // Fired as soon as the loop ends, before the preview board and the sounds are updated.
            EventCompleteListener.Event_OnResultSpinCompleted();

            if (wheelStyle == WheelStyle.RouletteWheel)
            {
                // The delayed idle start runs on its own, so the preview and the ball-drop sound
                // below happen without waiting for it.
                StartCoroutine(ExecuteAfterTime(0.5f));

                if (RltPreviewBoard != null)
                {
                    RltPreviewBoard.PreviewResult(Result, Multiply, Drawtime);
                }
            }

            if (wheelStyle == WheelStyle.IndividualSlot || wheelStyle == WheelStyle.SplitSlot)
            {
                if (RltPreviewBoard != null)
                {
                    RltPreviewBoard.PreviewResult(Result, Multiply, Drawtime);
                }
            }

            // Stops the source if it still reports playing, before the roulette ball-drop one-shot
            // is started.
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }

            if (wheelStyle == WheelStyle.RouletteWheel)
            {
                audioSource.PlayOneShot(BallDropSound);
            }

        }

        /// <summary>
        /// Waits the given seconds, then enables the idle rotation in Update.
        /// </summary>
        private IEnumerator ExecuteAfterTime(float time)
        {
            yield return new WaitForSeconds(time);

            RouletteRotateAlways = true;
        }

        /// <summary>
        /// Sets the final pose for a known result without any animation. For roulette it also
        /// updates the preview, shrinks the ball and starts the idle spin at once.
        /// </summary>
        public void SetLastResult(string LastResult, string multiply)
        {
            if (multiply != "N" && !Retailer_Data.ShowJackpot) //if didnt display jackpot on retailer config
            {
                // The replaced value is also the one looked up for the multiplier reel and passed
                // to the preview board.
                multiply = "N";
            }

            switch (wheelStyle)
            {
                case WheelStyle.SingleWheel:
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, LastResult, WheelPosition.Single);
                    // Wheels are set straight to the result angle; no extra turns are needed
                    // because nothing animates.
                    transform.eulerAngles = new Vector3(0, 0, _resultAngle);

                    break;

                case WheelStyle.DoubleWheel:
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, LastResult.Substring(0, LastResult.Length - 1), WheelPosition.Double);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, LastResult.Substring(LastResult.Length - 1, 1), WheelPosition.Single);
                    transform.eulerAngles = new Vector3(0, 0, _resultAngle);
                    SecondWheel.transform.eulerAngles = new Vector3(0, 0, _resultAngleSecond);

                    break;

                case WheelStyle.TripleWheel:
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, LastResult.Substring(0, 1), WheelPosition.Triple);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, LastResult.Substring(1, 1), WheelPosition.Double);
                    _resultAngleThird = Static_ResultList.GetWheelAngle(WheelType, LastResult.Substring(2, 1), WheelPosition.Single);
                    transform.eulerAngles = new Vector3(0, 0, _resultAngle);
                    SecondWheel.transform.eulerAngles = new Vector3(0, 0, _resultAngleSecond);
                    ThirdWheel.transform.eulerAngles = new Vector3(0, 0, _resultAngleThird);

                    break;
                case WheelStyle.RouletteWheel:
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, LastResult, WheelPosition.Single);
                    RouletteBall.transform.eulerAngles = new Vector3(RouletteBall.transform.eulerAngles.x, RouletteBall.transform.eulerAngles.y, _resultAngle);

                    //move wheel back to 0,0
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);

                    break;
                case WheelStyle.IndividualSlot:
                    // With SlotImageLength 100 and NoOfRotation 10 this gives 500 - 100 = 400, the
                    // same base on which a spin's reels come to rest.
                    float defaultPosition = ((SlotImageLength * NoOfRotation) / 2) - SlotImageLength; //half of image height * visible image in spin window

                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, LastResult, WheelPosition.Single);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, multiply, WheelPosition.Single);

                    if (SlotRotate1 != null)
                    {
                        SlotRotate1.transform.localPosition = new Vector2(SlotRotate1.transform.localPosition.x, defaultPosition + _resultAngle);
                    }
                    if (SlotRotate2 != null)
                    {
                        // As in the spin, reel 2 gets the same offset as reel 1.
                        SlotRotate2.transform.localPosition = new Vector2(SlotRotate2.transform.localPosition.x, defaultPosition + _resultAngle);
                    }
                    if (SlotRotateX != null)
                    {
                        SlotRotateX.transform.localPosition = new Vector2(SlotRotateX.transform.localPosition.x, defaultPosition + _resultAngleSecond);
                    }
                    break;
                case WheelStyle.SplitSlot:
                    float defaultPosition_2 = ((SlotImageLength * NoOfRotation) / 2) - SlotImageLength; //half of image height * visible image in spin window

                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, LastResult.Substring(0, 2), WheelPosition.Single);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, LastResult.Substring(2, 2), WheelPosition.Single);
                    _resultAngleThird = Static_ResultList.GetWheelAngle(WheelType, multiply, WheelPosition.Single);

                    if (SlotRotate1 != null)
                    {
                        SlotRotate1.transform.localPosition = new Vector2(SlotRotate1.transform.localPosition.x, defaultPosition_2 + _resultAngle);
                    }
                    if (SlotRotate2 != null)
                    {
                        SlotRotate2.transform.localPosition = new Vector2(SlotRotate2.transform.localPosition.x, defaultPosition_2 + _resultAngleSecond);
                    }
                    if (SlotRotateX != null)
                    {
                        SlotRotateX.transform.localPosition = new Vector2(SlotRotateX.transform.localPosition.x, defaultPosition_2 + _resultAngleThird);
                    }
                    break;
                case WheelStyle.FourSlot:
                    float defaultPosition_4 = ((SlotImageLength * NoOfRotation) / 2) - SlotImageLength; //half of image height * visible image in spin window

                    // Uses the same split rule as the spin: the second character of each of the
                    // first three parts.
                    string[] resultList = LastResult.Split('-');
                    _resultAngle = Static_ResultList.GetWheelAngle(WheelType, resultList[0][1].ToString(), WheelPosition.Single);
                    _resultAngleSecond = Static_ResultList.GetWheelAngle(WheelType, resultList[1][1].ToString(), WheelPosition.Single);
                    _resultAngleThird = Static_ResultList.GetWheelAngle(WheelType, resultList[2][1].ToString(), WheelPosition.Single);
                    _resultAngleForth = Static_ResultList.GetWheelAngle(WheelType, multiply, WheelPosition.Single);

                    if (SlotRotate1 != null)
                    {
                        SlotRotate1.transform.localPosition = new Vector2(SlotRotate1.transform.localPosition.x, defaultPosition_4 + _resultAngle);
                    }
                    if (SlotRotate2 != null)
                    {
                        SlotRotate2.transform.localPosition = new Vector2(SlotRotate2.transform.localPosition.x, defaultPosition_4 + _resultAngleSecond);
                    }
                    if (SlotRotate3 != null)
                    {
                        SlotRotate3.transform.localPosition = new Vector2(SlotRotate3.transform.localPosition.x, defaultPosition_4 + _resultAngleThird);
                    }
                    if (SlotRotateX != null)
                    {
                        SlotRotateX.transform.localPosition = new Vector2(SlotRotateX.transform.localPosition.x, defaultPosition_4 + _resultAngleForth);
                    }
                    break;
            }

            if (wheelStyle == WheelStyle.RouletteWheel)
            {
                if (RltPreviewBoard != null)
                {
                    RltPreviewBoard.PreviewResult(LastResult, multiply, Drawtime);
                }
                // The reduced size is measured from the size captured at the first enable,
                // matching where the spin's shrink ends.
                RouletteBall.GetComponent<RectTransform>().sizeDelta = BallOriginalSize - new Vector2(0, HeightReduceRltBall);
                RouletteRotateAlways = true;
            }

            if (wheelStyle == WheelStyle.SplitSlot || wheelStyle == WheelStyle.IndividualSlot)
            {
                if (RltPreviewBoard != null)
                {
                    RltPreviewBoard.PreviewResult(LastResult, multiply, Drawtime);
                }
            }
        }

        /// <summary>
        /// Set in OnEnable from NoOfRotation; the wheel and roulette stop values add it.
        /// </summary>
        private float RotateTotalAngle;

        #region RESULT HIGHLIGHT
        /// <summary>
        /// For the triple style, T3 shows the first character, T2 the second and T1 the third. For
        /// the double style, T2 shows index 0 and T1 index 1.
        /// </summary>
        [SerializeField] public Text ResultHighlight_T1;
        [SerializeField] public Text ResultHighlight_T2;
        [SerializeField] public Text ResultHighlight_T3;

        [SerializeField] public Image ResultHighlight_Bg1;
        [SerializeField] public Image ResultHighlight_Bg2;
        [SerializeField] public Image ResultHighlight_Bg3;

        /// <summary>
        /// Each flag makes its selector fire at most once per spin; HideSelectorAll resets all
        /// three.
        /// </summary>
        bool bool_ShowHighlighter_1;
        bool bool_ShowHighlighter_2;
        bool bool_ShowHighlighter_3;

        /// <summary>
        /// Null-safe for each label and background, so a layout may omit any of them.
        /// </summary>
        private void HideSelectorAll()
        {
            if (ResultHighlight_T1 != null) { ResultHighlight_T1.text = string.Empty; }
            if (ResultHighlight_T2 != null) { ResultHighlight_T2.text = string.Empty; }
            if (ResultHighlight_T3 != null) { ResultHighlight_T3.text = string.Empty; }

            if (ResultHighlight_Bg1 != null) { ResultHighlight_Bg1.enabled = false; }
            if (ResultHighlight_Bg2 != null) { ResultHighlight_Bg2.enabled = false; }
            if (ResultHighlight_Bg3 != null) { ResultHighlight_Bg3.enabled = false; }

            bool_ShowHighlighter_1 = false;
            bool_ShowHighlighter_2 = false;
            bool_ShowHighlighter_3 = false;
        }

        /// <summary>
        /// Returns early once shown, because the loop may reach its condition again on later
        /// frames. Styles without a branch here set no text but still show the background.
        /// </summary>
        private void ShowSelector_1(string result, WheelStyle wheelStyle)
        {
            if (bool_ShowHighlighter_1)
            {
                return;
            }

            bool_ShowHighlighter_1 = true;

            if (wheelStyle == WheelStyle.SingleWheel) { if (ResultHighlight_T1 != null) { ResultHighlight_T1.text = result; } }
            if (wheelStyle == WheelStyle.DoubleWheel) { if (ResultHighlight_T1 != null) { ResultHighlight_T1.text = result.Substring(1, 1); } }
            if (wheelStyle == WheelStyle.TripleWheel) { if (ResultHighlight_T1 != null) { ResultHighlight_T1.text = result.Substring(2, 1); } }

            if (ResultHighlight_Bg1 != null) { ResultHighlight_Bg1.enabled = true; }
        }

        /// <summary>
        /// Only the double and triple styles set text; for double it is the first character, for
        /// triple the second.
        /// </summary>
        private void ShowSelector_2(string result, WheelStyle wheelStyle)
        {
            if (bool_ShowHighlighter_2)
            {
                return;
            }

            bool_ShowHighlighter_2 = true;

            if (wheelStyle == WheelStyle.DoubleWheel) { if (ResultHighlight_T2 != null) { ResultHighlight_T2.text = result.Substring(0, 1); } }
            if (wheelStyle == WheelStyle.TripleWheel) { if (ResultHighlight_T2 != null) { ResultHighlight_T2.text = result.Substring(1, 1); } }

            if (ResultHighlight_Bg2 != null) { ResultHighlight_Bg2.enabled = true; }
        }

        /// <summary>
        /// Only the triple style sets text, its first character, which belongs to the outer wheel
        /// that stops first.
        /// </summary>
        private void ShowSelector_3(string result, WheelStyle wheelStyle)
        {
            if (bool_ShowHighlighter_3)
            {
                return;
            }

            bool_ShowHighlighter_3 = true;

            if (wheelStyle == WheelStyle.TripleWheel) { if (ResultHighlight_T3 != null) { ResultHighlight_T3.text = result.Substring(0, 1); } }

            if (ResultHighlight_Bg3 != null) { ResultHighlight_Bg3.enabled = true; }
        }
        #endregion
    }
}
