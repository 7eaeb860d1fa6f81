/*
 * Badge that shows a PlayHaven notification count. At start it is hidden when PlayHaven is enabled
 * in settings; otherwise it is shown with the text "1". The success handler reads a notification
 * table from the parameters and shows or hides the badge based on its "value" entry. The two
 * failure handlers only log.
 */
using System.Collections;
using UnityEngine;
 
public class PlayHavenIcon : MonoBehaviour {
    
    public MultiText text;
    public GameObject target;
    
    // Use this for initialization
    public void Start () {
        if (GameSettings.instance.definition.playHavenEnabled)
        {
            target.SetActiveRecursively(false);
        }
        else
        {
            target.SetActiveRecursively(true);
            text.SetText("1");
        }
    }
    
    void Awake()
    {
    }
    
    void OnDestroy()
    {
    }
    
    void requestDidSucceedEvent (Hashtable param) 
    {
        Debug.Log("requestDidSucceedEvent: " + param["hashCode"]);
        
        Hashtable notification = null;
        
        // A response with no "notification" entry leaves the badge as it is.
        if (param.ContainsKey("notification")) notification = (Hashtable)param["notification"];
        else notification = null;
        
        Debug.Log("TYPE " + notification);

        if (notification != null)
        {
           
            string value = null;
            
            if (notification.ContainsKey("value")) value = (string)notification["value"];
            else value = null;
        
            
            Debug.Log("VALUE " + value);
            
            // A non-zero count reveals the badge; a missing or "0" count hides it.
            if (value != null && !value.Equals("0"))
            {
                text.SetText(value);
                target.SetActiveRecursively(true);
            }
            else
            {
                target.SetActiveRecursively(false);
            }
            
        }
    }

    void requestDidFailEvent (Hashtable param) {
        // Failures only log and leave the badge unchanged.
        Debug.Log("requestDidFailEvent: " + param["hashCode"]);
    }
    
    void contentDidFailEvent (Hashtable param) {
		Debug.Log("contentDidFailEvent: " + param["hashCode"]);
    }
}
