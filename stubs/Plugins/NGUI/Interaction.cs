// Stand-in for NGUI's input side (the kit can't be had from a registry). A click is the "OnClick"
// message that the kit's camera sends to the object under the finger; here the start's `tap`
// command sends it, and the components below answer it as in the kit.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The camera that draws and hit-tests the UI; mainCamera is the first enabled one.</summary>
public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> list = new List<UICamera>();
	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	public static Camera mainCamera
	{
		get
		{
			UICamera first = list.FirstOrDefault(c => c != null && c.enabled);
			return first != null ? first.GetComponent<Camera>() : null;
		}
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	/// <summary>
	/// Only the OnClick trigger ever sends here; NGUI's UIButtonMessage also answers hover, press,
	/// release and double-click, so in this stub a button set to any other trigger never sends its
	/// message.
	/// </summary>
	void OnClick() { if (trigger == Trigger.OnClick) Send(); }

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		if (includeChildren) receiver.BroadcastMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// This stub only holds the settings; NGUI's UIButtonScale tweens the target's scale on hover and
/// press, which never happens here.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;
}

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	/// <summary>
	/// Only onClick exists here, while NGUI's UIEventListener also offers hover, press, drag,
	/// select and other callbacks.
	/// </summary>
	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}
}

/// <summary>A text field: value as typed; changes run onChange, Submit runs onSubmit.</summary>
public class UIInput : MonoBehaviour
{
	public static UIInput current;
	public UILabel label;
	public int characterLimit;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	[SerializeField] protected string mValue = string.Empty;

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? string.Empty;
			if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = value;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}

	public void Submit()
	{
		current = this;
		EventDelegate.Execute(onSubmit);
		current = null;
	}
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}

public class UISlider : UIProgressBar { }
public class UIScrollBar : UIProgressBar { }

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			// This stub has no UIPopupList.current and sets nothing around onChange, unlike NGUI,
			// which points current at the list while the delegates run.
			EventDelegate.Execute(onChange);
		}
	}
}

/// <summary>Dragging an item: the drag messages move it, and the start and end hooks are virtual.</summary>
public class UIDragDropItem : MonoBehaviour
{
	protected virtual void OnDragStart() { OnDragDropStart(); }
	protected virtual void OnDrag(Vector2 delta) { transform.localPosition += (Vector3)delta; }
	protected virtual void OnDragEnd() { OnDragDropEnd(); }
	protected virtual void OnDragDropStart() { }
	protected virtual void OnDragDropEnd() { }
}

/// <summary>
/// ResetPosition here just zeroes the transform's local position; NGUI's UIScrollView instead moves
/// its content by the content's bounds and the panel's clipping.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	/// <summary>Back to the top left of the content.</summary>
	public void ResetPosition() { transform.localPosition = Vector3.zero; }
}

/// <summary>
/// This stub only holds the reference; NGUI's UIDragScrollView forwards drags and presses to that
/// scroll view.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

/// <summary>Lays the children out in cells, maxPerLine a line.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;
	public OnReposition onReposition;

	protected virtual void Start() { Reposition(); }

	protected virtual void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public List<Transform> GetChildList()
	{
		var children = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeSelf) children.Add(t);
		if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return children;
	}

	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform t in GetChildList())
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (onReposition != null) onReposition();
	}
}
