using Static;
using UnityEngine;

/// <summary>
/// Zooms the wheel's board in during the spin when wheel zoom is on (the zoom buttons).
/// </summary>
public class BoardScaller : MonoBehaviour
{
    [SerializeField]
    private Transform Board;

    /// <summary>
    /// Scale added per step of OpenBoard.
    /// </summary>
    [SerializeField]
    private float ScalePerStep = 0.1f;

    private Vector3 _NormalScale;

    private void Awake()
    {
        _NormalScale = Board.localScale;
    }

    public void WheelZoomToggle(bool zoomOn)
    {
        Static_RuntimeVariable.WheelZoomOn = zoomOn;
    }

    public void OpenBoard(int steps)
    {
        Board.localScale = _NormalScale * (1 + steps * ScalePerStep);
    }

    public void CloseBoard()
    {
        Board.localScale = _NormalScale;
    }
}
