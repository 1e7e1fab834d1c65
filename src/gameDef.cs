/*
 * Sets up each level: it resets the shared fail flag, the fruit combo records and the rotation
 * flag, builds a checkerboard of tiles with random objects on some of them, and places the left,
 * right and pause controls near the screen corners. fruitAI and headAI read and change the statics
 * set here during play.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class gameDef : MonoBehaviour
{
	public int screenHeight=Screen.height;
	
	/// <summary>
	/// Tiles per side; 14 gives a grid of 196 tiles.
	/// </summary>
	public int colCub=14;
	private GameObject head;
	
	/// <summary>
	/// Checked before scheduling a failure, so a level fails once; cleared in Start for each level.
	/// </summary>
	public static bool bLevelFailed;
	
	//shuffle
	public static ArrayList objArray=null;
	public static string[] arr;
	
	void Start ()
	{
		HOTween.Init(true, true, true);
		bLevelFailed=false;
		UIControl.canRotate=true;
		fruitAI.appleXrate=1;
		fruitAI.pearXrate=1;
		fruitAI.peachXrate=1;
		fruitAI.strawberryXrate=1;
		fruitAI.currentType="none";
		
		head=GameObject.Find("part0");
		
		objArray = new ArrayList();
		objArray.Add("apple");
		objArray.Add("bush");
		objArray.Add("dirt");
		objArray.Add("peach");
		objArray.Add("pear");
		objArray.Add("stone1");
		objArray.Add("stone2");
		objArray.Add("strawberry");
		objArray.Add("spider");
		objArray.Add("none");
		objArray.Add("none");
		objArray.Add("none");
		objArray.Add("none");
		objArray.Add("none");
		objArray.Add("none");
		objArray.Add("none");
		objArray.Add("none");
		objArray.Add("none");
		objArray.Add("none");
		objArray.Add("none");
		objArray.Add("none");
		
		// Count and contents of arr must match objArray because createField indexes arr by
		// objArray.Count.
		arr = objArray.ToArray( typeof( string ) ) as string[];
		
		createField();
		
		// Puts each control at 10% or 90% of the screen's width and height while keeping its own z
		// depth.
		Vector3 leftPos=Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.1f, Screen.height*0.1f, 0));
		GameObject left=GameObject.Find("left");
		leftPos.z=left.transform.position.z;
		left.transform.position=leftPos;
		
		Vector3 rightPos=Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.9f, Screen.height*0.1f, 0));
		GameObject right=GameObject.Find("right");
		rightPos.z=right.transform.position.z;
		right.transform.position=rightPos;
		
		Vector3 pausePos=Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.9f, Screen.height*0.9f, 0));
		GameObject pause=GameObject.Find("pause");
		pausePos.z=pause.transform.position.z;
		pause.transform.position=pausePos;
	}
	
	void createField()
	{
		bool blackTile = true;
		for (int i=0; i<colCub; i++)
		{
			// The extra toggle per column makes each column start on the other colour, since a
			// column of 14 is even: column 0 starts black, column 1 white.
			blackTile=!blackTile;
			for (int j=0; j<colCub; j++)
			{
				blackTile=!blackTile;
				GameObject cube;
				if(!blackTile)
				{
					cube= (GameObject)Instantiate(Resources.Load("white"));
					cube.tag = "black";
				}
				else
				{
					cube= (GameObject)Instantiate(Resources.Load("black"));
					cube.tag = "black";
				}
				// Tiles sit 0.6 apart, from x -4.5 to 3.3 and y 2.4 down to -5.4.
				cube.transform.position=new Vector3(-3.3f+i*0.6f-1.2f, 2.4f-j*0.6f, -0.19f);
				cube.transform.parent=transform;
				cube.AddComponent("blackAI");
				blackAI bl=(blackAI)cube.GetComponent("blackAI");
				
				// No object is placed within 2 units of the head.
				bool farFromHead=true;
				float dis=Vector3.Distance(head.transform.position, cube.transform.position);
				if(dis<2)farFromHead=false;
				// The int Range excludes its maximum, so indexes 0 to 19 are drawn; each named
				// object has a 1 in 20 chance and an empty tile 11 in 20.
				int r=Random.Range(0, objArray.Count-1);
				string nam=arr[r];
				if((nam !="none") && farFromHead)
				{
					GameObject child = (GameObject)Instantiate(Resources.Load(nam));
					Vector3 posit=cube.transform.position;
					posit.z=child.transform.position.z;
					child.transform.position=posit;
					child.transform.parent=cube.transform;
					child.tag="obj";
					bl.hasChild=true;
				}
			}
		}
	}
}
