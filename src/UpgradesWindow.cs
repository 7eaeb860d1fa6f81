/*
 * Window with no behavior beyond the base Window start-up.
 */
using UnityEngine;

public class UpgradesWindow : Window {
	
	protected override void Start () {
		base.Start();
	}
}
