/*
 * Startup window: ensures StaticManager exists, opens MenuWindow, then closes itself.
 */
using UnityEngine;

public class InitWindow : Window
{
	protected override void Start ()
	{
		base.Start();
		StaticManager.GetInstance();
		this.LoadWindow<MenuWindow>("MenuWindow", (menuWindow)=>{
				Close();
			});
	}
}
