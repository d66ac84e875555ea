/*
 * NGUI widget that draws its main texture as a single quad tinted with the widget colour.
 */
using UnityEngine;

/// <summary>
/// Texture widget.
/// </summary>

[AddComponentMenu("NGUI/UI/Texture")]
[ExecuteInEditMode]
public class UITexture : UIWidget
{
	/// <summary>
	/// Make the texture pixel-perfect.
	/// </summary>

	public override void MakePixelPerfect ()
	{
		// A 256x128 texture gives a local scale of (256,128,1), so each texture pixel covers one
		// unit before the base class adjusts the widget.
		Texture tex = mainTexture;

		if (tex != null)
		{
			Vector3 scale = cachedTransform.localScale;
			scale.x = tex.width;
			scale.y = tex.height;
			scale.z = 1f;
			cachedTransform.localScale = scale;
		}
		base.MakePixelPerfect();
	}

	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols)
	{
		// The quad spans (0,0) to (1,-1) in local space and the transform scale sizes it; the UVs
		// cover the whole texture in the same corner order.
		verts.Add(new Vector3(1f, 0f, 0f));
		verts.Add(new Vector3(1f, -1f, 0f));
		verts.Add(new Vector3(0f, -1f, 0f));
		verts.Add(new Vector3(0f, 0f, 0f));

		uvs.Add(new Vector2(1f, 1f));
		uvs.Add(new Vector2(1f, 0f));
		uvs.Add(new Vector2(0f, 0f));
		uvs.Add(new Vector2(0f, 1f));

		cols.Add(color);
		cols.Add(color);
		cols.Add(color);
		cols.Add(color);
	}
}
