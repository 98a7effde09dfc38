/*
 * Builds and shows a knockout bracket from the shared GameManager.me state, then leaves the scene.
 * Start takes at most the first two cars, in ascending score, of each group 0 to 7 into
 * GameManager.me.seize. It queues the matches of the round chosen by GameManager.me.onfinal
 * through addmatch, and draws a copy of the "image" resource, with texture and name, at every slot
 * of each round reached so far. Start also starts after, which changes scene one second later.
 * make_match and animation call each other every half second, stepping GameManager.me.inlevel
 * through list_match until it runs out and "Final" is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mad2dTools;
using Holoville.HOTween;
using Holoville.HOTween.Core;
public class final : MonoBehaviour {


	/// <summary>
	/// Both are replaced by refresh with the scene objects "name1" and "name2", whatever the
	/// Inspector held.
	/// </summary>
	public EasyFontTextMesh teamA;
	public EasyFontTextMesh teamB;
	/// <summary>
	/// Start replaces this with the "image" resource and uses it as the prefab for every bracket
	/// slot; refresh later points it at the scene object "image1".
	/// </summary>
	public GameObject imageA;
	public GameObject imageB;
	public EasyFontTextMesh Versus;
	/// <summary>
	/// Slot positions per round: slot i shows the car whose index is entry i of the GameManager.me
	/// list of the same name, so that list needs at least as many entries as the array has slots.
	/// </summary>
	public GameObject[] seize;
	public GameObject[] huit;
	public GameObject[] quatre;
	public GameObject[] demi;
	public GameObject finalpos;
	public bool finish;

	void Start () 
	{
		
		StartCoroutine("after");
		finalpos = GameObject.Find("Last");
		imageA = Resources.Load("image") as GameObject;

		// The order is by ascending score. Each car goes into seize as its own index in
		// GameManager.me.car.
		var classement = GameManager.me.car.OrderBy(s => s.score).ToList();
		// luck counts the cars taken from the current group; each of the eight loops resets it and
		// stops at two.
		int luck = 0;

		for(int i = 0 ; i<classement.Count ; i++)
		{
			// Example: group 0 cars with scores 4, 1 and 7 arrive as 1, 4, 7, so the cars scoring
			// 1 and 4 are added and the loop breaks before 7. A group with fewer than two cars
			// adds only those it has.
			if(classement[i].group == 0)
			{
				// Entries are appended to whatever GameManager.me.seize already holds, and they
				// are indices into GameManager.me.car.
				GameManager.me.seize.Add(GameManager.me.car.IndexOf(classement[i]));
				luck++;
				if(luck==2)

					break;
			}
		}

		luck=0;
		for(int i = 0 ; i<classement.Count ; i++)
		{
			if(classement[i].group == 1)
			{
				GameManager.me.seize.Add(GameManager.me.car.IndexOf(classement[i]));
				luck++;
				if(luck==2)

					break;
			}
		}

		luck=0;
		for(int i = 0 ; i<classement.Count ; i++)
		{
			if(classement[i].group == 2)
			{
				GameManager.me.seize.Add(GameManager.me.car.IndexOf(classement[i]));
				luck++;
				if(luck==2)

					break;
			}
		}

		luck=0;
		for(int i = 0 ; i<classement.Count ; i++)
		{
			if(classement[i].group == 3)
			{
				GameManager.me.seize.Add(GameManager.me.car.IndexOf(classement[i]));
				luck++;
				if(luck==2)

					break;
			}
		}

		luck=0;
		for(int i = 0 ; i<classement.Count ; i++)
		{
			if(classement[i].group == 4)
			{
				GameManager.me.seize.Add(GameManager.me.car.IndexOf(classement[i]));
				luck++;
				if(luck==2)

					break;
			}
		}

		luck=0;
		for(int i = 0 ; i<classement.Count ; i++)
		{
			if(classement[i].group == 5)
			{
				GameManager.me.seize.Add(GameManager.me.car.IndexOf(classement[i]));
				luck++;
				if(luck==2)

					break;
			}
		}

		luck=0;
		for(int i = 0 ; i<classement.Count ; i++)
		{
			if(classement[i].group == 6)
			{
				GameManager.me.seize.Add(GameManager.me.car.IndexOf(classement[i]));
				luck++;
				if(luck==2)

					break;
			}
		}

		luck=0;
		for(int i = 0 ; i<classement.Count ; i++)
		{
			if(classement[i].group == 7)
			{
				GameManager.me.seize.Add(GameManager.me.car.IndexOf(classement[i]));
				luck++;
				if(luck==2)

					break;
			}
		}


		// onfinal picks the one round paired into matches now: 1 seize, 2 huit, 3 quatre, 4 demi;
		// 5 queues nothing.
		if(GameManager.me.onfinal== 1)
		{
			bool impair = false;
			for(int i = 0 ; i<GameManager.me.seize.Count ; i++)
			{
				if(!impair)
				{
					// impair flips every step, so addmatch runs only at even i and pairs
					// neighbours: seize [5, 9, 2, 7] gives addmatch(5, 9) and addmatch(2, 7). The
					// list needs an even count, since the last even i also reads i+1.
					GameManager.me.addmatch(GameManager.me.seize[i],GameManager.me.seize[i+1]);
				}
				impair = !impair;

			}
		}
		else if(GameManager.me.onfinal==2)
		{
			bool impair = false;
			for(int i=0 ; i<GameManager.me.huit.Count ; i++ )
			{
				if(!impair)
				{
					GameManager.me.addmatch(GameManager.me.huit[i],GameManager.me.huit[i+1]);
				}
				impair = !impair;
			}
		}
		else if(GameManager.me.onfinal==3)
		{
			bool impair = false;
			for(int i = 0; i<GameManager.me.quatre.Count ; i++)
			{
				if(!impair)
					GameManager.me.addmatch(GameManager.me.quatre[i],GameManager.me.quatre[i+1]);
				impair = !impair;
			}
		}
		else if(GameManager.me.onfinal==4)
		{
			bool impair = false;
			for(int i = 0 ; i<GameManager.me.demi.Count ; i++)
			{
				if(!impair)
				{
					GameManager.me.addmatch(GameManager.me.demi[i],GameManager.me.demi[i+1]);

				}
				
				impair = !impair;
			}
		}
		else if(GameManager.me.onfinal == 5)
		{
			
		}
		Debug.Log("FINAL " + GameManager.me.onfinal);

		// Rounds are drawn cumulatively: onfinal 3 draws the seize, huit and quatre slots, so
		// earlier results stay visible.
		if(GameManager.me.onfinal >=1)
		{
			luck=0;
			foreach(GameObject so in seize)
			{
				GameObject go = (GameObject)Instantiate(imageA,so.transform.position,Quaternion.identity);
				// Distinct names per slot, with suffixes for later rounds ("3" and "3huit"), let
				// the Find below reach this instance's "name" child.
				go.name = luck.ToString();
				go.renderer.material.mainTexture = GameManager.me.car[GameManager.me.seize[luck]].texture;
				EasyFontTextMesh name = GameObject.Find(go.name+"/name").GetComponent<EasyFontTextMesh>();
				name.Text = GameManager.me.car[GameManager.me.seize[luck]].name;
				luck++;
			}
			
		}
		if(GameManager.me.onfinal>=2)
		{
			Debug.Log("what's happen's");
			luck=0;
			foreach(GameObject so in huit)
			{
				GameObject go = (GameObject)Instantiate(imageA,so.transform.position,Quaternion.identity);
				go.name = luck.ToString()+"huit";
				go.renderer.material.mainTexture = GameManager.me.car[GameManager.me.huit[luck]].texture;
				EasyFontTextMesh name = GameObject.Find(go.name+"/name").GetComponent<EasyFontTextMesh>();
				name.Text = GameManager.me.car[GameManager.me.huit[luck]].name;

				luck++;
			}
		}
		if(GameManager.me.onfinal>=3)
		{
			luck=0;
			foreach(GameObject so in quatre)
			{
				GameObject go = (GameObject)Instantiate(imageA,so.transform.position,Quaternion.identity);
				go.name = luck.ToString()+"quatre";
				go.renderer.material.mainTexture = GameManager.me.car[GameManager.me.quatre[luck]].texture;
				EasyFontTextMesh name = GameObject.Find(go.name+"/name").GetComponent<EasyFontTextMesh>();
				name.Text = GameManager.me.car[GameManager.me.quatre[luck]].name;
				luck++;
			}
		}
		if(GameManager.me.onfinal>=4)
		{
			luck=0;
			foreach(GameObject so in demi)
			{
				GameObject go = (GameObject)Instantiate(imageA,so.transform.position,Quaternion.identity);
				go.name = luck.ToString()+"demi";
				go.renderer.material.mainTexture = GameManager.me.car[GameManager.me.demi[luck]].texture;
				EasyFontTextMesh name = GameObject.Find(go.name+"/name").GetComponent<EasyFontTextMesh>();
				name.Text = GameManager.me.car[GameManager.me.demi[luck]].name;
				luck++;
			}
		}

		if(GameManager.me.onfinal == 5)
		{
			GameObject go = (GameObject)Instantiate(imageA,finalpos.transform.position,Quaternion.identity);
			// luck still holds the slot count from the demi loop, which ran because 5 is at least
			// 4; with two demi slots the name is "2final".
			go.name = luck.ToString()+"final";
			go.renderer.material.mainTexture = GameManager.me.car[GameManager.me.finaliste].texture;
			EasyFontTextMesh name = GameObject.Find(go.name+"/name").GetComponent<EasyFontTextMesh>();
			name.Text = GameManager.me.car[GameManager.me.finaliste].name;

		}

		
	}
	
	/// <summary>
	/// Looks up both images and both name texts on every call, plays hot on all four, then shows
	/// the cars at GameManager.me.teamA and teamB. Versus is reset to "Versus", so a score must be
	/// written afterwards.
	/// </summary>
	void refresh() 
	{
		imageA = GameObject.Find("image1");
		imageB = GameObject.Find("image2");
		teamA = GameObject.Find("name1").GetComponent<EasyFontTextMesh>();
		teamB = GameObject.Find("name2").GetComponent<EasyFontTextMesh>();


		hot(imageA);
		hot(imageB);
		hot(teamA.gameObject);
		hot(teamB.gameObject);

		Versus.Text = "Versus";
		imageA.renderer.material.mainTexture = GameManager.me.car[GameManager.me.teamA].texture;
		imageB.renderer.material.mainTexture = GameManager.me.car[GameManager.me.teamB].texture;
		teamA.Text = GameManager.me.car[GameManager.me.teamA].name;
		teamB.Text = GameManager.me.car[GameManager.me.teamB].name;
		
	}

	/// <summary>
	/// Plays the match at index inlevel. It loads "Final" once every queued match has been played.
	/// </summary>
	void make_match()
	{
		if(GameManager.me.inlevel < GameManager.me.list_match.Count)
		{
			// When the player's car is in the current match it is shown as teamA with the other
			// side as teamB; these two branches set no score and award no points.
			if(GameManager.me.playerselect == GameManager.me.list_match[GameManager.me.inlevel].teamA)
			{

				
				GameManager.me.teamA = GameManager.me.playerselect;
				GameManager.me.teamB = GameManager.me.list_match[GameManager.me.inlevel].teamB;
				StartCoroutine("animation");
				GameManager.me.inlevel++;
			}
			else if(GameManager.me.playerselect == GameManager.me.list_match[GameManager.me.inlevel].teamB)
			{
				// The coroutine resumes only after half a second, so starting it before inlevel++
				// still lets the increment land first.
				StartCoroutine("animation");
				GameManager.me.teamA = GameManager.me.playerselect;
				GameManager.me.teamB = GameManager.me.list_match[GameManager.me.inlevel].teamA;
				GameManager.me.inlevel++;

			}
			else
			{


				GameManager.me.teamA = GameManager.me.list_match[GameManager.me.inlevel].teamA;
				GameManager.me.teamB = GameManager.me.list_match[GameManager.me.inlevel].teamB;
				GameManager.me.inlevel++;
				int scoreA = Random.Range(0,5);
				int scoreB = Random.Range(0,5);
				
				// Scores are 0 to 4, as int Random.Range excludes the top. A tie goes to teamA on
				// a roll of 51 to 99, otherwise to teamB: 2 and 2 with a roll of 73 becomes 3 to
				// 2, and teamA gets 3 points.
				if(scoreA==scoreB)
				{
					if(Random.Range(0,100)>50)
					{
						scoreA++;
					}
					else
					{
						scoreB++;
					}
					
				}
				if(scoreA>scoreB)
				{
					GameManager.me.car[GameManager.me.teamA].point+=3;
				}
				else
				{
					GameManager.me.car[GameManager.me.teamB].point+=3;
				}
				refresh();
				Versus.Text = scoreA+"Versus"+scoreB;
				StartCoroutine("animation");

				
			}
		}
		else
		{
			Application.LoadLevel("Final");
		}
	}

	/// <summary>
	/// Starts a half-second HOTween shake on the object's localScale with a bouncing ease.
	/// </summary>
	void hot(GameObject me)
	{
		
		Vector3 scale = me.transform.localScale;
		TweenParms tp = new TweenParms();
		
		// All three axes use scale.x, so a non-uniform scale becomes uniform at 1.5 times x.
		tp.Prop("localScale",new Vector3(scale.x*1.5f,scale.x*1.5f,scale.x*1.5f),true);
		tp.Ease(EaseType.EaseInOutBounce);
		HOTween.Shake(me.transform,.5f,tp,.1f,.12f);

	}

	/// <summary>
	/// Half-second pause between match steps; with make_match this repeats until inlevel reaches
	/// list_match.Count.
	/// </summary>
	IEnumerator animation()
	{
		yield return new WaitForSeconds(0.5f);
		make_match();
	}
	/// <summary>
	/// Started by Start, so the bracket stays on screen one second; onfinal 5 ends in "Menu", any
	/// other value goes to "Loading".
	/// </summary>
	IEnumerator after()
	{
		yield return new WaitForSeconds(1f);
		if(GameManager.me.onfinal !=5)
		{
			Application.LoadLevel("Loading");
		}
		else
		{
			Application.LoadLevel("Menu");
		}

	}

}
