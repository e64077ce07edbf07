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

// ---------------------------------------------------------------- product, user, login


// ---------------------------------------------------------------- data and utilities

public class GrBitmap
{
    public Texture _Texture;

    public GrBitmap(Texture2D inTexture, bool inFlag, Color inColor) { }

    public void InitializeTextRenderer(Transform inCamera, Transform inTextObject) { }
    public void ReleaseTextRenderer() { }
    public void RenderText(string inText, bool inFlag, bool inDoUpdate) { }
}


// ---------------------------------------------------------------- KA UI




// ---------------------------------------------------------------- imported namespaces
// The files import these namespaces and use nothing from them; a using of an unknown namespace
// does not compile, so each gets one placeholder type.

namespace Glu.Plugins.AStore { internal class NamespacePlaceholder { } }
namespace CielaSpike { internal class NamespacePlaceholder { } }
namespace MMOKeys { internal class NamespacePlaceholder { } }
namespace Jackpot { internal class NamespacePlaceholder { } }
namespace Stores { internal class NamespacePlaceholder { } }
namespace SpawnMembershipErrors { internal class NamespacePlaceholder { } }
