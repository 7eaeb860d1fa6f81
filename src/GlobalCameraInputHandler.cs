/*
 * Keeps a static registry of live instances so one switch can enable or disable them all. Awake
 * registers, OnDestroy unregisters, and Start applies the current shared flag to each new handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GlobalCameraInputHandler : CameraInputHandler
{
    public static GlobalCameraInputHandler Find(Predicate<GlobalCameraInputHandler> search){
        return cameras.Find(search);
    }
    
    static bool mouseEnabled = true;
    
    static List<GlobalCameraInputHandler> cameras = new List<GlobalCameraInputHandler>();
    
    public static bool isEnabled(){
        return mouseEnabled;
    }
    
    /// <summary>
    /// The flag is stored first, so handlers that start later pick it up too.
    /// </summary>
    public static void SetEnabled(bool on){
        mouseEnabled = on;
        cameras.ForEach(handler => {
            handler.enabled = isEnabled();            
        });
    }
       
    protected override void Awake(){
        base.Awake();
        cameras.Add(this);        
    }
    
    protected override void Start(){        
        base.Start();
        enabled = isEnabled();
    }
    
    protected override void OnDestroy(){
        base.OnDestroy();
        cameras.Remove(this);
    }
}
