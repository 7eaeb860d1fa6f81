using GamenetAPI;
using UnityEngine;

public class TempWindow : Window {
	
	public void ChangeWindow(){
		
		LoadWindow<LoadingWindow>("LoadingWindow", OnMenuWindowLoaded);
	}
	private void OnMenuWindowLoaded(LoadingWindow window)
	{
		Close();
		window.LoadGame();
	}
}
