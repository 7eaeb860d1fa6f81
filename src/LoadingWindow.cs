/*
 * Transition window between screens: each Load method turns camera input off and loads its target,
 * and the matching callback closes this loader and turns input back on.
 */
using UnityEngine;
using GamenetAPI;

public class LoadingWindow : Window
{
	protected override void Start ()
	{
		base.Start();
		// Input stays off until one of the load callbacks turns it back on.
		GlobalCameraInputHandler.SetEnabled(false);
	}

	public void LoadCarSelect()
	{
		GlobalCameraInputHandler.SetEnabled(false);
		this.LoadWindow<CarSelectWindow>("CarSelectWindow",OnCarSelectLoaded);
	}
	
	/* CarSelectionWindow Loaded */
	private void OnCarSelectLoaded(CarSelectWindow carSelect)
	{
		Close();
		GlobalCameraInputHandler.SetEnabled(true);
	}

	public void LoadGame(){
		GlobalCameraInputHandler.SetEnabled(false);
		this.LoadWindow<GameWindow>(GameWindow.currentLevel, OnGameWindowLoaded);
	}
	
	private void OnGameWindowLoaded(GameWindow game){
		Close();
		GlobalCameraInputHandler.SetEnabled(true);

		// Spawns the selected car, flags it as the player and hands it over; GameWindow.Update
		// does nothing until SetPlayerCar has run.
		GameObject car = Instantiate(CarManager.GetInstance().currentCar.prefab) as GameObject;
		car.GetComponent<Car>().isPlayer = true;
		game.SetPlayerCar(car.GetComponent<ArmedCar>());
	}
	
	public void LoadMenu()
	{
		GlobalCameraInputHandler.SetEnabled(false);
		// Clearing challenge state here means the next run after the menu starts in Normal mode.
		GameWindow.gameMode.Reset();
		this.LoadWindow<MenuWindow>("MenuWindow",OnMenuWindowLoaded);
	}
	private void OnMenuWindowLoaded(MenuWindow window)
	{
		Close();
		GlobalCameraInputHandler.SetEnabled(true);
	}

	
	public void LoadShop()
	{
		GlobalCameraInputHandler.SetEnabled(false);
		this.LoadWindow<ShopWindow>("ShopWindow",OnShopWindowLoaded);
	}
	
	private void OnShopWindowLoaded(ShopWindow window)
	{
		Close();
		GlobalCameraInputHandler.SetEnabled(true);
	}
	
	public void LoadOptions()
	{
		GlobalCameraInputHandler.SetEnabled(false);
		GameWindow.gameMode.Reset();
		this.LoadWindow<OptionsWindow>("OptionsWindow",OnOptionsWindowLoaded);
	}
	private void OnOptionsWindowLoaded(OptionsWindow window)
	{
		Close();
		GlobalCameraInputHandler.SetEnabled(true);
	}


}
