/*
 * A spinning pickup that raises itemEvent with COLLECTED when a collider whose parent holds a
 * player Car enters its trigger. Start adds onItemEvent after the spawner's handler, so on every
 * event the spawner's handler runs first and the item is then destroyed.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
	public enum ItemEvent
	{
		LOST = 0,
		COLLECTED
	}
	
	public delegate void OnItemEvent(ItemEvent coinEvent, Item coin);
	
	public OnItemEvent itemEvent;
	
	public bool spin = true;
	
	public void Start()
	{
		itemEvent += onItemEvent;
	}
	
	public void Update()
	{
		if(spin)
		{
			transform.Rotate(0, Time.deltaTime * 170 , 0);
		}
	}
	
	public virtual void OnDestroy()
	{
		itemEvent -= onItemEvent;
	}
	
	public void onItemEvent(ItemEvent coinEvent, Item coin)
	{
		Destroy(gameObject);
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		// The Car is looked for one level up from the touching collider.
		Transform obj = other.transform.parent;
		
		if(obj == null)
		{
			return;
		}
		
		Car car = obj.GetComponent<Car>();
		
		if(car == null)
		{
			return;
		}
		
		if(car.isPlayer)
		{
			itemEvent(ItemEvent.COLLECTED, this);
		}
	}
}
