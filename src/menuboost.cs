/*
 * Runs an upgrade and shop pager whose page indexes GameManager.me.car and, outside "CarSelect",
 * the level price and lock lists. Buttons named "0" to "7" upgrade GameManager.me.stuff through
 * refresh, whose price grows with the item's level. Each frame LateUpdate shows the money and the
 * arrows for the page. It also picks which of Start, buy and cost are visible: on "CarSelect" from
 * the current car's ownership and price, elsewhere from costlvl and igotlvl. Page changes lock
 * input for a 1.5-second turn of "select_menu", and grid bases get two-digit names.
 */
using UnityEngine;
using System.Collections;

public class menuboost : MonoBehaviour {

	public int page;
	public int pagecount;
	private GameObject bt_droite;
	private GameObject bt_gauche;
	GameManager GameManager;
	private GameObject bt_start;
	private EasyFontTextMesh money;
	private EasyFontTextMesh cost;
	private EasyFontTextMesh buy;
	private EasyFontTextMesh name;
	private EasyFontTextMesh speed;
	private GameObject image;
	public bool ready = true;
	public bool create = true;

	void Start () 
	{
		GameManager = GameManager.me;
		pagecount = GameManager.me.car.Count-1;
		bt_start = GameObject.Find("Start");
		money   = GameObject.Find("money").GetComponent<EasyFontTextMesh>();
		cost   = GameObject.Find("cost").GetComponent<EasyFontTextMesh>();
		buy   = GameObject.Find("buy").GetComponent<EasyFontTextMesh>();
		name   = GameObject.Find("name").GetComponent<EasyFontTextMesh>();
		speed   = GameObject.Find("speed").GetComponent<EasyFontTextMesh>();
		image = GameObject.Find("image");
		// The large image is set from car[page] only here; later page changes update the texts but
		// not this texture.
		image.renderer.sharedMaterial.mainTexture = GameManager.me.car[page].texture;
		bt_gauche = GameObject.Find("Camera/gauche");
		bt_droite = GameObject.Find("Camera/droite");
		bt_gauche.SetActive(false);
		

		StartCoroutine(wait());
		StartCoroutine(wait2());
		
	}
	
	
	IEnumerator wait2()
	{
		yield return new WaitForSeconds(0.01f); 
		
		if(create)
		{
			createGridMenu(14,15,5,10,-30,21,0);
			createGridMenu(14,15,5,10,60,21,10);
		}

	}

	void LateUpdate(  ) 
	{

		
		money.Text = ""+GameManager.me.money+"$";
		if(!ready)
		{	
			
			name.Text = ""+GameManager.me.car[page].name;
			speed.Text = "Speed :"+GameManager.me.car[page].speed+"";
			// These run before the level branch below, which overwrites cost.Text every frame
			// outside "CarSelect".
			cost.Text = "Cost :"+GameManager.me.car[page].cost;



		}

		if(page==0)
		{
			bt_gauche.SetActive(false);
		}
		else
		{
			
			bt_gauche.SetActive(true);
		}
		if(page==pagecount)
		{
			bt_droite.SetActive(false);
		}
		else
		{
			
			bt_droite.SetActive(true);
		}
		if(Application.loadedLevelName=="CarSelect")
		{
			// An owned car shows Start and hides its price and buy button; an unowned one shows
			// both.
			if(GameManager.me.car[page].igot)
			{
				bt_start.SetActive(true);
				cost.gameObject.SetActive(false);
				buy.gameObject.SetActive(false);
			}
			else
			{
				cost.gameObject.SetActive(true);
				bt_start.SetActive(false);
				buy.gameObject.SetActive(true);
			}

			// When affordable, buy stays as set above; otherwise it is hidden, so buy appears only
			// for an unowned car the player can pay for. Example: cost 500 with 300 in money hides
			// it.
			if(GameManager.me.car[page].cost <= GameManager.me.money)
			{
				if(buy.gameObject.activeSelf)
				{	
					buy.gameObject.SetActive(true);
			}
			}
			else
			{
				buy.gameObject.SetActive(false);
			}
		}
		else
		{
			// Shows the level price as costlvl followed by "$", replacing any "Cost :" text
			// written above in the same frame.
			cost.Text = ""+GameManager.costlvl[page]+"$";
			// igotlvl 0 means unlocked: Start shows and buy hides; any other value offers buy.
			if(GameManager.igotlvl[page]==0)
			{
				bt_start.SetActive(true);
				buy.gameObject.SetActive(false);
			}
			else
			{
				cost.gameObject.SetActive(true);
				bt_start.SetActive(false);
				buy.gameObject.SetActive(true);
			}
			
			if(GameManager.costlvl[page] <= GameManager.money)
			{
				if(buy.gameObject.activeSelf)
				{	
					buy.gameObject.SetActive(true);
			}
			}
			else
			{
				buy.gameObject.SetActive(false);
			}
		}
		
		
	}
	
	/// <summary>
	/// Ten buttons in rows of five, 14 apart across and 15 down; the page argument, not the field,
	/// offsets j, so the two grids are numbered 1 to 10 and 11 to 20.
	/// </summary>
	void createGridMenu(float largeurBT,float hauteurBT,float nbCol,float nbBt,float bx, float by,float page)
	{
		int nbColSup = (int)nbCol;
		for (int i=0 ;  i<nbBt  ; i++)
		{
			float posX = bx+(largeurBT*(i%nbColSup));
			
			float posY = by-(hauteurBT*Mathf.RoundToInt(i/nbColSup));
			GameObject buttonInstance = (GameObject)Instantiate(Resources.Load("BtContainer"),new Vector3(posX,posY,0),Quaternion.identity);
			float j = i+1+page;
			string str = j.ToString();
			buttonInstance.name = str;

			TextMesh[] submenu = buttonInstance.GetComponentsInChildren<TextMesh>();
			
			TextMesh message = null;
			foreach(TextMesh menu in submenu)
			{
				if(menu.gameObject.name.Contains("A_LevelText"))
				{
					message = menu;
				}
				
			}
			
			GameObject Locked = GameObject.Find(str+"/Locked");
			GameObject Stars = GameObject.Find(str+"/Stars");
	
			
			Locked.gameObject.SetActive(false);
			message.gameObject.SetActive(true);
			
			// Stars are hidden for a level whose levelStars entry at j - 1 is not positive.
			if(GameManager.levelStars[(int)j-1]>0)
			{
				
			}
			else
			{
				
				Stars.gameObject.SetActive(false);
			}
			
			
			GameObject Btbase = GameObject.Find(str+"/BtBase");
			// Two digits, so that a level's base is not taken for the upgrade buttons "0" to "7".
			Btbase.name =j.ToString("00");
			
			message.text = j.ToString();
		}

	}
	
	void On_SwipeEnd(Gesture gesture)
	{

		if(ready)
		{

		Debug.Log(""+gesture.swipe);

		if (gesture.swipe.ToString() == "Left")
		{
			// Swipe left advances and right goes back, bounded here by pagecount and 0, and
			// ignored while a turn runs.
			if(page!= pagecount)
			{
				page++;

				ready = false;
				hot();

			}
		}
		else if (gesture.swipe.ToString() == "Right")
		{
			if(page!= 0)
			{
				page --;

				ready=false;
				hot();
			}
		}
		}
		
		}

	/// <summary>
	/// Upgrades stuff[item] one level for cost × current group.
	/// Level 8 is the cap: the check is !=, so a level already past 8 is never blocked.
	/// </summary>
	void refresh(int item)
	{
		// Example: with cost 100 at group 3, the player needs 300 in money, 300 is taken, and
		// group becomes 4.
		if(GameManager.me.money >= GameManager.me.stuff[item].cost * GameManager.me.stuff[item].group&& GameManager.me.stuff[item].group !=8)
		{
			GameManager.me.money-=GameManager.me.stuff[item].cost * GameManager.me.stuff[item].group;
			GameManager.me.stuff[item].group ++;
		}
		Debug.Log("refresh "+item);
	}

	void On_TouchStart(Gesture gesture)
	{	

		Debug.Log(" pick ");
	
		if(gesture.pickObject != null)
		{
			Debug.Log(" pick "+gesture.pickObject.name);
			if (gesture.pickObject != null && ready)
			{	
				// The upgrade names "0" to "7" must be tested before the last branch, which would
				// otherwise parse them as level numbers; each passes its digit to refresh as the
				// stuff index.
				if(gesture.pickObject.name=="0")
				{
					refresh(int.Parse(gesture.pickObject.name));

				}
				else if(gesture.pickObject.name == "1")
				{
					refresh(int.Parse(gesture.pickObject.name));
				}
				else if(gesture.pickObject.name == "2")
				{
					refresh(int.Parse(gesture.pickObject.name));
				}
				else if(gesture.pickObject.name == "3")
				{
					refresh(int.Parse(gesture.pickObject.name));
				}
				else if(gesture.pickObject.name == "4")
				{
					refresh(int.Parse(gesture.pickObject.name));
				}
				else if(gesture.pickObject.name == "5")
				{
					refresh(int.Parse(gesture.pickObject.name));
				}
				else if(gesture.pickObject.name == "6")
				{
					refresh(int.Parse(gesture.pickObject.name));
				}
				else if(gesture.pickObject.name == "7")
				{
					refresh(int.Parse(gesture.pickObject.name));
				}
				else if(gesture.pickObject.name == "droite")
				{
					page++;
					ready = false;
					hot();

				}
				else if(gesture.pickObject.name == "gauche")
				{
					page--;

					ready = false;
					hot();
				}
				else if(gesture.pickObject.name=="buy")
				{
					if(Application.loadedLevelName=="CarSelect")
					{

						GameManager.me.car[page].igot = true;
						GameManager.me.money-=GameManager.me.car[page].cost;

					}
					else
					{
						// Outside "CarSelect" buying unlocks the page's level by setting igotlvl
						// to 0, the value LateUpdate reads as owned.
						GameManager.me.money -=GameManager.costlvl[page];
						GameManager.igotlvl[page] = 0;
					}
					
				}
				else if(gesture.pickObject.name == "Start")
				{
					if(Application.loadedLevelName=="CarSelect")
					{
						GameManager.me.incar = page;
						if(GameManager.iamserver && GameManager.multi)
						{
							Application.LoadLevel("LevelSelect");
						}
						else
						{
							gameObject.transform.position = new Vector3(-5000,0,0);
							Application.LoadLevel("level");
						}
					}
					else
					{
						if(GameManager.multi)
						{

						}
						else
						{
							// Levels count from 1, so page 0 starts level 1.
							GameManager.inlevel = page+1;
							Application.LoadLevel("parking2");
						}
					}
				}
				else
				{
					
					// Any other picked name, such as "07" from a grid base, is parsed as the
					// level, and int.Parse reads "07" as 7. The menu then moves off-screen and its
					// controls are destroyed while "parking2" loads.
					GameManager.inlevel = int.Parse(gesture.pickObject.name);
					Application.LoadLevel("parking2");
					CancelInvoke("up");
					gameObject.transform.position = new Vector3(-5000,0,0);
					Destroy(bt_droite);
					Destroy(bt_gauche);
					Destroy(bt_start);
					Destroy(money.gameObject);
					Destroy(buy.gameObject);
					Destroy(cost.gameObject);
				}
				
			}
		}
	}
	void hot()
	{
		
		
		GameObject turn = GameObject.Find("select_menu");
		Holoville.HOTween.TweenParms tp = new Holoville.HOTween.TweenParms();
		
		tp.Prop("rotation",new Vector3(0,360,0),true);
		tp.Ease(Holoville.HOTween.EaseType.EaseOutQuart);
		tp.OnComplete(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(readybis));
		// A 1.5-second turn; touches and swipes wait for readybis at its end.
		Holoville.HOTween.HOTween.To(turn.transform,1.5f,tp);

	}
	void readybis()
	{
		Debug.Log("read");
		ready = true;

	
	}
	IEnumerator wait()
	{
		yield return new WaitForSeconds(1f);
		ready = true;
		
	}
}
