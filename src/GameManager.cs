using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game state that every screen reads: cars, upgrades, money, levels and the tournament. Awake
/// makes it reachable as GameManager.me.
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager me;
	public List<voiture> car = new List<voiture>();
	// The 8 upgrades.
	public List<boost> stuff = new List<boost>();
	public int money;
	// One a level, 20 levels.
	public List<int> levelStars = new List<int>();
	// One a car page: a level's cost, and 0 once the level is had.
	public List<int> costlvl = new List<int>();
	public List<int> igotlvl = new List<int>();
	public int incar;
	public int inlevel;
	public bool multi;
	public bool iamserver;
	// The tournament's round, 1 to 5, and its cars as indices of car.
	public int onfinal;
	public List<int> seize = new List<int>();
	public List<int> huit = new List<int>();
	public List<int> quatre = new List<int>();
	public List<int> demi = new List<int>();
	public int finaliste;
	public int teamA;
	public int teamB;
	public int playerselect;
	public List<match> list_match = new List<match>();

	void Awake ()
	{
		me = this;
	}

	public void addmatch(int a, int b)
	{
		list_match.Add(new match { teamA = a, teamB = b });
	}
}

[System.Serializable]
public class voiture {
	public string name;
	public Texture texture;
	public int speed;
	public int cost;
	public int group;
	public int score;
	public int point;
	public bool igot;
}

/// <summary>An upgrade: its cost, and its level in group.</summary>
[System.Serializable]
public class boost {
	public int cost;
	public int group;
}

[System.Serializable]
public class match {
	public int teamA;
	public int teamB;
}
