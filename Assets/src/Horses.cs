using System.Collections;
using UnityEngine;

/// <summary>
/// One runner of the horse race; Item is the result it stands for. Run takes it from where it
/// started to the finish (local x) in the given seconds, its Animator's "Run" on meanwhile.
/// </summary>
public class Horses : MonoBehaviour
{
    [SerializeField] public string Item;
    [SerializeField] public Animator HorseAnimator;
    Vector3 startPosition;
    bool started;

    public void Run(float finishX, float seconds)
    {
        // The first race finds the horse at its start.
        if (!started)
            startPosition = transform.localPosition;
        started = true;
        StopAllCoroutines();
        StartCoroutine(RunTo(finishX, seconds));
    }

    IEnumerator RunTo(float finishX, float seconds)
    {
        if (HorseAnimator != null)
            HorseAnimator.SetBool("Run", true);
        float timer = 0;
        while (timer < seconds)
        {
            timer += Time.deltaTime;
            transform.localPosition = new Vector3(startPosition.x + (finishX - startPosition.x) * Mathf.Clamp01(timer / seconds), startPosition.y, startPosition.z);
            yield return null;
        }
        if (HorseAnimator != null)
            HorseAnimator.SetBool("Run", false);
    }
}
