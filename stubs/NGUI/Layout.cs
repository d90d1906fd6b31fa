// Stand-in for NGUI's UIGrid (cells in rows) and UICenterOnChild (centring without a scroll panel; onFinished a frame later, as a spring ends).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public int maxPerLine;
	public float cellWidth = 200, cellHeight = 200;

	void Start() { Reposition(); }
	public void CallStart() { Start(); }

	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
			t.localPosition = new Vector3(x * cellWidth, -y * cellHeight, t.localPosition.z);
			i++;
		}
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnFinished();
	public float springStrength = 8f;
	public OnFinished onFinished;
	public GameObject centeredObject { get; private set; }
	bool moving;

	void Start() { Recenter(); }
	public void CallStart() { Start(); }

	void Update()
	{
		if (!moving) return;
		moving = false;
		if (onFinished != null) onFinished();
	}

	public void Recenter()
	{
		GameObject c = centeredObject;
		if (c == null || !c.activeSelf || c.transform.parent != transform)
		{
			c = null;
			foreach (Transform t in transform)
			{
				if (t.gameObject.activeSelf) { c = t.gameObject; break; }
			}
		}
		if (c == null) centeredObject = null;
		else CenterOn(c.transform);
	}

	/// <summary>
	/// Nothing moves in this stub. It only records the target and fires onFinished on the next
	/// Update, whereas NGUI springs the scroll panel to centre it.
	/// </summary>
	public void CenterOn(Transform target)
	{
		centeredObject = target.gameObject;
		moving = true;
	}
}
