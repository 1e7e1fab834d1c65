/*
 * Gives each pickup or hazard its effect when the snake head, the object named "part0", comes
 * within 0.3 units, with the effect chosen by the type string. Fruit destroys itself and grows a
 * combo multiplier kept in statics shared by every instance. It then adds points times that
 * multiplier to the score label, refills the life bar and raises snake speed. Stones end the
 * level; dirt and spiders reset the combo and go on a two-second cooldown, and dirt also drains
 * the bar. onLevelFailed stops the snake, drops the fail panel under the camera and shows the best
 * combo reached for each fruit.
 */
using UnityEngine;

public class fruitAI : MonoBehaviour
{
	private GameObject snake;
	private tk2dSpriteAnimator sp;
	/// <summary>
	/// Only "apple", "peach", "pear", "strawberry", "stone", "bush", "dirt" and "spider" have an
	/// effect in Update; any other value leaves the object inert.
	/// </summary>
	public string type="none";
	/// <summary>
	/// Stays false after a stone hit and for two seconds after a dirt or spider hit, so a hazard
	/// the head keeps overlapping acts once per cooldown rather than on every check.
	/// </summary>
	public bool canTake=true;
	/// <summary>
	/// Added to the life bar's x scale per fruit, with the result capped at 1.
	/// </summary>
	public float health=0.2f;
	public float destroy=10;
	/// <summary>
	/// Base score, multiplied by the combo; the third apple in a row adds 100*3 = 300.
	/// </summary>
	public int points=100;
	
	private GameObject pTxt;
	private tk2dTextMesh tk;

	private GameObject go;
	private MusicAI mi;

	/// <summary>
	/// Current combo, shared by all fruit; it counts consecutive fruits of one type and drops back
	/// to 1 on a different fruit, dirt or spider.
	/// </summary>
	public static int xRate=1;
	/// <summary>
	/// Type of the last fruit eaten, compared with the next fruit to decide whether the combo
	/// grows.
	/// </summary>
	public static string currentType="none";

	/// <summary>
	/// Highest combo reached per fruit, shown on the fail screen; gameDef.Start resets these and
	/// currentType for each level.
	/// </summary>
	public static int appleXrate=1;
	public static int peachXrate=1;
	public static int pearXrate=1;
	public static int strawberryXrate=1;

	private GameObject rate;
	private tk2dTextMesh txr;

	private GameObject rateObj;
	private tk2dSprite tks;

	private GameObject life;

	private GameObject part0;
	
	void Start()
	{
		snake=GameObject.Find("part0");
		sp=(tk2dSpriteAnimator)snake.GetComponent("tk2dSpriteAnimator");
		
		rate=GameObject.Find("rate");
		txr=(tk2dTextMesh)rate.GetComponent("tk2dTextMesh");
		
		rateObj=GameObject.Find("rateObj");
		tks=(tk2dSprite)rateObj.GetComponent("tk2dSprite");
		
		pTxt=GameObject.Find("scoreTXT");
		tk=(tk2dTextMesh)pTxt.GetComponent("tk2dTextMesh");
		
		go=GameObject.Find("music");
		mi=(MusicAI)go.GetComponent("MusicAI");
		
		life=GameObject.Find("life");
		
		part0=GameObject.Find("part0");
	}
	
	/// <summary>
	/// Frame counter that cycles 0, 1, 2, so the proximity test runs on every third Update.
	/// </summary>
	private int d;
	void Update()
	{
		if(d==0)
		{
		float i=Vector3.Distance(snake.transform.position, gameObject.transform.position);
		if(i<0.3)
		{
			if(type=="apple" || type=="peach" || type=="pear" || type=="strawberry")
			{
				setGreen();
				// Unity defers the destruction to the end of the frame, so the rest of this branch
				// still runs.
				Destroy(gameObject);
				sp.Play("gam");
				// Example: apple, apple, apple gives xRate 1, 2, 3; a pear next resets it to 1
				// because currentType is "apple".
				if(currentType==type)
				{
					xRate++;
					if(type=="apple" && xRate>appleXrate)appleXrate=xRate;
					if(type=="peach" && xRate>peachXrate)peachXrate=xRate;
					if(type=="pear" && xRate>pearXrate)pearXrate=xRate;
					if(type=="strawberry" && xRate>strawberryXrate)strawberryXrate=xRate;
					// A combo above 10 sets the head's per-second drain back to 0.05, undoing any
					// raise from spider hits.
					if(xRate>10)
					{
						headAI.damageHeals=0.05f;
					}
				}
				else
				{
					xRate=1;
				}
				if(type=="apple")
				{
					tks.SetSprite(0);
					tks.Build();
				}
				if(type=="peach")
				{
					tks.SetSprite(6);
					tks.Build();
				}
				if(type=="pear")
				{
					tks.SetSprite(3);
					tks.Build();
				}
				if(type=="strawberry")
				{
					tks.SetSprite(15);
					tks.Build();
				}
				// The score label must hold a plain integer, since int.Parse throws on anything
				// else.
				int n=int.Parse(tk.text);
				n+=points*xRate;
				tk.text=n.ToString();
				tk.Commit();
				// Example: a bar at 0.9 plus health 0.2 gives 1.1, which is clamped to 1.
				Vector3 sc=life.transform.localScale;
				sc.x+=health;
				if(sc.x>1)sc.x=1;
				life.transform.localScale=sc;
				mi.onPlayFood();
				// Adds 0.01 per fruit only while speed is below 1.25; a dirt hit puts it back to
				// 1.
				if(partAI.speed<1.25)partAI.speed+=0.01f;
				currentType=type;
				txr.text="x "+xRate.ToString();
				txr.Commit();
				// The label is pulsed only for a real combo; the second tween waits 1 second so it
				// starts as the elastic grow finishes.
				if(xRate>1)
				{
					iTween.ScaleTo(rate, iTween.Hash("scale", new Vector3(1.4f,1.4f,1.4f), "time", 1f, "easetype", "easeOutElastic"));
					iTween.ScaleTo(rate, iTween.Hash("scale", new Vector3(1f,1f,1f), "time", 1f, "delay", 1f));
				}
			}
			if(type=="stone" && canTake)
			{
				canTake=false;
				// The failure runs 0.1 seconds later and is scheduled only if no failure has been
				// flagged yet.
				if(!gameDef.bLevelFailed)Invoke("onLevelFailed", 0.1f);
				mi.onPlayStone();
			}
			// Has no cooldown, so the sound repeats on every third frame while the head overlaps
			// the bush.
			if(type=="bush")
			{
				mi.onPlayGrass();
			}
			if((type=="dirt" || type=="spider") && canTake)
			{
				canTake=false;
				// onCanTake is called by name after 2 seconds to reopen this hazard.
				Invoke("onCanTake", 2);
				xRate=1;
				txr.text="x "+xRate.ToString();
				txr.Commit();
				Vector3 sc=life.transform.localScale;
				// Each dirt hit removes 0.6 of the bar, so two hits from full empty it.
				sc.x-=0.6f;
				// Only dirt can end the level here; the bar is written back only in the dirt
				// branch, so a spider hit leaves it unchanged.
				if(sc.x<0 && type=="dirt")
				{
					sc.x=0;
					if(!gameDef.bLevelFailed)Invoke("onLevelFailed", 0.1f);
				}
				if(type=="dirt")
				{
					
					setRed();
					if(!gameDef.bLevelFailed)mi.onPlayLava();
					// Drops any speed gained from fruit.
					partAI.speed=1;
					life.transform.localScale=sc;
				}
				if(type=="spider")
				{
					// Raises the amount headAI.onHeals takes from the bar each second, for example
					// from 0.05 to 0.06 after one spider.
					headAI.damageHeals+=0.01f;
					setYellow();
					if(!gameDef.bLevelFailed)mi.onPlaySpider();
				}
			}
		}
		}
		d++;
		if(d>2)
		{
			d=0;
		}
	}
	
	/// <summary>
	/// The second tween is delayed 0.2 seconds, the length of the first, so the head grows to 1.6
	/// and then shrinks back to 1.
	/// </summary>
	void scaleSnake()
	{
		iTween.ScaleTo(part0, iTween.Hash("scale", new Vector3(1.6f,1.6f,1.6f), "time", 0.2f, "easetype", "linear", "delay", 0));
		iTween.ScaleTo(part0, iTween.Hash("scale", new Vector3(1f,1f,1f), "time", 0.2f, "easetype", "linear", "delay", 0.2f));
	}
	
	void onCanTake()
	{
		canTake=true;
	}
	
	/// <summary>
	/// Removes partAI from part1 to part8 and both partAI and headAI from the head, so each of
	/// those objects must exist. Setting headAI.fal also ends the bar drain in headAI.onHeals. The
	/// fail panel is parented to the main camera, then slid 3.35 units down in local space, at z 5,
	/// over 2 seconds.
	/// </summary>
	void onLevelFailed()
	{
		for(int i=1;i<9;i++)
		{
			GameObject part=GameObject.Find("part"+i.ToString());
			partAI par=(partAI)part.GetComponent("partAI");
			Destroy(par);
		}
		gameDef.bLevelFailed=true;
		mi.onPlayFail();
		
		partAI par2=(partAI)snake.GetComponent("partAI");
		Destroy(par2);
		
		headAI par3=(headAI)snake.GetComponent("headAI");
		Destroy(par3);
		
		headAI.fal=true;
		
		GameObject levelFailed = (GameObject)Instantiate(Resources.Load("levelFailed"));
		GameObject g=GameObject.Find("Main Camera");
		levelFailed.transform.position=g.transform.position;
		levelFailed.transform.parent=g.transform;
		levelFailed.transform.rotation=g.transform.rotation;
		Vector3 posit=levelFailed.transform.localPosition;
		posit.y-=3.35f;
		posit.z=5;
		iTween.MoveTo(levelFailed, iTween.Hash("position", posit, "time", 2, "easetype", "easeOutBounce", "islocal", true));
		
		GameObject appleSc=GameObject.Find("appleTXT");
		GameObject pearSc=GameObject.Find("pearTXT");
		GameObject peachSc=GameObject.Find("peachTXT");
		GameObject strawberrySc=GameObject.Find("strawberryTXT");
		tk2dTextMesh appleTXT=(tk2dTextMesh)appleSc.GetComponent("tk2dTextMesh");
		tk2dTextMesh pearTXT=(tk2dTextMesh)pearSc.GetComponent("tk2dTextMesh");
		tk2dTextMesh peachTXT=(tk2dTextMesh)peachSc.GetComponent("tk2dTextMesh");
		tk2dTextMesh strawberryTXT=(tk2dTextMesh)strawberrySc.GetComponent("tk2dTextMesh");
		appleTXT.text="x"+fruitAI.appleXrate.ToString();
		pearTXT.text="x"+fruitAI.pearXrate.ToString();
		peachTXT.text="x"+fruitAI.peachXrate.ToString();
		strawberryTXT.text="x"+fruitAI.strawberryXrate.ToString();
		appleTXT.Commit();
		pearTXT.Commit();
		peachTXT.Commit();
		strawberryTXT.Commit();
	}
	
	/// <summary>
	/// Writes the same per-fruit best combos to the four labels as the end of onLevelFailed.
	/// </summary>
	void commitText()
	{
		GameObject appleSc=GameObject.Find("appleTXT");
		GameObject pearSc=GameObject.Find("pearTXT");
		GameObject peachSc=GameObject.Find("peachTXT");
		GameObject strawberrySc=GameObject.Find("strawberryTXT");
		tk2dTextMesh appleTXT=(tk2dTextMesh)appleSc.GetComponent("tk2dTextMesh");
		tk2dTextMesh pearTXT=(tk2dTextMesh)pearSc.GetComponent("tk2dTextMesh");
		tk2dTextMesh peachTXT=(tk2dTextMesh)peachSc.GetComponent("tk2dTextMesh");
		tk2dTextMesh strawberryTXT=(tk2dTextMesh)strawberrySc.GetComponent("tk2dTextMesh");
		appleTXT.text="x"+fruitAI.appleXrate.ToString();
		pearTXT.text="x"+fruitAI.pearXrate.ToString();
		peachTXT.text="x"+fruitAI.peachXrate.ToString();
		strawberryTXT.text="x"+fruitAI.strawberryXrate.ToString();
		appleTXT.Commit();
		pearTXT.Commit();
		peachTXT.Commit();
		strawberryTXT.Commit();
	}
	
	/// <summary>
	/// Tints whichever of part0 to part9 exist; setGreen restores white after a fruit and setRed
	/// marks a dirt hit.
	/// </summary>
	void setYellow()
	{
		for(int i=0;i<10;i++)
		{
			GameObject part=GameObject.Find("part"+i.ToString());
			if(part)
			{
				tk2dSprite partsr=(tk2dSprite)part.GetComponent("tk2dSprite");
				partsr.color=Color.yellow;
				partsr.Build();
			}
		}
	}
	
	void setGreen()
	{
		for(int i=0;i<10;i++)
		{
			GameObject part=GameObject.Find("part"+i.ToString());
			if(part)
			{
				tk2dSprite partsr=(tk2dSprite)part.GetComponent("tk2dSprite");
				partsr.color=Color.white;
				partsr.Build();
			}
		}
	}
	
	void setRed()
	{
		for(int i=0;i<10;i++)
		{
			GameObject part=GameObject.Find("part"+i.ToString());
			if(part)
			{
				tk2dSprite partsr=(tk2dSprite)part.GetComponent("tk2dSprite");
				partsr.color=Color.red;
				partsr.Build();
			}
		}
	}
}
