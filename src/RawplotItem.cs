using UnityEngine;

[System.Serializable]
public class RawplotItem : IJSONEntity {

    /// <summary>
    /// An ID left at -1 makes IsValid false and the item is not sent.
    /// </summary>
    public int campaignID = -1; // -1 by default to know when not initiated
    public int interactionID = -1; // -1 by default to know when not initiated
    public string stringParamOne = string.Empty;
    public string stringParamTwo = string.Empty;
    public string stringParamThree = string.Empty;
    public string stringParamFour = string.Empty;
    public string stringParamFive = string.Empty;
    public string intParamOne = "0"; //Is int for 2 reasons. The string can contain a value reference and also Rawplot prefers a 0 to an empty string
    public string intParamTwo = "0";
    public string intParamThree = "0";
    public string intParamFour = "0";
    public string url = string.Empty;
    public bool enabled = true;

    public bool IsValid() {
        return (campaignID != -1 && interactionID != -1 && enabled);
    }

    /// <summary>
    /// Keys px1 to px9 map to the request parameters of the same names; missing keys keep the field
    /// defaults.
    /// </summary>
    public virtual void PopulateFromJSON(JSONWrapper json) {
        json.Get("campaignID", ref campaignID);
        json.Get("interactionID", ref interactionID);
        json.Get("px1", ref stringParamOne);
        json.Get("px2", ref stringParamTwo);
        json.Get("px3", ref stringParamThree);
        json.Get("px4", ref stringParamFour);
        json.Get("px5", ref stringParamFive);
        json.Get("px6", ref intParamOne);
        json.Get("px7", ref intParamTwo);
        json.Get("px8", ref intParamThree);
        json.Get("px9", ref intParamFour);
        json.Get("enabled", ref enabled);
        json.Get("url", ref url);  
    }   
}
