using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
	// Seed 4 gives layout 7: the marbles in a line across the centre, one in the shot's path.
	static GestorMarbles Load(int seed, Action<string> write = null, bool byName = false)
	{
		Play.Start(write, byName);
		UnityEngine.Random.seed = seed;
		Play.Do("load game", "wait 0.1");
		return GameObject.Find("GestorMarbles").GetComponent<GestorMarbles>();
	}

	static marblesProps[] Ring() { return Engine.objects.Select(g => g.GetComponent<marblesProps>()).Where(p => p != null && p.number < 13).ToArray(); }

	// Every ring marble well outside the ring, where the next step captures it.
	static void OutOfRing()
	{
		foreach (marblesProps p in Ring())
		{
			p.transform.position = new Vector3(20f, 0f, 0f);
		}
	}

	// Waits until the condition holds, a tenth of a second at a time.
	static bool Within(float seconds, Func<bool> condition)
	{
		for (float t = 0f; t < seconds; t += 0.1f)
		{
			if (condition())
			{
				return true;
			}
			Play.Do("wait 0.1");
		}
		return condition();
	}

	[Fact]
	public void SetUpLaysOutThirteenMarblesAndTheShooters()
	{
		GestorMarbles gestor = Load(4);
		Assert.Equal("You start!", Play.Text("Marcador/Camera/Anchor/whostart"));
		marblesProps[] ring = Ring();
		Assert.Equal(13, ring.Length);
		Assert.All(ring, p => Assert.Equal(new Vector3(p.number - 6, 0f, 0f).ToString(), p.transform.position.ToString()));
		Assert.All(ring, p => Assert.Equal(p.number == 12, !Init.owned[p.id]));
		Assert.Equal("(0.0, 0.0, -8.0)", gestor.playerMarble.transform.position.ToString());
		Assert.Equal("(0.0, 0.0, -8.0)", gestor.iaMarble.transform.position.ToString());
		Assert.True(gestor.playerMarble.active && !gestor.iaMarble.active);
		Assert.Same(gestor.playerMarble.transform, Camera.main.GetComponent<Orbit>().target);
		Play.Do("wait 2");
		Assert.Null(GameObject.Find("Marcador/Camera/Anchor/whostart"));

		// With more than 10 owned, the draw may give the computer the first turn.
		gestor = Load(5, s => Play.Owned(s, 20));
		Assert.Equal("Player 2 start!", Play.Text("Marcador/Camera/Anchor/whostart"));
		Assert.True(!gestor.playerMarble.active && gestor.iaMarble.active);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void FireButtonsShootAlongTheCameraAndEdgeTouchesTurnIt()
	{
		GestorMarbles gestor = Load(4);
		Transform camera = Camera.main.transform;
		Play.Do("touch 480 320 25");
		Assert.Equal(0f, camera.eulerAngles.y, 2);
		Play.Do("touch 50 320 25");
		Assert.Equal(330f, camera.eulerAngles.y, 1);
		Play.Do("touch 910 320 25");
		Assert.Equal(0f, camera.eulerAngles.y % 360f, 1);

		Play.Do("touch 480 64");
		Assert.Equal(5.5f, gestor.playerMarble.rigidbody.velocity.magnitude, 3);
		Assert.True(gestor.playerMarble.rigidbody.velocity.z > 5.4f);
		Assert.True(Within(20f, () => gestor.marblesParadas() && !gestor.iaMarble.active));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ACaptureKeepsTheTurnAndAMissPassesIt()
	{
		GestorMarbles gestor = Load(4);
		marblesProps centre = Ring().Single(p => p.number == 6);
		GameObject shadow = centre.GetComponent<GestorSombra>().Sombra;
		Play.Do("touch 576 64");
		Assert.True(Within(10f, () => gestor.ganadasplayer[0] != -1));
		Assert.Equal(centre.id, gestor.ganadasplayer[0]);
		Play.Do("wait 0.1");
		Assert.Equal("iconmarble" + centre.id.ToString("000"), gestor.ganada1.GetComponent<UISprite>().spriteName);
		Assert.True(gestor.ganada1.active);
		Assert.False(shadow);
		Play.Do("wait 2");
		Assert.False(centre);
		Assert.True(Within(10f, () => gestor.marblesParadas()));
		Play.Do("wait 1");
		Assert.True(gestor.humanPlayer);

		// A weak shot that takes nothing hands over; the computer aims, shoots and hands back.
		gestor = Load(4);
		Play.Do("touch 384 64");
		Assert.True(Within(20f, () => !gestor.humanPlayer));
		Vector3 start = gestor.iaMarble.transform.position;
		Assert.True(Within(10f, () => gestor.iaMarble.rigidbody.velocity.magnitude > 3f));
		Assert.True(Within(30f, () => gestor.humanPlayer || gestor.ganadasia[0] != -1));
		Assert.NotEqual(start, gestor.iaMarble.transform.position);

		// A shooter that leaves the ring hands over too.
		gestor = Load(4);
		Play.Do("touch 50 640 50", "touch 576 64");
		Assert.True(Within(20f, () => !gestor.humanPlayer));
		Assert.Equal(-1, gestor.ganadasplayer[0]);
		Assert.Empty(Engine.errors);

		// A ring marble that falls off the table is put to sleep, so the marbles count as still.
		gestor = Load(4);
		Rigidbody fallen = Ring()[0].rigidbody;
		fallen.transform.position = new Vector3(-6f, -2f, 0f);
		fallen.AddForce(new Vector3(0f, 0f, 3f), ForceMode.VelocityChange);
		Play.Do("wait 0.1");
		Assert.True(fallen.IsSleeping() && gestor.marblesParadas());
	}

	[Fact]
	public void CannonCardCapturesWhatItHits()
	{
		string save = null;
		GestorMarbles gestor = Load(4, s => Play.Cfg(save = s, 1, 0, 0, 0, 0, 1, 0));
		Play.Do("click Marcador/Camera/Anchor/carta1");
		Assert.Equal("0", Play.Cfg(save)[0]);
		Assert.True(gestor.cannon);
		Assert.Equal(50f, gestor.playerMarble.rigidbody.mass);
		Assert.NotEqual(Color.white.g, gestor.carta1.GetComponent<UISprite>().color.g);

		// The struck marble hits one behind it, comes back into the shooter and, like that one,
		// would leave the ring within the same step: each is captured once.
		marblesProps centre = Ring().Single(p => p.number == 6);
		marblesProps behind = Ring().Single(p => p.number == 5);
		behind.transform.position = new Vector3(0f, 0f, 1f);
		Play.Do("touch 384 64", "wait 0.1");
		Assert.Equal(new[] { centre.id, behind.id, -1 }, gestor.ganadasplayer.Take(3));
		Assert.False(centre);
		Assert.Empty(Engine.errors);

		// A collider that is no marble is not captured.
		gestor = Load(4, s => Play.Cfg(s, 1, 0, 0, 0, 0, 1, 0));
		new GameObject("Billar").AddComponent<SphereCollider>().transform.position = new Vector3(0f, 0f, -7f);
		Play.Do("click Marcador/Camera/Anchor/carta1", "touch 384 64", "wait 0.1");
		Assert.Equal(-1, gestor.ganadasplayer[0]);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BombHammerNinjaAndForcefieldCardsTakeEffectForOneShot()
	{
		string save = null;
		GestorMarbles gestor = Load(4, s => Play.Cfg(save = s, 0, 1, 1, 1, 1, 1, 0));
		Play.Do("click Marcador/Camera/Anchor/carta2", "click Marcador/Camera/Anchor/carta3", "click Marcador/Camera/Anchor/carta4", "click Marcador/Camera/Anchor/carta5");
		Assert.Equal(new[] { "0", "0", "0", "0", "0", "1", "0" }, Play.Cfg(save));
		Assert.True(gestor.forcefield && gestor.bomb && gestor.ninja && gestor.hammer && gestor.GOforcefield.active);

		marblesProps[] ring = Ring();
		Play.Do("touch 576 64");
		Assert.Equal(2, Engine.objects.Count(g => g.name == "Ninja(Clone)"));
		Assert.True(Within(3f, () => ring[6].GetComponent<Rigidbody>().velocity.z > 50f));
		// The bomb pushes those within 3 away, outside the ninja marbles' paths too.
		Assert.True(ring[4].GetComponent<Rigidbody>().velocity.x < -1f && ring[8].GetComponent<Rigidbody>().velocity.x > 1f);

		Assert.True(Within(30f, () => gestor.marblesParadas()));
		Play.Do("wait 0.1");
		Assert.False(gestor.forcefield || gestor.bomb || gestor.ninja || gestor.hammer || gestor.GOforcefield.active);
		Assert.Equal(Color.white.g, gestor.carta3.GetComponent<UISprite>().color.g);
		Assert.Empty(Engine.errors);

		// The bomb alone pushes a marble of the shooter's own kind, which shares its name, too.
		gestor = Load(4, s => Play.Cfg(s, 0, 0, 1, 0, 0, 1, 0));
		ring = Ring();
		ring[5].name = gestor.playerMarble.name;
		Play.Do("click Marcador/Camera/Anchor/carta3", "touch 576 64");
		Assert.True(Within(3f, () => ring[6].GetComponent<Rigidbody>().velocity.z > 1f));
		Assert.True(ring[5].GetComponent<Rigidbody>().velocity.x < -1f);
	}

	[Fact]
	public void AWonMatchSavesTheMarblesAndCoinsThenTheMenuReturns()
	{
		string save = null;
		GestorMarbles gestor = Load(4, s => save = s);
		marblesProps[] ring = Ring();
		OutOfRing();
		Play.Do("wait 0.1");
		Assert.NotNull(GameObject.Find("mensawon(Clone)"));
		int won = ring.Single(p => p.number == 12).id;
		Assert.True(Init.owned[won]);
		Assert.Equal(8, Init.totalOwned);
		Assert.Equal("1", File.ReadAllLines(Path.Combine(save, "own.db"))[won]);
		Assert.NotNull(Global.stor.GetItem(won));
		Assert.Equal("75", Play.Cfg(save)[6]);
		Play.Do("wait 5");
		Assert.Equal("menu", Application.loadedLevelName);
		Play.Do("click Pantalla0/Play", "wait 1.3", "click Pantalla1/Collection", "wait 1.3");
		Assert.Equal("iconmarble" + won.ToString("000"), MenuTests.Icons()[won]);

		// The computer's captures lose the match: no reward.
		gestor = Load(4, s => save = s);
		gestor.humanPlayer = false;
		OutOfRing();
		Play.Do("wait 0.1");
		Assert.NotNull(GameObject.Find("mensalose(Clone)"));
		Assert.False(File.Exists(Path.Combine(save, "own.db")));
		Assert.Equal("0", Play.Cfg(save)[6]);
		Assert.Empty(Engine.errors);

		// Given in name order, the reload after a win keeps each item with the prefab at its place.
		Load(4, null, true);
		OutOfRing();
		Play.Do("wait 0.1");
		Assert.Equal(202, Init.database[0].items.Count);
		Assert.All(Enumerable.Range(0, 101), i => Assert.Same(Resources.assets[i], Init.database[0].items[101 + i].attachment));
		Assert.Empty(Engine.errors);

		// The shooter that leaves with the last marbles hands over with none left to aim at.
		gestor = Load(4);
		OutOfRing();
		gestor.playerMarble.transform.position = new Vector3(20f, 0f, 0f);
		Play.Do("wait 2");
		Assert.False(gestor.humanPlayer);
		Assert.NotNull(GameObject.Find("mensawon(Clone)"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EscapeShowsThePopupThatClosesOrLeaves()
	{
		Load(4);
		Play.Do("key escape");
		Assert.NotNull(GameObject.Find("Popup/Close"));
		Play.Do("click Popup/Close");
		Assert.Null(GameObject.Find("Popup"));
		Play.Do("key escape", "click Popup/Menu");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void MarblesSoundWhenHitAndTheirShadowsFollow()
	{
		GestorMarbles gestor = Load(4);
		Assert.Contains("Sound: choque", Play.Output(() => Play.Do("touch 576 64", "wait 1.6")));
		Assert.All(Ring(), p => Assert.Equal((p.transform.position - new Vector3(0f, 0.3f, 0f)).ToString(), p.GetComponent<GestorSombra>().Sombra.transform.position.ToString()));

		// With the sound off nothing is heard.
		Load(4, s => Play.Cfg(s, 0, 0, 0, 0, 0, 0, 0));
		Assert.DoesNotContain("Sound:", Play.Output(() => Play.Do("touch 576 64", "wait 1.6")));
	}

	[Fact]
	public void KeyKSavesAScreenshot()
	{
		Load(4);
		string folder = Play.Folder();
		Play.InFolder(folder, () => Play.Do("key k"));
		Assert.Single(Directory.GetFiles(folder, "Screenshot*.png"));
	}
}
