using UnityEngine;
using UnityEngine.UI;
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using static Models.DrawTimeList_Response;

/// <summary>
/// This is a "view holder" class, that stores direct references to the recyclable views that we need to show our model for this item
/// </summary>
public class MyCellViewsHolder : CellViewsHolder
{
	// Retrieving the views from the item's root GameObject
    public Text DrawTime;
    public Toggle Selected;
    public Image background;
    private Color colorRow = new Color(0, 0.5f, 0.3f, 1);
    private Color colorSelected = new Color(0.5f, 0.05f, 0, 1);

    public override void CollectViews()
	{
		base.CollectViews();
        // Child names must match the prefab exactly, or the lookup fails when views are collected.
        Selected = views.Find("Selected").GetComponent<Toggle>();
        DrawTime = views.Find("DrawTime").GetComponent<Text>();
        background = views.Find("background").GetComponent<Image>();
    }

	// This is our own method to update views. Called from the adapter
	public void UpdateViews(DrawTimeList model)
    {
        // 12-hour time with an AM/PM designator, e.g. 14:05 shows as "02:05 PM".
        DrawTime.text = model.DrawTime.ToString("hh:mm tt");
        // This raises the toggle's onValueChanged, which the adapter listens to, so the model must
        // already hold the wanted state.
        Selected.isOn = model.IsSelected;
        background.color = model.IsSelected ? colorSelected : colorRow;
    }

    public void UpdateColor(DrawTimeList model)
    {
        background.color = model.IsSelected ? colorSelected : colorRow;
    }
}
