/*
 * Base for components that send a tracking event from a named definition. Once at Start and again
 * on every settings update, a fresh item is looked up by this class's name field, not the
 * GameObject's name, in the settings' tracking list. OnGotValidDefintion runs only when that
 * lookup succeeds; with useJSON off, the definition set in the inspector is used as it is.
 */
using UnityEngine;

public abstract class RawPlotBehaviour : MonoBehaviour {

    [HideInInspector]
    public bool useJSON = true;
    [HideInInspector]
    public string name = string.Empty;
    public RawplotItem definition;
    
    void Awake() {
        if (useJSON) {
            definition = new RawplotItem();
        }

    }

    void Start()
    {
        OnSettingsUpdated();
    }

    protected virtual void OnEnable() {
        GameSettings.gameSettingsUpdated += OnSettingsUpdated;
      
    }

    protected virtual void OnDisable() {
        GameSettings.gameSettingsUpdated -= OnSettingsUpdated;
    }

    protected virtual void OnGotValidDefintion() { }

    void OnSettingsUpdated() {
        if (!useJSON)
        {
            OnGotValidDefintion();
            return;
        }

        definition = new RawplotItem();
        
        if (GameSettings.instance.definition.GetRawplotItem(ref definition, name))  {

            OnGotValidDefintion();
        }
    }
}
