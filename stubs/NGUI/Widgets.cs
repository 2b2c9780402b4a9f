// Stand-in for the NGUI kit: widgets (labels and sprites with a colour) and buttons, written from
// what the game's scripts call.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
}

/// <summary>
/// A press runs its onClick handlers; a disabled button takes no press.
/// </summary>
public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

/// <summary>
/// Calls a method of the target by name, public or private, as the engine sends its messages.
/// </summary>
public class EventDelegate {
	readonly MonoBehaviour target;
	readonly string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute() {
		Host.Send(target, methodName);
	}

	public static void Execute(List<EventDelegate> list) {
		foreach (EventDelegate d in list.ToArray()) {
			d.Execute();
		}
	}
}
