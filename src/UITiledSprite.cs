using UnityEngine;

/// <summary>
/// Tiled sprite sits on top of an atlas and repeats it to fill its entire area.
/// </summary>

[AddComponentMenu("NGUI/UI/Sprite (Tiled)")]
[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Adjust the scale of the widget to make it pixel-perfect.
	/// </summary>
	
	public override void MakePixelPerfect ()
	{
		Vector3 pos = cachedTransform.localPosition;
		Vector3 scl = cachedTransform.localScale;
		// Position and scale are rounded to whole units so tiles land on pixel edges; the z scale
		// is forced to 1.
		cachedTransform.localPosition = new Vector3(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), Mathf.RoundToInt(pos.z));
		cachedTransform.localScale = new Vector3(Mathf.RoundToInt(scl.x), Mathf.RoundToInt(scl.y), 1f);
	}

	/// <summary>
	/// Virtual function called by the UIDrawCall that makes it possible to fill the vertex, uv, and color buffers.
	/// </summary>

	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols)
	{
		Texture tex = material.mainTexture;

		if (tex == null)
		{
			return;
		}

		Rect rect = mInner;

		if (atlas.coordinates == UIAtlas.Coordinates.TexCoords)
		{
			rect = NGUIMath.ConvertToPixels(rect, tex.width, tex.height, true);
		}

		Vector2 scale = cachedTransform.localScale;
		// w and h are one tile's size as a fraction of the widget. A 32-pixel tile on a 128-wide
		// widget gives w = 0.25, so four tiles across.
		float w = Mathf.Abs(rect.width / scale.x);
		float h = Mathf.Abs(rect.height / scale.y);

		// The floor of 0.01 caps the grid at about 100 by 100 quads.
		if (w < 0.01f || h < 0.01f)
		{
			Debug.LogWarning("The tiled sprite (" + NGUITools.GetHierarchy(gameObject) + ") is too small.\nConsider using a bigger one.");
			w = 0.01f;
			h = 0.01f;
		}

		Vector2 min = new Vector2(rect.xMin / tex.width, rect.yMin / tex.height);
		Vector2 max = new Vector2(rect.xMax / tex.width, rect.yMax / tex.height);

		Vector2 uv = max;

		for (float y = 0f; y < 1f; )
		{
			float x = 0f;
			uv.x = max.x;

			float y2 = y + h;

			if (y2 > 1f)
			{
				// The last row is cut off at 1, and its V range shrinks by the same share. With
				// 0.5 of a tile left, half the V range is used.
				uv.y = min.y + (max.y - min.y) * (1f - y) / (y2 - y);
				y2 = 1f;
			}

			for (; x < 1f; )
			{
				float x2 = x + w;

				if (x2 > 1f)
				{
					uv.x = min.x + (max.x - min.x) * (1f - x) / (x2 - x);
					x2 = 1f;
				}

				verts.Add(new Vector3(x2, -y, 0f));
				verts.Add(new Vector3(x2, -y2, 0f));
				verts.Add(new Vector3(x, -y2, 0f));
				verts.Add(new Vector3(x, -y, 0f));

				// V is written as 1 - v because the vertices grow downward along -y.
				uvs.Add(new Vector2(uv.x, 1f - min.y));
				uvs.Add(new Vector2(uv.x, 1f - uv.y));
				uvs.Add(new Vector2(min.x, 1f - uv.y));
				uvs.Add(new Vector2(min.x, 1f - min.y));

				cols.Add(color);
				cols.Add(color);
				cols.Add(color);
				cols.Add(color);

				x += w;
			}
			y += h;
		}
	}
}
