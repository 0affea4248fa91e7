using System.Collections;
using Assets.scripts.Games;
using Static;
using UnityEngine;

/// <summary>
/// The horse race of a draw: StartRace shows the window, resets the finish line's capture and
/// sends every horse to FinishX; the horse whose Item is the draw's result arrives first (after
/// RaceSeconds), the others up to 2 s later. When the scene has no wheel to end the draw,
/// EventCompleteListener is set and is told when the winner arrives.
/// </summary>
public class HorseRace : MonoBehaviour
{
    [SerializeField] public Horses[] HorseList;
    [SerializeField] public HorseFinishCapture FinishLine;
    [SerializeField] public float FinishX;
    [SerializeField] public float RaceSeconds = 5;
    [SerializeField] public GameEventHandler EventCompleteListener;

    static readonly System.Random random = new System.Random();

    public void StartRace()
    {
        gameObject.SetActive(true);
        if (FinishLine != null)
            FinishLine.ResetPreview();
        var result = Static_RuntimeVariable.Result_Data != null ? Static_RuntimeVariable.Result_Data.Result : null;
        foreach (var horse in HorseList)
            horse.Run(FinishX, horse.Item == result ? RaceSeconds : RaceSeconds + 0.5f + (float)random.NextDouble() * 1.5f);
        if (EventCompleteListener != null)
            StartCoroutine(EndRace(result));
    }

    IEnumerator EndRace(string result)
    {
        yield return new WaitForSeconds(RaceSeconds);
        if (string.IsNullOrEmpty(result))
            EventCompleteListener.Event_OnNoResultFoundError();
        else
            EventCompleteListener.Event_OnResultSpinCompleted();
    }
}
