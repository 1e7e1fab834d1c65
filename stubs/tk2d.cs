// Stand-ins for 2D Toolkit (tk2d): a text mesh, a sprite, a sprite animator and a button, holding what
// the game sets and reads. Nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public void Commit () { }
}

public class tk2dSprite : MonoBehaviour {
	public Color color = Color.white;
	public int spriteId;
	public void SetSprite (int newSpriteId) { spriteId = newSpriteId; }
	public void Build () { }
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public string playing;
	public void Play (string clipName) { playing = clipName; }
}

public class tk2dButton : MonoBehaviour {
	public delegate void ButtonHandlerDelegate (tk2dButton source);
	public event ButtonHandlerDelegate ButtonDownEvent;
	public string buttonDownSprite, buttonPressedSprite, buttonUpSprite;
	/// <summary>Sent to targetObject, or to this object when there is none, on each press.</summary>
	public string messageName = "";
	public GameObject targetObject;

	public void UpdateSpriteIds () { }

	/// <summary>A press, as a tap on the button makes it.</summary>
	public void Press () {
		if (ButtonDownEvent != null) ButtonDownEvent(this);
		if (messageName != "") (targetObject ? targetObject : gameObject).SendMessage(messageName);
	}
}
