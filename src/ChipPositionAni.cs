/*
 * Flies a chip image from the on-screen chip whose value matches the selected chip to a given
 * target position, then hides it. StartChipAnimation picks the source chip and the sprite and
 * starts PositionOverTime, which moves this object's transform by linear interpolation over
 * AnimationDuration seconds. The isPositioning flag keeps a second move from starting while one is
 * running.
 */
using Assets.scripts.Common;
using Static;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChipPositionAni : MonoBehaviour
{
    [SerializeField] private Sprite chipImage_10;
    [SerializeField] private Sprite chipImage_25;
    [SerializeField] private Sprite chipImage_50;
    [SerializeField] private Sprite chipImage_100;
    [SerializeField] private Sprite chipImage_500;
    [SerializeField] private Sprite chipImage_1000;
    [SerializeField] private Sprite chipImage_5000;
    [SerializeField] private Sprite chipImage_10000;
    [SerializeField] private float AnimationDuration = 0.2f;
    [SerializeField] private Image imageSelf;
    /// <summary>
    /// Set while a move runs; a call arriving meanwhile returns at once, so the running move keeps
    /// its own start and end points.
    /// </summary>
    private bool isPositioning;

    private void Start()
    {
        imageSelf.enabled = false;
    }

    public void StartChipAnimation(Vector3 TargetPosition)
    {
        CasinoChip cc = FindObjectsOfType<CasinoChip>().Where(x => x.ChipValue == Static_RuntimeVariable.SelectedChip).FirstOrDefault();
        Vector3 fromPosition = cc.transform.position;
        SetImageByChipValue(cc.ChipValue);
        StartCoroutine(PositionOverTime(this.transform, fromPosition, TargetPosition, AnimationDuration));
    }

    /// <summary>
    /// A chip value with no matching case leaves the sprite from the previous call in place.
    /// </summary>
    private void SetImageByChipValue(int chipValue)
    {
        if (chipValue == 10)
        {
            imageSelf.sprite = chipImage_10;
        }
        if (chipValue == 25)
        {
            imageSelf.sprite = chipImage_25;
        }
        if (chipValue == 50)
        {
            imageSelf.sprite = chipImage_50;
        }
        if (chipValue == 100)
        {
            imageSelf.sprite = chipImage_100;
        }
        if (chipValue == 500)
        {
            imageSelf.sprite = chipImage_500;
        }
        if (chipValue == 1000)
        {
            imageSelf.sprite = chipImage_1000;
        }
        if (chipValue == 5000)
        {
            imageSelf.sprite = chipImage_5000;
        }
        if (chipValue == 10000)
        {
            imageSelf.sprite = chipImage_10000;
        }
    }

    private IEnumerator PositionOverTime(Transform objectToPosition, Vector3 fromPosition, Vector3 toPosition, float duration)
    {
        // The image is shown before the busy check, so an overlapping call still leaves it
        // visible, and the running move hides it when it ends.
        imageSelf.enabled = true;
        if (isPositioning)
        {
            yield break;
        }
        isPositioning = true;
        float counter = 0;
        // On the last frame counter / duration can pass 1; Vector3.Lerp clamps it, so the object
        // stops exactly on the target. With a duration of 0 the loop is skipped and the object
        // does not move.
        while (counter < duration)
        {
            counter += Time.deltaTime;
            objectToPosition.position = Vector3.Lerp(fromPosition, toPosition, counter / duration);
            yield return null;
        }
        isPositioning = false;
        imageSelf.enabled = false;
    }
}
