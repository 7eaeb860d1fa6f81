using UnityEngine;

public class ItemShadow : MonoBehaviour
{
	private Transform target;
	
	
	public void Start()
	{
		// bye bye if its a low end phone, saving my little amount of fillrate....
		if(QualityManager.GetRating() < CustomQualityLevel.HIGH)
		{
			Destroy(gameObject);
			return;
		}
		
		target = transform.parent;
		
		gameObject.name = target.name + "_Shadow";
		
		// Unparented so the shadow can stay flat on the ground while following the item's position
		// and yaw.
		transform.parent = null;
	}
	
	
	
	public void LateUpdate()
	{
		
		if(!target)
		{
			Destroy(gameObject);
			return;
		}
		
		transform.position = new Vector3(target.position.x, 0.01f, target.position.z);
		transform.LookAt(transform.position + new Vector3( target.forward.x ,0, target.forward.z));
		
	}
}
