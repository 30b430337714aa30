using Static;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the last roulette result: the number in its colour, its draw time and multiplier.
/// </summary>
public class RoulettePreview : MonoBehaviour
{
    [SerializeField]
    private Text ResultText;

    [SerializeField]
    private Text DrawTimeText;

    [SerializeField]
    private Text MultiplyText;

    public void PreviewResult(string result, string multiply, DateTime drawTime)
    {
        ResultText.text = result;
        ResultText.color = Static_Function.RouletteColorByResult(result, false, true);
        DrawTimeText.text = drawTime.ToString("hh:mm tt");
        MultiplyText.text = (multiply == "N" || string.IsNullOrEmpty(multiply) || !Static_RuntimeVariable.Retailer_Data.ShowJackpot) ? string.Empty : multiply;
    }
}
