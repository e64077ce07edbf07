/*
 * Holds a UiItem's text id and text; serializable, so Unity stores it.
 */
using System;

[Serializable]
public class UiItemInfo
{
    public int _TextID;
    public string _Text;
}
