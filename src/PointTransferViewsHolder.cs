using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using UnityEngine.UI;

/// <summary>
/// Views of one point transfer row: account, points, type; clicking the row selects the transfer.
/// </summary>
public class PointTransferViewsHolder : CellViewsHolder
{
    public Text AccountNo;
    public Text Point;
    public Text Type;
    public Button RowClick;

    public override void CollectViews()
    {
        base.CollectViews();
        // Child names must match the prefab exactly; the row's own Button is the click area.
        AccountNo = views.Find("AccountNo").GetComponent<Text>();
        Point = views.Find("Point").GetComponent<Text>();
        Type = views.Find("Type").GetComponent<Text>();
        RowClick = views.GetComponent<Button>();
    }
}
