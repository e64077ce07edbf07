/*
 * Shells so the game compiles; each later issue moves its classes out into their own files with
 * real behaviour. Nothing else goes here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UiLib;

// ---------------------------------------------------------------- ads

public class AdData
{
    public class AdProvider
    {
        public float Percentage;
        public int AdType;
    }

    public class AdFrequency
    {
        public int[] Intervals;
    }

    public AdProvider[] AdProviderList;
    public AdFrequency Frequency;
    public EventsData[] eventsData;

    public static bool pIsReady { get { return false; } }
    public static AdData pAdSettings { get { return null; } }

    public static void Init() { }
}

public class AdEventType { }

public class AdPlacement { }

public class EventsData
{
    public AdEventType _AdEventType;
    public string _PlayHavenString;
}

// ---------------------------------------------------------------- services

public static class AnalyticAgent
{
    public static void LogEvent(string inEvent) { }
    public static void LogEvent(string inEvent, string inParams) { }
    public static void EndSession() { }
}

public static class SocialGameNetwork
{
    public static void Init() { }
    public static void ShowIcon(bool inShow) { }
}

public class NtNotification
{
    public string mAlertText;
}

public delegate void NtNotificationReceivedHandler(NtNotification inNotification);
public delegate void NtNotificationErrorHandler(object inError);

public static class NtNotificationManager
{
    public static string pInstallID { get { return null; } }
    public static NtNotificationReceivedHandler pNotificationReceievedHandler;
    public static NtNotificationErrorHandler pNotificationErrorHandler;

    public static void RegisterAppInstall() { }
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
    public static ArrayOfMarketingMessage pMarketingMessageData { get { return null; } }

    public static void GetMarketingMessages(MarketingMsgRequest inRequest) { }
}

// ---------------------------------------------------------------- web service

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

public enum WsServiceEvent
{
    COMPLETE,
    ERROR
}

public delegate void WsServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData);

public enum ApiTokenStatus
{
    VALID
}

public enum VersionStatus
{
    MustUpGrade,
    UpGradeRecommended,
    UnknownVersion
}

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

    public static AvatarData CreateDefault() { return null; }
}

public static class WsWebService
{
    public static ApiTokenStatus pTokenStatus;
    public static bool pIsGameRelaunching;

    public static void SetToken(string inToken) { }
    public static void CheckProductVersionV2(string inVersion, string inLocale, WsServiceEventHandler inCallback, object inUserData) { }
    public static void LoginParent(string inUserName, string inPassword, string inChildUserID, string inLocale, WsServiceEventHandler inCallback, object inUserData) { }
    public static void LoginGuest(string inAppName, string inPlayerName, string inLocale, WsServiceEventHandler inCallback, object inUserData) { }
    public static void LogOffParent(WsServiceEventHandler inCallback, object inUserData) { }
    public static void LoginChild(string inParentToken, string inChildUserID, string inLocale, WsServiceEventHandler inCallback, object inUserData) { }
    public static void GetUserInfoByApiToken(WsServiceEventHandler inCallback, object inUserData) { }
    public static void GetAvatarByUserID(string inUserID, WsServiceEventHandler inCallback, object inUserData) { }
    public static void SetAvatarData(AvatarData inAvatar, WsServiceEventHandler inCallback, object inUserData) { }
    public static void SetGameCurrency(int inAmount, WsServiceEventHandler inCallback, object inUserData) { }
    public static void RecoverPassword(string inEmail, WsServiceEventHandler inCallback, object inUserData) { }
    public static void RegisterChild(string inAppName, string inParentApiToken, string inChildName, int inDay, int inMonth, int inYear, string inGender, WsServiceEventHandler inCallback, object inUserData) { }
    public static void AuthenticateUser(string inUserName, string inPassword, WsServiceEventHandler inCallback, object inUserData) { }
    public static void RegisterParent(string inAppName, string inEmail, string inPassword, string inChildName, string inCulture, WsServiceEventHandler inCallback, object inUserData) { }
}

// ---------------------------------------------------------------- product, user, login

public static class ProductConfig
{
    public static bool pIsReady { get { return false; } }
    public static string pApiKey { get { return null; } }
    public static string pSecret { get { return null; } }
    public static string pProductVersion { get { return null; } }
    public static string pToken;

    public static void Init() { }
}

public class ProductData : MonoBehaviour
{
    public static void Destroy() { }
}


public class AvAvatar : MonoBehaviour
{
    public static void Destroy() { }
}

public static class CommonInventoryData
{
    public static void Init() { }
}

public class UserInfo : MonoBehaviour
{
    public static void Destroy() { }

    public static GameObject _MsgObj;
    public static string pDisplayName;
    public static int pDisplayNameID;
    public static UserInfo pInstance { get { return null; } }
    public static bool pIsReady { get { return false; } }

    public string UserID;

    public void InitUserInfo() { }

    public static void WsGetEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData) { }
}

public static class TripleDES
{
    public static string EncryptUnicode(string inText, string inKey) { return null; }
    public static string DecryptUnicode(string inText, string inKey) { return null; }
}

public class UiLogIn : MonoBehaviour
{
    public static int _RewardForRegistering;
    public static bool pShowRegistrationPage;
    public LoginStrings _Strings;

    public static LoginStrings GetStrings() { return null; }

    public bool CheckForConnection(ConnectivityErrorLocation inLocation) { return false; }
    public void DisableRegister() { }
    public KAWidget GetLoginButton() { return null; }
    public void LoginParent(string inUserName, string inPassword) { }
    public void OnClick(KAWidget inWidget) { }
    public void ResetLoginInformation() { }
    public void SetVisibility(bool inVisible) { }
}

public class UiPasswordRecover : MonoBehaviour { }

// ---------------------------------------------------------------- data and utilities

public delegate void PairDataEventHandler(PairData pData, object inUserData);

public class PairData
{
    public static void Load(int inPairID, PairDataEventHandler inCallback) { }
    public static void Load(int inPairID, PairDataEventHandler inCallback, object inUserData) { }
    public static void Save(int inPairID) { }

    public bool GetBoolValue(string inKey, bool inDefault) { return inDefault; }
    public int GetIntValue(string inKey, int inDefault) { return inDefault; }
    public string GetStringValue(string inKey, string inDefault) { return inDefault; }
    public void SetValue(string inKey, string inValue) { }
    public void SetValueAndSave(string inKey, string inValue) { }
}


public static class UtDebug
{
    public static void Log(object inMessage) { }
    public static void Log(object inMessage, int inLevel) { }
    public static void LogWarning(object inMessage) { }
    public static void LogError(object inMessage) { }
}


public class UtTable
{
    public int GetFieldIndex(string inFieldName) { return -1; }
    public int GetRecordCount() { return 0; }
    public T GetValue<T>(int inFieldIndex, int inRecord) { return default(T); }
}

public class UtTableXMLReader
{
    public UtTable this[string inTableName] { get { return null; } }

    public void LoadString(string inXml) { }
}

public static class UtUtilities
{
    public static void Alert(string inTitle, string inMessage) { }
    public static string GetLocaleLanguage() { return null; }
    public static Texture GetObjectTexture(GameObject inObject, int inMaterialIndex) { return null; }
    public static void SetObjectTexture(GameObject inObject, int inMaterialIndex, Texture inTexture) { }
    public static string GetUniqueID() { return null; }
    public static bool IsConnectedToWWW() { return false; }
    public static bool IsValidEmail(string inEmail) { return false; }
    public static void SetLayerRecursively(GameObject inObject, int inLayer) { }
    public static void TextRenderTexture(Camera inCamera, GUIText inText, Texture inTexture, GUITexture inBkgTexture) { }
}


public class GrBitmap
{
    public Texture _Texture;

    public GrBitmap(Texture2D inTexture, bool inFlag, Color inColor) { }

    public void InitializeTextRenderer(Transform inCamera, Transform inTextObject) { }
    public void ReleaseTextRenderer() { }
    public void RenderText(string inText, bool inFlag, bool inDoUpdate) { }
}

public class Receipt { }

// ---------------------------------------------------------------- sound

public enum SnEventType
{
    END,
    STOP
}

public class SnEvent
{
    public AudioClip mClip;
    public SnEventType mType;
}

public class SnIChannel
{
    public bool pLoop;

    public void Stop() { }
}

public class SnSettings
{
    public bool _Loop;
    public float _MaxVolume;
    public float _MinVolume;
    public float _Pitch;
    public string _Pool;
    public int _Priority;
}

public static class SnChannel
{
    public static SnIChannel Play(AudioClip inClip, string inPool, bool inLoop) { return null; }
    public static SnIChannel Play(AudioClip inClip, SnSettings inSettings, bool inLoop) { return null; }
    public static SnIChannel Play(AudioClip inClip, string inPool, int inPriority, bool inLoop) { return null; }
    public static SnIChannel Play(AudioClip inClip, string inPool, int inPriority, bool inLoop, GameObject inMsgObject) { return null; }
    public static void MutePool(string inPool, bool inMute) { }
    public static void StopPool(string inPool) { }
}

public static class SnUtility
{
    public static bool SafeClipCompare(AudioClip inClip1, AudioClip inClip2) { return false; }
}

// ---------------------------------------------------------------- content

public class CmQuestionItem
{
    public class CmAnswer
    {
        public bool pbCorrect;
        public List<string> pText;
    }

    public class CmDisplayArea
    {
        public List<string> pText;
    }

    public List<CmAnswer> pAnswerList;
    public CmDisplayArea pDisplayArea;
}

public class CmMCContent
{
    public CmQuestionItem[] pQuestionList;

    public void ShuffleContent() { }
}

public class CmInterface
{
    public void InitCM(GameObject inMsgObject, string inMessage) { }
    public void LoadContentFile(string inMessage) { }
    public int GetMinQuestionsPerRound() { return 0; }
    public void BeginRound() { }
    public T GetContent<T>(int inNumQuestions, bool inFlag, string inContentType, string[] inTypes, string[] inTags, object inOptInfo) { return default(T); }
}

public static class CmLessonData
{
    public static int pActivityID;
    public static string pActivityName;
    public static string pAssetBundleName;
    public static string pCaptureBundleName;
    public static string pContentFile;
    public static int pContentLevel;
    public static string pContentTableName;
    public static int pGamePlayLevel;
    public static string pLessonDisplayName;
    public static int pLessonID;
    public static string pLessonType;
    public static int pMinQuestionsPerRound;
    public static int pPacket;
    public static bool pSetByLessonMenu;
    public static int pSubject;
}

// ---------------------------------------------------------------- store

public enum IAPCategoryType
{
    Consumable,
    NonConsumable
}

public class IAPItemCategory
{
    public string CategoryName;
    public IAPCategoryType CategoryType;
    public InAppPurchase.IAPItemData[] ItemDataList;
}

public class IAPStoreData
{
    public IAPItemCategory[] CategoryData;

    public InAppPurchase.IAPItemData GetItemDataOfProductID(string inProductID) { return null; }
}

namespace InAppPurchase
{
    public class IAPItemData
    {
        public string AppStoreID;
        public string FormattedPrice;
        public UnityEngine.Purchasing.ProductType ItemType;
        public bool ItemAvailable;
    }

    public class IAPManager : MonoBehaviour
    {
        public static IAPManager pInstance { get { return null; } }
        public static IAPStoreData pIAPStoreData { get { return null; } }

        public void IAPInit(IAPStoreData inStoreData) { }
        public void AddToMsglist(GameObject inObject) { }
        public void RemoveFromMsglist(GameObject inObject) { }
        public void PurchaseProduct(IAPItemData inItem, IAPStoreCategory inCategory, GameObject inMsgObject) { }
    }
}

// ---------------------------------------------------------------- tutorials

public class InteractiveTutStep
{
    public InteractiveTutInterface[] _StepEndInterfaces;
    public InteractiveTutStepDetails _StepDetails;
    public bool _CanSkipStep;
    public int _SkipToStep;
}

public class TutorialStepHandler
{
    public static UiInterface ResolveInterface(string inName) { return null; }
    public static KAUI ResolveKAUInterface(string inName) { return null; }

    public void FinishTutorialStep() { }
}

public class InteractiveTutManager : MonoBehaviour
{
    public int _MaxTimesToBeShown;
    public int _PairID;
    public string _RecordIdxName;
    public InteractiveTutStep[] _TutSteps;
    public StepStartedEvent _StepStartedEvent;
    public StepEndedEvent _StepEndedEvent;
    public TutStartEvent _TutStartEvent;
    public WaitEndEvent _WaitEnd;

    protected bool mCompletedTutorial;
    protected int mCurrentTutIndex;
    protected bool mIsPairDataReady;
    protected bool mIsPairDataRequested;
    protected bool mIsShowingTutorial;
    protected PairData mPairData;
    protected ObStatus mStatus;
    protected int mTimesShown;
    protected GameObject mTutorialDB;
    protected GameObject mTutorialMsg;
    protected TutorialStepHandler mTutorialStepHandler;

    public int pCurrentTutIndex { get { return mCurrentTutIndex; } }

    public virtual void Start() { }
    public virtual void Update() { }
    public virtual void Exit() { }
    public virtual void DeleteInstance() { }
    public void CleanUp() { }
    public void EnableAllItems() { }
    public void MarkTutorialDone() { }
    public void RestoreUI() { }
    public void ShowTutorial() { }
    public void ShowTutorial(int inIndex, bool inForce) { }
    public void StartNextTutorial() { }
    public bool TutorialPlayed() { return false; }
}

// ---------------------------------------------------------------- KA UI


public class UiMonthMenu : KAUIDropDown
{
    public LocaleString _DefaultText;

    public int GetCurrentMonth() { return 0; }
}

public class DateMenu
{
    public DateMenu(KAUI inUI, UiYearMenu inYearMenu, UiMonthMenu inMonthMenu, UiDateMenu inDateMenu, string inYearTemplate, string inMonthTemplate, string inDateTemplate, int inNumOfYears) { }

    public void OnDateChange(int inYear, int inMonth, int inDate) { }
}


// ---------------------------------------------------------------- imported namespaces
// The files import these namespaces and use nothing from them; a using of an unknown namespace
// does not compile, so each gets one placeholder type.

namespace Glu.Plugins.AStore { internal class NamespacePlaceholder { } }
namespace CielaSpike { internal class NamespacePlaceholder { } }
namespace MMOKeys { internal class NamespacePlaceholder { } }
namespace Jackpot { internal class NamespacePlaceholder { } }
namespace Stores { internal class NamespacePlaceholder { } }
namespace SpawnMembershipErrors { internal class NamespacePlaceholder { } }
