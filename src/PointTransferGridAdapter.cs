/*
 * Shows a list of point transfers in a recycling grid, each row giving the other party's code, the
 * amount and whether it was a commission or a transfer. BindDataToGrid swaps in a new list and
 * sets inbox or outbox mode; clicking a row stores that transfer's ID on the game selection script
 * for the matching side.
 */
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using Com.TheFallenGames.OSA.DataHelpers;
using Models;
using System.Collections.Generic;
using UnityEngine;

public class PointTransferGridAdapter : GridAdapter<GridParams, PointTransferViewsHolder>
{
    private bool Inbox = true;

    [SerializeField]
    public gameSelection GameSelectionScript;

    public SimpleDataHelper<PointTransferList_Response.PointTransferList> Data { get; private set; }

    // Called when the adapter is initialized
    protected override void Start()
    {
        // Initialize the data helper
        Data = new SimpleDataHelper<PointTransferList_Response.PointTransferList>(this);

        base.Start();
    }

    // Called from Start and whenever the UpdateViewsHolder is called normally (e.g.: when a recycled views holder gets populated with a new model)
    protected override void UpdateCellViewsHolder(PointTransferViewsHolder newOrRecycled)
    {
        var model = Data[newOrRecycled.ItemIndex];
        // Recycled holders keep their old listeners, so those are removed before one for the
        // current model is added; otherwise a click would also fire for rows shown earlier.
        if (newOrRecycled.RowClick)
            newOrRecycled.RowClick.onClick.RemoveAllListeners();
        if (this.Inbox)
        {
            newOrRecycled.AccountNo.text = model.SenderCode.ToString();

            if (newOrRecycled.RowClick)
                newOrRecycled.RowClick.onClick.AddListener(() => { GameSelectionScript.TransferID_Inbox = model.ID; });
        }
        else
        {
            newOrRecycled.AccountNo.text = model.ReceiverCode.ToString();

            if (newOrRecycled.RowClick)
                newOrRecycled.RowClick.onClick.AddListener(() => { GameSelectionScript.TransferID_Outbox = model.ID; });
        }

        newOrRecycled.Point.text = model.TransferPoint.ToString();

        if (model.FromSystem)
            newOrRecycled.Type.text = "Commission";
        else
            newOrRecycled.Type.text = "Transfer";
    }


    public void BindDataToGrid(List<PointTransferList_Response.PointTransferList> newItems, bool IsInbox)
    {
        // The mode is stored before the null check, so it is kept even when Data is not yet
        // created and the items are dropped.
        Inbox = IsInbox;
        if (Data == null)
            return;

        Data.List.Clear();
        Data.List.AddRange(newItems);

        Data.NotifyListChangedExternally();
    }


}
