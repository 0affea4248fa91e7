using System;
using Static;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Board showing the last result: the number (in its roulette colour on roulette games), the
/// jackpot multiplier when there is one and the draw time.
/// </summary>
public class RoulettePreview : MonoBehaviour
{
    [SerializeField] public Text txtResult;
    [SerializeField] public Text txtMultiply;
    [SerializeField] public Text txtDrawTime;

    public void PreviewResult(string result, string multiply, DateTime drawTime)
    {
        var gameType = Static_RuntimeVariable.SelectedGameType;
        txtResult.text = result;
        if (gameType == GameType.Amerikan_Roulette || gameType == GameType.European_Roulette || gameType == GameType.Mini_Roulette || gameType == GameType.RouletteSpin)
            txtResult.color = Static_Function.RouletteColorByResult(result, gameType == GameType.Mini_Roulette);
        txtMultiply.text = multiply == "N" ? string.Empty : multiply;
        txtDrawTime.text = drawTime.ToString("hh:mm tt");
        gameObject.SetActive(true);
    }

    public void HidePreview()
    {
        gameObject.SetActive(false);
    }
}
