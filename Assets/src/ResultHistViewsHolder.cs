using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using frame8.Logic.Misc.Visual.UI;
using frame8.Logic.Misc.Other.Extensions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is referenced and used by <see cref="ResultHistGridAdapter"/>. It holds references to the views that will be updated by it.
/// </summary>
public class ResultHistViewsHolder : CellViewsHolder
{
    public Text DrawTime;

    public Text Multiply;

    public Text Result;
    public Image ResultImg;

    /// <summary>
    /// These paths must match the child names in the cell prefab. ResultImg may be missing, which
    /// is why the adapter checks it for null.
    /// </summary>
    public override void CollectViews()
    {
        base.CollectViews();

        views.GetComponentAtPath("Result", out Result);
        views.GetComponentAtPath("DrawTime", out DrawTime);
        views.GetComponentAtPath("Multiply", out Multiply);
        views.GetComponentAtPath("ResultImg", out ResultImg);

    }
}
