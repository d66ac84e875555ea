using System.IO;
using UnityEngine;

/// <summary>
/// The engine player's part: the levels that the editor would have saved, built in code with just
/// the objects that the scripts find by name or hold in fields, and the marble prefabs under
/// Resources. The art is left out.
/// </summary>
public static class Levels
{
	// Init's list, in its order.
	const string marbles = "Marblef9,Marblef16,Marblef11,Marblef8,Marblef0,Marblef13,Glass,Marble50,Marble101,Marble102,Marble100,Marble107,Marble109,Marble90,Marble86,Marble117,Marble118,Marblef2,Marble56,Marblef3,Marble140,Marblef6,Marble62,Marblef7,Marble153,Marblef5,Marble159,Marblef17,Marble161,Marblef14,Marble22,Marblef18,Marble105,Monolyth,Marble54,Marble127,Marble6,Marble75,Marble15,Marble64,Marble66,Marble61,Marble79,Marble116,Marble89,Marble9,Marble115,Marble92,Marble93,Marble95,Marble97,Marblebox8,Marblebox9,Marblebox0,Marblebox1,Marblebox10,Marblebox11,Marblebox12,Marblebox13,Marblebox14,Marblebox15,Marblebox16,Marblebox17,Marblebox18,Marblebox19,Marblebox2,Marblebox20,Marblebox21,Marblebox22,Marble99,Marblebox5,Marblebox25,Marblebox26,Marblebox27,Marblebox3,Marble98,Marblebox6,Marblebox24,Marblebox4,Marblebox23,Marblebox7,Marble37,Marblef1,Marble2,Marblef12,BeachBall,Drone,Ebano,Eye,Marble138,Giraffe,Marble142,Marble160,Marble152,Marble157,Marble121,Ball8,Marble53,Oxido,Tiger,Soccer";

	public static void Setup(string dataPath)
	{
		Engine.Reset();
		Screen.width = 960;
		Screen.height = 640;
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = dataPath;
		Engine.levels["init"] = InitLevel;
		Engine.levels["menu"] = MenuLevel;
		Engine.levels["game"] = GameLevel;
		Engine.levels["icons"] = IconsLevel;
		Resources.assets.Clear();
		GameObject sombra = Engine.Prefab("Sombra");
		foreach (string name in marbles.Split(','))
		{
			GameObject marble = Body(Engine.Prefab(name));
			marble.tag = "Marble";
			marble.AddComponent<GestorSombra>().Sombra = sombra;
			marble.AddComponent<frenar>();
			Resources.assets.Add(marble);
		}
	}

	static void InitLevel()
	{
		GameObject store = new GameObject("MarblesInit");
		store.AddComponent<Global>();
		store.AddComponent<UIItemStorage>();
		// The bootstrap's storage is not on show: its slots are tied to nothing.
		Slots(store, 4, null);
		GameObject init = new GameObject("Init");
		init.AddComponent<Init>().atlasInspector = init.AddComponent<UIAtlas>();
		init.AddComponent<InvDatabase>();
	}

	static void MenuLevel()
	{
		GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.AddComponent<Cameraposition>();

		GameObject p0 = Pantalla("Pantalla0", -4000f, 0f);
		Child(p0, "Play").AddComponent<Playsingle>();
		Child(p0, "Quit").AddComponent<Quit>();
		GameObject sound = Child(p0, "Sound");
		sound.AddComponent<UICheckbox>();
		sound.AddComponent<GestorSound>();
		sound.AddComponent<initsound>();
		Child(p0, "MoreGames").AddComponent<Moregames>();
		Label(p0, "FPS", "").gameObject.AddComponent<fpsmenu>();

		GameObject p1 = Pantalla("Pantalla1", -2000f, 0f);
		Child(p1, "Levels").AddComponent<Next>().donde = 2;
		Child(p1, "Collection").AddComponent<Next>().donde = 21;
		Child(p1, "Credits").AddComponent<Next>().donde = 3;
		Label(p1, "Coins", "").gameObject.AddComponent<showcoins>();
		for (int i = 1; i <= 5; i++)
		{
			Child(p1, "Buy" + i).AddComponent<buypowerups>().cual = i;
			Label(p1, "Have" + i, "").gameObject.AddComponent<showqtys>().cual = i;
		}

		GameObject p2 = Pantalla("Pantalla2", 0f, 0f);
		for (int i = 2; i <= 5; i++)
		{
			Label(p2, "Locked" + i, "Locked").gameObject.AddComponent<LabelLocked>().cual = i;
		}
		Child(p2, "Tutorial").AddComponent<tutorial>();

		GameObject p21 = Pantalla("Pantalla2.1", 0f, -1000f);
		UIItemStorage collection = p21.AddComponent<UIItemStorage>();
		p21.AddComponent<Carga>();
		Slots(p21, 101, collection);

		Pantalla("Pantalla3", 2000f, 0f);
	}

	static void GameLevel()
	{
		GestorMarbles gestor = new GameObject("GestorMarbles").AddComponent<GestorMarbles>();
		Pista();
		GameObject ring = new GameObject("Frontera");
		SphereCollider edge = ring.AddComponent<SphereCollider>();
		edge.isTrigger = true;
		// The ring passes just outside the launch point, as GestorMarbles' radio takes it.
		edge.radius = 8.5f;
		ring.AddComponent<GestorFrontera>();

		GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.AddComponent<Screenshoot>();
		Orbit orbit = cam.AddComponent<Orbit>();
		orbit.popup = new GameObject("Popup");
		Child(orbit.popup, "Menu").AddComponent<Popup>().cual = 1;
		Child(orbit.popup, "Close").AddComponent<Popup>().cual = 2;
		orbit.popup.SetActiveRecursively(false);

		// Fire buttons along the bottom, in screen fractions with a 64-pixel square around each.
		for (int i = 1; i <= 3; i++)
		{
			GameObject button = new GameObject("Fire" + i);
			button.transform.position = new Vector3(0.3f + 0.1f * i, 0.1f, 0f);
			button.AddComponent<GUITexture>().pixelInset = new Rect(-32f, -32f, 64f, 64f);
			button.AddComponent<fire>().tam = i;
		}

		// The HUD: cards 1 to 5, each with its Firecarta, and sprites for 13 captures on each side,
		// every one in its field of GestorMarbles.
		GameObject anchor = Child(Child(new GameObject("Marcador"), "Camera"), "Anchor");
		for (int i = 1; i <= 13; i++)
		{
			foreach (string hud in new[] { "carta", "ganada", "perdida" })
			{
				if (hud == "carta" && i > 5)
				{
					continue;
				}
				GameObject sprite = Child(anchor, hud + i);
				sprite.AddComponent<UISprite>();
				sprite.active = false;
				typeof(GestorMarbles).GetField(hud + i).SetValue(gestor, sprite);
				if (hud == "carta")
				{
					sprite.AddComponent<Firecarta>().cual = i;
				}
			}
		}
		gestor.whostart = Label(anchor, "whostart", "").gameObject;
		gestor.whostart.active = false;
		gestor.GOforcefield = new GameObject("Forcefield") { active = false };
		gestor.mensawon = Engine.Prefab("mensawon");
		gestor.mensalose = Engine.Prefab("mensalose");
		gestor.explosionprefab = Engine.Prefab("Explosion").transform;
		gestor.mattrailcannon = new Material();
		gestor.sonidochoque = new AudioClip { name = "choque" };
		// 997 is the number that GestorFrontera lets leave the ring.
		gestor.ninjamarble = Body(Engine.Prefab("Ninja"));
		gestor.ninjamarble.GetComponent<marblesProps>().number = 997;
	}

	static void IconsLevel()
	{
		new GameObject("GeneradorIconMarbles").AddComponent<GeneradorIconMarbles>();
		new GameObject("Database").AddComponent<InvDatabase>();
		Pista();
	}

	static void Pista()
	{
		new GameObject("Centropista");
		new GameObject("PuntoSalida").transform.position = new Vector3(0f, 0f, -8f);
	}

	// A marble's body: 0.1 of mass, as desactivarCannon restores, and a 0.3 radius that keeps the
	// closest layout apart.
	static GameObject Body(GameObject g)
	{
		g.AddComponent<marblesProps>();
		Rigidbody body = g.AddComponent<Rigidbody>();
		body.mass = 0.1f;
		body.drag = 0.3f;
		g.AddComponent<SphereCollider>().radius = 0.3f;
		return g;
	}

	// Every screen but the first has a Quit that goes back on Escape.
	static GameObject Pantalla(string name, float x, float y)
	{
		GameObject screen = new GameObject(name);
		screen.transform.position = new Vector3(x, y, 0f);
		if (x != -4000f)
		{
			Child(screen, "Quit").AddComponent<Quit>().modo = 1;
		}
		return screen;
	}

	// Slot i shows the item at position i of the storage that it is tied to.
	static void Slots(GameObject parent, int count, UIItemStorage storage)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject slot = Child(parent, "Slot" + i);
			UIStorageSlot shown = slot.AddComponent<UIStorageSlot>();
			shown.icon = Child(slot, "Icon").AddComponent<UISprite>();
			shown.storage = storage;
			shown.slot = i;
		}
	}

	static UILabel Label(GameObject parent, string name, string text)
	{
		UILabel label = Child(parent, name).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		return g;
	}
}
