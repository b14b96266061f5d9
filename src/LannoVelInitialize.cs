/*
 * Runs a title-screen startup sequence as a state machine: Update runs once per frame, switches on
 * the status field, and either calls an abstract UI hook that a subclass supplies or starts a
 * coroutine for a network step. Each step writes the next status. The usual path is tap start,
 * EULA, an optional choice between new play and account transfer, nickname, secure ticket, game
 * server login, version check, user info, notices, asset bundle download and game start.
 * Coroutines set an in-progress status before their first yield, so the next frame does not start
 * them again. Failures open a confirmation dialog whose statuses retry or re-enter the step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Nothing in Update leaves EULA, EnteringNickname, WaitingForTransferCode, DisplayingInformation
/// or DownloadingAssetBundle, because status is protected. A subclass or its dialog callbacks must
/// therefore move status on from those states.
/// </summary>
public abstract class LannoVelInitialize : MonoBehaviour {
	protected enum Language {
		Japanese,
		English
	};

	protected const int NicknameLength = 10;
	protected const int TransferCodeLength = 16;

	/// <summary>
	/// Update copies status into lastStatus before it switches. lastStatus therefore holds the
	/// state that Update handled on its latest frame.
	/// </summary>
	protected Status status = Status.Inital;
	protected Status lastStatus = Status.Null;
	/// <summary>
	/// The value passed to GetSecureTicket. It is empty when stored credentials exist,
	/// TransferingNickname on the transfer path, and otherwise the typed or default nickname.
	/// </summary>
	protected string specifiedNickname = null;
	protected string specifiedTransferCode = null;
	protected Status nextStatus;
	protected Status backStatus;

	/// <summary>
	/// Written by DoGetVersionInfo, only on iPhone, with the in-review version read from the
	/// server.
	/// </summary>
	public static string InAppReviewVersion;

	protected Language currentLanguage = Language.English;
	LannoVel lannoVel;
	SolriZoerver solriZoerver;
	NxAPIServer nxAPIServer;
	UILabel secureTicketLabel;
	UILabel sessionIdLabel;
	/// <summary>
	/// Notice texts built by accessInfo. currentInformation is the index of the next notice that
	/// DisplayInformation will show.
	/// </summary>
	List<string> information;
	int currentInformation;
	/// <summary>
	/// Frames left before isNetworkReachable may reopen its retry dialog.
	/// </summary>
	int delayCount = 0;
	/// <summary>
	/// Sent as the nickname on the transfer path. DoGameServerLogin compares against it to route to
	/// the transfer-code dialog instead of the version check.
	/// </summary>
	private const string TransferingNickname = "dummy@#$%";
	/// <summary>
	/// PlayerPrefs key. It is set to 1 when the transfer-code dialog opens and reset to 0 when the
	/// transfer succeeds or is canceled. If it is still 1 at AgreedEULA on mobile, the stored user
	/// info is cleared first.
	/// </summary>
	private const string IsTransferingMode = "IsTransferingMode";

	// ********** Abstract Methods **********
	// Confirmation
	protected abstract void DialogClose();
	/// <summary>
	/// Callers pass a status to continue with and a status to go back to. Every call in this class
	/// uses them to retry the current step or return to an earlier one.
	/// </summary>
	protected abstract void ConfirmationDialogOpen(string msg, Status next, Status back, string leftmsg, string rightmsg);
	protected abstract void ConfirmationDialogOpen(string msg, Status next, Status back);
	protected abstract void ConfirmationDialogOpen(string msg1, string msg2, Status next, Status back);
	protected abstract bool IsConfirmationDialog();
	// EULA
	protected abstract void EULADialogOpen();
	// Progress
	protected abstract void ProgressDialogOpen(string msg);
	// Confirmation
	protected abstract void ConfirmationConfirmButtonClicked();
	protected abstract void ConfirmationCloseButtonClicked();
	// Start
	protected abstract void WaitForTapStart();
	protected abstract bool IsTapStartClicked();
	// EULA
	protected abstract void EulaAgreeClicked();
	protected abstract void EulaDisagreeClicked();
	// Selection
	protected abstract void SelectionDialogOpen();
	protected enum SelectionMenuItem {
		NoSelection,
		GameStart,
		UserTransfer
	}
	/// <summary>
	/// Polled every frame from WaitingForSelect. NoSelection leaves the state unchanged.
	/// </summary>
	protected abstract SelectionMenuItem GetSelectionMenu();
	// Nickname
	protected abstract void NicknameDialogOpen();
	protected abstract void NicknameConfirmClicked();
	// Information
	protected abstract void InformationDialogOpen(string info, Status next);
	protected abstract void InformationCloseClicked();
	// Anything
	protected abstract bool IsAgreedEULA();
	// Asset Bundle
	protected abstract IEnumerator DoAssetBundleDownload();
	// Transfer Code
	protected abstract void TransferCodeDialogOpen();
	protected abstract void TransferCodeConfirmClicked();
	// Start Game
	protected abstract void GameStart();

	/// <summary>
	/// One value per case of Update's switch. Pairs such as GetVersionInfo and GettingVersionInfo
	/// separate starting a step from waiting on it, and the waiting cases do nothing.
	/// </summary>
	public enum Status {
		Null,
		Inital,
		WaitForTapStart,
		WaitingForTapStart,
		TapStartClicked,
		EULA,
		AgreedEULA,
		DisagreedEULA,
		SelectionDialog,
		WaitingForSelect,
		SelectionClicked,
		EnterNickname,
		EnteringNickname,
		ConfirmNickname,
		ErrorEmptyNickname,
		GetSecureTicket,
		GettingSecureTicket,
		InvalidNickname,
		LoginAPIServer,
		LogginInAPIServer,
		LoginGameServer,
		LoggingIn,
		GetVersionInfo,
		GettingVersionInfo,
		ErrorNeedToUpdate,
		JumpToStore,
		WaitingForResume,
		GetUserInfo,
		GettingUserInfo,
		GetInformation,
		GettingInformation,
		DisplayInformation,
		DisplayingInformation,
		DownloadAssetBundle,
		DownloadingAssetBundle,
		DownloadErrorAssetBundle,
		TransferCodeDialogOpen,
		WaitingForTransferCode,
		ConfirmTransferCode,
		TransferUser,
		TransferingUser,
		ErrorEmptyTransferCode,
		InvalidTransferCode,
		TransferCodeCanceled,
		Restart,
		ErrorUnregisteredDevice,
		GameStart
	};

	/// <summary>
	/// Caches the sibling components that drive the network steps. The two debug labels are
	/// optional and are looked up by object name.
	/// </summary>
	protected virtual void Awake() {
		NxWWW.OnlineInitializeEnabled = true;

		lannoVel = GetComponent<LannoVel>();
		solriZoerver = GetComponent<SolriZoerver>();
		nxAPIServer = GetComponent<NxAPIServer>();
		GameObject obj = GameObject.Find("SecureTicket");
		if (obj != null) {
			secureTicketLabel = obj.GetComponent("UILabel") as UILabel;
		}
		GameObject obj2 = GameObject.Find("SessionID");
		if (obj2 != null) {
			sessionIdLabel = obj2.GetComponent("UILabel") as UILabel;
		}
	}

	/// <summary>
	/// The event is static, so it holds a reference to this instance. OnDestroy removes the handler
	/// so that a destroyed title object stops receiving tickets.
	/// </summary>
	protected virtual IEnumerator Start() {
		status = Status.Inital;
		lastStatus = Status.Null;

		LannoVel.getSecureTicketEvent += gotSecureTicket;

		DialogClose();

		yield break;
	}
	
	/// <summary>
	/// Returns true and resets the retry delay when reachable. That branch also closes any open
	/// dialog, so callers open their progress dialog only after the check. When unreachable it
	/// opens a retry dialog whose next and back are the current status. After that dialog closes,
	/// it counts down delayCount frames before reopening. With a count of 3, the counter drops to
	/// 2, 1 and 0 over three frames and the dialog reopens on the fourth.
	/// </summary>
	private bool isNetworkReachable() {
		if (lannoVel.IsNetworkReachable()) {
			delayCount = 0;
			DialogClose();
			return true;
		}
		
		if (! IsConfirmationDialog()) {
			if (delayCount <= 0) {
				ConfirmationDialogOpen("Error_NetworkConnection", status, status, "Error_NetworkConnection_title", "Error_NetworkConnection_retry");
				delayCount = LannoVelConstants.ConfirmDelayCount;
			}
			else {
				delayCount--;
			}
		}
		return false;
	}
	
	protected virtual void Update() {
		lastStatus = status;

		switch (status) {
			case Status.Inital:
				status = Status.WaitForTapStart;
				break;
			case Status.WaitForTapStart:
				WaitForTapStart();
				status = Status.WaitingForTapStart;
				break;

			case Status.WaitingForTapStart:
				if (IsTapStartClicked()) {
					status = Status.TapStartClicked;
				}
				break;
			
			// Players who have already agreed skip the EULA dialog.
			case Status.TapStartClicked:
				if (IsAgreedEULA()) {
					status = Status.AgreedEULA;
				}
				else {
					status = Status.EULA;
				}
				break;
			
			//******************** EULA ********************
			case Status.EULA:
				// Called again on every frame while status stays EULA.
				EULADialogOpen();
				break;
				
			case Status.AgreedEULA:
				// On mobile, a leftover transfer flag means an earlier transfer never finished, so
				// the stored user info is dropped before checking for saved credentials. Saved
				// credentials skip the selection dialog and request a ticket with an empty
				// nickname.
				if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
					if (PlayerPrefs.GetInt(IsTransferingMode, 0) == 1) {
						lannoVel.ClearUserInfo();	
						PlayerPrefs.SetInt(IsTransferingMode, 0);
						PlayerPrefs.Save();
					}

					if (lannoVel.UserIdPassExists()) {
						specifiedNickname = string.Empty;
						status = Status.GetSecureTicket;
					} else {
						status = Status.SelectionDialog;
					}
				} else {
					// On other platforms the ticket step is chosen unless OnlineInitializeEnabled
					// was turned off. IsNicknameTest lets a subclass force the selection dialog
					// instead.
					status = (NxWWW.OnlineInitializeEnabled) ? Status.GetSecureTicket : Status.Null;
					if (IsNicknameTest()) {
						status = Status.SelectionDialog;
					}
				}
				break;
			
			//******************** Select ********************
			case Status.SelectionDialog:
				SelectionDialogOpen();
				status = Status.WaitingForSelect;
				break;
			case Status.WaitingForSelect:
				switch (GetSelectionMenu()) {
					case SelectionMenuItem.GameStart:
						status = Status.EnterNickname;
						break;
					case SelectionMenuItem.UserTransfer:
						// A transfer still needs a ticket and a login before the transfer code can
						// be sent, so it enters the normal ticket step with the marker nickname.
						specifiedNickname = TransferingNickname;
						status = Status.GetSecureTicket;
						break;
				}
				break;
			
			//******************** Nickname ********************
			case Status.EnterNickname:
				// A subclass can supply a nickname through UseDefaultNickname and skip the input
				// dialog entirely.
				string defaultNickname = UseDefaultNickname();
				if (defaultNickname == null) {
					NicknameDialogOpen();
					if (GoogleAnalytics.instance) GoogleAnalytics.instance.LogScreen("/Title/Nickname");
					status = Status.EnteringNickname;
				} else {
					specifiedNickname = defaultNickname;
					status = Status.GetSecureTicket;
				}
				break;
			case Status.EnteringNickname:
				break;
			// Confirming goes on to request a ticket, and backing out returns to nickname entry.
			case Status.ConfirmNickname:
				DialogClose();
				ConfirmationDialogOpen("Msg_ConfirmNickname", specifiedNickname, Status.GetSecureTicket, Status.EnterNickname);
				break;
			case Status.ErrorEmptyNickname:
				DialogClose();
				ConfirmationDialogOpen("Error_InputNickname", Status.EnterNickname, Status.EnterNickname);
				break;
	
			//******************** GetSecureTicket ********************
			case Status.GetSecureTicket:
				// Only iPhone and Android request a ticket here. On other platforms this state
				// does nothing.
				if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {	// iOS, Androidの場合
					if (isNetworkReachable()) {
						ProgressDialogOpen("NowCommunications");
						// Status changes before the native call, so a result delivered during the
						// call, which sets LoginGameServer inside gotSecureTicket, is not
						// overwritten afterwards.
						status = Status.GettingSecureTicket;
						lannoVel.GetSecureTicket(specifiedNickname);	// Native Methodの呼び出し、結果は、gotSecureTicketでイベントを受ける
					}
				}
				break;
			
			case Status.GettingSecureTicket:
				break;
			
			//******************** LoginAPIServer ********************
			case Status.LoginAPIServer:
				// DoAPIServerLogin sets LogginInAPIServer before it yields, so this case starts
				// only one coroutine.
				StartCoroutine(DoAPIServerLogin());
				break;
				
			case Status.LogginInAPIServer:
				break;
			
			//******************** LoginGameServer ********************
			case Status.LoginGameServer:
					StartCoroutine(DoGameServerLogin());
				break;
				
			case Status.LoggingIn:
				break;
			
			//******************** GetVersionInfo ********************
			case Status.GetVersionInfo:
				StartCoroutine(DoGetVersionInfo());
				break;

			case Status.GettingVersionInfo:
				break;
				
			case Status.ErrorNeedToUpdate:
				// Both dialog buttons lead to the store.
				string message = (Application.platform == RuntimePlatform.IPhonePlayer) ? Localization.Get("Error_NeedToUpdate_iTunes") : Localization.Get("Error_NeedToUpdate_Google");
				ConfirmationDialogOpen(message, Status.JumpToStore, Status.JumpToStore);
				break;
				
			case Status.JumpToStore:
				// WaitingForResume is set first, so that OnApplicationPause can show the update
				// dialog again when the player comes back from the store.
				status = Status.WaitingForResume;
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					Application.OpenURL(LannoVelConstants.iTunesURL);
				} else if (Application.platform == RuntimePlatform.Android) {
					Application.OpenURL(LannoVelConstants.GooglePlayURL);
				}
				break;
				
			case Status.WaitingForResume:
				break;

			//******************** GetUserInfo ********************
			case Status.GetUserInfo:
				StartCoroutine(DoGetUserInfo());
				break;
				
			case Status.GettingUserInfo:
				break;
			
			//******************** GetInformation ********************
			case Status.GetInformation:
				// A subclass can skip notices and go straight to the asset download.
				if (!SkipInformationDialog()) {
					StartCoroutine(DoGetInformation());
				} else {
					status = Status.DownloadAssetBundle;
				}
				break;

			case Status.GettingInformation:
				break;
			
			// Shows one notice per visit. Every notice except the last uses DisplayInformation as
			// its next status, and the last uses DownloadAssetBundle. With three notices, indexes
			// 0 and 1 lead back here and index 2 leads to the download. DoGetInformation enters
			// this state only when the list is not empty.
			case Status.DisplayInformation:
				DialogClose();
				if ((currentInformation == 0) && GoogleAnalytics.instance) {
					GoogleAnalytics.instance.LogScreen("/Title/Information");
				}
				if (currentInformation < information.Count - 1) {
					InformationDialogOpen(information[currentInformation], Status.DisplayInformation);
				}
				else {
					InformationDialogOpen(information[currentInformation], Status.DownloadAssetBundle);
				}
				currentInformation++;
				status = Status.DisplayingInformation;
				break;
			
			//******************** Asset Bundle ********************
			case Status.DownloadAssetBundle:
				// The download coroutine belongs to the subclass. This class does nothing in
				// DownloadingAssetBundle, so the subclass must set the following status itself.
				if (isNetworkReachable()) {
					ProgressDialogOpen("NowCommunications");
					status = Status.DownloadingAssetBundle;
					StartCoroutine(DoAssetBundleDownload());
				}
				break;
			
			//******************** Transfer User ********************
			case Status.TransferCodeDialogOpen:
				// The flag is saved before the dialog opens, so that quitting mid-transfer leads
				// to the cleanup at the next AgreedEULA.
				PlayerPrefs.SetInt(IsTransferingMode, 1);
				PlayerPrefs.Save();
				TransferCodeDialogOpen();
				status = Status.WaitingForTransferCode;
				break;
				
			case Status.WaitingForTransferCode:
				break;
				
			case Status.ConfirmTransferCode:
				DialogClose();
				// Confirming sends the code, and backing out reopens the code dialog.
				ConfirmationDialogOpen("Msg_TransferCode", specifiedTransferCode, Status.TransferUser, Status.TransferCodeDialogOpen);
				break;
				
			case Status.ErrorEmptyTransferCode:
				DialogClose();
				ConfirmationDialogOpen("Error_TransferCode", Status.TransferCodeDialogOpen, Status.TransferCodeDialogOpen);
				break;
				
			case Status.TransferUser:
				StartCoroutine(DoTransferUser());
				break;
				
			case Status.TransferingUser:
				break;
				
			case Status.InvalidTransferCode:
				DialogClose();
				ConfirmationDialogOpen("Error_InvalidTransferCode", Status.TransferCodeDialogOpen, Status.TransferCodeDialogOpen);
				break;
				
			// A canceled transfer clears the flag and the half-made user info, then reloads the
			// title scene.
			case Status.TransferCodeCanceled:
				PlayerPrefs.SetInt(IsTransferingMode, 0);
				PlayerPrefs.Save();
				lannoVel.ClearUserInfo();
				status = Status.Restart;
				break;
				
			case Status.Restart:
				Application.LoadLevel("Title");
				break;
			
			//******************** Start Game ********************
			case Status.GameStart:
				// Starts the game only once the network is reachable. The Null status then keeps
				// this object idle.
				DialogClose();
				if (isNetworkReachable()) {
					GameStart();
					status = Status.Null;
				}
				break;				
			
			case Status.Null:
				DialogClose();
				break;
		}
	}
	
	protected virtual void OnDestroy() {
		LannoVel.getSecureTicketEvent -= gotSecureTicket;
	}

	/// <summary>
	/// Handler for the native ticket result. It is run as a coroutine, and its body completes
	/// synchronously.
	/// </summary>
	private void gotSecureTicket(string st, string error) {
		StartCoroutine(_gotSecureTicket(st, error));
	}
	
	/// <summary>
	/// A non-null ticket is success and moves on to the game server login. Otherwise, an invalid
	/// nickname shows the rejected nickname as a second message and returns to nickname entry. A
	/// failed user creation also returns there. Any other error is shown as a network error and
	/// retries the ticket request. Both dialog buttons lead to the same status.
	/// </summary>
	private IEnumerator _gotSecureTicket(string st, string error) {
		if (st != null) {
			if (secureTicketLabel != null) {
				secureTicketLabel.text = "SecureTicket:" + st;
			}
			NxWWW.secureTicket = st;
			status = Status.LoginGameServer;
			yield break;		// Success!
		}
		
		string msg = error;
		string msg2 = null;
		Status next = Status.Null;
		if (msg == "Error_InvalidNickname") {
			next = Status.EnterNickname;
			msg2 = specifiedNickname;
		} else if (msg == "Error_CannotCreateUser") {
			next = Status.EnterNickname;
		} else {
			next = Status.GetSecureTicket;
			msg = "Error_Network";
		}
		DialogClose();
		if (msg2 == null) {
			ConfirmationDialogOpen(msg, next, next);
		} else {
			ConfirmationDialogOpen(msg, msg2, next, next);
		}
		yield break;
	}
	
	/// <summary>
	/// Requests the ticket from the API server with the given encrypted data. It then scans the
	/// JSON reply for the "st" key and stores it the same way _gotSecureTicket does.
	/// </summary>
	private IEnumerator DoGetSecureTicketOnEditor(string encryptedData) {
		status = Status.GettingSecureTicket;
		ProgressDialogOpen("NowCommunications");
		WWW www = nxAPIServer.GetSecureTicketFromAPIServer(encryptedData);
		yield return www;
		if (www.error == null) {
			var dict = www.text.dictionaryFromJson();
			foreach (KeyValuePair<string, object> kvp in dict) {
				if (kvp.Key == "st") {
					string st = kvp.Value as string;
					NxWWW.secureTicket = st;
					if (secureTicketLabel != null) {
						secureTicketLabel.text = "SecureTicket:" + st;
					}
					status = Status.LoginGameServer;
				}
			}
		}
	}
	
	/// <summary>
	/// Default hooks for subclasses: show notices, ask for a nickname, and use no nickname test.
	/// </summary>
	protected virtual bool SkipInformationDialog() {
		return false;
	}
	
	protected virtual string UseDefaultNickname() {
		return null;
	}
	
	protected virtual bool IsNicknameTest() {
		return false;
	}

	/// <summary>
	/// Builds a copy of the input without emoji. It drops each high surrogate together with the
	/// code unit after it, which removes every character outside the Basic Multilingual Plane. It
	/// also drops the variation selector U+FE0F and any character found in the list below. For
	/// example, "A☀B" becomes "AB".
	/// </summary>
	protected string DeleteEmoji(string original) {
		char[] unicodeList = {
	'⌚', '⌛', '⏰', '⏳', '☀', '☁', '☎', '☔', '☕', '☝', '☺', 
	'♨', '⚓', '⚠', '⚡', '⚽', '⚾', '⛄', '⛅', '⛪', '⛲', '⛵', '⛳', '⛺', 
	'⛽', '✂', '✉', '✏', '✒', '✈', '✊', '✋', '✌', '✨', '❄', '❤', 
	'⬆', '⬇', '⬅', '➡', '↗', '↖', '↘', '↙', '↔', '↕', '◀', '▶', '↩', '↪', 
	'ℹ', '⏪', '⏩', '⏫', '⏬', '⤵', '⤴', '♿', 'Ⓜ', '㊙', '㊗', '⛔', '✳', 
	'❇', '❎', '✅', '✴', '➿', '♻', '♈', '♉', '♊', '♋', '♌', '♍', '♎', '♏', '♐', '♑', '♒', 
	'♓', '⛎', '©', '®', '™', '❌', '‼', '⁉', '❗', '❓', '❕', '❔', '⭕', '✖', 
	'➕', '➖', '➗', '♠', '♥', '♣', '♦', '✔', '☑', '➰', '〰', '〽', 
	'◼', '◻', '◾', '◽', '▪', '▫', '⚫', '⚪', '⬜', '⬛', '⭐'
			};

        string r = "";
        char[] p = original.ToCharArray();
        string one = "";
        for (int i = 0; i < p.Length; i++) {
            int c = p[i];
            r += c.ToString("x2") + " ";
            if (0xD800 <= c && c <= 0xDBFF) {
                // surrogate pair
                int c2 = p[i + 1];
                // Skips the low surrogate so that the pair is removed together.
                i += 1;
            } else {
                if (((0x0030 <= c && c <= 0x0039) || c == 0x0023)) {
                    // number or '#'
                    int c2 = p[i];
                    if (c2 == 0x20E3) {
                        i += 1;
                        continue;
                    }
                }
                char ch = (char)c;
                string r_one = ch.ToString();
                // IndexOfAny on a one-character string tests whether that character is in the
                // list.
                if (r_one.IndexOfAny(unicodeList) == -1 && c != 0xFE0F) {
                     one += r_one;
                }
            }
        }
        return one;
	}
	
	/// <summary>
	/// On success it goes on to the game server login. On failure it reads the first three
	/// characters of the error as an HTTP status: 401, 403 and 500 map to fixed message keys, and
	/// anything else is passed to NxWWW.GetErrorCode. Both buttons retry this step.
	/// </summary>
	private IEnumerator DoAPIServerLogin() {
		status = Status.LogginInAPIServer;
		WWW www = nxAPIServer.Login();
		status = Status.LogginInAPIServer;
		
		yield return www;
		
		if (www.error == null) {
			status = Status.LoginGameServer;
		} else {
			string errorCode = "Error_Unknown";
			switch (www.error.Substring(0, 3)) {
				case "401":
					errorCode = "Error_Unauthorized";
					break;
				case "403":
					errorCode = "Error_Forbidden";
					break;
				case "500":
					errorCode = "Error_InternalServerError";
					break;
				default:
					errorCode = NxWWW.GetErrorCode(www.error);
					break;
			}
			
			ConfirmationDialogOpen(errorCode, Status.LoginAPIServer, Status.LoginAPIServer);
		}	
	}
	
	/// <summary>
	/// Decrypts the reply with the shared key and IV, then looks for "session". When found, it
	/// stores the session ID and picks the transfer or normal path from specifiedNickname. It then
	/// registers push notifications and starts both recovery coroutines. On failure, confirming
	/// retries this login and backing out starts again from the API server login.
	/// </summary>
	private IEnumerator DoGameServerLogin() {
		status = Status.LoggingIn;
		WWW www = solriZoerver.Login();
		yield return www;
		
		if (www.error == null) {
			string json = SolriZoerver.DecryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, www.text);
			var dict = json.dictionaryFromJson();
			foreach (KeyValuePair<string, object> kvp in dict) {
				if (kvp.Key == "session") {
					string sessionID = kvp.Value as string;
					NxWWW.sessionId = sessionID;
					if (sessionIdLabel != null) {
						sessionIdLabel.text = "SessionID:" + sessionID;
					}
					if (specifiedNickname != TransferingNickname) {
						status = Status.GetVersionInfo;
					} else {
						status = Status.TransferCodeDialogOpen;
					}
					nxAPIServer.RegisterPushNotification();

					// Request of Recovery Service API
					StartCoroutine(NorvaNoAPIRecover.RecoverRequest());

					// Do Recovery Service API
					StartCoroutine(NorvaNoAPIRecover.RecoverSaveData());
				}
			}
		} else {
			string errorCode = "Error_Unknown";
			switch (www.error.Substring(0, 3)) {
				case "403":
					errorCode = "Error_Forbidden";
					break;
				case "500":
					errorCode = "Error_InternalServerError";
					break;
				default:
					errorCode = NxWWW.GetErrorCode(www.error);
					break;
			}
			
			ConfirmationDialogOpen(errorCode, Status.LoginGameServer, Status.LoginAPIServer);
		}	
	}
	
	/// <summary>
	/// Success requires a successful request and "true" in exe_result. The flag is then cleared and
	/// the scene reloads, so startup begins again with the transferred account. Any failure goes to
	/// InvalidTransferCode, which reopens the code dialog.
	/// </summary>
	private IEnumerator DoTransferUser() {
		status = Status.TransferingUser;
		WWW www = SolriZoerver.TransferAccount(specifiedTransferCode);
		yield return www;

		if (www.error == null) {
			string json = SolriZoerver.DecryptRJ256(www.text);
			if (SolriZoerver.GetKeyFromJson(json, "exe_result") == "true") {
				PlayerPrefs.SetInt(IsTransferingMode, 0);
				PlayerPrefs.Save();
				status = Status.Restart;
			} else {
				status = Status.InvalidTransferCode;
			}
		} else {
			status = Status.InvalidTransferCode;
		}
	}
	
	/// <summary>
	/// Reads the released and in-review versions for the running platform from "entry". The check
	/// passes if the app version equals either of them, or if the released version is "0". With
	/// released "1.0.1" and in-review "1.0.2", app "1.0.2" passes and app "1.0.0" gets the update
	/// error. A request error shows a retry dialog.
	/// </summary>
	private IEnumerator DoGetVersionInfo() {
		status = Status.GettingVersionInfo;
		
		WWW www = solriZoerver.GetVersionInfo();
		yield return www;
		if (www.error != null) {
			ConfirmationDialogOpen(NxWWW.GetErrorCode(www.error), Status.GetVersionInfo, Status.GetVersionInfo);
			yield break;
		}
		string versionFromServer = string.Empty;
		string versionFromServerInReview = string.Empty;
		var dict = SolriZoerver.DecryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, www.text).dictionaryFromJson();
		foreach (KeyValuePair<string, object> kvp in dict) {
			if (kvp.Key == "entry") {
				foreach (KeyValuePair<string, object> pair in kvp.Value as Dictionary<string, object>) {
					if ((pair.Key == "iOS" && Application.platform == RuntimePlatform.IPhonePlayer)
					    || (pair.Key == "Android" && Application.platform == RuntimePlatform.Android)) {
						versionFromServer = pair.Value as string;
					}
					if ((pair.Key == "iOSInRevVer" && Application.platform == RuntimePlatform.IPhonePlayer)
						|| (pair.Key == "AndroidInRevVer" && Application.platform == RuntimePlatform.Android)) {
						versionFromServerInReview = pair.Value as string;
					}
					// Assigned on every entry pair, so the value kept is whatever in-review
					// version had been read when the loop ended.
					if (Application.platform == RuntimePlatform.IPhonePlayer) {
						InAppReviewVersion = versionFromServerInReview;
					}
				}
			}
		}		
		string versionFromApp = lannoVel.GetAppVersion();
		if ((versionFromServer == versionFromApp) || (versionFromServerInReview == versionFromApp) || (versionFromServer == "0")) {
		    status = Status.GetUserInfo;
		} else {
			status = Status.ErrorNeedToUpdate;
		}
	}

	/// <summary>
	/// Acts only on a false flag. It applies only while waiting in WaitingForResume after the store
	/// was opened.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) {
		if (!pauseStatus) {
			if (status == Status.WaitingForResume) {	// back from App Store
				DialogClose();
				status = Status.ErrorNeedToUpdate;
			}
		}
	}

	/// <summary>
	/// A false focus flag therefore triggers the same WaitingForResume check as a resume.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus) {
		OnApplicationPause(focusStatus);
	}

	/// <summary>
	/// Walks the parsed JSON recursively, descending into arrays and into "entry". It copies
	/// "nickname" and "user_id" into LannoVelConstants wherever they appear, and the last
	/// occurrence wins.
	/// </summary>
	private void accessData(JSONObject obj) {
	    switch (obj.type) {
		    case JSONObject.Type.OBJECT:
		        for (int i = 0; i < obj.list.Count; i++) {
		            string key = (string)obj.keys[i];
		            JSONObject j = (JSONObject)obj.list[i];

					if (key == "entry") {
						accessData(j);
					} else if (key == "nickname") {
						LannoVelConstants.Nickname = j.str;
					} else if (key == "user_id") {
						LannoVelConstants.UserId = int.Parse(j.str);
					}
		        }
		        break;
		    case JSONObject.Type.ARRAY:
		        foreach(JSONObject j in obj.list) {
		            accessData(j);
		        }
		        break;
		}
	}

	/// <summary>
	/// Decrypts the user record, stores the nickname and ID through accessData, then moves to
	/// notices. Errors use the same status-code mapping as the logins and retry this step.
	/// </summary>
	private IEnumerator DoGetUserInfo() {
		status = Status.GettingUserInfo;
		WWW www = solriZoerver.GetPerson();
		yield return www;

		if (www.error == null) {
			var result = SolriZoerver.DecryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, www.text);
			JSONObject obj = new JSONObject(result);
		    accessData(obj);

			status = Status.GetInformation;
		} else {
			string errorCode = "Error_Unknown";
			switch (www.error.Substring(0, 3)) {
				case "403":
					errorCode = "Error_Forbidden";
					break;
				case "500":
					errorCode = "Error_InternalServerError";
					break;
				default:
					errorCode = NxWWW.GetErrorCode(www.error);
					break;
			}
			
			ConfirmationDialogOpen(errorCode, Status.GetUserInfo, Status.GetUserInfo);
		}
	}

	/// <summary>
	/// title and message are locals of each call, so every JSON object that has a title or a
	/// description adds its own entry. For {"entry":[{"title":"A","description":"B"}]}, the inner
	/// object adds "A\n\nB". The root object has neither key and adds nothing.
	/// </summary>
	private void accessInfo(JSONObject obj) {
		string title = string.Empty;
		string message = string.Empty;
	    switch (obj.type) {
		    case JSONObject.Type.OBJECT:
		        for (int i = 0; i < obj.list.Count; i++) {
		            string key = (string)obj.keys[i];
		            JSONObject j = (JSONObject)obj.list[i];

					if (key == "entry") {
						accessInfo(j);
					} else if (key == "title") {
						title = j.str;
					} else if (key == "description") {
						message = j.str;
					}
		        }
				if ((title != string.Empty) || (message != string.Empty)) {
					information.Add(title + "\n\n" + message);
				}
		        break;
		    case JSONObject.Type.ARRAY:
		        foreach(JSONObject j in obj.list) {
		            accessInfo(j);
		        }
		        break;
		}
	}
	
	/// <summary>
	/// Japanese requests notices with "jp", and every other language uses "en". On success the list
	/// and index are reset before parsing. An empty result skips straight to the asset download.
	/// </summary>
	private IEnumerator DoGetInformation() {
		status = Status.GettingInformation;
		string lang;
		switch (currentLanguage) {
			case Language.Japanese:
				lang = "jp";
				break;
			default:
				lang = "en";
				break;
		}
		WWW www = solriZoerver.GetInformation(lang);
		yield return www;

		if (www.error == null) {
			currentInformation = 0;
			information = new List<string>();
			JSONObject obj = new JSONObject(SolriZoerver.DecryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, www.text));
		    accessInfo(obj);

			if (information.Count > 0) {
				status = Status.DisplayInformation;
			} else {
				status = Status.DownloadAssetBundle;
			}
         } else {
			string errorCode = "Error_Unknown";
			switch (www.error.Substring(0, 3)) {
				case "403":
					errorCode = "Error_Forbidden";
					break;
				case "500":
					errorCode = "Error_InternalServerError";
					break;
				default:
					errorCode = NxWWW.GetErrorCode(www.error);
					break;
			}
			
			ConfirmationDialogOpen(errorCode, Status.GetInformation, Status.GetInformation);
		}
	}

	/// <summary>
	/// Parses fixed JSON literals with dictionaryFromJson and fills information with one entry per
	/// element, without touching status. title and message are declared outside the element loop,
	/// so an element that lacks a key reuses the value from the element before it.
	/// </summary>
	private void ReadDummyData() {
		string jsonv = "{\"result\":\"true\",\"entry\":{\"iOS\":\"1.0.0\",\"Android\":\"1.0.1\"}}";
		string versionFromServer = string.Empty;
		var dictv = jsonv.dictionaryFromJson();
		foreach (KeyValuePair<string, object> kvp in dictv) {
			if (kvp.Key == "entry") {
				foreach (KeyValuePair<string, object> pair in kvp.Value as Dictionary<string, object>) {
					if ((pair.Key == "iOS" && Application.platform == RuntimePlatform.IPhonePlayer)
				    	|| (pair.Key == "Android" && Application.platform == RuntimePlatform.Android)) {
						versionFromServer = pair.Value as string;
					}
		        }
		    }
        }

		string json = "{\"result\":\"true\",\"entry\":[{\"title\":\"■■■■■■■■■■■■■■■■■■■■■■■■■\n　　お　し　ら　せ\n■■■■■■■■■■■■■■■■■■■■■■■■■\",\"description\":\"　サービスがスタートしました！\n　サービスがスタート！\n　サービスがスタート！\n　サービスがスタート！\n　サービスがスタート！\n　サービスがスタート！\n　サービスがスタート！\n　サービスがスタート！\n　サービスがスタート！\n　サービスがスタート！\n　サービスがスタート！\n\n　よろしくね！\",\"create_dt\":\"0000-00-00 00:00:00\"}]}";
		information = new List<string>();
		var dict = json.dictionaryFromJson();
		foreach (KeyValuePair<string, object> kvp in dict) {
			if (kvp.Key == "entry") {
				List<object> listObject = kvp.Value as List<object>;
				int informationCount = 0;
				string title = string.Empty;
				string message = string.Empty;
				foreach (object eachObj in listObject) {
					foreach (KeyValuePair<string, object> pair in eachObj as Dictionary<string, object>) {
						if (pair.Key == "title") {
							title = pair.Value.ToString();
						} else if (pair.Key == "description") {
							message = pair.Value.ToString();
						}
					}
					information.Add(title + "\n\n" + message);
					informationCount++;
				}
			}
		}
	}
}
