/*
 * Runs the final screen on the scene that scene.build makes for it, plays steps through browser,
 * and checks what GameManager holds and what the bracket's slots show. Every test begins with
 * browser.run or scene.build, which calls Engine.reset and adds a new GameManager, so nothing
 * carries over from the test before. Two helpers compare list_match with a round's cars taken two
 * at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// final as the engine runs it, on the example's scene.
public class bracket {

	/// <summary>
	/// Set by the Awake of the GameManager that scene.build adds, so it refers to the current
	/// test's only once build has run.
	/// </summary>
	static GameManager gm { get { return GameManager.me; } }
	/// <summary>
	/// For huit 0,5,9,13,16,21,24,29 this gives (0,5) (9,13) (16,21) (24,29); with an odd count the
	/// integer halving drops the last car.
	/// </summary>
	static IEnumerable<(int, int)> pairs(List<int> cars) { return Enumerable.Range(0, cars.Count / 2).Select(k => (cars[2 * k], cars[2 * k + 1])); }
	static IEnumerable<(int, int)> queued { get { return gm.list_match.Select(m => (m.teamA, m.teamB)); } }

	[Fact]
	public void the_first_round_seeds_each_group_lowest_scores_first_and_draws_them()
	{
		// The set step runs no frame, so onfinal is 1 before Start runs in the wait's first frame.
		browser.run("final", "Tournament", "set:onfinal=1", "wait:0.1");
		Assert.Equal(16, gm.seize.Count);
		// Car i has group i / 4 and score i * 13 % 32, so group 0 holds cars 0 to 3 scoring 0, 13,
		// 26 and 7, and seize[0] and seize[1] must be cars 0 and 3.
		for (int g = 0; g < 8; g++)
			Assert.Equal(gm.car.Where(c => c.group == g).OrderBy(c => c.score).Take(2), new[] { gm.car[gm.seize[2 * g]], gm.car[gm.seize[2 * g + 1]] });
		Assert.Equal(pairs(gm.seize), queued);
		for (int k = 0; k < 16; k++)
		{
			// Slot k is expected to be an object named k with a child named name, the shape of the
			// image prefab in scene.bracket.
			Assert.Equal(gm.car[gm.seize[k]].name, browser.text(k + "/name"));
			Assert.Same(gm.car[gm.seize[k]].texture, GameObject.Find("" + k).renderer.sharedMaterial.mainTexture);
		}
		browser.steps("wait:1");
		Assert.Equal("Loading", Application.loadedLevelName);
	}

	[Theory, InlineData(2), InlineData(3), InlineData(4), InlineData(5)]
	public void a_later_round_queues_its_cars_in_pairs_and_draws_every_round_reached(int onfinal)
	{
		browser.run("final", "Tournament", "set:onfinal=" + onfinal, "set:huit=0,5,9,13,16,21,24,29",
			"set:quatre=5,13,21,29", "set:demi=13,29", "set:finaliste=29", "wait:0.1");
		List<int>[] rounds = { gm.huit, gm.quatre, gm.demi };
		string[] suffixes = { "huit", "quatre", "demi" };
		// rounds[onfinal - 2] maps round 2 to huit, 3 to quatre and 4 to demi; round 5, the final,
		// queues no match.
		Assert.Equal(onfinal == 5 ? new (int, int)[0] : pairs(rounds[onfinal - 2]), queued);
		// A round past onfinal has no slot to find, and ?. turns that into a null text, which
		// equals the expected null.
		for (int r = 0; r < 3; r++)
			for (int k = 0; k < rounds[r].Count; k++)
				Assert.Equal(r + 2 <= onfinal ? gm.car[rounds[r][k]].name : null, GameObject.Find(k + suffixes[r] + "/name")?.GetComponent<EasyFontTextMesh>().Text);
		Assert.Equal(onfinal == 5, GameObject.Find("2final/name")?.GetComponent<EasyFontTextMesh>().Text == "car29");
		browser.steps("wait:1");
		Assert.Equal(onfinal == 5 ? "Menu" : "Loading", Application.loadedLevelName);
	}

	[Fact]
	public void computer_matches_are_played_in_turn_and_the_last_before_final_loads()
	{
		// A playerselect of -1 is no car index, so every match is the computer's; make_match is
		// sent in a frame after Start has run.
		browser.run("final", "Tournament", "set:onfinal=1", "set:playerselect=-1", "wait:0.1", "send:make_match");
		match first = gm.list_match[0];
		Assert.Equal((first.teamA, first.teamB, 1), (gm.teamA, gm.teamB, gm.inlevel));
		// A computer match gives its two cars 3 points between them.
		Assert.Equal(3, gm.car[first.teamA].point + gm.car[first.teamB].point);
		Assert.Equal(new[] { gm.car[first.teamA].name, gm.car[first.teamB].name }, new[] { browser.text("name1"), browser.text("name2") });
		Assert.Same(gm.car[first.teamA].texture, GameObject.Find("image1").renderer.sharedMaterial.mainTexture);
		Assert.Same(gm.car[first.teamB].texture, GameObject.Find("image2").renderer.sharedMaterial.mainTexture);
		// The Versus text holds the two scores on either side of the word Versus, and they must
		// differ.
		string[] score = browser.text("Versus").Split("Versus");
		Assert.NotEqual(int.Parse(score[0]), int.Parse(score[1]));
		Assert.NotEqual(1f, GameObject.Find("image1").transform.localScale.x);
		browser.steps("wait:3.5");
		// 3.5 seconds later all 8 first-round matches are played, 8 times 3 points making 24, and
		// Final is loaded only half a second after that.
		Assert.Equal((8, 24), (gm.inlevel, gm.car.Sum(c => c.point)));
		Assert.NotEqual("Final", Application.loadedLevelName);
		browser.steps("wait:0.5");
		Assert.Equal("Final", Application.loadedLevelName);
	}

	[Fact]
	public void the_player_is_team_a_against_its_opponent()
	{
		browser.run("final", "Tournament", "set:onfinal=1", "wait:0.1");
		// seize[1] is the second car of the first pair, so as team A it faces seize[0].
		gm.playerselect = gm.seize[1];
		browser.steps("send:make_match");
		Assert.Equal((gm.seize[1], gm.seize[0]), (gm.teamA, gm.teamB));
		gm.playerselect = gm.seize[2];
		browser.steps("wait:0.5");
		// The second pair is the player's once playerselect changes, and is set up as level 2 with
		// no points given.
		Assert.Equal((gm.seize[2], gm.seize[3], 2), (gm.teamA, gm.teamB, gm.inlevel));
		Assert.Equal(0, gm.car.Sum(c => c.point));
	}

	[Fact]
	public void addmatch_appends_the_match_in_order()
	{
		scene.build("final", "Tournament");
		gm.addmatch(3, 4);
		gm.addmatch(5, 6);
		Assert.Equal(new[] { (3, 4), (5, 6) }, queued);
	}
}
