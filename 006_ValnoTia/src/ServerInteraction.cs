/*
 * Talks to the game server. Each request builds a GamePostData with an action name and values,
 * serializes it to JSON and sends it as ASCII bytes through Server.instance.Call. A matching
 * callback reads the reply with CheckMessageSuccess, updates Token, Balance and status flags, and
 * notifies a UI controller. Startup goes through SetCasinoId, whose reply repoints the static
 * Endpoint addresses, then GetServerGames, whose reply is reconciled with LocalCache. Login and
 * Register set the token that the balance calls send, and NetworkEndpointHelper maps an enum to a
 * base address.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Utility.SimpleJSON;
namespace ValnoTia
{
public class ServerInteraction : MonoBehaviour
{
private const string _serverconfig = "serverconfig";
private const string _gamedetails = "getgamedetails";
private const string _getbalance = "getbalance";
private const string _gettoken = "rapigettoken";
private const string _login = "rapilogin";
private const string _register = "rapiregister";
private const string _updatebalance = "unsafebalanceupdate";
private const string _resetbalance = "resetbalance";
private Common.Platforms Platform;
public LocalCache LocalCache;
public LoginController LoginController;
public RegisterController RegisterController;
public GameInfoController GameInfoController;
public UIController UIController;
public GameDownloaderController Downloader;
/// <summary>
/// Both are forwarded to the game by GamePlayerController.GetParameters; CasinoId is also sent with
/// login, register and game list requests.
/// </summary>
public int CasinoId = 1;
public string AppId = "YOUR_APP_ID";
public float Balance;
public string Token;
public string LoginToken;
public bool EndpointSet = false;
public List<GameDetails> ServerGameDetails = new List<GameDetails>();
public bool GotGames = false;
public bool LoggedIn = false;
public bool LoggedInFreeplay = false;
#region Server configuration
// Set the casino id so we know which messages to get
public void SetCasinoId(int casinoId)
{
// Stored before the request, so later calls use the new id even if the configuration reply fails.
CasinoId = casinoId;
GamePostData gamePostData = new GamePostData();
gamePostData.Action = _serverconfig;
gamePostData.Items.Add(new KeyedPostItem("serverid", casinoId.ToString()));
string Json = gamePostData.ToJson();
// Goes to whatever CGE address is current, which before any configuration reply is the Endpoint
// default.
Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(Json), CasinoEndpointDone);
}
private void CasinoEndpointDone(ServiceCallResult callbackResult)
{
JSONNode callbackData;
string errorText;
string errorTextUser;
string ticketId;
bool success = callbackResult.CheckMessageSuccess(out callbackData, out errorText, out errorTextUser, out ticketId);
if (success)
{
string serverAddress = callbackData["ServerAddress"].Value;
// Each setter appends its own service path, so a returned address X becomes X/CGE/, X/CGEStats/
// and X/CGEUtils/.
Endpoint.CGE = serverAddress;
Endpoint.CGEStats = serverAddress;
Endpoint.CGEUtils = serverAddress;
EndpointSet = true;
LoginController.EndpointSet();
}
else
{
// Inform the login controller that we weren't able to get the server online
LoginController.EndpointFailed(errorText, errorTextUser, ticketId);
EndpointSet = false;
}
}
#endregion
public void GetServerGames()
{
GamePostData gamePostData = new GamePostData();
gamePostData.Action = _gamedetails;
gamePostData.AddValue("gameid", "0");
gamePostData.AddValue("casinoid", CasinoId.ToString());
gamePostData.AddValue("platform", ((int)Platform).ToString());
string Json = gamePostData.ToJson();
Server.instance.Call(Endpoint.CGEUtils, System.Text.Encoding.ASCII.GetBytes(Json), GetServerGamesDone);
}
private void GetServerGamesDone(ServiceCallResult callbackResult)
{
JSONNode callbackData;
string errorText;
string errorTextUser;
string ticketId;
bool success = callbackResult.CheckMessageSuccess(out callbackData, out errorText, out errorTextUser, out ticketId);
if (success)
{
JSONArray gamesInfo = callbackData["Details"].AsArray;
foreach (JSONNode gameInfo in gamesInfo)
{
// Download console details
GameDetails gameDetails = new GameDetails(gameInfo);
// Entries are appended in reply order; GetServerGameDetails returns the first with a matching id.
ServerGameDetails.Add(gameDetails);
}
// Compare to local stored details
CompareLocalToServer();
// Allow progress
GotGames = true;
// Local details were reconciled just above, before GotGames and this notification, so the lobby
// continues with synced data.
LoginController.GamesDownloaded();
}
else
{
GotGames = false;
LoginController.GamesDownloadFailed(errorText, errorTextUser, ticketId);
}
}
public void Login(string Username, string Password, bool Refresh)
{
GamePostData gamePostData = new GamePostData();
gamePostData.Action = _login;
gamePostData.AddValue("username", Username);
gamePostData.AddValue("password", Password);
gamePostData.AddValue("casinoid", CasinoId.ToString());
string Json = gamePostData.ToJson();
// Refresh routes the reply to LoginRefreshDone, which ExitGame uses to renew token and balance
// after a game without touching ads or login flags on success.
if (Refresh)
Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(Json), LoginRefreshDone);
else
Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(Json), LoginDone);
}
private void LoginRefreshDone(ServiceCallResult callbackResult)
{
JSONNode callbackData;
string errorText;
string errorTextUser;
string ticketId;
bool success = callbackResult.CheckMessageSuccess(out callbackData, out errorText, out errorTextUser, out ticketId);
if (success)
{
Token = (string)callbackData["Playertoken"];
Balance = callbackData["Balance"].AsFloat;
UIController.UpdateBalance();
}
else
{
// A failed refresh counts as logged out and sends the user back to the login panel.
LoggedIn = false;
UIController.SetPanel(Panels.Login);
LoginController.LoginFailed(errorText, errorTextUser, ticketId);
}
}
private void LoginDone(ServiceCallResult callbackResult)
{
JSONNode callbackData;
string errorText;
string errorTextUser;
string ticketId;
bool success = callbackResult.CheckMessageSuccess(out callbackData, out errorText, out errorTextUser, out ticketId);
if (success)
{
Token = (string)callbackData["Playertoken"];
Balance = callbackData["Balance"].AsFloat;
string trackId = callbackData["TrackId"];
// The reply's TrackId goes to AdController.InitializeForOverride; ExitGame later calls OverrideAd
// with the default event.
AdController.InitializeForOverride(trackId);
LoggedIn = true;
LoggedInFreeplay = false;
LoginController.LoginComplete();
}
else
{
LoggedIn = false;
LoginController.LoginFailed(errorText, errorTextUser, ticketId);
}
}
public void Register(string Username, string Password)
{
GamePostData gamePostData = new GamePostData();
gamePostData.Action = _register;
gamePostData.AddValue("username", Username);
gamePostData.AddValue("password", Password);
gamePostData.AddValue("casinoid", CasinoId.ToString());
string Json = gamePostData.ToJson();
Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(Json), RegisterDone);
}
private void RegisterDone(ServiceCallResult callbackResult)
{
JSONNode callbackData;
string errorText;
string errorTextUser;
string ticketId;
bool success = callbackResult.CheckMessageSuccess(out callbackData, out errorText, out errorTextUser, out ticketId);
if (success)
{
Token = (string)callbackData["Playertoken"];
Balance = callbackData["Balance"].AsFloat;
LoggedIn = true;
LoggedInFreeplay = false;
RegisterController.RegisterComplete();
}
else
{
LoggedIn = false;
RegisterController.RegisterFailed(errorText, errorTextUser, ticketId);
}
}
// Gettoken used when starting game
public void GetToken()
{
GamePostData gamePostData = new GamePostData();
gamePostData.Action = _gettoken;
// Trades the session token for a new one plus a LoginToken, which GetParameters later passes to
// the game.
gamePostData.AddValue("token", Token);
string Json = gamePostData.ToJson();
Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(Json), GetTokenDone);
}
private void GetTokenDone(ServiceCallResult callbackResult)
{
JSONNode callbackData;
// This overload gives no error text, so GetTokenFailed is called without details.
bool success = callbackResult.CheckMessageSuccess(out callbackData);
if (success)
{
Token = (string)callbackData["Playertoken"];
LoginToken = (string)callbackData["LoginToken"];
GameInfoController.GetTokenDone();
}
else
{
GameInfoController.GetTokenFailed();
}
}
#region Downloads
/// <summary>
/// Reconciles LocalCache with the server list: unknown games are added, known ones are checked for
/// an outdated bundle, changed info and a changed install state, and local games the server no
/// longer lists are removed.
/// </summary>
private void CompareLocalToServer()
{
List<int> serverIds = new List<int>();
// Compare game details
foreach (GameDetails serverDetails in ServerGameDetails)
{
// Installed, set just below, reflects whether a game bundle is actually stored under the game key.
serverIds.Add(serverDetails.GameId);
// Get local details
GameDetails localDetails = LocalCache.GetLocalGameDetails(serverDetails.GameId);
// Check if game is installed
serverDetails.Installed = AsyncPlayerPrefs.HasKeyCheckOnly(LocalCache.GameKey(serverDetails.GameId));
// For a new game the server's own object is added, so the local and server lists then share it.
if (localDetails == null)
{
// Local settings not found! Adding..
LocalCache.AddGameDetailsToLocal(serverDetails);
}
else
{
// Compare hashes
if (localDetails.Installed && localDetails.GameHash != serverDetails.GameHash)
{
// When the bundle is outdated the info-hash check is skipped in this pass; the version check below
// can still update info.
localDetails.AssetBundleOutdated = true;
localDetails.SaveLocal();
}
else if (localDetails.InfoHash != serverDetails.InfoHash)
{
localDetails.UpdateInfo(serverDetails);
}
if (localDetails.MinimumLobbyVersion != serverDetails.MinimumLobbyVersion)
{
localDetails.UpdateInfo(serverDetails);
}
if (localDetails.Installed != serverDetails.Installed)
{
// Brings the saved install state in line with storage, recording the server's hash as the game
// hash.
localDetails.DownloadComplete(serverDetails.Installed, serverDetails.GameHash);
localDetails.SaveLocal();
}
}
}
// Remove local game details if they weren't found
for (int i = 0; i < LocalCache.LocalGameDetails.Count; i++)
{
if (!serverIds.Contains(LocalCache.LocalGameDetails[i].GameId))
{
LocalCache.RemoveGameDetailsFromLocal(LocalCache.LocalGameDetails[i]);
// Steps back because removal shifts the list: removing index 2 of five moves the old index 3 into
// slot 2.
i--;
}
}
}
public GameDetails GetServerGameDetails(int gameId)
{
foreach (GameDetails details in ServerGameDetails)
{
if (details.GameId == gameId)
return details;
}
return null;
}
public void UnsafeUpdateBalance(float BalanceUpdateAmount)
{
GamePostData gamePostData = new GamePostData();
gamePostData.Action = _updatebalance;
gamePostData.AddValue("playertoken", Token);
// Invariant culture keeps a '.' separator, so 2.5 is sent as 2.5 rather than 2,5 on a comma
// locale.
gamePostData.AddValue("amount", BalanceUpdateAmount.ToString(System.Globalization.CultureInfo.InvariantCulture));
string Json = gamePostData.ToJson();
Server.instance.Call(Endpoint.CGEUtils, System.Text.Encoding.ASCII.GetBytes(Json), UnsafeUpdateBalanceDone);
}
private void UnsafeUpdateBalanceDone(ServiceCallResult callbackResult)
{
JSONNode callbackData;
string errorText;
string errorTextUser;
string ticketId;
bool success = callbackResult.CheckMessageSuccess(out callbackData, out errorText, out errorTextUser, out ticketId);
// A failed update leaves Token, Balance and the UI unchanged.
if (success)
{
Token = (string)callbackData["Playertoken"];
Balance = callbackData["Balance"].AsFloat;
UIController.UpdateBalance();
}
}
public void ResetBalance()
{
GamePostData gamePostData = new GamePostData();
gamePostData.Action = _resetbalance;
gamePostData.AddValue("playertoken", Token);
string Json = gamePostData.ToJson();
Server.instance.Call(Endpoint.CGEUtils, System.Text.Encoding.ASCII.GetBytes(Json), ResetBalanceDone);
}
private void ResetBalanceDone(ServiceCallResult callbackResult)
{
JSONNode callbackData;
string errorText;
string errorTextUser;
string ticketId;
bool success = callbackResult.CheckMessageSuccess(out callbackData, out errorText, out errorTextUser, out ticketId);
if (success)
{
Token = (string)callbackData["Playertoken"];
Balance = callbackData["Balance"].AsFloat;
UIController.UpdateBalance();
}
}
#endregion
}
/// <summary>
/// Static base URLs for the three services; reads return the stored value and writes append the
/// service path.
/// </summary>
public static class Endpoint
{
private static string _cge = "http://api.example/CGE/";
private static string _cgestats = "http://api.example/CGEStats/";
private static string _cgeutils = "http://api.example/CGEUtils/";
public static NetworkEndpoint CurrentEndpointEnum = NetworkEndpoint.EndpointConfigurationServer;
public static string CGE
{
get { return _cge; }
// Because of the appended path, assigning a read value back doubles it: X/CGE/ becomes
// X/CGE//CGE/.
set { _cge = value + "/CGE/"; }
}
public static string CGEStats
{
get { return _cgestats; }
set { _cgestats = value + "/CGEStats/"; }
}
public static string CGEUtils
{
get { return _cgeutils; }
set { _cgeutils = value + "/CGEUtils/"; }
}
}
public static class NetworkEndpointHelper
{
/// <summary>
/// Returns an empty string for an enum value with no case; two of the cases resolve to the same
/// address.
/// </summary>
public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
{
string address = string.Empty;
switch (networkEndpoint)
{
case NetworkEndpoint.CornePC:
{
address = "http://172.21.58.119:8080/";
break;
}
case NetworkEndpoint.HannesPC:
{
address = "http://172.21.58.179:8080/";
break;
}
case NetworkEndpoint.TestSite:
{
address = "http://172.21.58.70:80/";
break;
}
case NetworkEndpoint.Server:
{
address = "http://api.example/";
break;
}
case NetworkEndpoint.AzureServer:
{
address = "http://api01.example/";
break;
}
case NetworkEndpoint.DevApiServer:
{
address = "https://devapi.example/";
break;
}
case NetworkEndpoint.LiveServer:
{
address = "https://live.example/";
break;
}
case NetworkEndpoint.EndpointConfigurationServer:
{
address = "http://api.example/";
break;
}
}
return address;
}
}
}
