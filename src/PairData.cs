/*
 * Key/value pairs of the game's data under a numeric id, kept on the device in PlayerPrefs (key
 * "PairData" + id, the pairs as JSON). Load reads them and answers before it returns: an id with
 * nothing saved gives empty pairs. Save writes the pairs last loaded for the id; SetValueAndSave
 * writes the pairs it is called on.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public delegate void PairDataEventHandler(PairData pData, object inUserData);

public class PairData
{
    private static Dictionary<int, PairData> mLoaded = new Dictionary<int, PairData>();

    private int mPairID;
    private Dictionary<string, string> mPairs;

    private static string PrefsKey(int inPairID)
    {
        return "PairData" + inPairID;
    }

    public static void Load(int inPairID, PairDataEventHandler inCallback)
    {
        Load(inPairID, inCallback, null);
    }

    public static void Load(int inPairID, PairDataEventHandler inCallback, object inUserData)
    {
        PairData data = new PairData();
        data.mPairID = inPairID;
        string saved = PlayerPrefs.GetString(PrefsKey(inPairID), string.Empty);
        data.mPairs = saved.Length > 0 ? JsonConvert.DeserializeObject<Dictionary<string, string>>(saved) : new Dictionary<string, string>();
        mLoaded[inPairID] = data;
        UtDebug.Log("PairData " + inPairID + " loaded, " + data.mPairs.Count + " pairs");
        if (inCallback != null)
        {
            inCallback(data, inUserData);
        }
    }

    public static void Save(int inPairID)
    {
        PairData data;
        if (mLoaded.TryGetValue(inPairID, out data))
        {
            data.Write();
        }
    }

    private void Write()
    {
        PlayerPrefs.SetString(PrefsKey(mPairID), JsonConvert.SerializeObject(mPairs));
        PlayerPrefs.Save();
    }

    public bool GetBoolValue(string inKey, bool inDefault)
    {
        bool value;
        string text;
        return mPairs.TryGetValue(inKey, out text) && bool.TryParse(text, out value) ? value : inDefault;
    }

    public int GetIntValue(string inKey, int inDefault)
    {
        int value;
        string text;
        return mPairs.TryGetValue(inKey, out text) && int.TryParse(text, out value) ? value : inDefault;
    }

    public string GetStringValue(string inKey, string inDefault)
    {
        string text;
        return mPairs.TryGetValue(inKey, out text) ? text : inDefault;
    }

    public void SetValue(string inKey, string inValue)
    {
        mPairs[inKey] = inValue;
    }

    public void SetValueAndSave(string inKey, string inValue)
    {
        SetValue(inKey, inValue);
        Write();
    }
}
