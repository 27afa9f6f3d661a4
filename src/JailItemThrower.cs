/*
 * Tosses item icons from a pool: each throw takes a free object from itemAlloter, gives it the
 * item's icon and an impulse whose horizontal part is random within plus or minus throwForce.x and
 * whose upward part is a fixed throwForce.y. SetItems keeps only the item ids and drops the
 * counts, and Throw launches them one every 0.1 seconds in a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[XLua.Hotfix]
public class JailItemThrower : MonoBehaviour
{
	public UIItemAlloter itemAlloter;

	public Vector2 throwForce = new Vector2(3f, 3f);

	[HideInInspector]
	private List<string> items = new List<string>();

	void Awake()
	{

	}

	[ContextMenu("ThrowTen")]
	private void Test_ThrowTen()
	{
		items.Clear();
		for (int i = 0; i < 10; i++)
		{
			items.Add("dj004");
		}

		StartCoroutine(DoThrow());
	}

	private IEnumerator DoThrow()
	{
		for (int i = 0; i < items.Count; i++)
		{
			ThrowItem(items[i]);
			yield return new WaitForSeconds(0.1f);
		}

	}


	[ContextMenu("ThrowOne")]
	private void Test_ThrowOne()
	{
		ThrowItem("dj004");
	}

	public void SetItems(List<KeyValuePair<string,int>> _items)
	{
		items.Clear();
		if (_items!=null)
		{
			for (int i = 0; i < _items.Count; i++)
			{
				items.Add(_items[i].Key);
			}
		}
	}

	public void Throw()
	{
		StartCoroutine(DoThrow());
	}

	public void ThrowItem(string itemid)
	{
		// When the pool has no free object, the throw is skipped.
		GameObject go = itemAlloter.FindAvailableItem();
		if (go != null)
		{
			go.SetActive(true);
			Image img = go.GetComponent<Image>();
			img.sprite = CommonFunctions.GetItemIcon(itemid);
			Rigidbody2D rig = go.GetComponent<Rigidbody2D>();
			rig.AddForce(new Vector2(UnityEngine.Random.Range(-throwForce.x, throwForce.x), throwForce.y), ForceMode2D.Impulse);
		}
	}
}
