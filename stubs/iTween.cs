// Stand-in for iTween: ScaleTo, MoveTo and RotateBy as a component on the target that, after its delay,
// takes the start value and moves it in a straight line to the target on scaled time, then sends
// oncomplete. Every easetype runs as linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	string kind;
	Hashtable args;
	float elapsed;
	bool begun;
	Vector3 from, to;

	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ScaleTo (GameObject target, Hashtable args) { Add(target, "scale", args); }
	public static void MoveTo (GameObject target, Hashtable args) { Add(target, "position", args); }
	/// <summary>z is in full turns.</summary>
	public static void RotateBy (GameObject target, Hashtable args) { Add(target, "z", args); }

	static void Add (GameObject target, string kind, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
	}

	float Number (string key) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0; }

	Vector3 Value {
		get {
			if (kind == "scale") return transform.localScale;
			if (kind == "z") return transform.eulerAngles;
			return Equals(args["islocal"], true) ? transform.localPosition : transform.position;
		}
		set {
			if (kind == "scale") transform.localScale = value;
			else if (kind == "z") transform.eulerAngles = value;
			else if (Equals(args["islocal"], true)) transform.localPosition = value;
			else transform.position = value;
		}
	}

	void Update () {
		elapsed += Time.deltaTime;
		float delay = Number("delay"), time = Number("time");
		if (elapsed < delay) return;
		if (!begun) {
			begun = true;
			from = Value;
			to = kind == "z" ? from + new Vector3(0, 0, Number("z") * 360) : (Vector3)args[kind];
		}
		float done = time > 0 ? Math.Min(1, (elapsed - delay) / time) : 1;
		Value = from + (to - from) * done;
		if (done < 1) return;
		Destroy(this);
		if (args.ContainsKey("oncomplete")) {
			GameObject target = (GameObject)args["oncompletetarget"] ?? gameObject;
			target.SendMessage((string)args["oncomplete"]);
		}
	}
}
