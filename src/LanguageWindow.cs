/*
 * Shows a language picker: the configured languages fill preset buttons, the current one is
 * marked, and clicking a button switches the game language and moves the mark. Static Show and
 * Close share one instance, and the backdrop or back key closes it after a 0.2-second animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageWindow : UIWindow
{
    /// <summary>
    /// Set by Show and cleared by Close.
    /// </summary>
    private static LanguageWindow Instance;
    public GameObject spModel;
    public List<GameObject> btns;

    /// <summary>
    /// Maps each language code to its button's "set" marker; OnShow fills it and SetLanguage reads
    /// it.
    /// </summary>
    private Dictionary<string, GameObject> langSets = new Dictionary<string, GameObject>();

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static LanguageWindow Show()
    {
        Instance = uiRoot.root.showChildWindow<LanguageWindow>("LanguageWindow");
        return Instance;
    }

    public static void Close()
    {
        uiRoot.root.closeWindow<LanguageWindow>(Instance);
        Instance = null;
    }

    public override void OnShow()
    {
        uiTools.setOnClick(spModel, () =>
        {
            CloseWindow(delegate
          {
              Close();
          }, 0.2f);
        });

        BackKeyManager.registerBackEvent(delegate
        {
            CloseWindow(delegate
          {
              Close();
          }, 0.2f);
        });
        int idx = 0;

        string cl = GameLocalizationWrap.GetLanguage();
        // Entries are "name:code" pairs joined by semicolons, so "English:en;Deutsch:de" fills two
        // buttons; each entry needs a colon, and btns must cover every entry.
        string[] langs = GameConfigWrap.Get("LanguageSelects").Split(';');
        foreach (var l in langs)
        {
            var elements = l.Split(':');
            string name = elements[0];
            string lang = elements[1];
            var btn = btns[idx];
            btn.SetActive(true);
            ControllerTable.GetObject(btn, "label").GetComponent<UILabel>().text = name;
            ControllerTable.GetObject(btn, "set").SetActive(cl.Equals(lang));
            langSets[lang] = ControllerTable.GetObject(btn, "set");
            uiTools.setOnClick(btn, () =>
            {
                SetLanguage(lang);
            });
            ++idx;
        }
        EnterAnim(null, 0.3f);
    }

    public override void OnClose()
    {
        BackKeyManager.unregisterBackEvent();
    }

    public void SetLanguage(string lang)
    {
        var ol = GameLocalizationWrap.GetLanguage();
        if (ol.Equals(lang))
        {
            return;
        }
        // The old language must be one of the configured codes, or this lookup throws.
        langSets[ol].SetActive(false);
        GameLocalizationWrap.SelectLanguage(lang);
        langSets[lang].SetActive(true);
    }
}
