/*
 * Helpers that tests/bracket.cs shares build a scene through scene.build, play steps through
 * scene.play and read the screen back through GameObject.Find, which sees only objects active in
 * the hierarchy. The theories run each check on groupselect and on menuboost, which share the
 * named objects, the level grid and GameManager. groupselect alone has BuyAll and four pictures;
 * menuboost has one picture and the boost buttons.
 */
using UnityEngine;
using System.Globalization;
using System.Linq;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// groupselect and menuboost as the engine runs them, on the example's scene; a theory runs both.
public class browser {

	/// <summary>
	/// build calls Engine.reset, so a second run within one test discards the first run's objects
	/// and state.
	/// </summary>
	internal static void run(string script, string level, params string[] steps)
	{
		scene.build(script, level);
		browser.steps(steps);
	}

	internal static void steps(params string[] steps)
	{
		foreach (string step in steps) scene.play(step);
	}

	/// <summary>
	/// Throws when the path finds no active object, so it is used only where the text must show.
	/// </summary>
	internal static string text(string path) { return GameObject.Find(path).GetComponent<EasyFontTextMesh>().Text; }
	static GameManager gm { get { return GameManager.me; } }
	static bool shown(string path) { return GameObject.Find(path) != null; }
	/// <summary>
	/// Reads sharedMaterial, which Renderer.material replaces with its copy, so it gives what is
	/// drawn either way.
	/// </summary>
	static Texture texture(string path) { return GameObject.Find(path).renderer.sharedMaterial.mainTexture; }
	/// <summary>
	/// Read by reflection from whichever screen was built; it throws if that screen has no field
	/// named page.
	/// </summary>
	static int page { get { return (int)scene.screen.GetType().GetField("page").GetValue(scene.screen); } }
	/// <summary>
	/// The invariant culture keeps the decimal point that scene.play parses, as in wait:0.15.
	/// </summary>
	static string wait(float seconds) { return "wait:" + seconds.ToString(CultureInfo.InvariantCulture); }

	[Theory, InlineData("groupselect"), InlineData("menuboost")]
	public void opening_shows_the_pictures_the_level_grid_and_the_arrows(string script)
	{
		run(script, "CarSelect", "wait:0.1");
		if (script == "menuboost") Assert.Same(gm.car[0].texture, texture("image"));
		else for (int i = 0; i < 4; i++) Assert.Same(gm.car[i].texture, texture("image" + i));
		// One TextMesh for each of the 20 levels means one clone of BtContainer per level, since
		// Resources.add took the prefab itself out of the scene.
		Assert.Equal(20, Engine.objects.Count(o => o.GetComponent<TextMesh>() != null));
		for (int j = 1; j <= 20; j++)
		{
			// With levelStars set to i % 3, Stars is hidden on levels 1, 4, 7 and so on.
			Assert.Equal("" + j, GameObject.Find(j + "/A_LevelText").GetComponent<TextMesh>().text);
			Assert.False(shown(j + "/Locked"));
			Assert.Equal(gm.levelStars[j - 1] > 0, shown(j + "/Stars"));
		}
		Assert.False(shown("Camera/gauche"));
		Assert.True(shown("Camera/droite"));
	}

	[Theory, InlineData("groupselect", .25f), InlineData("menuboost", 1.5f)]
	public void a_turn_shows_the_new_page_and_locks_input_until_it_ends(string script, float turn)
	{
		// turn is how long a page turn lasts: .25 seconds on groupselect and 1.5 on menuboost.
		run(script, "CarSelect", "wait:1.1", "swipe:Left");
		Assert.Equal(1, page);
		// Page 1 shows car 1: speed 100 + 1 and cost 100 * (1 % 4 + 1) = 200.
		Assert.Equal(new[] { "car1", "Speed :101", "Cost :200", "1000$" }, new[] { text("name"), text("speed"), text("cost"), text("money") });
		if (script == "groupselect") Assert.Same(gm.car[1].texture, texture("image3"));
		// A swipe .1 second before the turn ends is ignored, so the page stays 1.
		steps(wait(turn - .1f), "swipe:Left");
		Assert.Equal(1, page);
		steps(wait(.1f));
		// The stub keeps the rotation's euler angles unwrapped, so the test expects 360 here
		// rather than 0.
		Assert.Equal(360, GameObject.Find("select_menu").transform.rotation.eulerAngles.y);
		// Right to page 0, a right swipe with no page before 0, then the right arrow back to page
		// 1.
		steps("swipe:Right", wait(turn), "swipe:Right", "touch:Camera/droite", wait(turn));
		Assert.Equal(1, page);
		steps("touch:Camera/gauche", wait(turn));
		Assert.Equal(0, page);
		// 31 left swipes reach page 31, the last of 32 cars, and one more leaves it there.
		for (int i = 0; i < 31; i++) steps("swipe:Left", wait(turn));
		steps("swipe:Left", wait(turn));
		Assert.Equal(31, page);
		Assert.False(shown("Camera/droite"));
		Assert.True(shown("Camera/gauche"));
	}

	[Theory, InlineData("groupselect"), InlineData("menuboost")]
	public void buy_owns_the_page_car_or_pays_the_page_level(string script)
	{
		// Car 1 costs 200, so money goes from 1000 to 800.
		run(script, "CarSelect", "wait:1.1", "swipe:Left", "wait:2", "touch:buy");
		Assert.True(gm.car[1].igot);
		Assert.Equal(800, gm.money);
		// On LevelSelect the same page pays costlvl[1], 50 * 2 = 100, and sets igotlvl[1] to 0,
		// leaving the car unowned.
		run(script, "LevelSelect", "wait:1.1", "swipe:Left", "wait:2", "touch:buy");
		Assert.Equal((900, 0), (gm.money, gm.igotlvl[1]));
		Assert.False(gm.car[1].igot);
		// Only groupselect's scene has BuyAll.
		if (script == "menuboost") return;
		steps("touch:BuyAll");
		Assert.True(gm.car.All(c => c.igot));
	}

	[Theory, InlineData("groupselect"), InlineData("menuboost")]
	public void start_drives_the_page_car_or_plays_the_page_level(string script)
	{
		run(script, "CarSelect", "set:car.1.igot=true", "wait:1.1", "swipe:Left", "wait:2", "touch:Start");
		Assert.Equal((1, "level"), (gm.incar, Application.loadedLevelName));
		// In multiplayer, as the server, Start on CarSelect loads LevelSelect instead.
		run(script, "CarSelect", "set:multi=true", "set:iamserver=true", "wait:1.1", "touch:Start");
		Assert.Equal("LevelSelect", Application.loadedLevelName);
		// igotlvl.1=0 marks page 1's level as had, so Start plays it as level 2.
		run(script, "LevelSelect", "set:igotlvl.1=0", "wait:1.1", "swipe:Left", "wait:2", "touch:Start");
		Assert.Equal((2, "parking2"), (gm.inlevel, Application.loadedLevelName));
	}

	[Theory, InlineData("groupselect"), InlineData("menuboost")]
	public void a_level_button_plays_its_level_and_removes_the_menu(string script)
	{
		run(script, "CarSelect", "wait:1.1", "swipe:Left", "wait:2", "touch:12");
		Assert.Equal((12, "parking2"), (gm.inlevel, Application.loadedLevelName));
		string[] removed = { "gauche", "droite", "Start", "money", "buy", "cost" };
		// The menu's objects must be gone from the scene, not merely hidden.
		Assert.DoesNotContain(Engine.objects, o => removed.Contains(o.name));
		if (script == "groupselect") return;
		// Level 3's base, which a tap picks, is not the upgrade button "3".
		run(script, "CarSelect", "wait:1.1", "touch:3/03");
		// stuff[3] keeps the group 1 that build gave it, so boost button 3 was not pressed.
		Assert.Equal((3, "parking2", 1), (gm.inlevel, Application.loadedLevelName, gm.stuff[3].group));
	}

	[Fact]
	public void the_shop_shows_start_for_what_is_had_and_buy_for_what_can_be_paid()
	{
		run("menuboost", "CarSelect", "wait:0.1");
		// Car 0 alone is owned, so page 0 shows Start and neither cost nor buy.
		Assert.Equal((true, false, false), (shown("Start"), shown("cost"), shown("buy")));
		steps("wait:1", "swipe:Left", "wait:2");
		Assert.Equal((false, true, true), (shown("Start"), shown("cost"), shown("buy")));
		// 150 is below car 1's cost of 200, so buy hides while cost stays.
		steps("set:money=150", "wait:0.1");
		Assert.Equal((false, true, false), (shown("Start"), shown("cost"), shown("buy")));
		run("menuboost", "LevelSelect", "wait:0.1");
		// Level 1 costs 50 and is had, as igotlvl[0] is 0.
		Assert.Equal(("50$", true, false), (text("cost"), shown("Start"), shown("buy")));
		steps("wait:1", "swipe:Left", "wait:2");
		Assert.Equal(("100$", false, true, true), (text("cost"), shown("Start"), shown("cost"), shown("buy")));
		// buy shows when money equals the cost of 100 and hides at one below it.
		steps("set:money=100", "wait:0.1");
		Assert.True(shown("buy"));
		steps("set:money=99", "wait:0.1");
		Assert.False(shown("buy"));
	}

	[Fact]
	public void an_upgrade_needs_cost_times_level_and_stops_at_level_8()
	{
		run("menuboost", "CarSelect", "wait:0.1", "touch:boost/3");
		// An upgrade at group g costs 100 times g: going from group 1 to 2 costs 100 and leaves
		// 900.
		Assert.Equal((2, 900), (gm.stuff[3].group, gm.money));
		// At group 7 the price is 700, so 699 buys nothing.
		steps("set:stuff.3.group=7", "set:money=699", "touch:boost/3");
		Assert.Equal((7, 699), (gm.stuff[3].group, gm.money));
		steps("set:money=700", "touch:boost/3");
		Assert.Equal((8, 0), (gm.stuff[3].group, gm.money));
		// At group 8 no upgrade is bought, however much money there is.
		steps("set:money=5000", "touch:boost/3");
		Assert.Equal((8, 5000), (gm.stuff[3].group, gm.money));
	}
}
