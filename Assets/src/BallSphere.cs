/*
 * Update turns Ball about the world z axis on every frame while RotateBall is set; StartSpin and
 * StopSpin set that flag and the animator's Spin bool together, and StopSpin then fills the faces
 * through SetLastResult.
 */
using Static;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result ball: turns while RotateBall is on (StartSpin to StopSpin), shows the result and the
/// jackpot multiplier on its face, and plays the win, big-win and fire animations.
/// </summary>
public class BallSphere : MonoBehaviour
{
    [SerializeField] public GameObject Ball;
    [SerializeField] public Text txtResult;
    [SerializeField] public Text txtMultiply;
    [SerializeField] public Animator BallAnimator;
    [SerializeField] public float RotateSpeed = 360;

    [HideInInspector] public bool RotateBall;

    void Update()
    {
        // The step scales with deltaTime, so at the default 360 the ball makes one full turn a
        // second whatever the frame rate.
        if (RotateBall)
            Ball.transform.Rotate(0, 0, -RotateSpeed * Time.deltaTime, Space.World);
    }

    public void StartSpin()
    {
        RotateBall = true;
        if (BallAnimator != null)
            BallAnimator.SetBool("Spin", true);
    }

    public void StopSpin(string result, string multiply)
    {
        RotateBall = false;
        if (BallAnimator != null)
            BallAnimator.SetBool("Spin", false);
        SetLastResult(result, multiply);
    }

    public void SetLastResult(string result, string multiply)
    {
        txtResult.text = result;
        // The multiplier stays blank for "N", null or empty, or when ShowJackpot is off. Any other
        // value shows as given, and only then is Retailer_Data read, so it must be set.
        txtMultiply.text = multiply == "N" || string.IsNullOrEmpty(multiply) || !Static_RuntimeVariable.Retailer_Data.ShowJackpot ? string.Empty : multiply;
    }

    public void ClearResult()
    {
        txtResult.text = string.Empty;
        txtMultiply.text = string.Empty;
    }

    public void Animate_Win() { Trigger("Win"); }

    public void Animate_BigWin() { Trigger("BigWin"); }

    public void Animate_Fire() { Trigger("Fire"); }

    void Trigger(string name)
    {
        // With no Animator the triggers are skipped, but the ball still turns through Update.
        if (BallAnimator != null)
            BallAnimator.SetTrigger(name);
    }
}
