/*
 * Recycles a ground tile as the snake moves: every fourth frame, when no turn is running, it
 * checks how far the snake is ahead along the current direction. If the snake is more than deltaX
 * ahead, the tile jumps forward by one whole strip. It then drops the fruit it was carrying and
 * may spawn a new one turned to face the current direction.
 */
using UnityEngine;

public class blackAI : MonoBehaviour {
	
	GameObject snake;
	/// <summary>
	/// Distance the snake must be ahead before the tile moves.
	/// </summary>
	public static float deltaX = 4.2f;
	/// <summary>
	/// colCub times 0.6 gives the jump size: 14 × 0.6 = 8.4 units.
	/// </summary>
	public static int colCub = 14;
	float disY;
	float disX;
	// Use this for initialization
	void Start () {
		snake = GameObject.Find("part0");
	}
	
	public bool hasChild;
	int d;
	// Update is called once per frame
	void Update () {
		// Runs only on frames where d is 0, that is one frame in four, and never while UIControl
		// is turning the snake.
		if (UIControl.canRotate == true && d == 0) {
			onUpdatePosition(UIControl.numPos);
		}
		d++;
		if (d > 3) {
			d = 0;
		}
	}
	
	public void onUpdatePosition (int num) {
		if (snake) {
			// Direction 1 follows +y, 3 follows −y, 2 follows +x, and any other value follows −x.
			if (num == 1) {
				disY = snake.transform.position.y - gameObject.transform.position.y;
				// For example, with the snake at y 10 and the tile at y 5, the gap 5 is more than
				// 4.2, so the tile moves to 13.4.
				if (disY > deltaX) {
					Vector3 pos = gameObject.transform.position;
					pos.y = pos.y + colCub * 0.6f;
					gameObject.transform.position = pos;
					// hasChild keeps the tile from destroying a child that addFruit did not spawn.
					if (gameObject.transform.childCount > 0 && hasChild == true) {
						Destroy (transform.GetChild(0).gameObject);
						hasChild = false;
					}
					addFruit(num);
				}
			}
			else {
				if (num == 3) {
					disY = snake.transform.position.y - gameObject.transform.position.y;
					if (disY < -deltaX) {
						Vector3 pos = gameObject.transform.position;
						pos.y = pos.y - colCub * 0.6f;
						gameObject.transform.position = pos;
						if (gameObject.transform.childCount > 0 && hasChild == true) {
							Destroy (transform.GetChild(0).gameObject);
							hasChild = false;
						}
						addFruit(num);
					}
				}
				else {
					if (num == 2) {
						disX = snake.transform.position.x - gameObject.transform.position.x;
						if (disX > deltaX) {
							Vector3 pos = gameObject.transform.position;
							pos.x = pos.x + colCub * 0.6f;
							gameObject.transform.position = pos;
							if (gameObject.transform.childCount > 0 && hasChild == true) {
						Destroy (transform.GetChild(0).gameObject);
						hasChild = false;
					}
							addFruit(num);
						}
					}
					else {
						disX = snake.transform.position.x - gameObject.transform.position.x;
						if (disX < -deltaX) {
							Vector3 pos = gameObject.transform.position;
							pos.x = pos.x - colCub * 0.6f;
							gameObject.transform.position = pos;
							if (gameObject.transform.childCount > 0 && hasChild == true) {
						Destroy (transform.GetChild(0).gameObject);
						hasChild = false;
					}
							addFruit(num);
						}
					}
				}
			}
		}
	}
	
	void addFruit (int nm) {
		// The index is from 0 to objArray.Count − 2, and it selects the name from gameDef.arr.
		int rnd = Random.Range(0,gameDef.objArray.Count - 1);
		string str = gameDef.arr[rnd];
			
					// A "none" entry spawns nothing and leaves hasChild false.
					if (str != "none") {
						
						GameObject wll = (GameObject)Instantiate(Resources.Load(str));
				
						Vector3 pos = gameObject.transform.position;
						// Keeps the prefab's own depth and puts it at the tile's x and y, as a
						// child so it moves with the tile.
						pos.z = wll.transform.position.z;
						wll.transform.position = pos;
						wll.transform.parent = gameObject.transform;
				
						hasChild = true;
						// Directions 1, 2, 3 and 4 turn the fruit to 0, 270, 180 and 90 degrees so
						// it faces the same way as the snake.
						if (nm == 1) {
							wll.transform.eulerAngles = new Vector3(0,0,0);
						}
						if (nm == 2) {
							wll.transform.eulerAngles = new Vector3(0,0,270);
						}
						if (nm == 3) {
							wll.transform.eulerAngles = new Vector3(0,0,180);
						}
						if (nm == 4) {
							wll.transform.eulerAngles = new Vector3(0,0,90);
						}
					}
	}
}
