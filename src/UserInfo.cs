/*
 * The profile of the child logged in: made from the server's answer to GetUserInfoByApiToken after
 * a child login. InitUserInfo clears it while another child logs in; Destroy drops it at log-out.
 * When a profile arrives, _MsgObj is told to UpdateLoginStatus, since progress is kept per user.
 */
using UnityEngine;

public class UserInfo
{
    private static UserInfo mInstance = null;
    private static bool mIsReady = false;

    public static GameObject _MsgObj;
    public static string pDisplayName;
    public static int pDisplayNameID;

    public string UserID;

    public static UserInfo pInstance { get { return mInstance; } }
    public static bool pIsReady { get { return mIsReady; } }

    public static void Destroy()
    {
        mInstance = null;
        mIsReady = false;
    }

    public void InitUserInfo()
    {
        mIsReady = false;
    }

    public static void WsGetEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        if (inType != WsServiceType.GET_USER_INFO)
        {
            return;
        }
        if (inEvent == WsServiceEvent.COMPLETE && inObject != null)
        {
            UserLoginInfo info = (UserLoginInfo)inObject;
            if (mInstance == null)
            {
                mInstance = new UserInfo();
            }
            mInstance.UserID = info.UserID;
            mIsReady = true;
            if (_MsgObj != null)
            {
                _MsgObj.SendMessage("UpdateLoginStatus", SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            UtDebug.LogError("User info could not be read");
        }
    }
}
