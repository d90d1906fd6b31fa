/*
 * Gives an NGUI button a pressed look. On press it can shrink the object to 95% scale, paints
 * every child label and sprite in changeColor, strips label effects and hides the listed objects.
 * On release it restores what Awake recorded, so Awake must run before any OnPress.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonEffectBlackFunction : MonoBehaviour {
    public List<GameObject> pressHideSps;
    public bool resetColor = true;
    public bool sizeScale = true;
    public Color changeColor = new Color(0, 0, 0);
    List<UILabel> labels = new List<UILabel>();
    Dictionary<UILabel, Color> labelColors = new Dictionary<UILabel, Color>();
    Dictionary<UILabel, UILabel.Effect> labelEffects = new Dictionary<UILabel, UILabel.Effect>();
    List<UISprite> sprites = new List<UISprite>();
    Dictionary<UISprite, Color> spriteColors = new Dictionary<UISprite, Color>();

    void Awake() {
        // The button's own pressed tint becomes white and its hover tint matches its default, so
        // UIButton's tints don't compete with this script's coloring.
        if (resetColor) {
            UIButton button = this.gameObject.GetComponent<UIButton>();
            if (button != null) {
                button.pressed = new Color(1, 1, 1);
                button.hover = button.defaultColor;
            }
        }

        // Colors and effect styles are captured only once, here, so children added later are never
        // recolored or restored.
        var all_labels = this.GetComponentsInChildren<UILabel>();
        foreach (var label in all_labels) {
            labels.Add(label);
            labelColors[label] = label.color;
            labelEffects[label] = label.effectStyle;
        }

        var all_sprites = this.GetComponentsInChildren<UISprite>();
        foreach (var sp in all_sprites) {
            // The button's tweenTarget is skipped, which leaves its color to UIButton.
            if (this.GetComponent<UIButton>() != null && sp.gameObject == this.GetComponent<UIButton>().tweenTarget) {
                continue;
            }
            sprites.Add(sp);
            spriteColors[sp] = sp.color;
        }
    }

    void OnPress(bool press) {
        if (press) {
            if (sizeScale) {
                TweenSXYZ.Add(this.gameObject, 0.05f, 0.95f);
            }

            foreach (var label in labels) {
                label.color = changeColor;
                label.effectStyle = UILabel.Effect.None;
            }
            foreach (var sp in sprites) {
                sp.color = changeColor;
            }
            foreach (var go in pressHideSps) {
                go.SetActive(false);
            }
        } else {
            if (sizeScale) {
                TweenSXYZ.Add(this.gameObject, 0.05f, 1f);
            }

            // Restores the values saved in Awake, not the values present when the press began.
            foreach (var label in labels) {
                label.color = labelColors[label];
                label.effectStyle = labelEffects[label];
            }
            foreach (var sp in sprites) {
                sp.color = spriteColors[sp];
            }
            foreach (var go in pressHideSps) {
                go.SetActive(true);
            }
        }
    }

    void OnDragOut() {
    }

    void OnDragOver() {
    }
}
