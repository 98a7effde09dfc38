/*
 * Drives a paged car-selection screen whose page indexes GameManager.me.car. Start caches the
 * scene's texts and buttons, puts the first four cars of group on image0 to image3, builds two
 * numbered grids of level buttons, and sets ready after a second. Swipes and arrow buttons change
 * page only while ready is true. Each change clears ready and starts a turn of "select_menu" whose
 * completion callback readybis sets it again, and LateUpdate refreshes the car texts while it is
 * false. Other touches buy, start or pick a level, depending on whether the loaded scene is
 * "CarSelect".
 */
using UnityEngine;
using System.Collections;

public class groupselect : MonoBehaviour {

	public int page;
	public int pagecount;
	private GameObject bt_droite;
	private GameObject bt_gauche;
	GameManager GameManager;
	private GameObject BuyAll;
	private GameObject bt_start;
	private EasyFontTextMesh money;
	private EasyFontTextMesh cost;
	private EasyFontTextMesh buy;
	private EasyFontTextMesh name;
	private EasyFontTextMesh speed;
	private GameObject image;
	public int group;
	public bool ready = true;
	public bool create = true;

	void Start () 
	{
		GameManager = GameManager.me;
		// Pages run from 0 to car.Count - 1; LateUpdate hides the left arrow on the first page and
		// the right arrow on the last.
		pagecount = GameManager.me.car.Count-1;
		bt_start = GameObject.Find("Start");
		BuyAll = GameObject.Find("BuyAll");
		money   = GameObject.Find("money").GetComponent<EasyFontTextMesh>();
		cost   = GameObject.Find("cost").GetComponent<EasyFontTextMesh>();
		buy   = GameObject.Find("buy").GetComponent<EasyFontTextMesh>();
		bt_gauche = GameObject.Find("Camera/gauche");
		bt_droite = GameObject.Find("Camera/droite");
		name   = GameObject.Find("name").GetComponent<EasyFontTextMesh>();
		speed   = GameObject.Find("speed").GetComponent<EasyFontTextMesh>();

		// image0 to image3 show the first four cars in group, each on its own copy of the material.
		for(int i = 0;i<4; i++)
		{

		int n = 0;
		
		for (int j = 0; j < GameManager.me.car.Count; j++)
		{
			// n++ == i matches the i-th car of group in list order: with group cars at indices 3,
			// 8 and 11, pass i = 2 matches at j = 11 and image2 gets its texture.
			if (GameManager.me.car[j].group == group && n++ == i)
			{
				image = GameObject.Find("image"+i);
				image.renderer.material.mainTexture = GameManager.me.car[j].texture;
			}
		}
		}
		
		

		StartCoroutine(wait());
		StartCoroutine(wait2());
		
	}
	
	
	IEnumerator wait2()
	{
		yield return new WaitForSeconds(0.01f); 
		
		if(create)
		{
			// Ten buttons each in rows of five; the last argument offsets the numbering, so the
			// grids are numbered 1 to 10 and 11 to 20.
			createGridMenu(14,15,5,10,-30,21,0);
			createGridMenu(14,15,5,10,60,21,10);
		}

	}

	void LateUpdate(  ) 
	{
		
		money.Text = ""+GameManager.me.money+"$";
		if(!ready)
		{	
			
			// The car's texts refresh only while a page-turn animation runs, that is while ready
			// is false.
			name.Text = ""+GameManager.me.car[page].name;
			speed.Text = "Speed :"+GameManager.me.car[page].speed+"";
			cost.Text = "Cost :"+GameManager.me.car[page].cost;
			// image is the last imageN that Start assigned, so the page's texture goes to that
			// object's material.
			image.renderer.sharedMaterial.mainTexture = GameManager.me.car[page].texture;
			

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
		
		
	}
	
	void createGridMenu(float largeurBT,float hauteurBT,float nbCol,float nbBt,float bx, float by,float page)
	{
		int nbColSup = (int)nbCol;
		for (int i=0 ;  i<nbBt  ; i++)
		{
			float posX = bx+(largeurBT*(i%nbColSup));
			
			// i / nbColSup is integer division, so button 7 of the first grid sits at column 2,
			// row 1: x = -30 + 14 × 2 = -2, y = 21 - 15 × 1 = 6.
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

			// Stars stay visible only when levelStars holds a positive count for level j, stored
			// at j - 1 because numbering starts at 1.
			if(GameManager.levelStars[(int)j-1]>0)
			{
				
			}
			else
			{
				
				Stars.gameObject.SetActive(false);
			}
			
			
			GameObject Btbase = GameObject.Find(str+"/BtBase");
			// Naming the base with the number lets the last branch of On_TouchStart parse the
			// picked name as the level.
			Btbase.name =str;
			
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
	
	void On_TouchStart(Gesture gesture)
	{
		if(gesture.pickObject != null)
		{
			if (gesture.pickObject != null && ready)
			{	
				Debug.Log("Gesture"+gesture.pickObject);
				if(gesture.pickObject.name == "droite")
				{
					// No bound check here; the page range holds because LateUpdate deactivates the
					// arrow at either end.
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
				else if(gesture.pickObject.name=="BuyAll")
				{
					Debug.Log("J'achete Tous ce qui bouge");
					for(int i=0;i<GameManager.me.car.Count;i++)

					{
						GameManager.me.car[i].igot = true;
					}
						
				}
				else if(gesture.pickObject.name=="buy")
				{
					if(Application.loadedLevelName=="CarSelect")
					{

						// On "CarSelect" this buys the current car; elsewhere the page is a level,
						// and igotlvl 0 is the value that shows that level's Start button.
						GameManager.me.car[page].igot = true;
						GameManager.me.money-=GameManager.me.car[page].cost;

					}
					else
					{
						GameManager.me.money -=GameManager.costlvl[page];
						GameManager.igotlvl[page] = 0;
					}
					
				}
				else if(gesture.pickObject.name == "Start")
				{
					if(Application.loadedLevelName=="CarSelect")
					{
						GameManager.me.incar = page;
						if(GameManager.me.iamserver && GameManager.me.multi)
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
							GameManager.inlevel = page+1;
							Application.LoadLevel("parking2");
						}
					}
				}
				else
				{
					
					// Any other picked object must carry a numeric name, since int.Parse throws
					// otherwise; the menu then moves off-screen and its controls are destroyed
					// while "parking2" loads.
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
		// Relative 360-degree turn over 0.25 seconds; readybis runs when it completes.
		Holoville.HOTween.HOTween.To(turn.transform,.25f,tp);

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
