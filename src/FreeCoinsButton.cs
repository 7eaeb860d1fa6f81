/*
 * Button that opens Tapjoy offers when pressed and polls Tapjoy points every four seconds while it
 * exists. On wake, it destroys destoryTarget if Tapjoy is disabled in settings.
 */
using UnityEngine;

[RequireComponent(typeof(InputElement))]
public class FreeCoinsButton : MonoBehaviour {

	private InputElement element;
	private float time = 0;
	public GameObject destoryTarget;
	
	public void Awake()
	{
		element = GetComponent<InputElement>();
		
		if (!GameSettings.instance.definition.tapJoyEnabled)
		{
			Destroy(destoryTarget);
		}
		
	}
	
	public void Update()
	{
		// time starts at 0, so the first frame polls; after that, a poll runs every 4 seconds.
		time -= Time.deltaTime;
		if (time <= 0)
		{
			time = 4;
			TapjoyPlugin.GetTapPoints();	
		}
	}

	public void Start () {
		element.inputAction += HandleElementinputActon;
	}

	public void OnDestroy()
	{
		element.inputAction -= HandleElementinputActon;
		// Polls one last time on teardown.
		TapjoyPlugin.GetTapPoints();
	}

	void HandleElementinputActon(InputElement element,InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.DOWN)
		{
			TapjoyPlugin.ShowOffers();
		} 
	}
}
