/*
 * Keeps the camera's x position between the game window's limitLeft and limitRight every
 * LateUpdate; y and z pass through unchanged.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{

	public GameWindow game;
	// Use this for initialization
	public void Start ()
	{
		// Disabling then enabling CameraFollow makes Unity run its OnDisable and OnEnable here.
		GetComponent<CameraFollow>().enabled = false;
		GetComponent<CameraFollow>().enabled = true;
	}
	
	public void OnDestroy()
	{
		
	}

	public void LateUpdate()
	{
		if(transform.position.x < game.limitLeft)
		{
			transform.position = new Vector3(game.limitLeft,transform.position.y,transform.position.z);
		}
		
		if(transform.position.x > game.limitRight)
		{
			transform.position = new Vector3(game.limitRight,transform.position.y,transform.position.z);
		}
	}
}
