/*
 * Opens the loading window, then closes itself and starts the game once the loader is ready.
 */
using GamenetAPI;
using UnityEngine;

public class TempWindow : Window {
	
	public void ChangeWindow(){
		
		LoadWindow<LoadingWindow>("LoadingWindow", OnLoadingWindowLoaded);
	}
	private void OnLoadingWindowLoaded(LoadingWindow window)
	{
		Close();
		window.LoadGame();
	}
}
