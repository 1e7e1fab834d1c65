/*
 * Runs the start countdown for the snake head, then drains the life bar once per second until it
 * empties. startTween pulses a counter object with iTween and calls itself again on completion,
 * adding one to the counter label each time. Once the label passes 3, it releases the body parts
 * and starts onHeals. The static fal stops the drain, and both this class and fruitAI set it.
 */
using UnityEngine;

public class headAI : MonoBehaviour
{
	public Vector3 startPosition;
	
	private GameObject cou;
	private GameObject life;
	
	private GameObject snake;
	
	/// <summary>
	/// Bar taken per second; each spider hit raises it by 0.01, while a fruit combo above 10 and
	/// Start set it to 0.05. At 0.05 a full bar of 1 lasts about 20 seconds.
	/// </summary>
	public static float damageHeals=0.05f;
	
	private GameObject go;
	void Start()
	{
		go=GameObject.Find("music");
		snake=GameObject.Find("part0");
		// Statics outlive a scene, so fal is cleared here for each level.
		fal=false;
		life=GameObject.Find("life");
		
		cou = (GameObject)Instantiate(Resources.Load("counter"));
		startTween();
		
		damageHeals=0.05f;
	}
	
	/// <summary>
	/// Makes a wave down the body: part n grows to 1.2 after n seconds and shrinks back half a
	/// second later.
	/// </summary>
	void scaleSnake()
	{
		for(int n=0;n<9;n++)
		{
			GameObject snake2=GameObject.Find("part"+n.ToString());
			if(snake2)
			{
				iTween.ScaleTo(snake2, iTween.Hash("scale", new Vector3(1.2f,1.2f,1.2f), "time", 0.5f, "easetype", "linear", "delay", n));
				iTween.ScaleTo(snake2, iTween.Hash("scale", new Vector3(1f,1f,1f), "time", 0.5f, "easetype", "linear", "delay", n+0.5f));
			}
		}
	}
	
	void startTween()
	{
		// Resets the scale to 1 so each pulse grows from the same size.
		cou.transform.localScale=new Vector3(1f, 1f, 1f);
		GameObject txt= GameObject.Find("txtCounter");
		tk2dTextMesh te=(tk2dTextMesh)txt.GetComponent("tk2dTextMesh");
		int val=int.Parse(te.text);
		val++;
		te.text=val.ToString();
		te.Commit();
		// Example: a label starting at "0" shows 1, 2 and 3 with a one-second pulse each, and the
		// call that reaches 4 starts the game.
		if(val>3 && cou!=null)
		{
			Destroy(cou);
			cou=null;
			
			// part0 to part8 must all exist and carry a partAI component.
			for(int i=0;i<9;i++)
			{
				GameObject part=GameObject.Find("part"+i.ToString());
				partAI partai=(partAI)part.GetComponent("partAI");
				partai.canStart=true;
			}
			onHeals();
		}
		else if(cou!=null)
		{
			iTween.ScaleTo(cou, iTween.Hash("scale", new Vector3(1.6f,1.6f,1.6f), "time", 1, "easetype", "linear", "oncomplete", "startTween", "oncompletetarget", gameObject));
		}	
	}
	void onHeals()
	{
		if(!fal)
		{
			// Reschedules itself before the change, so the drain repeats every second until fal is
			// true.
			Invoke("onHeals", 1);
			Vector3 sc=life.transform.localScale;
			sc.x-=damageHeals;
			if(sc.x<0)
			{
				fal=true;
				sc.x=0;
				if(!gameDef.bLevelFailed)Invoke("onLevelFailed", 1);
			}
			life.transform.localScale=sc;
		}
	}
	
	public static bool fal;
	/// <summary>
	/// Unlike the fruitAI version, only the head's partAI and headAI are removed, and the panel
	/// slides 3.3 units down.
	/// </summary>
	void onLevelFailed()
	{
		gameDef.bLevelFailed=true;
		
		MusicAI mi=(MusicAI)go.GetComponent("MusicAI");
		mi.onPlayFail();
		Debug.Log("failed");
		
		GameObject levelFailed = (GameObject)Instantiate(Resources.Load("levelFailed"));
		GameObject g=GameObject.Find("Main Camera");
		levelFailed.transform.position=g.transform.position;
		levelFailed.transform.parent=g.transform;
		levelFailed.transform.rotation=g.transform.rotation;
		Vector3 posit=levelFailed.transform.localPosition;
		posit.y-=3.3f;
		posit.z=5;
		iTween.MoveTo(levelFailed, iTween.Hash("position", posit, "time", 2, "easetype", "easeOutBounce", "islocal", true));
		
		partAI par2=(partAI)snake.GetComponent("partAI");
		Destroy(par2);
		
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
		
		headAI par3=(headAI)snake.GetComponent("headAI");
		Destroy(par3);
	}
	
	/// <summary>
	/// Passes UIControl.numPos to every object tagged "black", which includes each tile createField
	/// builds.
	/// </summary>
	void updateBlack()
	{
		GameObject[] blackObj=GameObject.FindGameObjectsWithTag("black");
		foreach(GameObject tile in blackObj)
		{
			blackAI tileai=(blackAI)tile.GetComponent("blackAI");
			tileai.onUpdatePosition(UIControl.numPos);
		}
	}
}
