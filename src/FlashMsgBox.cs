/*
 * Shows a brief message panel that hides itself: every activation, through ShowFlashMsg or
 * otherwise, runs OnEnable, which starts a one-second timer that deactivates the object, and a
 * pointer click hides it sooner.
 */
using UnityEngine;
using Static;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Assets.scripts.Utility;

public class FlashMsgBox : MonoBehaviour, IPointerClickHandler
{
    float ShowTime = 1.0f;

    void OnEnable()
    {
        StartCoroutine(ShowMsg());
    }

    public void ShowFlashMsg()
    {
        this.gameObject.SetActive(true);
    }

    public IEnumerator ShowMsg()
    {
        yield return new WaitForSeconds(ShowTime);
        this.gameObject.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        this.gameObject.SetActive(false);
    }
}
