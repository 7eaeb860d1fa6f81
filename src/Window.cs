/*
 * Base for windows that register with the shared WindowManager, which is created on first use if
 * none exists. A window opens itself in Start by handing itself to the manager. Close asks the
 * manager to remove it from its list and call OnClose, which destroys the GameObject and, when
 * flagged, unloads unused assets.
 */
using UnityEngine;

public class Window : MonoBehaviour {

    public bool forceAssetUnloadOnClose = false;
    public enum Type {
        normal,game,ui,message,none
    }

    //an unambigous usage is HUD, single open window and all other types that don not get closed
    public Type windowType = Type.none;
    
    /// <summary>
    /// Every window goes through the one static default manager.
    /// </summary>
    public WindowManager myManager {
        get {
            if(WindowManager.defaultManager == null) {
                WindowManager.defaultManager = new GameObject("DefaultWindowManager").AddComponent<WindowManager>();
            }

            return WindowManager.defaultManager;
        }

    }

    protected virtual void Start() {
        Open();
    }

    protected void LoadWindow<T>(string window, WindowManager.onWindowLoadComplete<T> onloaded) where T : Window {
        myManager.LoadWindow<T>(window, onloaded);
    }

    public virtual void onWindowLoaded(Window window) {
        GeekLog.Log<Window>("onWindowLoaded( "+window+" )");
    }

    private void Open() {
        myManager.openWindow(this);
    }

    public void Close() {
        myManager.closeWindow(this);
    }

    public virtual void OnClose() {
        if (gameObject != null) {

            Destroy(gameObject);

            if (forceAssetUnloadOnClose == true) {
                Resources.UnloadUnusedAssets();
            }
        }
    }

    public virtual void onOpen() { }
    
}
