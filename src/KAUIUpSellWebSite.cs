/*
 * A panel that destroys its own object when BtnClose is clicked. When _MessageObject is set, it
 * first releases exclusive input and sends OnUIUpsellClosed to that object.
 */
using UnityEngine;

public class KAUIUpSellWebSite : KAUI 
{
   
    KAWidget mBtnClose;
    public GameObject _MessageObject = null;
    protected override void Start()
    {
        base.Start();

        // mBtnClose is looked up once, so OnClick matches the close button only after Start has
        // run.
        mBtnClose = FindItem("BtnClose");
    }

    public override void OnClick(KAWidget item)
    {
        base.OnClick(item);

        if (item == mBtnClose)
        {
            if (_MessageObject != null)
            {
                // Exclusive input is released only when a message object is set; the object is
                // destroyed in either case.
                KAUI.RemoveExclusive(this);
                _MessageObject.SendMessage("OnUIUpsellClosed", null, SendMessageOptions.DontRequireReceiver);
            }

            Destroy(this.gameObject);
        }
        
    }
}
