/*
 * Fetches the draw results for one date from a web service and hands them to the results grid, and
 * maps error-dialog outcomes to scene loads. ShowResultWindow opens the window and loads today's
 * results. LoadResult reloads for the date picked in the date selector. CollectResultData shows a
 * successful list newest first, and a failed request opens the error dialog with a category that
 * OnSystemError_Handler later turns into an action.
 */
using System;
using System.Collections;
using System.Linq;
using Models;
using Newtonsoft.Json;
using Static;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class ResultHistory : MonoBehaviour
{
    [SerializeField]
    private ResultHistGridAdapter grid;
    [SerializeField]
    public ErrorMessageBox _ErrorDialog;
    [SerializeField]
    public DateSelector _SelectedDate;

    public void LoadResult()
    {
        StartCoroutine(CollectResultData(_SelectedDate.SelectedDate));
    }

    public void CloseWindow()
    {
        this.gameObject.SetActive(false);
    }

    public void ShowResultWindow()
    {
        this.gameObject.SetActive(true);
        StartCoroutine(CollectResultData(DateTime.Now));
    }

    public IEnumerator CollectResultData(DateTime date)
    {
        // The shared common request is serialized to JSON and sent as a raw body, even though the
        // request is a GET.
        byte[] bodyRaw = new System.Text.UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

        // The date goes into the URL template as zero-padded year-month-day.
        string url = string.Format(Static_ServiceVariable.ServiceURL_ResultList, date.ToString("yyyy-MM-dd"));
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(bodyRaw);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            // The coroutine pauses here until the request completes or times out.
            yield return www.SendWebRequest();

            // A null error counts as success. A false Status binds nothing and shows no dialog, so
            // the grid keeps its previous items.
            if (www.error == null)
            {
                var result = JsonConvert.DeserializeObject<GetRecentResult_Response>(www.downloadHandler.text);
                if (result.Status)
                {
                    // The grid shows items in list order, so sorting by descending DrawTime puts
                    // the latest draw at the top.
                    grid.BindDataToGrid(result.datalist.OrderByDescending(x => x.DrawTime).ToList());                    
                }
            }
            else if (www.isNetworkError)
            {
                // Connection failures use the Ethernet category, which the handler maps to loading
                // the login scene.
                _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue,
                    Static_Function.TruncateLongString(www.error, 100),
                    Assets.scripts.Utility.ErrorSeverity.Danger,
                    "Login", Assets.scripts.Utility.ErrorCategory.Ethernet);
            }
            else
            {
                // Other request errors use the Server category, which reloads the active scene.
                _ErrorDialog.ShowError(
                    Static_FixedVariable.Message_TicketDataLoad,
                    Static_Function.TruncateLongString(www.error, 100),
                    Assets.scripts.Utility.ErrorSeverity.Warning,
                    "Reload",
                    Assets.scripts.Utility.ErrorCategory.Server);
            }
        }
    }

    /// <summary>
    /// Ethernet loads the login scene, Server and Danger reload the active scene, and every other
    /// category does nothing before the dialog closes.
    /// </summary>
    public void OnSystemError_Handler(Assets.scripts.Utility.ErrorCategory errorCategory)
    {
        switch (errorCategory)
        {
            case Assets.scripts.Utility.ErrorCategory.Ethernet:
                SceneManager.LoadScene(Static_FixedVariable.SceneName_Login);
                break;
            case Assets.scripts.Utility.ErrorCategory.Server:
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                break;
            case Assets.scripts.Utility.ErrorCategory.Danger:
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                break;
            case Assets.scripts.Utility.ErrorCategory.Warning:
                break;
            case Assets.scripts.Utility.ErrorCategory.Printer:
                break;
            case Assets.scripts.Utility.ErrorCategory.Password:
                break;
            case Assets.scripts.Utility.ErrorCategory.Update:
                break;
            case Assets.scripts.Utility.ErrorCategory.Gift:
                break;
            case Assets.scripts.Utility.ErrorCategory.Settings:
                break;
            default:
                break;
        }
        // The dialog is closed for every category, including those that just requested a scene
        // load.
        _ErrorDialog.CloseError();
    }
}
