using System.Collections;
using Assets.scripts.Games;
using Static;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The card deal of the LCard manual-spin game: StartDeal lays the played card, waits DealSeconds
/// and for the result that the ticket post brings (Result_Data), shows it and tells
/// EventCompleteListener; ResetCards clears the table once chips are placed again.
/// </summary>
public class LCardDeal : MonoBehaviour
{
    [SerializeField] public Text txtPlayedCard;
    [SerializeField] public Text txtResultCard;
    [SerializeField] public Animator DealAnimator;
    [SerializeField] public float DealSeconds = 2;
    [SerializeField] public GameEventHandler EventCompleteListener;

    public bool IsReset { get; private set; }

    public void StartDeal(string item)
    {
        IsReset = false;
        txtPlayedCard.text = item;
        txtResultCard.text = string.Empty;
        if (DealAnimator != null)
            DealAnimator.SetTrigger("Deal");
        StartCoroutine(Deal());
    }

    IEnumerator Deal()
    {
        yield return new WaitForSeconds(DealSeconds);
        // The caller empties Result_Data before posting; the post's answer fills it.
        float waited = 0;
        while (Static_RuntimeVariable.Result_Data == null && waited < Static_ServiceVariable.ServiceRequestTimeout)
        {
            waited += Time.deltaTime;
            yield return null;
        }
        var result = Static_RuntimeVariable.Result_Data;
        if (result == null || string.IsNullOrEmpty(result.Result))
        {
            EventCompleteListener.Event_OnNoResultFoundError();
            yield break;
        }
        txtResultCard.text = result.Result;
        if (DealAnimator != null)
            DealAnimator.SetTrigger("Show");
        EventCompleteListener.Event_OnResultSpinCompleted();
    }

    public void ResetCards()
    {
        IsReset = true;
        txtPlayedCard.text = string.Empty;
        txtResultCard.text = string.Empty;
    }
}
