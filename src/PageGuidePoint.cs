/*
 * Switches one page dot between a focused and an unfocused sprite. Size reports the focused
 * sprite's size, which PageGuide uses for dot spacing.
 */
using UnityEngine;

public class PageGuidePoint : MonoBehaviour
{
    [SerializeField] UISprite focusPageSprite;
    [SerializeField] UISprite unFocusPageSprite;
    public Vector2 Size
    {
        get
        {
            return this.focusPageSprite.localSize;
        }
    }
    /// <summary>
    /// Exactly one of the two sprites ends up active: the focused one when isFocus is true,
    /// otherwise the unfocused one.
    /// </summary>
    public void SetFocus(bool isFocus, bool anim = true)
    {
        if (anim == false)
        {
            if (isFocus)
            {
                focusPageSprite.gameObject.SetActive(true);
                unFocusPageSprite.gameObject.SetActive(false);
            }
            else
            {
                focusPageSprite.gameObject.SetActive(false);
                unFocusPageSprite.gameObject.SetActive(true);
            }
        }
        else
        {
            if (isFocus)
            {
                focusPageSprite.gameObject.SetActive(true);
                unFocusPageSprite.gameObject.SetActive(false);
            }
            else
            {
                focusPageSprite.gameObject.SetActive(false);
                unFocusPageSprite.gameObject.SetActive(true);
            }
        }
    }
}
