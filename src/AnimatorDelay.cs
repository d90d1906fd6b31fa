/*
 * Keeps the Animator switched off until delay seconds have passed, then enables it and disables
 * itself.
 */
using UnityEngine;

public class AnimatorDelay : MonoBehaviour {
	float _t = 0f;
	Animator anim;
	public float delay;
	
	void Start() {
		anim = this.GetComponent<Animator>();
		anim.enabled = false;
	}
	
	void Update() {
		_t += Time.deltaTime;
		if (_t >= delay) {
			anim.enabled = true;
			this.enabled = false;
		}
	}
}
