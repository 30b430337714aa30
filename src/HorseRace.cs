using Static;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The race of the horse race game: the horses run while the draw is spun, the horse of the
/// result crosses the line, and the window hides itself after showing the winner.
/// </summary>
public class HorseRace : MonoBehaviour
{
    /// <summary>
    /// In the order of Static_ResultList.ResultList_LCHR.
    /// </summary>
    [SerializeField]
    private Transform[] Horses;

    [SerializeField]
    private Text WinnerText;

    /// <summary>
    /// Distance from the start to the finish line.
    /// </summary>
    [SerializeField]
    private float FinishDistance = 600f;

    public string Result { get; set; }
    public string Multiply { get; set; }

    public void StartRace()
    {
        Result = string.Empty;
        Multiply = string.Empty;
        WinnerText.text = string.Empty;
        gameObject.SetActive(true);
        StartCoroutine(Race());
    }

    private IEnumerator Race()
    {
        var startPositions = Horses.Select(x => x.localPosition).ToArray();
        var random = new System.Random();

        // The horses run at random paces for five seconds; the result arrives meanwhile.
        for (float time = 0; time < 5f; time += Time.deltaTime)
        {
            foreach (var horse in Horses)
            {
                horse.localPosition = horse.localPosition + new Vector3((float)random.NextDouble() * FinishDistance * 0.15f * Time.deltaTime, 0, 0);
            }
            yield return null;
        }

        var winner = Static_ResultList.ResultList_LCHR.IndexOf(Result);
        if (winner >= 0)
        {
            Horses[winner].localPosition = startPositions[winner] + new Vector3(FinishDistance, 0, 0);
            WinnerText.text = Result + " " + Static_Function.GetHorseNameByResult(Result) + ((Multiply == "N" || string.IsNullOrEmpty(Multiply)) ? string.Empty : " " + Multiply);
            yield return new WaitForSeconds(3f);
        }

        for (int i = 0; i < Horses.Length; i++)
        {
            Horses[i].localPosition = startPositions[i];
        }
        gameObject.SetActive(false);
    }
}
