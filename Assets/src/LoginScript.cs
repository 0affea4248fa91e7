/*
 * Runs the login screen. Start locks input, restores saved credentials from ZPlayerPrefs, and
 * starts a version check and a settings load side by side. Only a successful version check
 * releases the input lock. Login then runs as a chain of coroutines: LoginValidate starts
 * CallLoginApi, which on success stores the retailer session and waits for UpdateVersionID, which
 * loads the game scene through LoadNextScene. Network failures are routed to the error box by
 * category, and OnSystemError_Handler turns each category into quitting, opening the updater, or
 * closing the dialog.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Shared request state lives in Static_RuntimeVariable.Common_Request, which several methods here
/// replace in turn; each request serializes whatever instance is current when it starts.
/// </summary>
public class LoginScript : MonoBehaviour
{
    [SerializeField] public InputField TextEmail;
    [SerializeField] public InputField TextPassword;
    [SerializeField] public ErrorMessageBox ErrorMsgBox;
    [SerializeField] public popupScript PopupDialog;
    [SerializeField] public Text lblVersionInfo;

    void Start()
    {
        // Input stays locked until ClientVersionIDCheck succeeds, so Tab, Enter and the login
        // button do nothing before the server version is known.
        Static.Static_RuntimeVariable.LockUserInput = true;
        // Initialization must come before the HasKey and GetString reads below, and before
        // GetDeviceID and SaveCredential use the same store.
        ZPlayerPrefs.Initialize(Static.Static_SettingsVariable.ZPlayerPrefsPass, Static.Static_SettingsVariable.ZPlayerPrefsSalt);
        if (ZPlayerPrefs.HasKey(Static.Static_FixedVariable.Key_UserName)) TextEmail.text = ZPlayerPrefs.GetString(Static.Static_FixedVariable.Key_UserName);
        if (ZPlayerPrefs.HasKey(Static.Static_FixedVariable.Key_Password)) TextPassword.text = ZPlayerPrefs.GetString(Static.Static_FixedVariable.Key_Password);

        // Both coroutines assign Common_Request before their first yield, in this order, so each
        // serializes its own AccessCode-only instance while the two requests run concurrently.
        StartCoroutine(ClientVersionIDCheck());
        StartCoroutine(CommonSettingsLoad());
    }

    /// <summary>
    /// Sends the running AppVersionID in the URL and reads back the server's version ID and Status
    /// flag; it is the only place that clears LockUserInput.
    /// </summary>
    IEnumerator ClientVersionIDCheck()
    {
        Static.Static_RuntimeVariable.Common_Request = new Models.Common_Request
        {
            AccessCode = Static.Static_ServiceVariable.AccessCode
        };

        byte[] jsonData = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static.Static_RuntimeVariable.Common_Request));
        var url = string.Format(Static.Static_ServiceVariable.ServiceURL_UpdateCheck, Static.Static_FixedVariable.AppVersionID);
        using (var www = UnityEngine.Networking.UnityWebRequest.Get(url))
        {
            www.timeout = Static.Static_ServiceVariable.ServiceRequestTimeout;
            // The JSON body is attached to a GET through a raw upload handler rather than through
            // a query string.
            www.uploadHandler = new UnityEngine.Networking.UploadHandlerRaw(jsonData);
            www.downloadHandler = new UnityEngine.Networking.DownloadHandlerBuffer();
            www.SetRequestHeader(Static.Static_ServiceVariable.ServiceRequestContentHeader, Static.Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            if (www.error == null)
            {
                var temp = JsonConvert.DeserializeObject<Models.ResponseBase>(www.downloadHandler.text);
                Static.Static_FixedVariable.AppVersionIDServer = temp.ID;
                Static.Static_FixedVariable.AppVersionForceRequired = temp.Status;
                Static.Static_RuntimeVariable.LockUserInput = false;
                lblVersionInfo.text = "Server Version: " + Static.Static_FixedVariable.AppVersionIDServer.ToString() + Environment.NewLine +
                                      "Running Version: " + Static.Static_FixedVariable.AppVersionID.ToString();
                // For example, running 5 against server 7 raises the update prompt; an equal or
                // lower running version shows only the version label. The Update category is the
                // one OnSystemError_Handler answers by opening the updater scene, and the last
                // argument is the negation of the server's Status flag.
                if (Static.Static_FixedVariable.AppVersionID < temp.ID)
                {
                    ErrorMsgBox.ShowError(Static.Static_FixedVariable.Message_NewVersion,
                                          Static.Static_FixedVariable.Message_NewVersion + " : " + temp.ID.ToString(),
                                          Assets.scripts.Utility.ErrorSeverity.Success,
                                          "Update",
                                          Assets.scripts.Utility.ErrorCategory.Update,
                                          !temp.Status);
                }
            }
            else ErrorMsgBox.ShowError(Static.Static_FixedVariable.Error_Code_NetworkIssue,
                                       Static.Static_Function.TruncateLongString(www.error, 100),
                                       Assets.scripts.Utility.ErrorSeverity.Danger, "Quit",
                                       Assets.scripts.Utility.ErrorCategory.Ethernet);
        }
    }

    private void Update()
    {
        // Key handling is skipped on frames where no key went down.
        if (Input.anyKeyDown) KeyboardFunction();
    }

    private void KeyboardFunction()
    {
        // Checked before the lock test, so the close key quits even while input is locked or a
        // login is pending.
        if (Input.GetKeyDown(Static.Static_Keyboard.Key_Close)) ExitApplication();
        if (Static.Static_RuntimeVariable.LockUserInput) return;

        if (Input.GetKeyDown(KeyCode.Tab))
        {
            // Tab toggles between the two fields; focus anywhere else, or none, lands on the email
            // field.
            if (TextEmail.isFocused) TextPassword.Select();
            else TextEmail.Select();
        }
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) LoginValidate();
    }

    public void LoginValidate()
    {
        // Guards the on-screen login button as well, since it can be pressed while the keyboard
        // path is blocked by the same lock; a login still pending waits the same way.
        if (Static.Static_RuntimeVariable.LockUserInput || _LoginInProgress)
        {
            PopupDialog.ShowPopup(Static.Static_FixedVariable.Message_PleaseWait,
                                  Assets.scripts.Utility.ErrorSeverity.Warning);
            return;
        }

        // The check compares against the empty string only, so whitespace-only input passes and is
        // sent to the server.
        var Email = TextEmail.text;
        var Password = TextPassword.text;
        if (Email == "" || Password == "")
        {
            PopupDialog.ShowPopup(Static.Static_FixedVariable.Error_Code_RequiredInput,
                                  Assets.scripts.Utility.ErrorSeverity.Warning);
            return;
        }

        // CallLoginApi clears it once the login and its version update have ended.
        _LoginInProgress = true;
        StartCoroutine(CallLoginApi(Email, Password));
    }

    private bool _LoginInProgress;

    /// <summary>
    /// On Windows player and editor builds, a GUID is created once, stored under Key_SystemID and
    /// reused on later runs; an empty stored value is replaced. Other platforms use Unity's
    /// deviceUniqueIdentifier.
    /// </summary>
    public string GetDeviceID()
    {
        string myGenerateID = String.Empty;
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (ZPlayerPrefs.HasKey(Static.Static_FixedVariable.Key_SystemID))
                myGenerateID = ZPlayerPrefs.GetString(Static.Static_FixedVariable.Key_SystemID);

            if (String.IsNullOrEmpty(myGenerateID))
            {
                myGenerateID = System.Guid.NewGuid().ToString();
                ZPlayerPrefs.SetString(Static.Static_FixedVariable.Key_SystemID, myGenerateID);
            }
        }
        else myGenerateID = SystemInfo.deviceUniqueIdentifier;
        return myGenerateID;        
    }

    /// <summary>
    /// Builds the login request, posts it, and on an accepted login rebuilds Common_Request with
    /// the session values before waiting on UpdateVersionID.
    /// </summary>
    IEnumerator CallLoginApi(string paraEmail, string paraPassword)
    {
        var paraPlatformID = 1;
        var paraSystemID = GetDeviceID();

        // Every branch overwrites the starting 1; for example, WindowsEditor falls to default and
        // sends 5.
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer: paraPlatformID = 2; break;
            case RuntimePlatform.IPhonePlayer: paraPlatformID = 4; break;
            case RuntimePlatform.Android: paraPlatformID = 3; break;
            default: paraPlatformID = 5; break;
        }
        var url = Static.Static_ServiceVariable.ServiceURL_RetailerLogin;

        Models.RetailerLogin_Request myLogin = new Models.RetailerLogin_Request
        {
            AccessCode = Static.Static_RuntimeVariable.Common_Request.AccessCode,
            AuthToken = "",
            City = "",
            Code = paraEmail,
            Country = "",
            DeviceID = paraSystemID,
            IPAddr = "",
            ISP = "",
            Password = paraPassword,
            PlatformID = Convert.ToByte(paraPlatformID),
            Region = "",
            SystemID = paraSystemID
        };
        byte[] jsonData = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(myLogin));
        // The upload handler assigned below replaces the form body that PostWwwForm creates, so
        // the JSON is what gets sent.
        using (var www = UnityEngine.Networking.UnityWebRequest.PostWwwForm(url, "POST"))
        {
            www.timeout = Static.Static_ServiceVariable.ServiceRequestTimeout;
            www.uploadHandler = new UnityEngine.Networking.UploadHandlerRaw(jsonData);
            www.downloadHandler = new UnityEngine.Networking.DownloadHandlerBuffer();
            www.SetRequestHeader(Static.Static_ServiceVariable.ServiceRequestContentHeader, Static.Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            if (www.error == null)
            {
                var tempResponse = JsonConvert.DeserializeObject<Models.RetailerLogin_Response>(www.downloadHandler.text);
                if (tempResponse.Status)
                {
                    Static.Static_RuntimeVariable.Retailer_Data = tempResponse;

                    // This instance, carrying the auth token, retailer ID and draw options, is
                    // what UpdateVersionID and later scenes serialize into their requests.
                    Static.Static_RuntimeVariable.Common_Request = new Models.Common_Request
                    {
                        AccessCode = Static.Static_ServiceVariable.AccessCode,
                        AuthToken = tempResponse.AuthToken,
                        RetailerID = tempResponse.ID,
                        ShowAllDraw = tempResponse.ShowAllDraw,
                        DrawSkipID = tempResponse.DrawSkipID
                    };
                    // Waiting here keeps _LoginInProgress set until the version update and any
                    // scene load have been requested.
                    yield return StartCoroutine(UpdateVersionID());
                }
                else
                {
                    // Rejected logins clear any earlier retailer data before showing the server's
                    // message.
                    Static.Static_RuntimeVariable.Retailer_Data_clear();
                    PopupDialog.ShowPopup(tempResponse.Message,
                                          Assets.scripts.Utility.ErrorSeverity.Warning);
                }
            }
            else ErrorMsgBox.ShowError(Static.Static_FixedVariable.Error_Code_NetworkIssue,
                                       Static.Static_Function.TruncateLongString(www.error, 100),
                                       Assets.scripts.Utility.ErrorSeverity.Danger, "Reload",
                                       Assets.scripts.Utility.ErrorCategory.Ethernet);
        }
        // Reached after an accepted login, a rejected login and a network error alike, so the
        // button works again after each of them.
        _LoginInProgress = false;
    }

    /// <summary>
    /// Reports the running version to the server using the authenticated Common_Request; only a
    /// true Status moves on to the game scene.
    /// </summary>
    IEnumerator UpdateVersionID()
    {
        byte[] jsonData = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static.Static_RuntimeVariable.Common_Request));
        var url = string.Format(Static.Static_ServiceVariable.ServiceURL_RetailerVersionIDUpdate, Static.Static_FixedVariable.AppVersionID.ToString());
        using (var www = UnityEngine.Networking.UnityWebRequest.Get(url))
        {
            www.timeout = Static.Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new UnityEngine.Networking.DownloadHandlerBuffer();
            www.uploadHandler = new UnityEngine.Networking.UploadHandlerRaw(jsonData);
            www.SetRequestHeader(Static.Static_ServiceVariable.ServiceRequestContentHeader, Static.Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            if(www.error == null)
            {
                var temp = JsonConvert.DeserializeObject<Models.ResponseBase>(www.downloadHandler.text);
                if(temp.Status) LoadNextScene();
                else
                {
                    // A refused version update clears the session just as a refused login does, so
                    // the user stays on this screen logged out.
                    Static.Static_RuntimeVariable.Retailer_Data_clear();
                    PopupDialog.ShowPopup(temp.Message, Assets.scripts.Utility.ErrorSeverity.Warning);
                }
            }
            else ErrorMsgBox.ShowError(Static.Static_FixedVariable.Error_Code_NetworkIssue,
                                       Static.Static_Function.TruncateLongString(www.error, 100),
                                       Assets.scripts.Utility.ErrorSeverity.Danger, "Reload",
                                       Assets.scripts.Utility.ErrorCategory.Ethernet);
        }
    }

    /// <summary>
    /// Uses the same empty-field rule as LoginValidate; the stored values are what Start fills into
    /// the fields on the next launch.
    /// </summary>
    public void SaveCredential()
    {
        var Email = TextEmail.text;
        var Password = TextPassword.text;
        if (Email == "" || Password == "")
        {
            PopupDialog.ShowPopup(Static.Static_FixedVariable.Error_Code_RequiredInput,
                                  Assets.scripts.Utility.ErrorSeverity.Warning);
            return;
        }

        ZPlayerPrefs.SetString(Static.Static_FixedVariable.Key_UserName, Email);
        ZPlayerPrefs.SetString(Static.Static_FixedVariable.Key_Password, Password);
        PopupDialog.ShowPopup(Static.Static_FixedVariable.Message_Saved,
                              Assets.scripts.Utility.ErrorSeverity.Success);
    }

    public void ExitApplication()
    {
        Application.Quit();
    }

    public void UpdateApplication()
    {
        SceneManager.LoadScene(Static.Static_FixedVariable.SceneName_Updater);
    }

    /// <summary>
    /// SceneManager.LoadScene finishes on a later frame, so the chip assignments and CloseError
    /// below still run in this scene. Because SelectedGameType was just set to LCAbc, the chain
    /// below resolves to the LCAbc branch and both chip values end at 11.
    /// </summary>
    public void LoadNextScene()
    {
        Static.Static_RuntimeVariable.SelectedGameType = Static.GameType.LCAbc;
        Static.Static_RuntimeVariable.Common_Request.GameTypeID = (int)Static.GameType.LCAbc;
        SceneManager.LoadScene(Static.Static_FixedVariable.SceneName_GM_Abc);
        
        Static.Static_RuntimeVariable.SelectedChip = 11;
        Static.Static_RuntimeVariable.DefaultChip = 11;

        // Other game types map to chip 10 for LC10, LC12, Spin_to_Win and Andar_Bahar, 5 for
        // Card_12Twist, and 2 for the rest.
        if (Static.Static_RuntimeVariable.SelectedGameType == Static.GameType.LC10 ||
            Static.Static_RuntimeVariable.SelectedGameType == Static.GameType.LC12 ||
            Static.Static_RuntimeVariable.SelectedGameType == Static.GameType.Spin_to_Win ||
            Static.Static_RuntimeVariable.SelectedGameType == Static.GameType.Andar_Bahar)
        {
            Static.Static_RuntimeVariable.SelectedChip = 10;
            Static.Static_RuntimeVariable.DefaultChip = 10;
        }
        else if (Static.Static_RuntimeVariable.SelectedGameType == Static.GameType.LCAbc) 
        {
            Static.Static_RuntimeVariable.SelectedChip = 11;
            Static.Static_RuntimeVariable.DefaultChip = 11;
        }
        else if (Static.Static_RuntimeVariable.SelectedGameType == Static.GameType.Card_12Twist)
        {
            Static.Static_RuntimeVariable.SelectedChip = 5;
            Static.Static_RuntimeVariable.DefaultChip = 5;
        }
        else
        {
            Static.Static_RuntimeVariable.SelectedChip = 2;
            Static.Static_RuntimeVariable.DefaultChip = 2;
        }
        ErrorMsgBox.CloseError();
    }

    public void OnSystemError_Handler(Assets.scripts.Utility.ErrorCategory errorCategory)
    {
        // Ethernet, Server, Danger and Bug quit the application; Update closes the dialog and
        // opens the updater scene; any other category only closes the dialog.
        switch (errorCategory)
        {
            case Assets.scripts.Utility.ErrorCategory.Ethernet:
            case Assets.scripts.Utility.ErrorCategory.Server:
            case Assets.scripts.Utility.ErrorCategory.Danger:
            // Application.Quit has no effect in the editor, so there the dialog is closed and the
            // screen stays.
            case Assets.scripts.Utility.ErrorCategory.Bug: ExitApplication(); ErrorMsgBox.CloseError(); break;
            case Assets.scripts.Utility.ErrorCategory.Update: ErrorMsgBox.CloseError(); UpdateApplication(); break;
            default: ErrorMsgBox.CloseError(); break;
        }
    }

    public void CloseErrorDialog()
    {
        ErrorMsgBox.CloseError();
    }

    /// <summary>
    /// Runs alongside the version check and only stores the server's key-value list in
    /// CommonSettings. It leaves the input lock alone, but a failure here still raises the quitting
    /// Ethernet error.
    /// </summary>
    IEnumerator CommonSettingsLoad()
    {
        Static.Static_RuntimeVariable.Common_Request = new Models.Common_Request
        {
            AccessCode = Static.Static_ServiceVariable.AccessCode
        };

        byte[] jsonData = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static.Static_RuntimeVariable.Common_Request));
        var url = Static.Static_ServiceVariable.ServiceURL_SettKeyValList;
        using (var www = UnityEngine.Networking.UnityWebRequest.Get(url))
        {
            www.timeout = Static.Static_ServiceVariable.ServiceRequestTimeout;
            www.uploadHandler = new UnityEngine.Networking.UploadHandlerRaw(jsonData);
            www.downloadHandler = new UnityEngine.Networking.DownloadHandlerBuffer();
            www.SetRequestHeader(Static.Static_ServiceVariable.ServiceRequestContentHeader, Static.Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            if (www.error == null)
            {
                var tempResponse = JsonConvert.DeserializeObject<Models.Sett_CommonKeyVal_Response>(www.downloadHandler.text);
                Static.Static_RuntimeVariable.CommonSettings = tempResponse.datalist;
            }
            else ErrorMsgBox.ShowError(Static.Static_FixedVariable.Error_Code_NetworkIssue,
                                       Static.Static_Function.TruncateLongString(www.error, 100),
                                       Assets.scripts.Utility.ErrorSeverity.Danger, "Quit",
                                       Assets.scripts.Utility.ErrorCategory.Ethernet);
        }
    }
}
