// Stand-in for NGUI's widgets and root (UIRect, UIWidget, UISprite, UILabel, UITexture, UIPanel, UIAtlas, UIRoot, NGUITools): state only, no drawing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }
	public class AnchorPoint { public Transform target; }
	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;
	public AnchorPoint leftAnchor = new AnchorPoint(), rightAnchor = new AnchorPoint(), topAnchor = new AnchorPoint(), bottomAnchor = new AnchorPoint();
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth, width = 100, height = 100;
	public bool autoResizeBoxCollider;
	public Vector2 localSize { get { return new Vector2(width, height); } }
	public override float alpha { get { return color.a; } set { color.a = value; } }

	public void SetRect(float x, float y, float w, float h)
	{
		width = Mathf.RoundToInt(w);
		height = Mathf.RoundToInt(h);
		transform.localPosition = new Vector3(x + w * 0.5f, y + h * 0.5f, transform.localPosition.z);
	}

	public void ResizeCollider()
	{
		BoxCollider2D box = GetComponent<BoxCollider2D>();
		if (box != null)
		{
			box.size = localSize;
			box.offset = Vector2.zero;
		}
	}

	/// <summary>
	/// Empty in this stub; NGUI recomputes anchored edges here, so stubbed widgets keep their
	/// current position and size.
	/// </summary>
	public void ResetAndUpdateAnchors() { }
}

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas;
	public float fillAmount = 1;
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public string text = "";
	public Effect effectStyle;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : UIRect
{
	public int depth;
	[SerializeField] float mAlpha = 1;
	public override float alpha { get { return mAlpha; } set { mAlpha = value; } }
}

public class UIAtlas : Object { }

public class UIRoot : MonoBehaviour
{
	public int manualWidth = 640, manualHeight = 1136;
	public bool fitWidth, fitHeight;

	public int activeHeight
	{
		get
		{
			Vector2 s = NGUITools.screenSize;
			float aspect = s.x / s.y;
			if (fitWidth && (!fitHeight || aspect < (float)manualWidth / manualHeight)) return Mathf.RoundToInt(manualWidth / aspect);
			return manualHeight;
		}
	}
}

public static class NGUITools
{
	public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } }

	public static void DestroyChildren(Transform t)
	{
		while (t.childCount != 0)
		{
			Transform child = t.GetChild(0);
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}
}
