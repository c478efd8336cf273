// Stand-in for EZGUI's UIScrollList and UIListItemContainer: a list of items kept under the list's object,
// one below the other, each ItemHeight high, scrolled by a position in 0..1.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public const float ItemHeight = 40f;

	List<UIListItemContainer> items = new List<UIListItemContainer>();
	float scrollPos;

	public float ContentExtents { get { return items.Count * ItemHeight; } }

	public float ScrollPosition { get { return scrollPos; } }

	public void AddItem(UIListItemContainer item)
	{
		item.transform.parent = transform;
		item.transform.localPosition = new Vector3(0f, -items.Count * ItemHeight, 0f);
		items.Add(item);
	}

	public void ClearList(bool destroy)
	{
		if (destroy)
		{
			foreach (UIListItemContainer item in items)
				if (item != null)
					Destroy(item.gameObject);
		}
		items.Clear();
		scrollPos = 0f;
	}

	public void ScrollListTo(float pos)
	{
		scrollPos = Mathf.Clamp01(pos);
	}
}
