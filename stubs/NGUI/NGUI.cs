// Replacement for the part of the NGUI library that this project lacks: widgets, the checkbox, the
// atlas and the inventory storage, with only the members that the scripts call. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Material material;
	public Color color = Color.white;

	public Transform cachedTransform { get { return transform; } }
	public virtual Texture mainTexture { get { return material != null ? material.mainTexture : null; } }

	public virtual void MakePixelPerfect() {}

	// Fills the vertex, uv and colour buffers; a plain widget adds nothing.
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols) {}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	// 1 is the plain colour, 2 the mark of a card in use.
	public void changeColor(int n) { color = n == 2 ? new Color(1f, 0.8f, 0.2f, 1f) : Color.white; }

	// Shows the marble icon of that position, as Init names item icons.
	public void changeSprite(int n) { spriteName = "iconmarble" + n.ToString("000"); }
}

public class UISlicedSprite : UISprite
{
	// The sprite's inner rect in the atlas.
	public Rect mInner;
}

public class UILabel : UIWidget
{
	public string text = "";
}

/// <summary>
/// A click flips the state and sends OnActivate with it to this object.
/// </summary>
public class UICheckbox : MonoBehaviour
{
	public bool isChecked = true;

	void OnClick()
	{
		isChecked = !isChecked;
		gameObject.SendMessage("OnActivate", isChecked);
	}

	// Sets the state without telling anyone.
	public void Set2(bool state) { isChecked = state; }
}

public class UIAtlas : MonoBehaviour
{
	public enum Coordinates { Pixels, TexCoords }

	public Coordinates coordinates = Coordinates.Pixels;
}

public class BetterList<T>
{
	public T[] buffer = new T[8];
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public void Add(T item)
	{
		if (size == buffer.Length)
		{
			System.Array.Resize(ref buffer, size * 2);
		}
		buffer[size++] = item;
	}
}

public static class NGUIMath
{
	// Texture coordinates (0 to 1) to pixels, rounded when asked.
	public static Rect ConvertToPixels(Rect rect, int width, int height, bool round)
	{
		Rect r = new Rect(rect.x * width, rect.y * height, rect.width * width, rect.height * height);
		return round ? new Rect(Mathf.RoundToInt(r.x), Mathf.RoundToInt(r.y), Mathf.RoundToInt(r.width), Mathf.RoundToInt(r.height)) : r;
	}
}

public static class NGUITools
{
	public static string GetHierarchy(GameObject obj)
	{
		string path = obj.name;
		for (Transform t = obj.transform.parent; t != null; t = t.parent)
		{
			path = t.name + "/" + path;
		}
		return path;
	}
}

/// <summary>
/// Shows the icon of the item at its position in the storage; an empty position shows none.
/// </summary>
public class UIStorageSlot : MonoBehaviour
{
	public UISprite icon;
	public UIItemStorage storage;
	public int slot;

	void Update()
	{
		InvGameItem item = storage != null ? storage.GetItem(slot) : null;
		icon.spriteName = item != null ? item.baseItem.iconName : null;
	}
}

/// <summary>
/// The items by slot; a slot past the end is empty, and the list grows as slots are filled.
/// </summary>
public class UIItemStorage : MonoBehaviour
{
	public List<InvGameItem> items = new List<InvGameItem>();

	public InvGameItem GetItem(int slot) { return slot < items.Count ? items[slot] : null; }

	public InvGameItem Replace(int slot, InvGameItem item)
	{
		while (items.Count <= slot)
		{
			items.Add(null);
		}
		InvGameItem previous = items[slot];
		items[slot] = item;
		return previous;
	}
}

public class InvDatabase : MonoBehaviour
{
	public List<InvBaseItem> items = new List<InvBaseItem>();
	public UIAtlas iconAtlas;
}

public class InvBaseItem
{
	public enum Slot { None, Normal }

	public string name, description, iconName;
	public GameObject attachment;
	public UIAtlas iconAtlas;
	public Slot slot;
}

public class InvGameItem
{
	int mId;
	InvBaseItem mBaseItem;

	public InvGameItem(int id, InvBaseItem bi) { mId = id; mBaseItem = bi; }

	public string name { get { return mBaseItem.name; } }
	public InvBaseItem baseItem { get { return mBaseItem; } }
}
