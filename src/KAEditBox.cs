/*
 * A text field: a click that gets through opens the on-screen keyboard with its text; when the
 * keyboard is done, the typed text (cut to _MaxCharacterCount, when set) becomes its text.
 */
using UnityEngine;

public class KAEditBox : KAWidget
{
    public int _MaxCharacterCount;

    private TouchScreenKeyboard mKeyboard = null;

    protected override void OnClick()
    {
        if (GetInputUI(false) != null)
            mKeyboard = TouchScreenKeyboard.Open(GetText());
        base.OnClick();
    }

    protected override void Update()
    {
        base.Update();
        if (mKeyboard == null || (!mKeyboard.done && mKeyboard.active))
            return;
        string text = mKeyboard.text ?? "";
        if (_MaxCharacterCount > 0 && text.Length > _MaxCharacterCount)
            text = text.Substring(0, _MaxCharacterCount);
        if (!mKeyboard.wasCanceled)
            SetText(text);
        mKeyboard = null;
    }
}
