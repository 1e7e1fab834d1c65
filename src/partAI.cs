using UnityEngine;

/// <summary>
/// One part of the snake, part0 to part8. Nothing moves until headAI sets canStart at the end of the
/// countdown. part0 runs along the heading UIControl.numPos; every other part follows the part
/// before it at the spacing it starts with.
/// </summary>
public class partAI : MonoBehaviour {
	
	public bool canStart;
	/// <summary>
	/// World units a second; fruitAI raises it per fruit and sets it back to 1 on dirt.
	/// </summary>
	public static float speed = 1;
	GameObject ahead;
	float spacing;
	
	// Use this for initialization
	void Start () {
		int n = int.Parse(gameObject.name.Substring(4));
		if (n > 0) {
			ahead = GameObject.Find("part" + (n - 1).ToString());
			spacing = Vector3.Distance(ahead.transform.position, transform.position);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (canStart == false) {
			return;
		}
		Vector3 pos = transform.position;
		if (ahead == null) {
			// The heading as blackAI reads it: 1 is +y, 2 is +x, 3 is -y and 4 is -x.
			float step = speed * Time.deltaTime;
			if (UIControl.numPos == 1) {
				pos.y = pos.y + step;
			}
			if (UIControl.numPos == 2) {
				pos.x = pos.x + step;
			}
			if (UIControl.numPos == 3) {
				pos.y = pos.y - step;
			}
			if (UIControl.numPos == 4) {
				pos.x = pos.x - step;
			}
			transform.position = pos;
		}
		else {
			// Pulled along behind the part ahead, back to the spacing whenever the gap grows.
			float dis = Vector3.Distance(ahead.transform.position, pos);
			if (dis > spacing) {
				transform.position = ahead.transform.position + (pos - ahead.transform.position) * (spacing / dis);
			}
		}
	}
}
