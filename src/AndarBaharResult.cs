/*
 * Drives the Andar Bahar result animation: a spin phase, then a dealt row of cards that stops on
 * the slot holding a card that matches the centre card. A caller runs StartPreSpin, which clears
 * the stored result and starts the spin, then StartSpin. SetResult must arrive within the first
 * four seconds of SpinCard, or the round ends with a no-result error. Card keys are looked up in
 * ResultList_FunAB, whose indexes must line up with resultImages.
 */
using Assets.scripts.Games;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AndarBaharResult : MonoBehaviour
{
    /// <summary>
    /// Even stop positions are Bahar outcomes and the odd ones in positions_Andar are Andar
    /// outcomes; both are fed to the DealAnimator's Animate integer.
    /// </summary>
    List<int> positions_Bahar = new List<int>()
  {
    4,6,8,10,12
  };
    List<int> positions_Andar = new List<int>()
  {
    5,7,9,11,13
  };
    /// <summary>
    /// Maps a stop position to its CardsStack slot by index, so position 4 is slot 0 and 13 is slot
    /// 9; CardsStack needs at least ten images.
    /// </summary>
    List<int> positions_AB = new List<int>()
  {
    4,5,6,7,8,9,10,11,12,13
  };

    /// <summary>
    /// Seconds the deal animation runs for each stop position: 1, plus 0.25 for each step past 4.
    /// For example, position 9 waits 2.25 s before the dealer is hidden.
    /// </summary>
    KeyValuePair<int, float>[] StopTimes = new KeyValuePair<int, float>[]
    {
    new KeyValuePair<int, float>(4,1),
    new KeyValuePair<int, float>(5,1.25f),
    new KeyValuePair<int, float>(6,1.50f),
    new KeyValuePair<int, float>(7,1.75f),
    new KeyValuePair<int, float>(8,2),
    new KeyValuePair<int, float>(9,2.25f),
    new KeyValuePair<int, float>(10,2.50f),
    new KeyValuePair<int, float>(11,2.75f),
    new KeyValuePair<int, float>(12,3),
    new KeyValuePair<int, float>(13,3.25f),
    };

    [SerializeField] private GameEventHandler EventCompleteListener;

    [SerializeField] private Animator SpinAnimator;
    [SerializeField] private Animator DealAnimator;

    [SerializeField] private Image Card_Center;
    [SerializeField] private Sprite[] resultImages;
    [SerializeField] private Image[] CardsStack;

    [SerializeField] private AudioClip SpinSound;
    [SerializeField] private AudioClip DealSound;

    [SerializeField] private Image WomenDealer;
    AudioSource DealingSound;

    private void Start()
    {
        DealingSound = GetComponent<AudioSource>();
        ResetCards();
    }

    private string _Result;
    public bool IsReset { get; set; }

    public void SetResult(string Result)
    {
        _Result = Result;
    }

    public void StartSpin()
    {
        StartCoroutine(SpinCard());
    }

    /// <summary>
    /// Hides the spin, deal, centre card, stack and dealer objects and zeroes both animator
    /// parameters, so a round starts from an empty table.
    /// </summary>
    public void ResetCards()
    {
        SpinAnimator.gameObject.SetActive(false);
        SpinAnimator.SetBool("Animate", false);

        DealAnimator.gameObject.SetActive(false);
        DealAnimator.SetInteger("Animate", 0);

        Card_Center.gameObject.SetActive(false);

        CardsStack.ToList().ForEach(x => x.gameObject.SetActive(false));

        WomenDealer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows an earlier round's centre card without dealing. Like SpinCard, it drops the last two
    /// characters to get the card key, so the string needs at least two characters.
    /// </summary>
    public void SetLastResult(string lastResult)
    {
        var subResult = lastResult.Substring(0, lastResult.Length - 2);
        var cardIndex = Static.Static_ResultList.ResultList_FunAB.IndexOf(subResult);
        Card_Center.sprite = resultImages[cardIndex];
        Card_Center.gameObject.SetActive(true);
    }

    public void StartPreSpin()
    {
        // Clearing here means a result set before StartPreSpin is discarded; SetResult has to come
        // afterwards.
        _Result = string.Empty;
        ResetCards();
        WomenDealer.gameObject.SetActive(true);
        DealingSound.PlayOneShot(SpinSound);
        SpinAnimator.gameObject.SetActive(true);
        StartCoroutine(StartSpinAnimation());
    }

    IEnumerator StartSpinAnimation()
    {
        // Waits until the end of the frame in which the spin object was activated before setting
        // Animate.
        yield return new WaitForEndOfFrame();
        SpinAnimator.SetBool("Animate", true);
    }

    public IEnumerator SpinCard()
    {
        yield return new WaitForSeconds(3f);
        EventCompleteListener.Event_OnPreSpinCompleted();
        yield return new WaitForSeconds(1f);

        // An empty result ends the coroutine after the error event, and the spin animation is left
        // running.
        if (string.IsNullOrEmpty(_Result))
        {
            EventCompleteListener.Event_OnNoResultFoundError();
            yield break;
        }

        SpinAnimator.SetBool("Animate", false);
        DealingSound.Stop();

        yield return new WaitForEndOfFrame();
        SpinAnimator.gameObject.SetActive(false);
        yield return new WaitForSeconds(.2f);

        // The dropped two characters carry the side: a trailing "B" means Bahar and anything else
        // means Andar. The remaining characters are the card key shown in the centre.
        var subResult = _Result.Substring(0, _Result.Length - 2);
        var cardIndex = Static.Static_ResultList.ResultList_FunAB.IndexOf(subResult);
        Card_Center.sprite = resultImages[cardIndex];
        Card_Center.gameObject.SetActive(true);

        DealAnimator.gameObject.SetActive(true);

        var stopPosition = 0;

        if (_Result.EndsWith("B"))
        {
            var rd = new System.Random();
            stopPosition = positions_Bahar[rd.Next(positions_Bahar.Count)];
        }
        else
        {
            var rd = new System.Random();
            stopPosition = positions_Andar[rd.Next(positions_Andar.Count)];
        }

        DealingSound.PlayOneShot(DealSound);

        // Cards whose key starts with the centre key minus its last character count as the same
        // rank. For example, a centre key "ab" gives the prefix "a", which excludes every key
        // starting with "a" from the filler cards, so no slot before the stop shows a match.
        var sameRankCards = Static.Static_ResultList.ResultList_FunAB.Where(x => x.StartsWith(subResult.Substring(0, subResult.Length - 1))).ToList();

        var demoCards = Static.Static_ResultList.ResultList_FunAB.Except(sameRankCards).ToList();

        var rdm = new System.Random();

        // Every slot, the stop slot included, first gets a random filler image; the stop slot is
        // overwritten just below.
        CardsStack.ToList().ForEach(x => x.sprite = resultImages[Static.Static_ResultList.ResultList_FunAB.IndexOf(demoCards[rdm.Next(demoCards.Count)])]);

        // Shuffles the same-rank cards by random Guid and takes one, so the match can be any card
        // of that rank, the centre card included.
        var RealCard = Static.Static_ResultList.ResultList_FunAB.Where(x => x.StartsWith(subResult.Substring(0, subResult.Length - 1))).OrderBy(q => System.Guid.NewGuid()).FirstOrDefault();
        CardsStack[positions_AB.IndexOf(stopPosition)].sprite = resultImages[Static.Static_ResultList.ResultList_FunAB.IndexOf(RealCard)];

        yield return new WaitForSeconds(.2f);
        yield return new WaitForEndOfFrame();
        // The deal animation state is chosen by the stop position value itself.
        DealAnimator.SetInteger("Animate", stopPosition);

        yield return new WaitForSeconds(StopTimes.Where(x => x.Key == stopPosition).FirstOrDefault().Value);
        DealingSound.Stop();
        WomenDealer.gameObject.SetActive(false);
        yield return new WaitForSeconds(3f);
        EventCompleteListener.Event_OnResultSpinCompleted();


    }
}
