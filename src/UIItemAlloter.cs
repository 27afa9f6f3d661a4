/*
 * Pools UI items cloned from a prefab that is kept inactive under the list's parent. ResetAllItems
 * marks every pooled item as unclaimed. MakeNewItem then claims an unclaimed item or clones a new
 * one, placing each claim after the prefab in sibling order, so claim order is display order.
 * Items still unclaimed are hidden, and the parent's layout rebuilt, on the next Update or
 * FixedUpdate, so items reclaimed in the same frame stay visible. ReleaseAllItems instead destroys
 * the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UIItemAlloter : MonoBehaviour {
	public GameObject itemPrefab;
	Transform itemParent;
	bool inited = false;
	List<GameObject> items = new List<GameObject>();
	/// <summary>
	/// Items claimed since the last reset; every other entry of items is free for reuse.
	/// </summary>
	List<GameObject> validItems = new List<GameObject>();
	/// <summary>
	/// Offset of the next claim from the prefab's sibling index. It starts at 1 so the first item
	/// sits right after the prefab.
	/// </summary>
	int count = 1;
	bool needClearInvalidItems = false;

	void TryInit(){
		if (!inited) {
			inited = true;
			if (itemPrefab != null) {
				CommonFunctions.SetActive (itemPrefab, false);
				itemParent = itemPrefab.transform.parent;
			}
		}
	}

	void Awake() {
		TryInit();
	}

	void OnDisable() {
	}

	public void ReleaseAllItems(bool doDestroy = true)
	{
		// With doDestroy false the objects stay in the scene, but the pool forgets them, so they
		// are neither reused nor hidden.
		if (doDestroy) {
			for (var i = 0; i < items.Count; i++) {
				Destroy(items[i]);
			}
		}
		items.Clear ();
		validItems.Clear ();
		count = 1;
	}

	public void ResetAllItems()
	{
		TryInit ();
		CommonFunctions.SetActive (itemPrefab, false);
		count = 1;
		validItems.Clear ();
		// Unclaimed items are hidden later, in ClearInValidItems, not here.
		needClearInvalidItems = true;
	}

	public void ClearInValidItems() {
		if (!needClearInvalidItems)
			return;
		for (var i = 0; i < items.Count; i++) {
			if (!validItems.Contains (items [i])) {
				CommonFunctions.SetActive (items [i], false);
			}
		}
		RectTransform layout = itemPrefab.transform.parent.GetComponent<RectTransform> ();
		if (layout != null) {
			LayoutRebuilder.ForceRebuildLayoutImmediate (layout);
		}
		needClearInvalidItems = false;
	}

	void FixedUpdate() {
		ClearInValidItems();
	}

	void Update() {
		ClearInValidItems();
	}

	public GameObject FindAvailableItem()
	{
		TryInit ();
		// Example: with the prefab at sibling index 2 and count 1, the first claim goes to index 3
		// and the second to index 4.
		int idx = itemPrefab.transform.GetSiblingIndex ()+count;
		for (var i = 0; i < items.Count; i++) {
			GameObject item = items [i];
			if (!validItems.Contains (item)) {
				// A reused item takes the prefab's world position and rotation; only new clones
				// copy its scale.
				item.transform.position = itemPrefab.transform.position;
				item.transform.rotation = itemPrefab.transform.rotation;
				item.transform.SetSiblingIndex (idx);
				validItems.Add (item);
				count++;
				return item;
			}
		}
		GameObject go = Instantiate (itemPrefab, itemParent);
		go.transform.localScale = itemPrefab.transform.localScale;
		go.transform.SetSiblingIndex (idx);
		count++;
		items.Add (go);
		validItems.Add (go);
		return go;
	}

	public GameObject MakeNewItem() {
		GameObject item = FindAvailableItem ();
		if (item != null) {
			CommonFunctions.SetActive (item, true);
			return item;
		}
		return null;
	}

	public T MakeNewItemAndGetComponent<T>() where T : Component {
		GameObject item = MakeNewItem ();
		if (item == null) {
			return default(T);
		}
		return item.GetComponent<T> ();
	}

	public List<GameObject> GetAvailableItems(){
		List<GameObject> availItems = new List<GameObject> ();
		for (var  i = 0; i < items.Count; i++){
			// Counts active items, so the count reflects claims only after ClearInValidItems has
			// hidden the unclaimed ones.
			if (items [i].activeSelf) {
				availItems.Add (items [i]);
			}
		}
		return availItems;
	}

	/// <summary>
	/// Fills the last row of another alloter's grid with blank cells. For example, 7 items with
	/// rowSize 3 leave an overflow of 1, so 2 empty cells are added. No cells are added when the
	/// count divides evenly. Items the other alloter left unclaimed since its reset are hidden first,
	/// so they are not counted.
	/// </summary>
	public void MakeEmptyCellForAnotherAlloter (UIItemAlloter _alloter, int rowSize)
	{
		int emptyCellCount = 0;
		_alloter.ClearInValidItems ();
		int _overflow = _alloter.GetAvailableItems ().Count % rowSize;
		if (_overflow != 0) {
			emptyCellCount = rowSize - _overflow;
		}
		ResetAllItems ();
		for (var i = 0; i < emptyCellCount; i++) {
			MakeNewItem ();
		}
	}
}
