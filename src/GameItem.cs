/*
 * A board piece is configured from a GameLevelItem and animates its colour flips. init either
 * hides and destroys the object when the level item is disabled, or keeps the "dir - N" children
 * whose N is listed in the level item, destroys the others, and then renames child sprites to
 * match the colour and the last selected scene. SetUpReverse swaps mColor between the two reverse
 * constants and chains squash-and-stretch tweens on sprite and spriteXie. The colour is re-applied
 * through InitColor partway through that chain.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameItem : MonoBehaviour
{
    /// <summary>
    /// SetUpReverse flips mColor only between these two values and leaves any other value
    /// unchanged. SetSprites uses the white offset only for reverseColor1 and the black offset for
    /// every other value.
    /// </summary>
    public const int reverseColor1 = 10;
    public const int reverseColor2 = 4;
    /// <summary>
    /// Maps reverseColor1 to white and reverseColor2 to black.
    /// </summary>
    public static Dictionary<int, Color> colors = new Dictionary<int, Color>()
    {
        {reverseColor1, new Color(1,1,1)},
        {reverseColor2, new Color(0,0,0)}
    };

    public UISprite sprite;

    /// <summary>
    /// spriteIndex = sceneGroup * 2 + colorOffset: scenes 1 and 2 give 2 (white) or 1 (black),
    /// other scenes 4 or 3; only the text before the first '-' in each child sprite name is kept.
    /// </summary>
    public GameObject spriteXie;

    /// <summary>
    /// SetSprites skips this object, so its sprite name is never rewritten. SetTip is the only
    /// method here that activates it.
    /// </summary>
    public GameObject spTip;

    [HideInInspector]
    public GameLevelItem levelitem;

    /// <summary>
    /// Each entry is expected to be named "dir - N" with a positive N, which SetDicGos uses as the
    /// direction key.
    /// </summary>
    public List<GameObject> spdirs;

    [HideInInspector]
    public Dictionary<int, GameObject> spDirections;

    public int mColor;

    void Start()
    {
    }

    void Update()
    {
    }

    public void init(GameLevelItem item)
    {
        levelitem = item;
        spDirections = new Dictionary<int, GameObject>();
        // Destroy takes effect only at the end of the frame, so SetActive(false) hides the object
        // at once. The return also skips SetDicGos and colour setup.
        if (!levelitem.mEnable)
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
            return;
        }

        // This must run before InitColor. DestroyImmediate removes the unused direction children
        // right away, so SetSprites no longer finds them to rename.
        SetDicGos();

        mColor = levelitem.mColor;
        InitColor();
    }

    public void SetDicGos()
    {
        foreach (GameObject spdir in spdirs)
        {
            int val = 0;
            // For example, "dir - 3" becomes "3" and parses to 3. A name that fails to parse
            // leaves val at 0 and is skipped. With a duplicate N, the later child overwrites the
            // earlier one, which is then neither activated nor destroyed.
            string name = spdir.name.Replace("dir - ", string.Empty);
            int.TryParse(name, out val);
            if (val > 0)
            {
                spDirections[val] = spdir;
            }
        }

        // DestroyImmediate does not change the dictionary, so enumerating its keys stays valid.
        // Removed entries still point at destroyed objects afterwards.
        foreach (int direction in spDirections.Keys)
        {
            if (levelitem.mDirections.Contains(direction))
            {
                spDirections[direction].SetActive(true);
            }
            else
            {
                DestroyImmediate(spDirections[direction]);
            }
        }
        
        if (sprite.GetComponent<AddShadowEffectFunction>() != null)
        {
            sprite.GetComponent<AddShadowEffectFunction>().Set();
        }
    }
    
    public const float squashTime = 0.04f;

    public void InitColor()
    {
        SetSprites();
    }

    /// <summary>
    /// Pass first as true to play only the scale tweens without shifting spriteXie.
    /// </summary>
    public void SetUpReverse(Vector2 _dir, bool first = false)
    {
        if (this.mColor == reverseColor1)
        {
            this.mColor = reverseColor2;
        }
        else if (this.mColor == reverseColor2)
        {
            this.mColor = reverseColor1;
        }

        // Each axis is reduced to its sign and y is negated. For example, _dir (-5, 3) gives dir
        // (-1, -1), and (0, 0) stays (0, 0).
        float x = _dir.x;
        if (x != 0)
        {
            x = _dir.x / Mathf.Abs(_dir.x);
        }

        float y = _dir.y;
        if (y != 0)
        {
            y = _dir.y / Mathf.Abs(_dir.y);
        }

        Vector2 dir = new Vector2(x, -y);
        // A zero direction plays a uniform shrink to 0.9, then recolours and scales back to 1
        // after 0.08 s.
        if (dir.x == 0 && dir.y == 0)
        {
            TweenSXY.Add(spriteXie.gameObject, 0.08f, 0.9f)
                .Then(() =>
                {
                    this.InitColor();
                    TweenSXY.Add(spriteXie.gameObject, 0.08f, 1f);
                });

            return;
        }

        // For a diagonal with equal signs, such as (1, 1), spriteXie narrows to 0.6 by 1.2 and
        // shifts 14 units along each axis.
        if (dir.x * dir.y > 0)
        {
            TweenSX.Add(spriteXie.gameObject, squashTime, 0.6f);
            TweenSY.Add(spriteXie.gameObject, squashTime, 1.2f);
            if (!first)
            {
                TweenX.Add(spriteXie.gameObject, squashTime, 14 * dir.x);
            }

            if (!first)
            {
                TweenY.Add(spriteXie.gameObject, squashTime, 14 * dir.y);
            }
        }
        else if (dir.x * dir.y < 0)
        {
            // For opposite signs, such as (1, -1), the axes swap: spriteXie becomes 1.2 wide by
            // 0.6 tall.
            TweenSY.Add(spriteXie.gameObject, squashTime, 0.6f);
            TweenSX.Add(spriteXie.gameObject, squashTime, 1.2f);
            if (!first)
            {
                TweenX.Add(spriteXie.gameObject, squashTime, 14 * dir.x);
            }

            if (!first)
            {
                TweenY.Add(spriteXie.gameObject, squashTime, 14 * dir.y);
            }
        }
        else
        {
            // For a straight direction, sprite itself is squashed along the moving axis while
            // spriteXie shifts 20 units.
            if (dir.x != 0)
            {
                TweenSX.Add(sprite.gameObject, squashTime, 0.6f);
                TweenSY.Add(sprite.gameObject, squashTime, 1.2f);
            } else if (dir.y != 0)
            {
                TweenSY.Add(sprite.gameObject, squashTime, 0.6f);
                TweenSX.Add(sprite.gameObject, squashTime, 1.2f);
            }
            if (!first)
            {
                TweenX.Add(spriteXie.gameObject, squashTime, 20 * dir.x);
            }

            if (!first)
            {
                TweenY.Add(spriteXie.gameObject, squashTime, 20 * dir.y);
            }
        }

        // The colour swap is shown only after the first squash of squashTime seconds, so the new icon
        // appears at peak deformation; later tweens restore scale 1 and position 0.
        TweenNull.Add(sprite.gameObject, squashTime).Then(() =>
        {
            this.InitColor();
            TweenSX.Add(sprite.gameObject, 0.08f, 1f);
            TweenSY.Add(sprite.gameObject, 0.08f, 1f);
            TweenSX.Add(spriteXie.gameObject, 0.08f, 1f);
            TweenSY.Add(spriteXie.gameObject, 0.08f, 1f);
            if (!first)
            {
                TweenX.Add(spriteXie.gameObject, 0.12f, 0);
            }

            if (!first)
            {
                TweenY.Add(spriteXie.gameObject, 0.12f, 0);
            }

            // After the 0.08 s return, a smaller overshoot is played in the opposite proportions
            // to 1.2 and 0.9.
            TweenNull.Add(sprite.gameObject, 0.08f).Then(() =>
            {
                if (dir.x * dir.y > 0)
                {
                    TweenSX.Add(spriteXie.gameObject, squashTime, 1.2f);
                    TweenSY.Add(spriteXie.gameObject, squashTime, 0.9f);
                }
                else if (dir.x * dir.y < 0)
                {

                    TweenSY.Add(spriteXie.gameObject, squashTime, 1.2f);
                    TweenSX.Add(spriteXie.gameObject, squashTime, 0.9f);
                }
                else
                {
                    if (dir.x != 0)
                    {
                        TweenSX.Add(sprite.gameObject, squashTime, 1.2f);
                        TweenSY.Add(sprite.gameObject, squashTime, 0.9f);
                    } else if (dir.y != 0)
                    {
                        TweenSY.Add(sprite.gameObject, squashTime, 1.2f);
                        TweenSX.Add(sprite.gameObject, squashTime, 0.9f);
                    }
                }

                // Once the overshoot has run for squashTime, every scale returns to 1.
                TweenNull.Add(sprite.gameObject, squashTime).Then(() => { 
                    TweenSX.Add(sprite.gameObject, 0.08f, 1f);
                    TweenSY.Add(sprite.gameObject, 0.08f, 1f);
                    TweenSX.Add(spriteXie.gameObject, 0.08f, 1f);
                    TweenSY.Add(spriteXie.gameObject, 0.08f, 1f);
                });
            });
        });
    }

    public void SetSprites()
    {
        int sceneGroup = 0;
        int colorOffset = 0;
        int spriteIndex = 0;

        if (mColor == reverseColor1)
        {
            colorOffset = 0; // 白色图标
        }
        else
        {

            colorOffset = -1; // 黑色图标
        }

        if (LevelSelectWindow.lastSceneId == 1 || LevelSelectWindow.lastSceneId == 2)
        {
            sceneGroup = 1;
        }
        else
        {
            sceneGroup = 2;
        }

        spriteIndex = sceneGroup * 2 + colorOffset;

        // Without the includeInactive flag, inactive children are not renamed. The object's own
        // UISprite is included.
        foreach (var spriteItem in GetComponentsInChildren<UISprite>())
        {
            if (spriteItem.gameObject == spTip)
            {
                continue;
            }

            // Only the text before the first '-' is kept. For example, with mColor 10 and
            // lastSceneId 3 the index is 4, so "block-2" becomes "block-4", and a name without '-'
            // such as "box" becomes "box-4".
            string[] spriteArr = spriteItem.spriteName.Split('-');
            spriteItem.spriteName = spriteArr[0] + "-" + spriteIndex;
        }
    }

    /// <summary>
    /// Only makes the tip visible. Its sprite name stays as set in the scene, because SetSprites
    /// skips it.
    /// </summary>
    public void SetTip()
    {
        spTip.SetActive(true);
    }
}
