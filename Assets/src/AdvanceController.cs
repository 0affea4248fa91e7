using System.Collections.Generic;
using Assets.scripts.Games;
using Assets.scripts.Utility;
using Models;
using Static;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Advance draws panel of the game scene: RefreshData lists the coming draws from the service, a
/// toggle each (a copy of RowPrefab named "Advance_" + game id, under RowContainer). The draws
/// toggled on are SelectedAdvance and their count is AdvanceSelectedCount, so the board's total
/// and the balance check count every draw. ResetAdvance drops the selection and closes the panel.
/// </summary>
public class AdvanceController : MonoBehaviour
{
    [SerializeField] public Toggle RowPrefab;
    [SerializeField] public Transform RowContainer;

    public List<AdvanceDrawList_Response.AdvanceDraw> SelectedAdvance { get; } = new List<AdvanceDrawList_Response.AdvanceDraw>();
    readonly List<GameObject> rows = new List<GameObject>();

    public void RefreshData()
    {
        ClearRows();
        var game = FindObjectOfType<GameController>();
        StartCoroutine(ServiceCall.Send<AdvanceDrawList_Response>(Static_ServiceVariable.ServiceURL_AdvanceDrawList, false, game._ErrorDialog, response =>
        {
            if (!response.Status)
            {
                game._PopupMessageBox.ShowPopup(response.Message, ErrorSeverity.Warning);
                return;
            }
            foreach (var draw in response.datalist)
            {
                var row = Instantiate(RowPrefab.gameObject);
                row.name = "Advance_" + draw.GameID;
                row.transform.SetParent(RowContainer, false);
                row.SetActive(true);
                row.GetComponentInChildren<Text>().text = draw.GameID + "  " + draw.DrawTime.ToString("hh:mm tt");
                row.GetComponent<Toggle>().onValueChanged.AddListener(isOn => Select(draw, isOn));
                rows.Add(row);
            }
        }));
    }

    void Select(AdvanceDrawList_Response.AdvanceDraw draw, bool isOn)
    {
        if (isOn)
            SelectedAdvance.Add(draw);
        else
            SelectedAdvance.Remove(draw);
        Static_RuntimeVariable.AdvanceSelectedCount = SelectedAdvance.Count;
        FindObjectOfType<GameController>().UpdateTotalText();
    }

    public void ResetAdvance()
    {
        ClearRows();
        gameObject.SetActive(false);
    }

    void ClearRows()
    {
        rows.ForEach(x => Destroy(x));
        rows.Clear();
        SelectedAdvance.Clear();
        Static_RuntimeVariable.AdvanceSelectedCount = 0;
        FindObjectOfType<GameController>().UpdateTotalText();
    }
}
