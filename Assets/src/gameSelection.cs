/*
 * Runs the lobby screen where a retailer picks a game. Awake shows the retailer code and balance,
 * or an error if no retailer data exists; Start hides every game button and starts a server
 * request that decides which buttons to show, then rebuilds the favourites grid and restores
 * keyboard focus. If the currently selected game type is not active, the reply handling switches
 * to the first active game and loads its scene, or logs out when none is active. A click or Enter
 * sets the shared selected game, request type ID and default chip before a scene loads. Arrow keys
 * move focus over active buttons and scroll to match. Static_RuntimeVariable holds the shared
 * state, and LockUserInput gates the input handlers.
 */
using Assets.scripts.common;
using Assets.scripts.Utility;
using Newtonsoft.Json;
using Static;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class gameSelection : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Only buttons the server marks active are shown, and each button here also serves as the
    /// template copied into the favourites grid.
    /// </summary>
    [SerializeField] private List<GameSelectionBtn> GameBtnList; //List of Game in lobby
    [SerializeField] private Text RetailerText;  //Text to display RetailerAuthenticationId
    [SerializeField] private Text RetailerBalance; //Text to dislpay Retailer Balance
    [SerializeField] private ScrollRect scrollRect;
    /// <summary>
    /// Step added to or taken from the 0..1 horizontal scroll position on each scroll button press,
    /// so ten presses span the whole range.
    /// </summary>
    private float ScrollIncrementRate = 0.1f;
    [SerializeField] public ErrorMessageBox _ErrorDialog;
    /// <summary>
    /// Parent of the favourite button copies; its GameSelectionBtn children are destroyed and
    /// recreated on each RefreshFavList.
    /// </summary>
    [SerializeField] private GridLayoutGroup btnFabGrid;
    /// <summary>
    /// While this panel is active, the Close key hides it instead of logging out.
    /// </summary>
    [SerializeField] private GameObject KeyboardPanel;
    #endregion

    #region Unity Call Back

    //Called by Unity Engine
    void Start()
    {
        // The coroutine runs only up to its first yield here, so the next line hides the buttons
        // before the reply arrives; the reply then shows the active ones.
        StartCoroutine(
            GetGameListByRetailerID()); //Lock the Game participate button base on retailer data setting
        GameBtnList.ForEach(x => x.gameObject.SetActive(false));
        // Input is unlocked on entry; every input handler in this class returns early while this
        // flag is set.
        Static_RuntimeVariable.LockUserInput = false;
    }

    private void FocusLastSelectedItem()
    {
        // ElementAtOrDefault returns null for an index past the active buttons and ?. then skips
        // focusing; e.g. index 4 with three active buttons focuses nothing.
        if (GameBtnList.Count < 1) return;
        // The stored index counts only active buttons (set in KeyboardSelectionChange), so it is
        // used on the shown ones.
        GameBtnList.Where(x => x.gameObject.activeInHierarchy).ElementAtOrDefault(Static_RuntimeVariable.LobbyPageSelectedGameIndex)?.SetFocus(true);
    }

    //Called by Unity Engine
    void Awake()
    {
        // Awake runs before Start, so without retailer data the error shows before the game list
        // is requested; Ethernet is the category OnSystemError_Handler answers by loading login.
        if (Static_RuntimeVariable.Retailer_Data == null)
        {
            _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue,
                Static_FixedVariable.Error_Code_NetworkIssue, ErrorSeverity.Warning, "Reload", ErrorCategory.Ethernet, false);
        }
        else
        {
            RetailerText.text = Static_RuntimeVariable.Retailer_Data.Code;
            RetailerBalance.text = Static_RuntimeVariable.Retailer_Data.Balance.ToString();
        }
    }

    //Called when user selected the game
    public void onGameLinkClick(GameSelectionBtn button)
    {
        // RepeatCardData is cleared before the switch, so it is emptied even for a GameID with no
        // case.
        if (Static_RuntimeVariable.LockUserInput) return;
        Static_RuntimeVariable.RepeatCardData.Clear();
        // Each listed GameID sets the selected type and the type ID serialized into later
        // Common_Request bodies, then loads that game's scene; LoadScene completes on the next
        // frame, so the chip setup below still runs.
        switch (button.GameID)
        {
            case 1: //Spin To Win
                Static_RuntimeVariable.SelectedGameType = Static.GameType.Spin_to_Win;
                Static_RuntimeVariable.Common_Request.GameTypeID = (int)Static.GameType.Spin_to_Win;
                SceneManager.LoadScene(Static_FixedVariable.SceneName_GM_9);
                break;
            case 2: //Andar Bahar
                Static_RuntimeVariable.SelectedGameType = Static.GameType.Andar_Bahar;
                Static_RuntimeVariable.Common_Request.GameTypeID = (int)Static.GameType.Andar_Bahar;
                SceneManager.LoadScene(Static_FixedVariable.SceneName_GM_DC);
                break;
            case 3: //Triple Chance Andar
                Static_RuntimeVariable.SelectedGameType = Static.GameType.Triple_Chance;
                Static_RuntimeVariable.Common_Request.GameTypeID = (int)Static.GameType.Triple_Chance;
                SceneManager.LoadScene(Static_FixedVariable.SceneName_GM_TCA);
                break;
            case 7: //Card Joker
                Static_RuntimeVariable.SelectedGameType = Static.GameType.Card_Joker;
                Static_RuntimeVariable.Common_Request.GameTypeID = (int)Static.GameType.Card_Joker;
                SceneManager.LoadScene(Static_FixedVariable.SceneName_GM_12);
                break;
            case 10: //12 Twist
                Static_RuntimeVariable.SelectedGameType = Static.GameType.Card_12Twist;
                Static_RuntimeVariable.Common_Request.GameTypeID = (int)Static.GameType.Card_12Twist;
                SceneManager.LoadScene(Static_FixedVariable.SceneName_GM_12Twist);
                break;
            case 16: //Lucky Card 10
                Static_RuntimeVariable.SelectedGameType = Static.GameType.LC10;
                Static_RuntimeVariable.Common_Request.GameTypeID = (int)Static.GameType.LC10;
                SceneManager.LoadScene(Static_FixedVariable.SceneName_GM_LC10);
                break;
            case 17: //Lucky Card 12
                Static_RuntimeVariable.SelectedGameType = Static.GameType.LC12;
                Static_RuntimeVariable.Common_Request.GameTypeID = (int)Static.GameType.LC12;
                SceneManager.LoadScene(Static_FixedVariable.SceneName_GM_LC12);
                break;
            case 42: //Lucky Card ABC
                Static_RuntimeVariable.SelectedGameType = Static.GameType.LCAbc;
                Static_RuntimeVariable.Common_Request.GameTypeID = (int)Static.GameType.LCAbc;
                SceneManager.LoadScene(Static_FixedVariable.SceneName_GM_Abc);
                break;
            // An unlisted GameID leaves SelectedGameType as it was and loads no scene.
            default:
                break;
        }

        // The chip follows SelectedGameType, so for an unlisted GameID it matches the type chosen
        // earlier; Card_Joker and any other type fall to the last branch and get 2.
        if (Static_RuntimeVariable.SelectedGameType == GameType.LC10 ||
            Static_RuntimeVariable.SelectedGameType == GameType.LC12 ||
            Static_RuntimeVariable.SelectedGameType == GameType.Spin_to_Win)
        {
            Static_RuntimeVariable.SelectedChip = 10;
            Static_RuntimeVariable.DefaultChip = 10;
        }
        else if (Static_RuntimeVariable.SelectedGameType == GameType.LCAbc)
        {
            Static_RuntimeVariable.SelectedChip = 11;
            Static_RuntimeVariable.DefaultChip = 11;
        }
        else if (Static_RuntimeVariable.SelectedGameType == GameType.Andar_Bahar)
        {
            Static_RuntimeVariable.SelectedChip = 2;
            Static_RuntimeVariable.DefaultChip = 2;
        }
        else if (Static_RuntimeVariable.SelectedGameType == GameType.Triple_Chance)
        {
            Static_RuntimeVariable.SelectedChip = 1;
            Static_RuntimeVariable.DefaultChip = 1;
        }
        else if (Static_RuntimeVariable.SelectedGameType == GameType.Card_12Twist)
        {
            Static_RuntimeVariable.SelectedChip = 5;
            Static_RuntimeVariable.DefaultChip = 5;
        }
        else
        {
            Static_RuntimeVariable.SelectedChip = 2;
            Static_RuntimeVariable.DefaultChip = 2;
        }
    }

    #endregion

    #region UI call back methods

    //Called by UI Element (Button Return)
    public void BackToLoginScene()
    {
        // Logout is asynchronous; the scene changes only after the server answers without error.
        if (Static_RuntimeVariable.LockUserInput) return;
        StartCoroutine(RetailerLogOut());
    }


    public void SettingsClick()
    {
        // Opens settings without the LockUserInput check the other actions make.
        SceneManager.LoadScene(Static_FixedVariable.SceneName_Settings);
    }

    public void ScrollLeft()
    {
        // Clamping keeps the position within 0..1; e.g. 0.05 minus 0.1 becomes 0.
        scrollRect.horizontalNormalizedPosition =
            Mathf.Clamp(scrollRect.horizontalNormalizedPosition - ScrollIncrementRate, 0, 1);
    }

    public void ScrollChangeEvent()
    {
    }

    public void ScrollRight()
    {
        scrollRect.horizontalNormalizedPosition =
            Mathf.Clamp(scrollRect.horizontalNormalizedPosition + ScrollIncrementRate, 0, 1);
    }

    public void RefreshFavList()
    {
        // Favourites are stored as comma-separated IDs such as ",1,16,"; trimming the outer commas
        // avoids empty entries at the ends, and an empty string leaves the list empty. A
        // non-numeric entry makes int.Parse throw.
        var FavList = ZPlayerPrefs.GetString(Static_FixedVariable.key_FavList).Trim(',');
        var List = new List<int>();
        if (!string.IsNullOrEmpty(FavList)) List = FavList.Split(',').Select(int.Parse).ToList();

        if (List.Count >= 0)
        {
            // The children are collected before the copies below are added, so only earlier copies
            // are destroyed.
            btnFabGrid.GetComponentsInChildren<GameSelectionBtn>().ToList().ForEach(x => Destroy(x.gameObject));
            //Clear Previous Selected List Up


            foreach (var item in List)
            {
                // A favourite is copied only if its button is active after the server reply;
                // unknown IDs are skipped, copies follow the stored order, and SetParent with
                // false keeps the copy's local layout.
                var itemSelection =
                    GameBtnList.Where(x => x.GameID == item && x.gameObject.activeInHierarchy).FirstOrDefault();
                if (itemSelection != null) Instantiate(itemSelection.gameObject).transform.SetParent(btnFabGrid.transform, false);
            }
        }
    }

    #endregion

    #region Background Thread

    //Ask the server which games are enabled for the current retailer.
    private IEnumerator GetGameListByRetailerID()
    {
        // The body is the shared Common_Request as UTF-8 JSON, carrying whatever GameTypeID and
        // AuthToken were last set.
        var bytedata = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));
        var url = Static_ServiceVariable.ServiceURL_RetailerGameList;
        using (var www = UnityWebRequest.Get(url))
        {
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(bytedata);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader,
                Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            if (www.error == null)
            {
                var ReturnData = JsonConvert.DeserializeObject<Models.RetailerGameList_Response>(www.downloadHandler.text);
                // Buttons missing from datalist stay hidden from Start; listed ones follow
                // ActiveInGame. Favourites and focus are rebuilt after this because both read
                // activeInHierarchy.
                if (ReturnData.Status)
                {
                    foreach (var item in GameBtnList)
                    {
                        var DataSet = ReturnData.datalist.Where(x => x.GameID == item.GameID).FirstOrDefault();
                        if (DataSet != null) item.gameObject.SetActive(DataSet.ActiveInGame);
                    }
                    RefreshFavList();
                    FocusLastSelectedItem();
                }
                else
                {
                    // A false Status hides every button, and the datalist checks below still run.
                    GameBtnList.ForEach(x => x.gameObject.SetActive(false));
                }
                // An empty list starts logout.
                if (ReturnData.datalist.Count < 1)
                {
                    BackToLoginScene();
                    // Logout has started, so the checks below do not run on this response.
                    yield break;
                }

                // When the selected type is not an active game, the first active entry in server
                // order wins; e.g. with 16 then 42 active, game 16's scene loads.
                if (!ReturnData.datalist.Exists(
                    x => x.GameID == (int)Static_RuntimeVariable.SelectedGameType && x.ActiveInGame))
                {
                    var game = ReturnData.datalist.Where(x => x.ActiveInGame)
                        .FirstOrDefault();
                    if (game == null)
                    {
                        // With no active game at all the retailer is logged out.
                        BackToLoginScene();
                        yield return null;
                    }
                    else
                    {
                        Static_RuntimeVariable.Common_Request.GameTypeID = game.GameID;
                        // Type and scene come from Static_FixedVariable lookups rather than the
                        // switch in onGameLinkClick, so the chip defaults are not set on this
                        // path.
                        Static_RuntimeVariable.SelectedGameType = Static_FixedVariable.GameTypeByGameTypeID(game.GameID);
                        SceneManager.LoadScene(Static_FixedVariable.SceneNameByGameTypeID(game.GameID));
                    }
                }
            }
            else
            {
                Debug.Log("Unable to load game. Reason" + www.error);
            }
        }
    }


    /// <summary>
    /// Sends the same Common_Request body to the logout service; only an error-free reply clears
    /// the retailer data and auth token and loads login.
    /// </summary>
    private IEnumerator RetailerLogOut()
    {
        var bytedata = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));
        var url = Static_ServiceVariable.ServiceURL_RetailerLogout;
        using (var www = UnityWebRequest.Get(url))
        {
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(bytedata);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader,
                Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            if (www.error == null)
            {
                // The parsed reply is not used for any decision; any error-free response proceeds
                // to clearing.
                JsonConvert.DeserializeObject<Models.ResponseBase>(www.downloadHandler.text);
                Static_RuntimeVariable.Retailer_Data_clear();
                Static_RuntimeVariable.Common_Request.AuthToken = string.Empty;
                SceneManager.LoadScene(Static_FixedVariable.SceneName_Login);
            }
            else
            {
                // On failure the user stays in the lobby with retailer data intact.
                Debug.Log("Unable to load login. Reason" + www.error);
            }
        }
    }

    #endregion

    public void OnSystemError_Handler(ErrorCategory errorCategory)
    {
        // Only the Ethernet category returns to login; every category closes the dialog.
        if (errorCategory == ErrorCategory.Ethernet)
        {
            SceneManager.LoadScene(Static_FixedVariable.SceneName_Login);
        }
        _ErrorDialog.CloseError();
    }

    private void Update()
    {
        // anyKeyDown limits the per-key GetKeyDown checks to frames where some key went down.
        if (Input.anyKeyDown)
        {
            // Input is ignored while locked; the keys go to KeyboardFunction.
            if (Static_RuntimeVariable.LockUserInput) return;
            KeyboardFunction();
        }
    }

    private void KeyboardFunction()
    {
        if (Static_RuntimeVariable.LockUserInput) return;
        // Close first dismisses an open keyboard panel and returns; otherwise it starts logout,
        // and the arrow and Enter checks below still run in this frame.
        if (Input.GetKeyDown(Static_Keyboard.Key_Close))
        {
            if (KeyboardPanel.gameObject.activeInHierarchy)
            {
                KeyboardPanel.gameObject.SetActive(false);
                return;
            }
            else
            {
                BackToLoginScene();
            }
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow)) KeyboardSelectionChange(true);
        if (Input.GetKeyDown(KeyCode.RightArrow)) KeyboardSelectionChange(false);
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // Enter acts on the focused active button through the same path as a click.
            var item = GameBtnList.Where(x => x.IsFocused && x.gameObject.activeInHierarchy).FirstOrDefault();
            if (item != null) onGameLinkClick(item);
        }
    }

    private void KeyboardSelectionChange(bool Left)
    {
        // Navigation uses only active buttons in GameBtnList order; the stored index is a position
        // in this filtered list.
        var gameList = GameBtnList.Where(x => x.gameObject.activeInHierarchy).ToList();
        if (gameList.Count < 1) return;

        // A focused button's position replaces the stored index, so moves start from what is
        // really focused; with nothing focused the earlier stored index is used.
        var Lastitem = gameList.Where(x => x.IsFocused).FirstOrDefault();
        if (Lastitem != null)
        {
            Static_RuntimeVariable.LobbyPageSelectedGameIndex = gameList.IndexOf(Lastitem);
            Lastitem.SetFocus(false);
        }

        // Moves one step left and clamps, so index 0 stays 0 and refocuses the first button; e.g.
        // index 3 of 5 becomes 2. The clamp also pulls a stale index back into range.
        if (Left)
        {
            Static_RuntimeVariable.LobbyPageSelectedGameIndex =
                Mathf.Clamp(Static_RuntimeVariable.LobbyPageSelectedGameIndex - 1, 0, gameList.Count - 1);
            gameList[Static_RuntimeVariable.LobbyPageSelectedGameIndex]?.SetFocus(true);
            if (scrollRect != null)
            {
                // The index is mapped evenly onto 0..1; with 5 games index 2 gives 0.5. With one
                // game the divisor is kept at 1, so the position is 0.
                scrollRect.horizontalNormalizedPosition =
                    Mathf.Clamp((1f / Mathf.Max(gameList.Count - 1f, 1f)) * Static_RuntimeVariable.LobbyPageSelectedGameIndex, 0f, 1f);
            }
        }
        else
        {
            // Right clamps at the last index; e.g. with 5 games index 4 stays 4 and the scroll
            // position below becomes 1.
            Static_RuntimeVariable.LobbyPageSelectedGameIndex =
                Mathf.Clamp(Static_RuntimeVariable.LobbyPageSelectedGameIndex + 1, 0, gameList.Count - 1);
            gameList[Static_RuntimeVariable.LobbyPageSelectedGameIndex]?.SetFocus(true);

            // Same index-to-scroll mapping as the Left branch.
            if (scrollRect != null)
                scrollRect.horizontalNormalizedPosition =
                    Mathf.Clamp((1f / Mathf.Max(gameList.Count - 1f, 1f)) * Static_RuntimeVariable.LobbyPageSelectedGameIndex, 0f, 1f);
        }
    }
}
