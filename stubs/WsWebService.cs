// Stand-in for the game's web server and the data it hands back: parent accounts, their children, api tokens,
// avatars and game currency, the product-version check and the marketing messages. It keeps its accounts in
// memory and in WsWebService.json in the save folder (Application.persistentDataPath), reads its settings (the
// versions it knows, its marketing messages) from pSettingsFile (by default WsWebService.json in the data folder),
// and answers every call a frame later through the caller's handler; with no connection every call answers ERROR.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;

public enum WsServiceType
{
	CHECKPRODUCTVERSION,
	SET_GAME_CURRENCY,
	UPDATE_ACCOUNT_TO_COPPA,
	LOGIN_PARENT,
	LOGIN_GUEST,
	LOGOFF_PARENT,
	LOGIN_CHILD,
	GET_USER_INFO,
	GET_SESSION_INFO,
	GET_AVATAR_BY_USER_ID,
	SET_AVATAR,
	REGISTER_PARENT,
	AUTHENTICATE_USER,
	CHILD_REGISTER,
	ADD_CHILD,
	RECOVER_PASSWORD,
	SET_CURRENCIES
}

public enum WsServiceEvent { COMPLETE, ERROR }

public delegate void WsServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData);

public enum ApiTokenStatus { VALID, INVALID }

public enum VersionStatus { UpToDate, UpGradeRecommended, MustUpGrade, UnknownVersion }

public enum MembershipUserStatus
{
	Success,
	InvalidUserName,
	InvalidPassword,
	InvalidEmail,
	DuplicateUserName,
	DuplicateEmail,
	Membership_NoGuestUserPresent,
	Transaction_Failed
}

public class UserLoginInfo
{
	public string UserID;
	public string UserName;
	public string Email;
}

public class ParentLoginInfo
{
	public string ApiToken;
	public string Email;
	public UserLoginInfo[] ChildList;
	public MembershipUserStatus LoginStatus;
}

public class RegistrationResult
{
	public MembershipUserStatus Status;
}

public class AvatarData
{
	public int? Id;
	public string DisplayName;

	// A new avatar: the server gives it its id and, when it has none, the child's name.
	public static AvatarData CreateDefault() { return new AvatarData(); }
}

public class MarketingMessage
{
	public string ImageUrl;
	public string MessageAlert;
	public string MessageText;
}

public class MarketingMsgRequest
{
	public string AppInstallID;
	public bool ByProductGroup;
}

public class ArrayOfMarketingMessage
{
	public MarketingMessage[] MarketingMessages;

	public static bool pIsReady;
	public static ArrayOfMarketingMessage pMarketingMessageData;

	// The server's messages (from its settings) arrive a frame later; offline there are none.
	public static void GetMarketingMessages(MarketingMsgRequest inRequest)
	{
		Rt.Later(() =>
		{
			bool online = Application.internetReachability != NetworkReachability.NotReachable;
			pMarketingMessageData = online ? new ArrayOfMarketingMessage { MarketingMessages = WsWebService.ReadSettings().MarketingMessages ?? new MarketingMessage[0] } : null;
			pIsReady = true;
		});
	}
}

public static class WsWebService
{
	class Child
	{
		public string UserID, UserName, Gender, ApiToken;
		public int Day, Month, Year, Currency;
		public AvatarData Avatar;
	}
	class Account
	{
		public string Email, Password, ApiToken;
		public bool Guest;
		public List<Child> Children = new List<Child>();
	}
	class Data
	{
		public int NextID = 1001;
		public List<Account> Accounts = new List<Account>();
	}
	internal class Settings
	{
		public string MinVersion, LatestVersion;
		public MarketingMessage[] MarketingMessages;
	}

	public static string pSettingsFile;		// the host (--server FILE) and tests may point it elsewhere
	public static ApiTokenStatus pTokenStatus;
	public static bool pIsGameRelaunching;

	static Data sData;
	static string sToken;			// the child token set by SetToken
	static Account sSession;		// the parent logged in last

	internal static void Reset() { sData = null; sToken = null; sSession = null; pTokenStatus = ApiTokenStatus.VALID; pIsGameRelaunching = false; }

	static string SaveFile { get { return Path.Combine(Application.persistentDataPath ?? "", "WsWebService.json"); } }

	static Data Store
	{
		get
		{
			if (sData == null)
				sData = File.Exists(SaveFile) ? JsonConvert.DeserializeObject<Data>(File.ReadAllText(SaveFile)) : new Data();
			return sData;
		}
	}

	static void Save()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(SaveFile, JsonConvert.SerializeObject(sData, Formatting.Indented));
	}

	internal static Settings ReadSettings()
	{
		string file = pSettingsFile ?? Path.Combine(Application.dataPath ?? "", "WsWebService.json");
		return File.Exists(file) ? JsonConvert.DeserializeObject<Settings>(File.ReadAllText(file)) : new Settings();
	}

	// Runs the request a frame later and hands its answer to the handler.
	static void Call(WsServiceType inType, WsServiceEventHandler inCallback, object inUserData, Func<KeyValuePair<WsServiceEvent, object>> inWork)
	{
		Rt.Later(() =>
		{
			var answer = Application.internetReachability == NetworkReachability.NotReachable ? Fail(null) : inWork();
			Debug.Log("WsWebService " + inType + ": " + answer.Key + (answer.Value is ValueType || answer.Value is string ? " " + answer.Value : ""));
			if (inCallback != null) inCallback(inType, answer.Key, 1f, answer.Value, inUserData);
		});
	}
	static KeyValuePair<WsServiceEvent, object> Ok(object inObject) { return new KeyValuePair<WsServiceEvent, object>(WsServiceEvent.COMPLETE, inObject); }
	static KeyValuePair<WsServiceEvent, object> Fail(object inObject) { return new KeyValuePair<WsServiceEvent, object>(WsServiceEvent.ERROR, inObject); }

	static Account ParentByEmail(string inEmail) { return Store.Accounts.FirstOrDefault(a => !a.Guest && string.Equals(a.Email, inEmail, StringComparison.OrdinalIgnoreCase)); }
	static Account ParentByToken(string inToken) { return inToken == null ? null : Store.Accounts.FirstOrDefault(a => a.ApiToken == inToken); }
	static Child ChildByToken(string inToken) { return inToken == null ? null : Store.Accounts.SelectMany(a => a.Children).FirstOrDefault(c => c.ApiToken == inToken); }
	static Child ChildByID(string inUserID) { return Store.Accounts.SelectMany(a => a.Children).FirstOrDefault(c => c.UserID == inUserID); }
	static string NewToken() { return Guid.NewGuid().ToString("N"); }
	static bool IsEmail(string inEmail) { return inEmail != null && Regex.IsMatch(inEmail, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"); }

	static Child AddChild(Account inParent, string inName)
	{
		var c = new Child { UserID = (Store.NextID++).ToString(), UserName = inName };
		inParent.Children.Add(c);
		return c;
	}

	static ParentLoginInfo LoginInfo(Account inParent)
	{
		return new ParentLoginInfo
		{
			ApiToken = inParent.ApiToken,
			Email = inParent.Email,
			LoginStatus = MembershipUserStatus.Success,
			ChildList = inParent.Children.Select(c => new UserLoginInfo { UserID = c.UserID, UserName = c.UserName, Email = inParent.Email }).ToArray()
		};
	}

	// A call with a token the server does not know marks the token status and fails.
	static KeyValuePair<WsServiceEvent, object> BadToken()
	{
		pTokenStatus = ApiTokenStatus.INVALID;
		return Fail(null);
	}

	static Version ParseVersion(string inVersion)
	{
		Version v;
		return Version.TryParse(inVersion, out v) ? v : null;
	}

	public static void SetToken(string inToken) { sToken = inToken; }

	// Older than MinVersion must upgrade, older than LatestVersion is advised to, newer or unreadable is unknown.
	public static void CheckProductVersionV2(string inVersion, string inLocale, WsServiceEventHandler inCallback, object inUserData)
	{
		Call(WsServiceType.CHECKPRODUCTVERSION, inCallback, inUserData, () =>
		{
			Settings s = ReadSettings();
			Version v = ParseVersion(inVersion);
			if (v == null) return Ok(VersionStatus.UnknownVersion);
			Version min = ParseVersion(s.MinVersion) ?? v, latest = ParseVersion(s.LatestVersion) ?? v;
			if (v < min) return Ok(VersionStatus.MustUpGrade);
			if (v < latest) return Ok(VersionStatus.UpGradeRecommended);
			return Ok(v > latest ? VersionStatus.UnknownVersion : VersionStatus.UpToDate);
		});
	}

	// An unknown email or a wrong password fails with the reason in LoginStatus.
	public static void LoginParent(string inUserName, string inPassword, string inChildUserID, string inLocale, WsServiceEventHandler inCallback, object inUserData)
	{
		Call(WsServiceType.LOGIN_PARENT, inCallback, inUserData, () =>
		{
			Account a = ParentByEmail(inUserName);
			if (a == null) return Fail(new ParentLoginInfo { Email = inUserName, LoginStatus = MembershipUserStatus.InvalidUserName });
			if (a.Password != inPassword) return Fail(new ParentLoginInfo { Email = inUserName, LoginStatus = MembershipUserStatus.InvalidPassword });
			a.ApiToken = NewToken();
			sSession = a;
			Save();
			return Ok(LoginInfo(a));
		});
	}

	// A guest account holds one child of the player's name; it is made the first time.
	public static void LoginGuest(string inAppName, string inPlayerName, string inLocale, WsServiceEventHandler inCallback, object inUserData)
	{
		Call(WsServiceType.LOGIN_GUEST, inCallback, inUserData, () =>
		{
			Account a = Store.Accounts.FirstOrDefault(g => g.Guest && g.Children.Count > 0 && g.Children[0].UserName == inPlayerName);
			if (a == null)
			{
				a = new Account { Guest = true };
				AddChild(a, inPlayerName);
				Store.Accounts.Add(a);
			}
			a.ApiToken = NewToken();
			sSession = a;
			Save();
			return Ok(LoginInfo(a));
		});
	}

	// Ends the session of the parent logged in last: its token and its children's tokens stop working.
	public static void LogOffParent(WsServiceEventHandler inCallback, object inUserData)
	{
		Call(WsServiceType.LOGOFF_PARENT, inCallback, inUserData, () =>
		{
			if (sSession == null) return Fail(null);
			sSession.ApiToken = null;
			foreach (Child c in sSession.Children) c.ApiToken = null;
			sSession = null;
			Save();
			return Ok(true);
		});
	}

	// Answers the child's own token when the parent's token is valid and the child is the parent's.
	public static void LoginChild(string inParentToken, string inChildUserID, string inLocale, WsServiceEventHandler inCallback, object inUserData)
	{
		Call(WsServiceType.LOGIN_CHILD, inCallback, inUserData, () =>
		{
			Account a = ParentByToken(inParentToken);
			if (a == null) return BadToken();
			Child c = a.Children.FirstOrDefault(x => x.UserID == inChildUserID);
			if (c == null) return Fail(null);
			c.ApiToken = NewToken();
			Save();
			return Ok(c.ApiToken);
		});
	}

	public static void GetUserInfoByApiToken(WsServiceEventHandler inCallback, object inUserData)
	{
		Call(WsServiceType.GET_USER_INFO, inCallback, inUserData, () =>
		{
			Child c = ChildByToken(sToken);
			if (c == null) return BadToken();
			Account a = Store.Accounts.First(x => x.Children.Contains(c));
			return Ok(new UserLoginInfo { UserID = c.UserID, UserName = c.UserName, Email = a.Email });
		});
	}

	// Completes with the child's avatar, or with nothing when the child has none yet.
	public static void GetAvatarByUserID(string inUserID, WsServiceEventHandler inCallback, object inUserData)
	{
		Call(WsServiceType.GET_AVATAR_BY_USER_ID, inCallback, inUserData, () =>
		{
			Child c = ChildByID(inUserID);
			return c == null ? Fail(null) : Ok(c.Avatar == null ? null : new AvatarData { Id = c.Avatar.Id, DisplayName = c.Avatar.DisplayName });
		});
	}

	public static void SetAvatarData(AvatarData inAvatar, WsServiceEventHandler inCallback, object inUserData)
	{
		Call(WsServiceType.SET_AVATAR, inCallback, inUserData, () =>
		{
			Child c = ChildByToken(sToken);
			if (c == null) return BadToken();
			c.Avatar = new AvatarData { Id = inAvatar.Id ?? Store.NextID++, DisplayName = string.IsNullOrEmpty(inAvatar.DisplayName) ? c.UserName : inAvatar.DisplayName };
			Save();
			return Ok(true);
		});
	}

	// Adds the amount to the logged-in child's currency and answers the new total.
	public static void SetGameCurrency(int inAmount, WsServiceEventHandler inCallback, object inUserData)
	{
		Call(WsServiceType.SET_GAME_CURRENCY, inCallback, inUserData, () =>
		{
			Child c = ChildByToken(sToken);
			if (c == null) return BadToken();
			c.Currency += inAmount;
			Save();
			return Ok(c.Currency);
		});
	}

	// Completes with true when a parent has that email (the reminder mail goes out), false when none has.
	public static void RecoverPassword(string inEmail, WsServiceEventHandler inCallback, object inUserData)
	{
		Call(WsServiceType.RECOVER_PASSWORD, inCallback, inUserData, () =>
		{
			bool known = ParentByEmail(inEmail) != null;
			if (known) Debug.Log("WsWebService: password reminder mailed to " + inEmail);
			return Ok(known);
		});
	}

	// Completes with the registration's MembershipUserStatus.
	public static void RegisterChild(string inAppName, string inParentApiToken, string inChildName, int inDay, int inMonth, int inYear, string inGender, WsServiceEventHandler inCallback, object inUserData)
	{
		Call(WsServiceType.CHILD_REGISTER, inCallback, inUserData, () =>
		{
			Account a = ParentByToken(inParentApiToken);
			if (a == null) return BadToken();
			if (string.IsNullOrEmpty(inChildName) || a.Children.Any(c => c.UserName == inChildName)) return Ok(MembershipUserStatus.InvalidUserName);
			Child child = AddChild(a, inChildName);
			child.Day = inDay; child.Month = inMonth; child.Year = inYear; child.Gender = inGender;
			Save();
			return Ok(MembershipUserStatus.Success);
		});
	}

	// Completes with true when the email and password are a parent's.
	public static void AuthenticateUser(string inUserName, string inPassword, WsServiceEventHandler inCallback, object inUserData)
	{
		Call(WsServiceType.AUTHENTICATE_USER, inCallback, inUserData, () =>
		{
			Account a = ParentByEmail(inUserName);
			return Ok(a != null && a.Password == inPassword);
		});
	}

	// Makes the parent's account, with its first child when a name is given.
	public static void RegisterParent(string inAppName, string inEmail, string inPassword, string inChildName, string inCulture, WsServiceEventHandler inCallback, object inUserData)
	{
		Call(WsServiceType.REGISTER_PARENT, inCallback, inUserData, () =>
		{
			MembershipUserStatus status = MembershipUserStatus.Success;
			if (!IsEmail(inEmail)) status = MembershipUserStatus.InvalidEmail;
			else if (string.IsNullOrEmpty(inPassword)) status = MembershipUserStatus.InvalidPassword;
			else if (ParentByEmail(inEmail) != null) status = MembershipUserStatus.DuplicateEmail;
			else
			{
				var a = new Account { Email = inEmail, Password = inPassword };
				if (!string.IsNullOrEmpty(inChildName)) AddChild(a, inChildName);
				Store.Accounts.Add(a);
				Save();
			}
			return Ok(new RegistrationResult { Status = status });
		});
	}
}
