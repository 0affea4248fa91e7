using System;
using System.Collections;
using System.Text;
using Assets.scripts.Utility;
using Newtonsoft.Json;
using Static;
using UnityEngine.Networking;

/// <summary>
/// One call of the game service made the way the scripts make it: Common_Request as the JSON body
/// (also on a GET), the answer parsed into T for onAnswer. A failed call shows the error dialog: a
/// network failure offers the login, any other failure a reload.
/// </summary>
public static class ServiceCall
{
    public static IEnumerator Send<T>(string url, bool post, ErrorMessageBox errorDialog, Action<T> onAnswer)
    {
        var bodyRaw = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));
        using (var www = post ? UnityWebRequest.PostWwwForm(url, "POST") : UnityWebRequest.Get(url))
        {
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(bodyRaw);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            if (www.error == null)
                onAnswer(JsonConvert.DeserializeObject<T>(www.downloadHandler.text));
            else if (www.isNetworkError)
                errorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet);
            else
                errorDialog.ShowError(Static_FixedVariable.Message_TicketDataLoad, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Warning, "Reload", ErrorCategory.Server);
        }
    }
}
