/*
 * Builds a drop shadow for an NGUI widget by cloning its whole GameObject as a child and then
 * recoloring and re-atlasing the clone's sprites. Set can be run from the context menu and
 * rebuilds the shadow each time.
 */
using UnityEngine;

public class AddShadowEffectFunction : MonoBehaviour {
	
	public UIAtlas shadowAtlas;
	
	GameObject shadow;
	public bool shadowEffect = true;
	public Vector2 effectDistance = new Vector2(0f, -8);
	public Color effectColor = new Color(1f, 0f ,0f);
	
	void Start() {
		
	}

	void Update() {
		
	}
	
	[ContextMenu("Set")]
	public void Set() {
		if (shadow != null) {
			// Removed at once, so the copy below does not clone the old shadow (also in edit mode).
			DestroyImmediate(shadow);
		}
		
		if (shadowEffect) {
			shadow = GameObject.Instantiate(this.gameObject, this.transform);
			shadow.GetComponent<AddShadowEffectFunction>().enabled = false;
			shadow.transform.localPosition = effectDistance;
			shadow.transform.localRotation = Quaternion.Euler(Vector3.zero);
			var sprites = shadow.GetComponentsInChildren<UISprite>();
			foreach (var s in sprites) {
				s.atlas = shadowAtlas;
				s.color = effectColor;
				// One depth lower, so each shadow sprite draws behind the sprite it copies: depth
				// 5 becomes 4.
				s.depth -= 1;
			}
		}
	}
	
}
