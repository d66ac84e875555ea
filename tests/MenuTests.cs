/*
 * These tests play the menu scene through scripted input and check where the camera ends up, which
 * screens exist, what the save file holds, what the audio and shop show, and that no error was
 * logged. Each test calls Play.Start first to reset the engine and load the scene, and can edit
 * the save before the load. Play.Do then runs steps such as clicks, keys and waits in order.
 * Play.Cfg reads the save back as fields: in these tests field 5 is the sound flag, field 1 the
 * count of the second card and field 6 the coins.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Goes through the stub's ToString, so positions are compared as text rounded to one decimal.
	/// </summary>
	static string Camera() { return UnityEngine.Camera.main.transform.position.ToString(); }

	// The icons that the collection's slots show, in order.
	public static string[] Icons() { return Enumerable.Range(0, 101).Select(i => GameObject.Find("Pantalla2.1/Slot" + i + "/Icon").GetComponent<UISprite>().spriteName).ToArray(); }

	/// <summary>
	/// A screen counts as shown only while Find returns a live object for it. The order comes from
	/// this array, not from the scene, so the expected arrays must list the names in this order.
	/// </summary>
	static string[] Shown() { return new[] { "Pantalla0", "Pantalla1", "Pantalla2", "Pantalla2.1", "Pantalla3" }.Where(p => GameObject.Find(p)).ToArray(); }

	[Fact]
	public void ScreensSlideTheCameraAndKeepOnlyTheDestination()
	{
		Play.Start();

		// 1.3 seconds is enough for a slide to finish, so the camera and the screens are checked
		// at rest.
		Play.Do("click Pantalla0/Play", "wait 1.3");
		Assert.Equal("(-2000.0, 0.0, -1000.0)", Camera());
		Assert.Equal(new[] { "Pantalla1" }, Shown());

		Play.Do("click Pantalla1/Credits", "wait 1.3");
		Assert.Equal("(2000.0, 0.0, -1000.0)", Camera());
		Assert.Equal(new[] { "Pantalla3" }, Shown());

		// Back runs straight, off the arc that the other moves take.
		Play.Do("key escape", "wait 0.5");
		// Half a second in, the depth must still equal -1000 to three decimal places; the 0.8
		// seconds below bring this move to the same 1.3 seconds as the others.
		Assert.Equal(-1000f, UnityEngine.Camera.main.transform.position.z, 3);
		Play.Do("wait 0.8");
		Assert.Equal("(-4000.0, 0.0, -1000.0)", Camera());
		Assert.Equal(new[] { "Pantalla0" }, Shown());

		Play.Do("click Pantalla0/Play", "wait 1.3", "click Pantalla1/Collection", "wait 1.3");
		Assert.Equal("(0.0, -1000.0, -1000.0)", Camera());
		Assert.Equal(new[] { "Pantalla2.1" }, Shown());

		// Levels is reached from Pantalla1, so the test first backs out to the title and clicks
		// Play again.
		Play.Do("key escape", "wait 1.3", "click Pantalla0/Play", "wait 1.3", "click Pantalla1/Levels", "wait 1.3");
		Assert.Equal("(0.0, 0.0, -1000.0)", Camera());
		Assert.Equal(new[] { "Pantalla2" }, Shown());
		// With 7 marbles owned the first lock and the tutorial stay.
		Assert.True(GameObject.Find("Pantalla2/Locked2").GetComponent<UILabel>().enabled);
		Assert.NotNull(GameObject.Find("Pantalla2/Tutorial"));
		// Engine.errors gathers every error logged during the run, so it must stay empty through
		// all the moves above.
		Assert.Empty(Engine.errors);

		// A move asked for during a slide takes over: its screen stays on show.
		Play.Start();
		// 0.6 seconds falls part way through the 1.3 second slide, so Collection is clicked while
		// the camera is still moving.
		Play.Do("click Pantalla0/Play", "wait 0.6", "click Pantalla1/Collection", "wait 1.3");
		Assert.Equal("(0.0, -1000.0, -1000.0)", Camera());
		Assert.Equal(new[] { "Pantalla2.1" }, Shown());
	}

	[Fact]
	public void EscapeOnTheTitleOrAQuitClickEndsTheProgram()
	{
		Play.Start();
		// Program.Do returns false here once the quit request is made, and Engine.quit records
		// that request.
		Assert.False(Program.Do("key escape"));
		Assert.True(Engine.quit);

		Play.Start();
		// The restart must clear the quit flag left by the first half, or the second check would
		// pass on its own.
		Assert.False(Engine.quit);
		Assert.False(Program.Do("click Pantalla1/Quit"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SoundCheckboxSavesTheFlagAndTheVolumeFollows()
	{
		string save = Play.Start();
		Assert.True(GameObject.Find("Pantalla0/Sound").GetComponent<UICheckbox>().isChecked);
		// The default save stores the sound flag as "1", matching the checked box.
		Assert.Equal("1", Play.Cfg(save)[5]);

		// Each click flips the flag, writes it to the save at once and sets the listener volume to
		// 0 or 1.
		Play.Do("click Pantalla0/Sound");
		Assert.Equal("0", Play.Cfg(save)[5]);
		Assert.False(Init.sonido);
		Assert.Equal(0f, AudioListener.volume);

		Play.Do("click Pantalla0/Sound");
		Assert.Equal("1", Play.Cfg(save)[5]);
		Assert.Equal(1f, AudioListener.volume);

		// A saved 0 shows unchecked and silent, without flipping.
		Play.Start(s => Play.Cfg(s, 0, 0, 0, 0, 0, 0, 0));
		// The seven zeros written before the load set the sound field to 0, so the box loads
		// unchecked.
		Assert.False(GameObject.Find("Pantalla0/Sound").GetComponent<UICheckbox>().isChecked);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ShopSellsACardOnlyWhenTheCoinsPay()
	{
		string save = Play.Start();
		// The default save holds 0 coins, so Buy1 fails: the card count stays 0 and every field
		// matches the default save.
		Play.Do("click Pantalla1/Buy1");
		Assert.Equal("Coins: 0", Play.Text("Pantalla1/Coins"));
		Assert.Equal("You have: 0", Play.Text("Pantalla1/Have1"));
		Assert.Equal(new[] { "0", "0", "0", "0", "0", "1", "0" }, Play.Cfg(save));

		save = Play.Start(s => Play.Cfg(s, 0, 0, 0, 0, 0, 1, 300));
		// With 300 coins the first Buy2 costs 250 and leaves 50 coins. The second is refused
		// because 50 is below 250, so only one card is bought.
		Play.Do("click Pantalla1/Buy2", "click Pantalla1/Buy2");
		Assert.Equal("Coins: 50", Play.Text("Pantalla1/Coins"));
		Assert.Equal("You have: 1", Play.Text("Pantalla1/Have2"));
		Assert.Equal(new[] { "0", "1", "0", "0", "0", "1", "50" }, Play.Cfg(save));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void OwnDbUnlocksAndTheCollectionCopiesTheStore()
	{
		// Owned writes 20 owned marbles into the save before the load, in place of the default 7.
		Play.Start(s => Play.Owned(s, 20));
		Assert.Equal(20, Init.totalOwned);
		Assert.Equal(20, Enumerable.Range(0, 101).Count(i => Global.stor.GetItem(i) != null));

		Play.Do("click Pantalla0/Play", "wait 1.3", "click Pantalla1/Levels", "wait 1.3");
		// With 20 owned, Locked2 and Locked3 are hidden and Locked4 and Locked5 stay; with 7
		// owned, as in the first test, Locked2 stays.
		Assert.Equal(new[] { false, false, true, true }, new[] { 2, 3, 4, 5 }.Select(i => GameObject.Find("Pantalla2/Locked" + i).GetComponent<UILabel>().enabled));
		Assert.Null(GameObject.Find("Pantalla2/Tutorial"));

		Play.Do("key escape", "wait 1.3", "click Pantalla0/Play", "wait 1.3", "click Pantalla1/Collection", "wait 1.3");
		UIItemStorage shown = GameObject.Find("Pantalla2.1").GetComponent<UIItemStorage>();
		Assert.Equal(101, shown.items.Count);
		// Same checks identity, so the collection screen holds the very item objects of
		// Global.stor, nulls included, in the same 101 slots.
		Assert.All(Enumerable.Range(0, 101), i => Assert.Same(Global.stor.GetItem(i), shown.GetItem(i)));
		// Each owned marble's icon at its position, and none elsewhere.
		Assert.Equal(Enumerable.Range(0, 101).Select(i => i < 20 ? "iconmarble" + i.ToString("000") : null), Icons());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void MoreGamesOpensItsPage()
	{
		Play.Start();
		// Play.Output captures what is printed while the click runs; opening the page prints a
		// line naming the address.
		Assert.Contains("OpenURL: http://branolio.com/games/games.html", Play.Output(() => Play.Do("click Pantalla0/MoreGames")));
	}

	[Fact]
	public void FrameRateLabelShowsTheMeanEveryTwoSeconds()
	{
		Play.Start();
		Play.Do("wait 1.9");
		Assert.Equal("", Play.Text("Pantalla0/FPS"));
		Play.Do("wait 0.1");
		// The label stays empty until two seconds have passed, then shows the mean rate over them
		// with two decimals, here 50.
		Assert.Equal("50.00", Play.Text("Pantalla0/FPS"));
	}
}
