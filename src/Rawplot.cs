/*
 * Static entry point for sending tracking events over HTTP. Init creates a single RawplotIO object
 * to run the requests and reports a view. Track drops items that lack campaign and interaction IDs
 * or are disabled. It sends the rest only while the network is reachable and tracking is enabled
 * in the game settings. AysncTrack builds a GET query from the item, the session and client IDs,
 * and a per-device counter kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class Rawplot {

    public static string sessionID {
        get {
            return SessionHandler.sessionId;
        }
    }

    public static string userID {
        get {
            return SessionHandler.clientId;
        }
    }

    private static int interactionCount {
        get {
            return PlayerPrefs.GetInt("Rawplot_interactionCount", 0);
        }

        set {
            PlayerPrefs.SetInt("Rawplot_interactionCount", value);
        }
    }

    private static RawplotIO io = null;
    
    //Public methods
    public static void Init()
    {
        if (io == null)
        {
            // io is set before OnFocus runs, so the Track call inside OnFocus finds it set and
            // does not create a second object.
            io = new GameObject("RawplotIO").AddComponent<RawplotIO>();
            io.OnFocus();
        }
    }

    public static void FindAndTrack(string definitionName) {
        RawplotItem item = new RawplotItem();
        if(GameSettings.instance.definition.GetRawplotItem(ref item,definitionName))
            Rawplot.Track(item);
    }

    public static void Track(RawplotItem item)
    {
        Init();
        GeekLog.Log<Rawplot>("Track( "+item.interactionID+" )");

        if (!item.IsValid())
            return;
        
        if((Application.internetReachability != NetworkReachability.NotReachable) && GameSettings.instance.definition.rawplotEnabled){
            // The coroutine belongs to the RawplotIO object, so the request goes on even when the
            // caller destroys itself right after, as RawplotButton and RawplotImpression do.
            io.StartCoroutine(AysncTrack(item));
        }
    }

    static IEnumerator AysncTrack(RawplotItem item) {

        // Parameter strings first pass through ReflectiveStrings.GetValue, so any registered
        // tokens in them are replaced by live values before escaping.
        GeekLog.Log<Rawplot>("Rawplot.AysncTrack( "+item.campaignID+" , "+item.interactionID+" )");
        
        // EscapeURL encodes spaces as "+", which are turned into "%20"; an empty item url uses the
        // default endpoint from the game settings. Each request increments interactionCount.
        string url = ((item.url == string.Empty ? GameSettings.instance.definition.rawplotURL : item.url)+ "?ca="+item.campaignID+"&in="+item.interactionID
            +"&us="+userID+"&se="+sessionID+"&so=0&px1="
                        + WWW.EscapeURL(ReflectiveStrings.GetValue(item.stringParamOne)).Replace("+", "%20") + "&px2="
                        + WWW.EscapeURL(ReflectiveStrings.GetValue(item.stringParamTwo)).Replace("+", "%20") + "&px3="
                        + WWW.EscapeURL(ReflectiveStrings.GetValue(item.stringParamThree)).Replace("+", "%20") + "&px4="
                        + WWW.EscapeURL(ReflectiveStrings.GetValue(item.stringParamFour)).Replace("+", "%20") + "&px5="
                        + WWW.EscapeURL(ReflectiveStrings.GetValue(item.stringParamFive)).Replace("+", "%20") + "&px6="
                        + WWW.EscapeURL(ReflectiveStrings.GetValue(item.intParamOne)).Replace("+", "%20") + "&px7="
                        + WWW.EscapeURL(ReflectiveStrings.GetValue(item.intParamTwo)).Replace("+", "%20") + "&px8="
                        + WWW.EscapeURL(ReflectiveStrings.GetValue(item.intParamThree)).Replace("+", "%20") + "&px9="
                        + WWW.EscapeURL(ReflectiveStrings.GetValue(item.intParamFour)).Replace("+", "%20") + "&px10="
                        +(interactionCount++)+"&r=&h=");
        
        // The counter is read and then saved plus one while the URL is built, so a device's first
        // request carries px10=0 and leaves 1 stored.
        GeekLog.Log<Rawplot>("Rawplot.AysncTrack( "+url+" )");
        WWW www = new WWW(url);

        yield return www;
    }
}
