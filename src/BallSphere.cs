/*
 * Runs a ball animation through the Animator integer ModeID and shows the result text after a
 * delay. StartSpin clears the text and sets ModeID 1. StopSpin sets 2 for a plain stop or 3 for a
 * jackpot and writes the text 4.5 s later. SetLastResult returns to ModeID 0 and writes the text
 * after 3 s. In the Spin_to_Win game, the LastResult image shows either a random plain ball sprite
 * or, for a multiplier, the BallImagesX sprite.
 */
using Assets.scripts.Utility;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Static;

[RequireComponent(typeof(AudioSource))]
[ExecuteInEditMode]
public class BallSphere : MonoBehaviour
{
    private Animator m_Animator;
    [SerializeField] public Text ResultText;
    [SerializeField] private Image BallCenter;
    [SerializeField] private Sprite[] BallImagesN;
    [SerializeField] private Sprite BallImagesX;

    string[] XText;
    private int _CurrentIndexX = 0;
    private AudioSource audioSource;

    [SerializeField] private Image LastResult;

    private void OnEnable()
    {
        // Because of ExecuteInEditMode this also runs in the editor, and the animator and audio
        // source are fetched again each time the object is enabled.
        m_Animator = gameObject.GetComponent<Animator>();
        if (ResultText != null)
        {
            ResultText.text = "";

        }

        audioSource = GetComponent<AudioSource>();

        // Only Spin_to_Win reads or writes LastResult, so the reference is needed only in that
        // game.
        if (Static_RuntimeVariable.SelectedGameType == GameType.Spin_to_Win)
        {
            var random = new System.Random();
            LastResult.sprite = BallImagesN[random.Next(BallImagesN.Length)];
        }
    }

    void Update()
    {
    }

    public void StartSpin()
    {
        if (ResultText != null)
        {
            ResultText.text = "";
        }
        // ModeID is written as 0 and then 1 in the same call, and the animator evaluates whichever
        // value is left at its next update.
        m_Animator.SetInteger("ModeID", 0);
        if (Static_RuntimeVariable.SelectedGameType == GameType.Spin_to_Win)
        {
            LastResult.gameObject.SetActive(false);
        }
        m_Animator.SetInteger("ModeID", 1);
    }

    IEnumerator MultiplyTextSpin()
    {
        yield return new WaitForSeconds(.05f);
    }

    /// <summary>
    /// Advances a wrapping cursor through XText and returns the new element, so the first call
    /// returns index 1, not 0. With three entries, successive calls return indexes 1, 2, 0, 1.
    /// </summary>
    public string GetNextElement()
    {
        if (_CurrentIndexX == XText.Length - 1)
        {
            _CurrentIndexX = 0;
        }
        else
        {
            _CurrentIndexX++;
        }

        return XText[_CurrentIndexX];
    }

    public void SetLastResult(string Result, string Multiply)
    {
        m_Animator.SetInteger("ModeID", 0);

        // An empty or "N" multiplier counts as no multiplier and picks a random plain ball sprite.
        if (Multiply == "" || Multiply == "N")
        {
            if (Static_RuntimeVariable.SelectedGameType == GameType.Spin_to_Win)
            {
                LastResult.gameObject.SetActive(true);
            }
            if (Static_RuntimeVariable.SelectedGameType == GameType.Spin_to_Win)
            {
                var random = new System.Random();
                LastResult.sprite = BallImagesN[random.Next(BallImagesN.Length)];
            }
        }
        else
        {
            if (Static_RuntimeVariable.SelectedGameType == GameType.Spin_to_Win)
            {
                LastResult.gameObject.SetActive(true);
            }
            if (Static_RuntimeVariable.SelectedGameType == GameType.Spin_to_Win)
            {
                LastResult.sprite = BallImagesX;
            }
        }

        if (ResultText != null)
        {
            // The coroutine is started only when ResultText exists, and SetResultAfterSec relies
            // on that.
            StartCoroutine(SetResultAfterSec(3, Result));
        }
    }

    public void ClearResult()
    {
        if (ResultText != null)
        {
            ResultText.text = "";
        }
    }

    public void StopSpin(string Result, string Jackpot)
    {
        // An empty or "N" jackpot flag selects the plain stop state 2; any other value selects the
        // jackpot state 3.
        if (Jackpot == "" || Jackpot == "N")
        {
            m_Animator.SetInteger("ModeID", 2);
        }
        else
        {
            m_Animator.SetInteger("ModeID", 3);
        }

        if (ResultText != null)
        {
            StartCoroutine(SetResultAfterSec(4.5f, Result));
        }
    }

    /// <summary>
    /// Each call starts its own coroutine, so with overlapping calls the one that finishes last
    /// sets the text. ClearResult does not cancel a pending write.
    /// </summary>
    private IEnumerator SetResultAfterSec(float seconds, string result)
    {
        yield return new WaitForSeconds(seconds);
        ResultText.text = result;
    }

    private IEnumerator ResetBallRotation()
    {
        yield return new WaitForEndOfFrame();
    }

    public void Animate_Coin()
    {
    }

    IEnumerator Animate_CoinAfterSec(float time)
    {
        yield return new WaitForSeconds(time);
    }

    public void Animate_Fire()
    {
    }

    /// <summary>
    /// Looks up a result's image on the first OldResultCard found, choosing the result list by game
    /// type. Spin_to_Win and Spin2WinTwist share ResultList_SC, Card_16 and Card16Twist share
    /// ResultList_16, and an unlisted game type keeps index 0.
    /// </summary>
    private Sprite FindSprite(string Result)
    {
        var card = FindObjectOfType<OldResultCard>();
        if (card == null || card.resultImages == null) return null;

        int index = 0;
        switch (Static_RuntimeVariable.SelectedGameType)
        {
            case GameType.Spin_to_Win:
                index = Static_ResultList.ResultList_SC.IndexOf(Result);

                break;

            case GameType.Spin2WinTwist:
                index = Static_ResultList.ResultList_SC.IndexOf(Result);

                break;

            case GameType.Card_Joker:
                index = Static_ResultList.ResultList_12.IndexOf(Result);

                break;

            case GameType.Card_16:
                index = Static_ResultList.ResultList_16.IndexOf(Result);
                break;

            case GameType.Card16Twist:
                index = Static_ResultList.ResultList_16.IndexOf(Result);
                break;

            case GameType.Card_24:
                index = Static_ResultList.ResultList_24.IndexOf(Result);

                break;

            case GameType.Card_12Twist:
                index = Static_ResultList.ResultList_12Twist.IndexOf(Result);

                break;

            case GameType.Card52:
                index = Static_ResultList.ResultList_52.IndexOf(Result);

                break;

            case GameType.LC10:
                index = Static_ResultList.ResultList_LC10.IndexOf(Result);

                break;

            case GameType.LC12:
                index = Static_ResultList.ResultList_LC12.IndexOf(Result);

                break;

            default: break;
        }

        return card.resultImages[index];
    }
}
