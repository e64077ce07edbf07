/*
 * Wraps a screen from either of two toolkits, a KAUI or a UiInterface, in one UiAdapter, and each
 * item on it in a UiItemAdapter, so callers use one type whatever the toolkit. Every adapter
 * records which toolkit it holds in a type tag and fills only the matching instance field. Each
 * operation then switches on that tag to call the right toolkit. Screen adapters come from the
 * static GetAdapter factories, given either an existing object or a name path, and item adapters
 * then come from FindItem, FindItemAt or GetClickedItem on a screen adapter. Exclusivity goes
 * through static methods that forward to each toolkit's own SetExclusive.
 */
using System;
using UnityEngine;

public class UiAdapter
{
    /// <summary>
    /// Callback type taking the clicked item; nothing in this class invokes the public delegate
    /// field below, so callers assign and call it themselves.
    /// </summary>
    public delegate void ProcessClickedDelegate(UiItemAdapter itemClicked);
    public ProcessClickedDelegate ProcessClicked;

    /// <summary>
    /// Tag saying which toolkit an adapter wraps; every switch in this class branches on it.
    /// </summary>
    public enum UiInterfaceType
    {
        UIT_UIINTERFACE =	0,	//Unity ngui based interface item
        UIT_KAUI =		1,    //KAUI based interface item
    };
    /// <summary>
    /// Set only by the GetAdapter factories; it decides which of the two instance fields below is
    /// filled and read, and the other stays null.
    /// </summary>
    private UiInterfaceType mUiType;
    private UiInterface		mUiInterfaceInstance;
    private KAUI			mKAUIInstance;

    //Properties
    public UiInterfaceType pUiType { get{ return mUiType; }}
   

    /// <summary>
    /// Wraps one item of a screen with the same tag scheme as the screen adapter: one tag and
    /// exactly one filled instance field.
    /// </summary>
    public class UiItemAdapter
    {
        private UiInterfaceType mUiType;
        private UiItem			mUiItemInstance;
        private KAWidget		mKAWidgetInstance;

        
        //Properties
        public UiInterfaceType pUiType { get{ return mUiType; }}

        //Methods
        //Exchanging classes
        public static UiItemAdapter GetItemAdapter (KAUI inUi, string itemName)
        {
            // A new adapter is returned even when no item has that name, so a null result never
            // signals a missing item; the wrapped widget is then null.
            UiItemAdapter		uiItem;

            uiItem = new UiItemAdapter();
            uiItem.mUiType = UiInterfaceType.UIT_KAUI;
            uiItem.mKAWidgetInstance = inUi.FindItem(itemName);
        
            return uiItem;
        }

        //Exchanging class
        public static UiItemAdapter GetItemAdapter (UiInterface inUi, string itemName)
        {
            UiItemAdapter		uiItem;

            uiItem = new UiItemAdapter();
            uiItem.mUiType = UiInterfaceType.UIT_UIINTERFACE;
            uiItem.mUiItemInstance = inUi.FindItem(itemName);

            return uiItem;
        }

        //Exchanging clasess
        public static UiItemAdapter GetItemAdapter (KAUI inUi, int idx)
        {
			// Same as the name lookup, but by position; the range of idx is whatever the toolkit's
			// FindItemAt accepts.
			UiItemAdapter		uiItem;

			uiItem = new UiItemAdapter();
			uiItem.mUiType = UiInterfaceType.UIT_KAUI;
			uiItem.mKAWidgetInstance = inUi.FindItemAt(idx);
		
			return uiItem;
        }
        
        //Exchanging classes
        public static UiItemAdapter GetItemAdapter (UiInterface inUi, int idx)
        {
        	UiItemAdapter		uiItem;

			uiItem = new UiItemAdapter();
			uiItem.mUiType = UiInterfaceType.UIT_UIINTERFACE;
			uiItem.mUiItemInstance = inUi.FindItemAt(idx);

			return uiItem;
        }

        //Equality
        public bool Equals (UiItemAdapter uiItem)
        {
            // Equal only when both wrap the same toolkit and the same item; the UiItem branch
            // casts to object, so it compares references, while the KAWidget branch uses whatever
            // == that type defines.
            if (mUiType == uiItem.mUiType) {
                switch (mUiType) {
                    case UiInterfaceType.UIT_KAUI:
                        return (mKAWidgetInstance == uiItem.mKAWidgetInstance);
				case UiInterfaceType.UIT_UIINTERFACE:
                        return ((object)mUiItemInstance == (object)uiItem.mUiItemInstance);
                    default:
                        break;
                }
            }
            return false;
        }

        //UiItem exposed methods
        public void SetDisabled (bool isDisabled)
        {
            // On KAUI, enabling sets INTERACTIVE, so enabling a widget also makes it interactive
            // again.
            switch (mUiType) {
                case UiInterfaceType.UIT_KAUI:
                    mKAWidgetInstance.SetState(isDisabled ? KAUIState.DISABLED : KAUIState.INTERACTIVE);
                    break;
                case UiInterfaceType.UIT_UIINTERFACE:
                    mUiItemInstance.SetDisabled(isDisabled);
                    break;
                default:
                    break;
            }
        }

        public void SetVisibility (bool isVisible)
        {
            // Called by name through reflection rather than a switch, so the wrapped item's class,
            // in either toolkit, must expose a public SetVisibility taking one bool.
            InvokeMethodOnObject("SetVisibility", new object[1] { isVisible });
        }

        public void SetText (string inText)
        {
            // Same reflection path; needs a public SetText taking one string on the wrapped item's
            // class.
            InvokeMethodOnObject("SetText", new object[1] { inText });
        }

        public void SetTexture(Texture inTexture)
        {
            // Same reflection path; needs a public SetTexture taking one Texture.
            InvokeMethodOnObject("SetTexture", new object[1] { inTexture });
        }

        public string GetName()
        {
            switch (mUiType)
            {
                // For KAUI the name is the widget's Unity object name, the same name that FindItem
                // looks up.
                case UiInterfaceType.UIT_KAUI: return mKAWidgetInstance.name;
                case UiInterfaceType.UIT_UIINTERFACE: return mUiItemInstance.GetName();
                default:
                    break;
            }
            return null;
        }

        public void SetBlendColor (Color c)
        {
            switch (mUiType)
            {
                case UiInterfaceType.UIT_UIINTERFACE: mUiItemInstance.SetBlendColor(c); break;
                // On KAUI the colour is applied as a blend from c to c lasting 0.01, so it lands
                // on the given colour almost at once.
                case UiInterfaceType.UIT_KAUI: mKAWidgetInstance.ColorBlendTo(c,c,0.01f); break;
                default:
                    break;
            }
        }

        public void SetInteractive (bool t)
        {
            switch (mUiType) {
                case UiInterfaceType.UIT_UIINTERFACE: mUiItemInstance.SetInteractive(t); break;
                // False maps to NOT_INTERACTIVE, a different state from the DISABLED set by
                // SetDisabled(true).
                case UiInterfaceType.UIT_KAUI: mKAWidgetInstance.SetState(t ? KAUIState.INTERACTIVE : KAUIState.NOT_INTERACTIVE); break;
            }
        }

        /// <summary>
        /// Looks up a public method by name on the wrapped item's runtime type and invokes it with
        /// methodParams. If the wrapped item is null, nothing is called and null is returned. Since
        /// only the name is given, the name must not be overloaded on that type.
        /// </summary>
        private object InvokeMethodOnObject(string methodName, params object[] methodParams)
        {
            object instance = null;
            object returnValue = null;
            switch (mUiType)
            {
                case UiInterfaceType.UIT_KAUI: instance = mKAWidgetInstance; break;
                case UiInterfaceType.UIT_UIINTERFACE: instance = mUiItemInstance; break;
                default:
                    break;
            }
            if (instance != null)
            {
                Type t = instance.GetType();
                System.Reflection.MethodInfo method = t.GetMethod(methodName);
                returnValue = method.Invoke(instance, methodParams);
            }

            return returnValue;
        }
    }

    //Factory methods
    public static UiAdapter GetAdapter (System.Object uiClassInstance)
    {
        UiAdapter			uiAdapter = null;

        // The UiInterface test runs first, so an object matching both types is wrapped as
        // UiInterface; an object of neither type yields null.
        if (uiClassInstance.GetType().IsSubclassOf(typeof(UiInterface)) || typeof(UiInterface).IsInstanceOfType(uiClassInstance))
        {
            uiAdapter = new UiAdapter();
            uiAdapter.mUiType = UiInterfaceType.UIT_UIINTERFACE;
            uiAdapter.mUiInterfaceInstance = (UiInterface)uiClassInstance;
        }
        else if (uiClassInstance.GetType().IsSubclassOf(typeof(KAUI)) || typeof(KAUI).IsInstanceOfType(uiClassInstance))
        {
            uiAdapter = new UiAdapter();
            uiAdapter.mUiType = UiInterfaceType.UIT_KAUI;
            uiAdapter.mKAUIInstance = (KAUI)uiClassInstance;
        }
        return uiAdapter;
    }
    
    public static UiAdapter GetAdapter (string uiClassNameString)
    {
        UiAdapter			uiAdapter = null;
        
        // The name is tried as a UiInterface first, and KAUI is tried only if that fails. A name
        // that resolves both ways is therefore always wrapped as UiInterface, and null means
        // neither lookup succeeded.
        UiInterface uiInterface = ResolveInterface(uiClassNameString);
        if (uiInterface != null)
        {
            uiAdapter = new UiAdapter();
            uiAdapter.mUiType = UiInterfaceType.UIT_UIINTERFACE;
            uiAdapter.mUiInterfaceInstance = uiInterface;
        } else
        {
            KAUI kaUiInterface = ResolveKAUInterface(uiClassNameString);
            if (kaUiInterface != null)
            {
                uiAdapter = new UiAdapter();
                uiAdapter.mUiType = UiInterfaceType.UIT_KAUI;
                uiAdapter.mKAUIInstance = kaUiInterface;
            }
        }
            
        return uiAdapter;
    }

    public static UiInterface ResolveInterface (string interfaceID) 
    { 
        if (interfaceID == null)
        {
            return null;
        }
        
        // The id is "Object" or "Object/ComponentType"; e.g. "Menu/Screen" finds the scene object
        // Menu and fetches its component of type Screen. A bare "Menu" takes its first UiInterface
        // component, and anything after a second slash is ignored.
        string[] path = interfaceID.Split('/');
        // GameObject.Find only finds active objects, so a hidden screen object resolves to null
        // here.
        GameObject go = GameObject.Find(path[0]);

        if (go == null) {
            UtDebug.LogWarning("GameObject not found " + path[0]);
            return null;
        }

        UiInterface	uiInterface = null;
        if (path.Length > 1) {
            // The string overload of GetComponent returns a plain Component; a named component
            // that is not a UiInterface (a KAUI) gives null, so GetAdapter goes on to try it as a KAUI.
            uiInterface = go.GetComponent(path[1]) as UiInterface;
        }
        else {
            uiInterface = go.GetComponent<UiInterface>();
        }

        if (uiInterface == null) {
            UtDebug.LogWarning ("Interface " + interfaceID + " not found!");
        }
        return uiInterface;
    }

    public static KAUI ResolveKAUInterface (string interfaceID) 
    { 
        if (interfaceID == null)
        {
            return null;
        }
        
        // Same path rules as ResolveInterface, but the component is read as a KAUI.
        string[] path = interfaceID.Split('/');
        GameObject go = GameObject.Find(path[0]);

        if (go == null) {
            UtDebug.LogWarning ("GameObject not found " + path[0]);
            return null;
        }

        KAUI	uiInterface = null;
        if (path.Length > 1) {
            uiInterface = (KAUI)go.GetComponent(path[1]);
        }
        else {
            uiInterface = go.GetComponent<KAUI>();
        }

        if (uiInterface == null) {
            UtDebug.LogWarning ("KAUInterface " + interfaceID + " not found!");
        }
        return uiInterface;
    }    

    public int GetNumItems ()
    {
        // Returns -1 only for an unmatched tag, so -1 never means an empty screen.
        switch (mUiType)
        {
            case UiInterfaceType.UIT_KAUI: return mKAUIInstance.GetItemCount();
            case UiInterfaceType.UIT_UIINTERFACE: return mUiInterfaceInstance.GetNumItems();
            default:
                 break;
        }
        return -1;
    }

    public UiItemAdapter FindItem (string itemName)
    {
        // Null only for an unmatched tag; otherwise an item adapter is returned even when no item
        // has that name.
        switch (mUiType) {
            case UiInterfaceType.UIT_KAUI: return UiItemAdapter.GetItemAdapter(mKAUIInstance, itemName);
            case UiInterfaceType.UIT_UIINTERFACE: return UiItemAdapter.GetItemAdapter(mUiInterfaceInstance, itemName);
            default:
                break;
        }
        return null;
    }

    public UiItemAdapter FindItemAt (int idx)
    {
        switch (mUiType)
        {
            case UiInterfaceType.UIT_KAUI: return UiItemAdapter.GetItemAdapter(mKAUIInstance, idx);
            case UiInterfaceType.UIT_UIINTERFACE: return UiItemAdapter.GetItemAdapter(mUiInterfaceInstance, idx);
            default:
                break;
        }
        return null;
    }

    public UiItemAdapter GetClickedItem ()
    {
        // The clicked item is not wrapped directly. Its name goes back through the name-based
        // GetItemAdapter, so the adapter holds whatever FindItem returns for that name. Null means
        // nothing was clicked.
        switch (mUiType)
        {
            case UiInterfaceType.UIT_KAUI:
                if (mKAUIInstance.GetClickedItem() != null)
                {
                    return UiItemAdapter.GetItemAdapter(mKAUIInstance, mKAUIInstance.GetClickedItem().name);
                } break;
            case UiInterfaceType.UIT_UIINTERFACE:
                if (mUiInterfaceInstance.GetClickedItem() != null)
                    
                {

					Debug.Log ("Got clicked Item: " + mUiInterfaceInstance.GetClickedItem() + ", Name: " + mUiInterfaceInstance.GetClickedItem().GetName() + " " + Time.frameCount);
					return UiItemAdapter.GetItemAdapter(mUiInterfaceInstance, mUiInterfaceInstance.GetClickedItem().GetName());
                } break;
            default:
                break;
        }
        return null;
    }

    //Operations

    public void Show(bool t)
    {
        switch (mUiType) {
            // On KAUI showing takes two steps: slide in or out, then set visibility to the same
            // flag; UiInterface does both in its own Show.
            case UiInterfaceType.UIT_KAUI: if (t) { mKAUIInstance.SlideIn(); } else { mKAUIInstance.SlideOut(); }; mKAUIInstance.SetVisibility(t); break;
            case UiInterfaceType.UIT_UIINTERFACE: mUiInterfaceInstance.Show(t); break;
            default:
                break;
        }
    }

    public static void SetExclusive(UiAdapter ui, Texture2D inMaskTexture)
    {
        // A null adapter clears exclusivity in both toolkits: the current global KAUI exclusive
        // screen is removed if there is one, and UiInterface is given null. A non-null adapter
        // only updates its own toolkit and leaves the other toolkit's exclusive screen as it is.
        if (ui == null) {
            if (KAUI._GlobalExclusiveUI != null) {
                KAUI.RemoveExclusive(KAUI._GlobalExclusiveUI);
            }
            UiInterface.SetExclusive(null, (Texture2D)null);
        } else {
            switch (ui.mUiType) {
                case UiInterfaceType.UIT_KAUI: KAUI.SetExclusive(ui.mKAUIInstance, inMaskTexture); break;
                case UiInterfaceType.UIT_UIINTERFACE: UiInterface.SetExclusive(ui.mUiInterfaceInstance, inMaskTexture); break;

                default:
                    break;
            }
        }
    }

    public static void SetExclusive(UiAdapter ui, Color maskColor)
    {
        // Clearing works as in the texture overload, including passing a null texture to
        // UiInterface; only the set path uses the colour.
        if (ui == null) {
            if (KAUI._GlobalExclusiveUI != null) {
                KAUI.RemoveExclusive(KAUI._GlobalExclusiveUI);
            }
            UiInterface.SetExclusive(null, (Texture2D)null);
        } else {
            switch (ui.mUiType)
            {
                case UiInterfaceType.UIT_KAUI: KAUI.SetExclusive(ui.mKAUIInstance, maskColor); break;
                case UiInterfaceType.UIT_UIINTERFACE: UiInterface.SetExclusive(ui.mUiInterfaceInstance, maskColor); break;
                default:
                    break;
            }
        }
    }

    public void SetPosition(float px, float py)
    {
        switch (mUiType) {
            // Only x and y change and z is kept; transform.position returns a copy, so it is read,
            // edited and written back.
            case UiInterfaceType.UIT_KAUI: { Vector3 v = mKAUIInstance.transform.position; v.x = px; v.y = py; mKAUIInstance.transform.position = v;} break;
            case UiInterfaceType.UIT_UIINTERFACE: mUiInterfaceInstance.SetPosition(px, py); break;
            default:
                break;
        }
    }

    public void SetVisibility(bool isVisible)
    {
        switch (mUiType) {
            case UiInterfaceType.UIT_KAUI: mKAUIInstance.SetVisibility(isVisible); break;
            case UiInterfaceType.UIT_UIINTERFACE: mUiInterfaceInstance.SetVisibility(isVisible); break;
        }
    }

    public bool Equals (UiAdapter ui)
    {
        // Equal only when both wrap the same toolkit and the same screen instance.
        if (mUiType == ui.mUiType) {
            switch (mUiType) {
                case UiInterfaceType.UIT_KAUI: return (mKAUIInstance == ui.mKAUIInstance);
				case UiInterfaceType.UIT_UIINTERFACE: return (mUiInterfaceInstance == ui.mUiInterfaceInstance);
                default:
                    break;
            }
        }
        return false;
    } 
}
