/*
 * Spawns pickups 30 units ahead of the track transform at a random x between the game's limits,
 * and keeps them in a list in spawn order. Every spawnTime seconds it adds one if the list is
 * empty or the newest item has come within 9 units ahead. Items more than 10 units behind raise
 * LOST through their own event.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemSpawner : MonoBehaviour
{
	public GameObject itemPrefab;

	protected LinkedList<Item> items = new LinkedList<Item>();

	public Transform trackTransform;

	public float spawnTime = 1f;

	private float spawn;

	public GameWindow game;

	void Start()
	{
		SpawnCoin();
	}

	public virtual void LateUpdate()
	{
		LinkedListNode<Item> item = items.Last;

		spawn -= Time.deltaTime;
		
		if(spawn <= 0)
		{
			spawn = spawnTime;
			
			// A destroyed newest item also triggers a spawn.
			if(item != null && item.Value != null)
			{
				if(item.Value.transform.position.z < trackTransform.position.z + 9)
				{
					SpawnCoin();
				}
			}
			else
			{
				SpawnCoin();
			}

		}
		
		item = items.First;

		while(item != null)
		{
			// The next node is saved first, because the LOST handler removes the current node.
			LinkedListNode<Item> next = item.Next;

			if(item.Value == null)
			{
				items.Remove(item);
				// At most one destroyed entry is removed per frame, and the items after it are
				// checked next frame.
				break;
			}


			if(item.Value.transform.position.z - trackTransform.position.z < -10)
			{
				item.Value.itemEvent(Item.ItemEvent.LOST, item.Value);
			}



			item = next;
		}
	}

	private void SpawnCoin()
	{
		GameObject go = Instantiate(itemPrefab) as GameObject;
		Item coin = go.GetComponent<Item>();
		
		go.transform.parent = trackTransform.parent;
		
		go.transform.position = new Vector3(game.limitLeft + Random.value * (game.limitRight - game.limitLeft), 0.3f, trackTransform.position.z + 30);
		
		coin.itemEvent += OnCoinEvent;


		lock(items)
		{
			items.AddLast(coin);
		}
	}
	
	public virtual void OnDestroy()
	{
		foreach (Item coin in items) 
		{
			coin.itemEvent -= OnCoinEvent;
		}
	}
	
	/// <summary>
	/// Overrides change the reward, and each one must remove the item itself.
	/// </summary>
	public virtual void OnCoinEvent(Item.ItemEvent coinEvent, Item coin)
	{
		if(coinEvent == Item.ItemEvent.COLLECTED)
		{
			GameWindow.instance.OnCoinCollected(coin.transform.position);
		}

		items.Remove(coin);
	}
}
