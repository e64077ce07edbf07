/*
 * Small helpers of the framework: the connection state, the device's locale and unique id, e-mail
 * checks, layers, native alerts and the textures of an object's materials.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class UtUtilities
{
    private const string UNIQUE_ID_KEY = "UNIQUE_DEVICE_ID";

    // Shown as a native alert on a device; here it goes to the log.
    public static void Alert(string inTitle, string inMessage)
    {
        UtDebug.Log("Alert: " + inTitle + ": " + inMessage);
    }

    // The device's culture code, such as "en-US".
    public static string GetLocaleLanguage()
    {
        string name = CultureInfo.CurrentCulture.Name;
        return string.IsNullOrEmpty(name) ? "en-US" : name;
    }

    public static Texture GetObjectTexture(GameObject inObject, int inMaterialIndex)
    {
        return inObject.GetComponent<Renderer>().materials[inMaterialIndex].mainTexture;
    }

    public static void SetObjectTexture(GameObject inObject, int inMaterialIndex, Texture inTexture)
    {
        inObject.GetComponent<Renderer>().materials[inMaterialIndex].mainTexture = inTexture;
    }

    // An id made once for this install and kept in PlayerPrefs.
    public static string GetUniqueID()
    {
        if (!PlayerPrefs.HasKey(UNIQUE_ID_KEY))
        {
            PlayerPrefs.SetString(UNIQUE_ID_KEY, Guid.NewGuid().ToString("N"));
            PlayerPrefs.Save();
        }
        return PlayerPrefs.GetString(UNIQUE_ID_KEY);
    }

    public static bool IsConnectedToWWW()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static bool IsValidEmail(string inEmail)
    {
        return inEmail != null && Regex.IsMatch(inEmail, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }

    public static void SetLayerRecursively(GameObject inObject, int inLayer)
    {
        inObject.layer = inLayer;
        foreach (Transform child in inObject.transform)
        {
            SetLayerRecursively(child.gameObject, inLayer);
        }
    }

    // Renders the text, over its background when one is given, through the text camera.
    public static void TextRenderTexture(Camera inCamera, GUIText inText, Texture inTexture, GUITexture inBkgTexture)
    {
        if (inBkgTexture != null)
        {
            inBkgTexture.enabled = true;
        }
        inText.enabled = true;
        inCamera.Render();
        inText.enabled = false;
        if (inBkgTexture != null)
        {
            inBkgTexture.enabled = false;
        }
    }
}
