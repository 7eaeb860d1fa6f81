/*
 * Tracks open windows and loads window scenes additively. openWindow adds a window only once, and
 * unless its type is none it first closes every open window of the same type. It then notifies
 * each registered window, the new one included, and calls the new window's onOpen. LoadWindow
 * counts pending loads for isLoading and, once the scene has loaded, waits until a window of
 * exactly type T has registered before passing it to the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WindowManager : StaticScript {
    public delegate void onWindowLoadComplete<T>(T newWindow) where T : Window;
    public static WindowManager defaultManager = null;

    private int loadingCount = 0;
    public bool isLoading {
        get {
            return loadingCount > 0;
        }
    }

    public List<Window> windows = new List<Window>();

    protected override void Awake() {
        base.Awake();
        GeekLog.Log<WindowManager>("Awake()");
        if (defaultManager == null)
            defaultManager = this;
    }

    public void Update() {
    }

    /// <summary>
    /// Matches the exact runtime type, so a subclass of T is not returned.
    /// </summary>
    public T getWindowOfType<T>() where T : Window {
        foreach (Window window in windows)
            if (window.GetType().Equals(typeof(T)))
                return window as T;

        return null;
    }

    public void openWindow(Window newWindow) {
        GeekLog.Log<WindowManager>("openWindow( "+newWindow+" )");
        if (!hasWindow(newWindow)) {
            
            // safeCloseWindow closes one match and returns at once, since closeWindow changes the
            // list it is enumerating; the loop repeats the scan until no window of that type is
            // left.
            if (newWindow.windowType != Window.Type.none)
            { while (safeCloseWindow(newWindow)) { } }


            windows.Add(newWindow);
            foreach (Window window in windows)
                window.onWindowLoaded(newWindow);

            newWindow.onOpen();
        }
    }
    
    public void LoadWindow<T>(string window, onWindowLoadComplete<T> onloaded) where T :Window{
        loadingCount++;
        StartCoroutine(LoadWindowAsync<T>(window,onloaded));
    }


    IEnumerator LoadWindowAsync<T>(string window, onWindowLoadComplete<T> onloaded) where T :Window{
         GeekLog.Log<WindowManager>("Loading window "+window + " started");
        yield return new WaitForEndOfFrame();
        AsyncOperation async = Application.LoadLevelAdditiveAsync(window);
        yield return async;
        GeekLog.Log<WindowManager>("Loading window "+window + " complete");
        
        // Decremented when the scene finishes loading, before the wait for the window, so
        // isLoading can be false while the callback is still pending.
        loadingCount--;
        if (onloaded != null) {
            T loadedWindow = getWindowOfType<T>();
            // A loaded window registers itself in its Start, which may not have run yet, so the
            // list is checked every 0.02 seconds until it appears, with no time limit.
            while (loadedWindow == null) {
                loadedWindow = getWindowOfType<T>();
                yield return new WaitForSeconds(0.02f);
            }
            onloaded(loadedWindow);
        }
    }
    
    bool safeCloseWindow(Window newWindow) {
        foreach (Window window in windows) {
            if (window.windowType == newWindow.windowType) {
                closeWindow(window);
                return true;
            }
        }
        return false;
    }

    public void closeWindow(Window targetWindow) {
        GeekLog.Log<WindowManager>("Closing window "+targetWindow);
        windows.Remove(targetWindow);
        targetWindow.OnClose();
    }

    private bool hasWindow(Window newWindow) {
        foreach (Window window in windows)
            if (window == newWindow)
                return true;
        return false;
    }

}
