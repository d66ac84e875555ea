/*
 * One test runs the startup scene and checks that Init fills the marble database and store from
 * the prefabs and then hands over to the menu. It runs twice: once with the prefabs in their
 * default order and once sorted by name, to show that order doesn't move items or icons.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void InitLoadsTheCollectionAndTheMenuFollows()
	{
		Play.Start();

		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Equal(7, Init.totalOwned);
		for (int i = 0; i <= 100; i++)
		{
			// The default save owns marbles 0 to 6 only, which gives the 7 counted above, but all
			// 101 database items get an icon name by index.
			Assert.Equal(i <= 6, Global.stor.GetItem(i) != null);
			Assert.Equal("iconmarble" + i.ToString("000"), Init.database[0].items[i].iconName);
		}
		Assert.Equal(101, Init.database[0].items.Count);
		// The store lives on the object named MarblesInit, which must survive into the menu.
		Assert.Same(Global.stor.gameObject, GameObject.Find("MarblesInit"));
		Assert.True(GameObject.Find("Pantalla0") && GameObject.Find("Pantalla1"));
		Assert.False(GameObject.Find("Pantalla2") || GameObject.Find("Pantalla2.1") || GameObject.Find("Pantalla3"));
		Assert.Equal("(-4000.0, 0.0, -1000.0)", Camera.main.transform.position.ToString());
		Assert.Empty(Engine.errors);

		// Given in name order, each prefab still makes the item at its own place, with its icon by
		// Init's list.
		string[] list = Resources.assets.Select(a => a.name).ToArray();
		// list was read before this restart, so it keeps the default order. Each icon number is
		// the prefab's place there, not its place in the name-sorted order.
		Play.Start(byName: true);
		for (int i = 0; i <= 100; i++)
		{
			InvBaseItem item = Init.database[0].items[i];
			Assert.Same(Resources.assets[i], item.attachment);
			Assert.Equal(Resources.assets[i].name, item.name);
			Assert.Equal("iconmarble" + Array.IndexOf(list, item.name).ToString("000"), item.iconName);
		}
		Assert.Empty(Engine.errors);
	}
}
