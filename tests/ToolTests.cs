/*
 * These tests cover tool scripts and NGUI widgets on their own: the icon generator level, a
 * texture and a tiled sprite filling their vertex buffers, a viewport camera following two corner
 * objects, and an object kept across a level load. Only the icon tests start the game through
 * Play; the others reset the engine and build their objects by hand.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolTests
{
	[Fact]
	public void IconGeneratorSavesAnIconOfEachMarbleThenIdles()
	{
		Play.Start();
		// Each run gets its own folder, so the file lists below hold only the icons this run
		// saved.
		string folder = Play.Folder();
		Play.InFolder(folder, () =>
		{
			Play.Do("load icons", "wait 1.5");
			// 1.5 seconds after the load the first marble in Init's list is on show, placed at the
			// origin and turned to face the camera.
			GameObject model = GameObject.Find("Marblef9(Clone)");
			Assert.Equal("(0.0, 0.0, 0.0)", model.transform.position.ToString());
			// eulerAngles keeps angles in 0 to 360, so the turn reads 180, compared to three
			// places.
			Assert.Equal(180f, model.transform.eulerAngles.y, 3);
			Assert.Equal("(4.0, 4.0, 4.0)", model.transform.localScale.ToString());
			Assert.False(model.GetComponent<GestorSombra>().Sombra);
			Play.Do("wait 1");
			// The icon is saved one second after the model appears, under its index in Init's
			// list.
			Assert.Equal(new[] { "iconmarble000.png" }, Directory.GetFiles(folder).Select(Path.GetFileName));
			Play.Do("wait 2");
			// Two seconds later the model is destroyed and the second marble is shown, so each
			// marble takes a few seconds. The 410 seconds below are long enough for all 101 at
			// that pace.
			Assert.False(model);
			Assert.NotNull(GameObject.Find("Marblef16(Clone)"));

			Play.Do("wait 410");
			Assert.Equal(Enumerable.Range(0, 101).Select(i => "iconmarble" + i.ToString("000") + ".png"), Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
			// After the last icon no marble clone is left in the scene.
			Assert.DoesNotContain(Engine.objects, g => g.name.EndsWith("(Clone)") && g.GetComponent<marblesProps>());
			Assert.Empty(Engine.errors);
		});

		// Given in name order, after a prefab that is no marble, each icon still takes the marble
		// at its place in Init's list.
		Play.Start();
		Play.ByName();
		// A prefab with no marble is put first, so picking the marble by its index among the
		// assets would take the wrong one.
		Resources.assets.Insert(0, Engine.Prefab("Explosion"));
		folder = Play.Folder();
		Play.InFolder(folder, () =>
		{
			Play.Do("load icons", "wait 1.5");
			Assert.NotNull(GameObject.Find("Marblef9(Clone)"));
			Play.Do("wait 4");
			Assert.NotNull(GameObject.Find("Marblef16(Clone)"));
			Play.Do("wait 410");
			// Still exactly 101 files: the inserted prefab gets no icon and no marble is skipped.
			Assert.Equal(101, Directory.GetFiles(folder).Length);
			Assert.Empty(Engine.errors);
		});
	}

	[Fact]
	public void TextureSizesToItsPicturesAndFillsOneQuad()
	{
		Engine.Reset();
		UITexture texture = new GameObject("Texture").AddComponent<UITexture>();
		texture.material = new Material { mainTexture = new Texture { width = 128, height = 64 } };
		// The scale takes the texture's pixel size, 128 by 64, with depth 1.
		texture.MakePixelPerfect();
		Assert.Equal("(128.0, 64.0, 1.0)", texture.transform.localScale.ToString());

		BetterList<Vector3> verts = new BetterList<Vector3>();
		BetterList<Vector2> uvs = new BetterList<Vector2>();
		BetterList<Color> cols = new BetterList<Color>();
		texture.OnFill(verts, uvs, cols);
		Assert.Equal(4, verts.size);
		// The four UV corners of the one quad, in the order the vertices are written.
		Assert.Equal(new[] { "1 1", "1 0", "0 0", "0 1" }, Enumerable.Range(0, 4).Select(i => uvs[i].x + " " + uvs[i].y));
		Assert.Equal(4, cols.size);
	}

	static BetterList<Vector2> Fill(UITiledSprite sprite)
	{
		BetterList<Vector2> uvs = new BetterList<Vector2>();
		sprite.OnFill(new BetterList<Vector3>(), uvs, new BetterList<Color>());
		return uvs;
	}

	[Fact]
	public void TiledSpriteRepeatsItsTileAndCutsTheLast()
	{
		Engine.Reset();
		UITiledSprite sprite = new GameObject("Tiled").AddComponent<UITiledSprite>();
		sprite.atlas = sprite.gameObject.AddComponent<UIAtlas>();
		sprite.material = new Material { mainTexture = new Texture { width = 256, height = 256 } };
		// A 32 pixel tile on a 256 pixel texture spans 0.125 of it in UV terms.
		sprite.mInner = new Rect(0f, 0f, 32f, 32f);
		sprite.transform.localScale = new Vector3(128f, 80f, 1f);

		// 4 across and 2.5 down: the last row shows half the tile.
		BetterList<Vector2> uvs = Fill(sprite);
		// 128/32 = 4 tiles across and 80/32 = 2.5 rows, rounded up to 3, give 12 quads of 4 UVs
		// each, 48 in all.
		Assert.Equal(12 * 4, uvs.size);
		// Half a tile is 16/256 = 0.0625 in UV terms, so the cut row ends at 1 - 0.0625 rather
		// than a full tile down.
		Assert.Equal(1f - 0.0625f, uvs[uvs.size - 3].y, 5);

		sprite.atlas.coordinates = UIAtlas.Coordinates.TexCoords;
		sprite.mInner = new Rect(0f, 0f, 0.125f, 0.125f);
		// Given directly in texture coordinates, 0.125 is the same tile, so the count is the same
		// 48.
		Assert.Equal(12 * 4, Fill(sprite).size);

		// A tile under a hundredth of the widget is capped at about a hundred by a hundred, not
		// 128 by 80; float steps may add a sliver.
		sprite.atlas.coordinates = UIAtlas.Coordinates.Pixels;
		sprite.mInner = new Rect(0f, 0f, 1f, 1f);
		// Uncapped, 128 by 80 one pixel tiles would be 10240 quads, 40960 UVs. The capped range is
		// 40000 to 40804.
		Assert.InRange(Fill(sprite).size, 100 * 100 * 4, 101 * 101 * 4);

		sprite.transform.localPosition = new Vector3(1.4f, 2.6f, 0.4f);
		sprite.transform.localScale = new Vector3(127.6f, 80.2f, 5f);
		// Rounding takes the position to whole pixels, 1.4 to 1, 2.6 to 3 and 0.4 to 0, and the
		// scale to 128 by 80 with depth 1.
		sprite.MakePixelPerfect();
		Assert.Equal("(1.0, 3.0, 0.0)", sprite.transform.localPosition.ToString());
		Assert.Equal("(128.0, 80.0, 1.0)", sprite.transform.localScale.ToString());
	}

	[Fact]
	public void ViewportFollowsItsCornersOnTheSourceCamera()
	{
		Levels.Setup(Path.GetTempPath());
		Camera source = new GameObject("UI").AddComponent<Camera>();
		source.orthographicSize = 320f;
		GameObject view = new GameObject("View");
		Camera camera = view.AddComponent<Camera>();
		UIViewport viewport = view.AddComponent<UIViewport>();
		viewport.sourceCamera = source;
		viewport.topLeft = new GameObject("TopLeft").transform;
		viewport.topLeft.position = new Vector3(-240f, 160f, 0f);
		viewport.bottomRight = new GameObject("BottomRight").transform;
		viewport.bottomRight.position = new Vector3(240f, -160f, 0f);
		viewport.fullSize = 2f;
		// One frame lets the viewport read its corners and set up the camera.
		Engine.Frame();
		// Vertically, with orthographic size 320 the source view runs from -320 to 320, so -160
		// lies at (−160+320)/640 = 0.25 and the rect is 320/640 = 0.5 high.
		Assert.True(camera.rect == new Rect(0.25f, 0.25f, 0.5f, 0.5f));
		// The expected 1 equals fullSize 2 times the viewport's height fraction 0.5.
		Assert.Equal(1f, camera.orthographicSize);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void NodestroyLivesThroughALevelLoad()
	{
		Play.Start();
		new GameObject("Kept").AddComponent<nodestroy>();
		// Loading the icon level removes the menu, so Pantalla0 is gone while the object carrying
		// nodestroy stays.
		Play.Do("load icons");
		Assert.NotNull(GameObject.Find("Kept"));
		Assert.Null(GameObject.Find("Pantalla0"));
	}
}
