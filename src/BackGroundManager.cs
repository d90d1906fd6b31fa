/*
 * Drives the animated backdrop for the current scene, whose ids run 1 to 4. SetScene stores the
 * id, swaps the water material, crossfades the foreground objects, tints the two number labels and
 * plays the scene's music. Other methods blur and unblur the camera image, and slide and fade a
 * number split across the two labels. Foreground animations fire on a click, or on their own after
 * 8 to 10 seconds without one. Every foreground lookup uses sceneId - 1, so it expects SetScene to
 * have set an id of 1 or more.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackGroundManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake to the latest instance; other code reaches the manager through this field.
    /// </summary>
    public static BackGroundManager Instance;

    public Camera backCamera;
    public UnityStandardAssets.ImageEffects.Blur blur;

    public UILabel labelNum1;
    public UILabel labelNum2;
    /// <summary>
    /// Alpha the number labels fade up to in ShowNumber and ChangeNumber; HideNumber fades them to
    /// 0.
    /// </summary>
    float labelAlpha = 0.4f;

    public UITexture texBack;
    public UITexture texBackGround;
    public UITexture texBackGround2;

    public List<Material> backmats;          //  放置在各层的后景图
    public LowPolyWater backPoly;                // 动态背景，包含低模水面和点击效果动画

    public List<GameObject> frontTexs;      // 放置在背景图后的前景图
    public GameObject clickAnim;            // 点击动画

    /// <summary>
    /// Starts at 0, so the first SetScene call with any id from 1 to 4 gets past the same-scene
    /// check.
    /// </summary>
    int sceneId;
    Color mColor = GameConstance.sceneColors[1];

	//背景音乐
	Dictionary<int, string> sceneBGM = new Dictionary<int, string>
	{
		{1, GameBGMS.Ocean},
		{2, GameBGMS.Forest},
		{3, GameBGMS.Flower},
		{4, GameBGMS.Moon},
	};
    private float posy;
    /// <summary>
    /// Labels rise by this many units from posy - 30 to posy over timePos seconds, while fading
    /// over timeAlpha seconds.
    /// </summary>
    private float posyChange = 30;
    private float timePos = 0.15f;
    private float timeAlpha = 0.2f;

    /// <summary>
    /// Blur level reached by InBlur; blurSpread is the spread at that level, so halfway (n = 2.5)
    /// the spread is 2.5 * 0.2 / 5 = 0.1.
    /// </summary>
    public float blurIterations = 5;
    public float blurSpread = 0.2f;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
        blur.enabled = true;

        #region 适配背景图前景图
        foreach (var f in frontTexs)
        {
            // Scale is the screen width over 640, so a screen 1280 units wide gives scale 2 on
            // every axis.
            float newScale = uiTools.getScreenWidth() / 640.0f;
            f.transform.localScale = new Vector3(newScale, newScale, newScale);
        }

        #endregion

        // Resting height of the labels, the end point of every rise and the base of every drop.
        posy = labelNum1.transform.localPosition.y;

        uiTools.setOnClick(clickAnim, delegate() {
            FrontPlayChange();
        });
    }
	
	void Update () {
        PlayRandomUpdate();
    }

    public void SetScene(int sid)
    {
        // Returning early on the same id keeps the tweens and music from restarting.
        if (this.sceneId == sid)
        {
            return;
        }
        this.sceneId = sid;
        mColor = GameConstance.sceneColors[sceneId];

        UpdateTex();
        labelNum1.color = GameConstance.sceneBackgroundLabelColors[sceneId];
        labelNum2.color = GameConstance.sceneBackgroundLabelColors[sceneId];
        soundManager.playBGM(sceneBGM[sceneId]);
    }

    public void UpdateTex()
    {
        // Scene ids are 1-based, so scene 2 uses backmats[1] and frontTexs[1].
        backPoly.material = backmats[sceneId - 1];

        foreach (var t in frontTexs)
        {
            // Each other foreground fades to alpha 0 in 0.2 s and is deactivated only once its
            // fade ends.
            if (t != frontTexs[sceneId - 1])
            {
                TweenA.Add(t, 0.2f, 0).Then(delegate ()
                {
                    t.SetActive(false);
                });
            }
        }

        // Activated before its tween so the fade from 0 to 1 is visible.
        frontTexs[sceneId - 1].SetActive(true);
        TweenA.Add(frontTexs[sceneId - 1], 0.2f, 1).From(0);
    }

    public void InBlur()
    {
        blur.enabled = true;
        // Zeroed first so the tween ramps from an unblurred image.
        blur.iterations = 0;
        blur.blurSpread = 0;

        TweenUpdate.Add(this.gameObject, 0.2f, blurIterations).From(0).UpdateCallback =
        delegate(float n) {
            blur.iterations = (int)n;
            // Spread grows in step with n, while iterations are truncated to whole numbers.
            blur.blurSpread = n * blurSpread / blurIterations;
        };
    }

    public void OutBlur()
    {
        TweenUpdate t = TweenUpdate.Add(this.gameObject, 0.2f, 0).From(blurIterations);
        t.UpdateCallback = delegate (float n)
        {
            blur.blurSpread = n * blurSpread / blurIterations;
            blur.iterations = (int)n;
        };
        t.OnComplete += delegate ()
        {
            // Disabled only after the fade reaches 0, so the blur stays visible while it eases
            // out.
            blur.enabled = false;
        };
    }

    public void ShowNumber(int num)
    {
        // Splits into tens and units: 37 shows "3" and "7", and 123 shows "12" and "3".
        int n1 = num / 10;
        int n2 = num % 10;
        labelNum1.text = n1.ToString();
        labelNum2.text = n2.ToString();

        TweenY.Add(labelNum1.gameObject, timePos, posy).From(posy - posyChange);
        TweenA.Add(labelNum1.gameObject, timeAlpha, labelAlpha).From(0);

        TweenY.Add(labelNum2.gameObject, timePos, posy).From(posy - posyChange);
        TweenA.Add(labelNum2.gameObject, timeAlpha, labelAlpha).From(0);
    }

    public void HideNumber()
    {
        TweenY.Add(labelNum1.gameObject, timePos, posy - posyChange);
        TweenA.Add(labelNum1.gameObject, timeAlpha, 0);

        TweenY.Add(labelNum2.gameObject, timePos, posy - posyChange);
        // Text is cleared only when the second label's fade ends, after both labels have faded
        // out.
        TweenA.Add(labelNum2.gameObject, timeAlpha, 0).Then(delegate() {
            labelNum1.text = string.Empty;
            labelNum2.text = string.Empty;
        });
    }

    public void ChangeNumber(int num)
    {
        int n1 = num / 10;
        int n2 = num % 10;
        // Each label drops and fades, takes its new digit while invisible, then rises back. The
        // second label starts timePos (0.15 s) later, so the digits change one after the other.
        TweenY.Add(labelNum1.gameObject, timePos, posy- posyChange);
        TweenA.Add(labelNum1.gameObject, timeAlpha, 0).Then(delegate(){
            labelNum1.text = n1.ToString();
            TweenY.Add(labelNum1.gameObject, timePos, posy).From(posy - posyChange);
            TweenA.Add(labelNum1.gameObject, timeAlpha, labelAlpha).From(0);
        });
        TweenY.Add(labelNum2.gameObject, timePos, posy - posyChange).Delay(timePos);
        TweenA.Add(labelNum2.gameObject, timeAlpha, 0).Delay(timePos).Then(delegate () {
            labelNum2.text = n2.ToString();
            TweenY.Add(labelNum2.gameObject, timePos, posy ).From(posy - posyChange);
            TweenA.Add(labelNum2.gameObject, timeAlpha, labelAlpha).From(0);
        });
    }

    public void FrontPlayChange()
    {
        frontTexs[sceneId - 1].GetComponent<Animator>().SetTrigger("change");
        // Resetting the idle clock makes a click postpone the next random animation.
        idleTime = 0;
    }
    /// <summary>
    /// idleTime counts seconds since the last trigger; a randomInterval of 0 or less means a new
    /// one is chosen.
    /// </summary>
    float idleTime, randomInterval;
    void PlayRandomUpdate()
    {
        // randomInterval of 0 means a new interval of 8 to 10 seconds is picked.
        if (randomInterval <= 0)
        {
            randomInterval = Random.Range(8f, 10f);
        }

        idleTime += Time.deltaTime;

        if (idleTime >= randomInterval)
        {
            // Both are cleared, so the next frame picks a fresh interval.
            idleTime = 0;
            randomInterval = 0;
            FrontPlayRandom();
        }
    }

    public void FrontPlayRandom()
    {
        frontTexs[sceneId - 1].GetComponent<Animator>().SetTrigger("random");
    }
}
