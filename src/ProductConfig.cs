/*
 * The product's settings, read by Init from RS_DATA/ProductConfig.xml in the data folder: the
 * version the server checks, the api key and the secret that encrypts what is kept on the device.
 * pToken is the api token of the child logged in last.
 */
using System.IO;
using System.Xml;
using UnityEngine;

public static class ProductConfig
{
    private const string SETTINGS_FILE = "RS_DATA/ProductConfig.xml";

    private static bool mIsReady = false;
    private static string mProductVersion = null;
    private static string mApiKey = null;
    private static string mSecret = null;

    public static string pToken;

    public static bool pIsReady { get { return mIsReady; } }
    public static string pProductVersion { get { return mProductVersion; } }
    public static string pApiKey { get { return mApiKey; } }
    public static string pSecret { get { return mSecret; } }

    public static void Init()
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(Application.dataPath, SETTINGS_FILE));
        XmlElement root = doc.DocumentElement;
        mProductVersion = root["ProductVersion"].InnerText;
        mApiKey = root["ApiKey"].InnerText;
        mSecret = root["Secret"].InnerText;
        mIsReady = true;
        UtDebug.Log("ProductConfig ready, version " + mProductVersion);
    }
}
