using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bar filled by where Current stands between Minimum and Maximum.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    [SerializeField] public Image Fill;
    public int Minimum;
    public int Maximum;
    public int Current;

    void Update()
    {
        if (Maximum > Minimum)
            Fill.fillAmount = Mathf.Clamp01((float)(Current - Minimum) / (Maximum - Minimum));
    }
}
