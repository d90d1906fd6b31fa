/*
 * Runs the timed free-coin gift shown inside several windows. The time the next gift is due, and
 * an index into Constance.presentTime, are stored in CodePlayerPrefs. A claim adds presentGetTip
 * coins and sets the next due time to now plus the next interval, wrapping the index. A
 * once-a-second timer refreshes the countdown. Once the gift is due, CheckPresent raises the
 * spShow popup, and tapping spTouch plays a fly-to-button effect before claiming. Host windows
 * call OnShow when they open and OnClose when they close.
 */
using UnityEngine;

public class PresentModel : MonoBehaviour
{
    public GameObject btnPresent;
    public UILabel labelPresentTime;
    /// <summary>
    /// Blocks repeat taps on spTouch while the claim animation runs.
    /// </summary>
    bool showAnim;
    /// <summary>
    /// Id of the repeating countdown timer, or -1 until SetPresent starts one.
    /// </summary>
    int presentInvokeId = -1;

    public UILabel labelCount;
    public GameObject spShow;
    public GameObject spTouch;
    public GameObject spEffect;
    /// <summary>
    /// True while the gift popup spShow is up. CheckPresent will not raise the popup again, and the
    /// claim animation clears the flag.
    /// </summary>
    bool isShow = false;

    // Use this for initialization
    void Start()
    {

    }
	
	// Update is called once per frame
	void Update()
    {
        
    }

    //override
    public void OnShow()
    {
        // labelCount is optional. The coin listener is registered only when there is a label to
        // update, and OnClose removes it under the same check.
        if (labelCount != null)
        {
            SetCount();
            UserData.setUserCoinEvent(() =>
            {
                SetCount();
            });
        }

        uiTools.ResetAndUpdateAnchorsInChildren( this.gameObject);
        // A popup still up from before a close stays up, in step with isShow.
        spShow.SetActive(isShow);
        SetShow();
        SetPresent();
    }
    public void OnClose()
    {
        if (presentInvokeId >= 0)
        {
            AppMain.RemoveInvokeFunc(presentInvokeId);
        }
        if (labelCount != null)
        {
            UserData.removeUserCoinEvent();
        }
    }

    public void SetPresent()
    {
        // Without labelPresentTime there is no countdown timer and no gift button handler.
        if (labelPresentTime == null)
        {
            return;
        }
        presentInvokeId = AppMain.AddInvokeFuncRepeat(1f, () =>
        {
            SetPresentTime();
        },0);

        uiTools.setOnClick(btnPresent, () =>
        {
            ClickPresent();
        });

        // Run once directly so the label is right before the first tick.
        SetPresentTime();
    }

    void SetPresentTime()
    {
        // A missing key reads as 0, so a first-time player's gift is due at once.
        int nextPreserntTime = CodePlayerPrefs.GetInt("NextPreserntTime", 0);
        int currentTime = (int)Constance.GetCurrentTime();
        if (currentTime > nextPreserntTime)
        {
            // The first tick that finds the gift due while the label is still visible calls
            // CheckPresent. Because the label is then hidden, the popup is raised once per
            // countdown rather than every second.
            if (labelPresentTime.gameObject.activeSelf)
            {
                CheckPresent();
            }
            labelPresentTime.gameObject.SetActive(false);
        }
        else
        {
            labelPresentTime.gameObject.SetActive(true);
            labelPresentTime.text = Constance.GetRemainTime(nextPreserntTime - currentTime);
        }
        SetPresentSprite();
    }

    void SetPresentSprite()
    {
    }

    void ClickPresent()
    {
        
        int nextPreserntTime = CodePlayerPrefs.GetInt("NextPreserntTime", 0);
        int nextPreserntTimeIndex = CodePlayerPrefs.GetInt("NextPreserntTimeIndex", -1);
        int currentTime = (int)Constance.GetCurrentTime();

        bool success = currentTime >= nextPreserntTime;
        if (success)
        {
            // The index wraps. From the stored default of -1 the first claim uses presentTime[0];
            // with 3 intervals, index 2 advances to 3 and wraps back to 0.
            nextPreserntTimeIndex = nextPreserntTimeIndex + 1;
            if (nextPreserntTimeIndex >= Constance.presentTime.Count)
            {
                nextPreserntTimeIndex -= Constance.presentTime.Count;
            }

            // With currentTime 1000 and an interval of 600, the next gift is due at 1600.
            nextPreserntTime = currentTime + Constance.presentTime[nextPreserntTimeIndex];
            CodePlayerPrefs.SetInt("NextPreserntTime", nextPreserntTime);
            CodePlayerPrefs.SetInt("NextPreserntTimeIndex", nextPreserntTimeIndex);
            SetPresentTime();

            UserData.changeUserCoin(Constance.presentGetTip);

            PresentWindow.Show(true);
        }
        else
        {
            // Not yet due: no coins, only the waiting dialog.
            PresentWindow.Show(false);
        }
    }

    void SetCount()
    {
        labelCount.text = UserData.getUserCoin().ToString();
    }

    void SetShow()
    {
        if (spShow == null)
        {
            return;
        }
        // The tap runs three chained steps. First, spShow's children are told to play OnCloseAnim
        // and there is a 0.2-second wait. Next, spEffect's animation restarts from time 0 for 0.5
        // seconds. Last, spEffect moves to the gift button over 0.35 seconds.
        uiTools.setOnClick(spTouch, ()=>
        {
            if (showAnim)
            {
                return;
            }
            showAnim = true;
            spShow.BroadcastMessage("OnCloseAnim", SendMessageOptions.DontRequireReceiver);
            TweenNull.Add(this.gameObject, 0.2f).OnComplete += () =>
             {
                 spEffect.SetActive(true);
                 spEffect.GetComponent<Animator>().PlayInFixedTime(0, 0, 0);
                 TweenNull.Add(this.gameObject, 0.5f).OnComplete += () =>
                 {
                     TweenXYZ.Add(spEffect, 0.35f, btnPresent.transform.localPosition).OnComplete += () =>
                     {
                         // spEffect is put back at its start position and hidden, so the next
                         // claim animation starts from the same place.
                         uiTools.setLocalPositionXY(spEffect, 136.470f, 0);
                         spEffect.SetActive(false);
                         spShow.SetActive(false);
                         isShow = false;
                         showAnim = false;

                         int nextPreserntTime = CodePlayerPrefs.GetInt("NextPreserntTime", 0);
                         int nextPreserntTimeIndex = CodePlayerPrefs.GetInt("NextPreserntTimeIndex", -1);
                         if ((int)Constance.GetCurrentTime() < nextPreserntTime)
                         {
                             // Already claimed through the gift button: the wait dialog, as in ClickPresent.
                             PresentWindow.Show(false);
                             return;
                         }

                         // These are the same claim steps as ClickPresent: advance and wrap the
                         // index, store the next due time, add presentGetTip coins and open the
                         // success dialog. Unlike ClickPresent, the countdown label is left for
                         // the next timer tick.
                         nextPreserntTimeIndex = nextPreserntTimeIndex + 1;
                         if (nextPreserntTimeIndex >= Constance.presentTime.Count)
                         {
                             nextPreserntTimeIndex -= Constance.presentTime.Count;
                         }
                         int currentTime = (int)Constance.GetCurrentTime();
                         nextPreserntTime = currentTime + Constance.presentTime[nextPreserntTimeIndex];
                         CodePlayerPrefs.SetInt("NextPreserntTime", nextPreserntTime);
                         CodePlayerPrefs.SetInt("NextPreserntTimeIndex", nextPreserntTimeIndex);

                        

                         UserData.changeUserCoin(Constance.presentGetTip);
                         PresentWindow.Show(true);

                     };
                 };
             };

        });
    }
    public void CheckPresent()
    {
        // Raises the popup only when the gift is due and the popup is not already up, and sends
        // OnEnterAnim to spShow's children.
        if (isShow)
        {
            return;
        }
        int nextPreserntTime = CodePlayerPrefs.GetInt("NextPreserntTime", 0);
        int currentTime = (int)Constance.GetCurrentTime();

        bool success = currentTime >= nextPreserntTime;
        if (success)
        {
            spShow.SetActive(true);
            spShow.BroadcastMessage("OnEnterAnim", SendMessageOptions.DontRequireReceiver);
            isShow = true;
        }
    }

    //static
    public static bool SendPresentNotification()
    {

        int nextPreserntTime = CodePlayerPrefs.GetInt("NextPreserntTime", 0);
        int currentTime = (int)Constance.GetCurrentTime();
        // True only while the stored due time is still ahead of now, that is, while a countdown is
        // running.
        if (nextPreserntTime - currentTime > 0)
        {
            return true;
        }
        return false;
    }
}
