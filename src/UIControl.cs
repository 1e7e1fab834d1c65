/*
 * Turns the snake a quarter turn when the left or right button is pressed, and keeps the shared
 * direction counter numPos that blackAI reads. Halfway through the snake's turn, every
 * "obj"-tagged object is turned 90 degrees the same way. canRotate blocks a new turn, and
 * blackAI's tile moves, until the turn is over.
 */
using UnityEngine;

public class UIControl : MonoBehaviour {
	
	public static float rY = 0.2f;
	public static float rX;
	
	private tk2dButton button;
	public bool bRight;
	GameObject snake;
	partAI pr;
	/// <summary>
	/// Direction 1 to 4, wrapping; right press 4 gives 1, left press 1 gives 4.
	/// </summary>
	public static int numPos = 1;
	
	public static bool canRotate = true;
	
	// Use this for initialization
	void Start () {
		snake = GameObject.Find("part0");
		pr = (partAI)snake.GetComponent("partAI");
		
		if (gameObject.name == "right") {
			bRight = true;
		}
		else {
			bRight = false;
		}
		numPos = 1;
		button = (tk2dButton)gameObject.GetComponent("tk2dButton");
		if (button != null)
		{
			button.ButtonDownEvent += onMove;
		}
	}
	
	void onMove (tk2dButton source) {
		int flag = 0;
		if (bRight == true && canRotate == true && pr.canStart == true && gameDef.bLevelFailed == false) {
			
			flag = 1;
			// A z of 0.25 in iTween.RotateBy is a quarter turn, so −90 degrees over 0.15 s.
			iTween.RotateBy(snake,iTween.Hash("z",-0.25f,"time",0.15f,"easetype","linear"));
			numPos++;
			if (numPos > 4) {
				numPos = 1;
			}
			
			// 0.075 s is half the turn time, so the objects snap 90 degrees in the middle of the
			// snake's turn.
			Invoke ("rotateObjLeft",0.075f);
			
		}
		else {
			if (canRotate == true  && pr.canStart == true && gameDef.bLevelFailed == false) {
				flag = 1;
				iTween.RotateBy(snake,iTween.Hash("z",0.25f,"time",0.15f,"easetype","linear"));
				numPos--;
				if (numPos < 1) {
					numPos = 4;
				}
				
				Invoke ("rotateObjRight",0.075f);
			}
		}
		if (canRotate == true && flag == 1) {
			canRotate = false;
			// 0.17 s is just longer than the 0.15 s tween, so turns cannot overlap.
			Invoke("onCanRotate",0.17f);
		}
		
	}
	
	void rotateObjRight () {
		GameObject[] objArray = GameObject.FindGameObjectsWithTag("obj");
		foreach (GameObject ggm in objArray) {
			if (ggm) {
				Vector3 tem = ggm.transform.eulerAngles;
				tem.z = tem.z + 90;
				ggm.transform.eulerAngles = tem;
			}
		}
	}
	
	void rotateObjLeft () {
		GameObject[] objArray = GameObject.FindGameObjectsWithTag("obj");
		foreach (GameObject ggm in objArray) {
			if (ggm) {
				Vector3 tem = ggm.transform.eulerAngles;
				tem.z = tem.z - 90;
				ggm.transform.eulerAngles = tem;
			}
		}
	}
	
	void onCanRotate () {
		canRotate = true;	
	}
}
