using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bar filled by Current between Minimum and Maximum.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    [SerializeField]
    private Image Fill;

    [HideInInspector]
    public int Maximum = 100;

    [HideInInspector]
    public int Minimum;

    private int _current;

    public int Current
    {
        get { return _current; }
        set
        {
            _current = value;

            if (Fill != null)
            {
                Fill.fillAmount = Maximum > Minimum ? Mathf.Clamp((float)(value - Minimum) / (Maximum - Minimum), 0f, 1f) : 0f;
            }
        }
    }
}
