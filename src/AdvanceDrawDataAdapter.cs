using System.Collections.Generic;
using System.Linq;
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using Com.TheFallenGames.OSA.DataHelpers;
using static Models.DrawTimeList_Response;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Grid adapter that shows the list of draw times and lets the user select some of them
/// </summary>
public class AdvanceDrawDataAdapter : GridAdapter<GridParams, MyCellViewsHolder>
{
    /// <summary>
    /// Invoked each time the selection state of an item changes
    ///</summary>
	[SerializeField] public UnityEvent SelectionChanged;

    /// <summary>The adapter doesn't have direct access to the data list, only through this "Data holder"</summary>
    public SimpleDataHelper<DrawTimeList> Data { get; private set; }
    /// <summary>
    /// Cap checked in OnSelectionChanged when the user toggles a cell; SetSelection does not apply
    /// it.
    /// </summary>
    public int MaxSelectCount = 20;

    /// <summary>
    /// Does nothing until Start has created Data, so items bound earlier are dropped. Replaces the
    /// whole list and rebinds the visible cells.
    /// </summary>
    public void BindDataToGrid(List<DrawTimeList> newItems)
    {
        if (Data == null)
        {
            return;
        }
        
        Data.List.Clear();
        Data.List.AddRange(newItems);
        Data.NotifyListChangedExternally();

    }
	
    /// <summary>
    /// Data must exist before anything calls BindDataToGrid or reads items for a cell.
    /// </summary>
    protected override void Start()
	{
		Data = new SimpleDataHelper<DrawTimeList>(this);

        base.Start();
    }

    // This is called when the recyclable view is first instantiated, in order to listen to its selection toggle
    protected override void OnCellViewsHolderCreated(MyCellViewsHolder cellVH, CellGroupViewsHolder<MyCellViewsHolder> cellGroup)
    {
		base.OnCellViewsHolderCreated(cellVH, cellGroup);
        cellVH.Selected.onValueChanged.AddListener((_) => {
            OnSelectionChanged(cellVH);
		});
	}

    // This is called to bind data to grid.
    protected override void UpdateCellViewsHolder(MyCellViewsHolder viewsHolder)
    {
        // Populate the model to UI grid list
        var model = Data[viewsHolder.ItemIndex];
        viewsHolder.UpdateViews(model);
    }

    /// <summary>
    /// Setting isOn on a Unity Toggle fires onValueChanged again. Reverting a toggle at the cap
    /// therefore re-enters this method through the off branch, which clears the model and raises
    /// SelectionChanged a second time.
    /// </summary>
    void OnSelectionChanged(MyCellViewsHolder cellVH)
    {
        var model = Data[cellVH.ItemIndex];

        if (cellVH.Selected.isOn)
        {
            // With the default of 20, a 21st item is refused. An item already marked selected is
            // kept, so rebinding a selected cell at the cap does not drop it.
            if (Data.List.Where(x => x.IsSelected).ToList().Count >= MaxSelectCount)
            {
                if (!model.IsSelected)
                {
                    cellVH.Selected.isOn = false;
                }
            }
            else
            {
                model.IsSelected = true;
            }
        }
        else
        {
            model.IsSelected = false;
        }

        if (SelectionChanged != null)
        {
            SelectionChanged.Invoke();
        }

        cellVH.UpdateColor(model);
    }

    /// <summary>
    /// Clears every selection, then selects the first count items in list order. count must not
    /// exceed the number of items.
    /// </summary>
    public void SetSelection(int count)
    {
        var list = Data.Where(x=>x.IsSelected).ToList();
        foreach (var item in list)
        {
            item.IsSelected=false;
        }
        for (var i=0;i<count;i++)
        {
            Data[i].IsSelected=true;
        }
        Data.NotifyListChangedExternally();
    }

    public void ClearSelection()
    {
        var list = Data.Where(x=>x.IsSelected).ToList();
        foreach (var item in list)
        {
            item.IsSelected=false;
        }
        Data.NotifyListChangedExternally();
    }
}
