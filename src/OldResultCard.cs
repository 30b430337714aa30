/*
 * Shows one past draw result for the configured gameType. ShowResult hides the card for an empty
 * result and otherwise fills in the draw time and multiplier. It then renders the result as plain
 * text, coloured text, or a sprite chosen by the result's position in that game's result list.
 * Start sets the background visibility and, for the current-result card, an Animator flag.
 */
using Static;
using UnityEngine;
using UnityEngine.UI;

public class OldResultCard : MonoBehaviour
{
    #region Property

    [SerializeField]
    public Sprite[] resultImages = null;
    [SerializeField]
    public Image imgResult = null;
    [SerializeField]
    public Text txtDrawTime = null;
    [SerializeField]
    public Text txtMultiply = null;
    [SerializeField]
    public bool CurrentResult = false;
    [SerializeField]
    public Text ResultText = null;
    [SerializeField]
    public Text ResultTextHorse = null;
    [SerializeField]
    public bool ShowBackground = false;

    private string Result;
    private string DrawTime;
    private string Multiply;
    /// <summary>
    /// Chooses the branch of ShowResult that renders the result; a type with no case there only
    /// gets its draw time and multiplier.
    /// </summary>
    public GameType gameType;

    #region LC12 Only

    [SerializeField]
    public Sprite[] resultImagesAonther = null;
    [SerializeField]
    public Image imgResultAnother = null;
    [SerializeField]
    public Text ResultText2 = null;
    [SerializeField]
    public Text ResultText3 = null;

    #endregion LC12 Only

    #endregion Property

    #region Public Function/s

    public void Start()
    {
        // The background Image is optional; when present, its visibility follows ShowBackground.
        Image img = this.GetComponent<Image>();
        if (img != null)
        {
            img.enabled = this.ShowBackground;
        }
        if (CurrentResult)
        {
            // Only set when CurrentResult is true; in that case the card needs an Animator with a
            // CurrentResult bool parameter.
            GetComponent<Animator>().SetBool("CurrentResult", true);
        }
    }

    public void ShowResult(string _Result, string _DrawTime, string _Multiply)
    {
        Result = _Result;
        DrawTime = _DrawTime;
        Multiply = _Multiply;

        // A null or empty result deactivates the card and returns before any text is touched.
        if (string.IsNullOrEmpty(Result))
        {
            this.gameObject.SetActive(false);
            return;
        }
        else
        {
            this.gameObject.SetActive(true);
        }

        txtDrawTime.text = DrawTime;

        // The multiplier is blanked when it is "N", empty, or the retailer has ShowJackpot off;
        // otherwise a value such as "3" is shown unchanged.
        if (Multiply == "N" || string.IsNullOrEmpty(Multiply) || !Static_RuntimeVariable.Retailer_Data.ShowJackpot)
        {
            txtMultiply.text = "";
        }
        else
        {
            txtMultiply.text = Multiply;
        }

        switch (gameType)
        {
            case GameType.Spin_to_Win:
            case GameType.Spin2WinTwist:
                ResultText.text = Result;
                break;

            case GameType.Andar_Bahar:
            case GameType.DoubleTwist:
                // Shows the full result, then its second character on the next line: "AB" gives
                // "AB" and then "B", so the result needs at least two characters.
                ResultText.text = _Result + System.Environment.NewLine + _Result[1];
                break;

            case GameType.Triple_Chance:
            case GameType.TripleTwist:
                ResultText.text = Result;
                // Substring(1, 2) takes the second and third characters and Substring(2, 1) the
                // third: "123" gives "23" and "3", so results need three characters.
                ResultText2.text = Result.Substring(1, 2);
                ResultText3.text = Result.Substring(2, 1);
                break;

            case GameType.Amerikan_Roulette:
            case GameType.European_Roulette:
                ResultText.text = _Result;
                // Both full roulette wheels use the shared colouring helper; mini roulette passes
                // the other flag combination.
                ResultText.color = Static_Function.RouletteColorByResult(_Result, false, true);
                break;

            case GameType.Mini_Roulette:
                ResultText.text = _Result;
                ResultText.color = Static_Function.RouletteColorByResult(_Result, true, false);
                break;

            case GameType.Card_Joker:
                // The result's position in the matching ResultList picks the sprite, so
                // resultImages must be ordered like that list.
                imgResult.sprite = resultImages[Static_ResultList.ResultList_12.IndexOf(Result)];
                break;

            case GameType.Card_16:
            case GameType.Card16Twist:
                imgResult.sprite = resultImages[Static_ResultList.ResultList_16.IndexOf(Result)];
                break;

            case GameType.Card_24:
                imgResult.sprite = resultImages[Static_ResultList.ResultList_24.IndexOf(Result)];
                break;

            case GameType.Card_12Twist:
                imgResult.sprite = resultImages[Static_ResultList.ResultList_12Twist.IndexOf(Result)];
                break;

            case GameType.Card52:
                imgResult.sprite = resultImages[Static_ResultList.ResultList_52.IndexOf(Result)];
                break;

            case GameType.LC10:
                imgResult.sprite = resultImages[Static_ResultList.ResultList_LC10.IndexOf(Result)];
                ResultText.text = _Result;
                break;

            case GameType.LC12:
                imgResult.sprite = resultImages[Static_ResultList.ResultList_LC12.IndexOf(Result)];
                ResultText.text = _Result;
                break;

            case GameType.Card120:
                ResultText.text = _Result;
                break;

            case GameType.LCHorse:
                imgResult.sprite = resultImages[Static_ResultList.ResultList_LCHR.IndexOf(Result)];
                ResultText.text = _Result;
                // LCHorse also shows the horse name and a text colour, both derived from the
                // result.
                ResultTextHorse.text = Static_Function.GetHorseNameByResult(_Result);
                ResultText.color = Static_Function.LCHorseColorByResult(_Result);
                break;

            case GameType.FunAB:
                // FunAB drops the last two characters before the lookup: a result "K12" is looked
                // up as "K".
                imgResult.sprite = resultImages[Static_ResultList.ResultList_FunAB.IndexOf(Result.Substring(0, Result.Length - 2))];
                break;
        }
    }
    #endregion Public Function/s
}
