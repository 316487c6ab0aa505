/*
 * Shows the end-of-battle popup and runs its buttons. Start caches the buttons' scales and finds
 * the two managers, then XMLdata loads texts and prices and deactivates the object, so init is
 * called once it is active again. init places each button by setting its x, slides the popup in
 * and, on a win, starts initXpAndScore, which chains into the xpGain animation. Update turns a
 * press and release on the same button into buttonAnimation. That leads to the menu fade,
 * generator.riskIt or generator.retry. inAnimation is shared by these coroutines and blocks clicks
 * while any of them runs.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class popupBattleResult : MonoBehaviour
{
    public ReportHF HFmanager;
    public mapGenerator generator;
    private localizationManager locaManager;
    private parameterManager paramManager;
    public mainScript main;
    public GameObject btRetry;
    public GameObject btMenu;
    public GameObject btRisk;
    public GameObject fondu;
    public GUIText txtResult;
    public GUIText txt;
    private string txtDataWin;
    private string txtDataLose;
    private string txtDataWin2;
    private string txtDataLose2;
    /// <summary>
    /// Set on mouse-down over a button and checked on mouse-up, so a click only counts when it
    /// starts and ends on the same button.
    /// </summary>
    private bool onMenu;
    private bool onRetry;
    private bool onRisk;
    /// <summary>
    /// Scales taken in Start, before any pulse tween, so buttonAnimation can restore the exact size
    /// after iTween.Stop.
    /// </summary>
    private Vector3 initBtSize;
    private Vector3 initBtSizeMenu;
    /// <summary>
    /// While true, Update ignores all clicks; xpGain and buttonAnimation set it for their whole
    /// run.
    /// </summary>
    private bool inAnimation;
    /// <summary>
    /// Parsed from the parameter XML; compared with generator.nbDoublon in init and passed to the
    /// generator when the button is used.
    /// </summary>
    private int riskitPrice;
    private int retryPrice;
    public GUIText priceRiskText;
    public GUIText ombrePriceRiskText;
    public GUIText priceRetryText;
    public GUIText ombrePriceRetryText;
    public GameObject txtScore;
    public GameObject txtBanana;
    public GameObject txtEarned;
    public GUIText xpTitleText;
    /// <summary>
    /// Kept as floats so the level formula divides without truncation.
    /// </summary>
    private float playerXP;
    private float playerLevel;
    private int score;
    public GameObject xpBar;
    public GUIText xpText;
    private int xpBonus;
    private int XPforNextLevel;
    /// <summary>
    /// XP read from PlayerPrefs before the zero clamps in initXPbar, used as the start value of the
    /// counter tween.
    /// </summary>
    private int initXp;
    private int currentScore;
    private bool scoreDone;
    public GameObject resultLog;

    public virtual void Start()
    {
        // Must run before any button is animated, since these are the sizes buttons are reset to.
        initBtSize = btRetry.transform.localScale;
        initBtSizeMenu = btMenu.transform.localScale;
        paramManager = (parameterManager) GameObject.Find("parameterManager").GetComponent(typeof (parameterManager));
        locaManager = (localizationManager) GameObject.Find("localizationManager").GetComponent(typeof (localizationManager));
        // Needs paramManager and locaManager found first; it ends by hiding the popup.
        XMLdata();
    }

    /// <summary>
    /// Any result other than "win" is laid out as a loss. Buttons are shown by placing them at x
    /// 0.27, 0.5 or 0.63 and hidden at x -1.5, outside the 0–1 viewport range of GUI elements.
    /// </summary>
    public virtual void init(string result)
    {
        {
            Vector3 position = btMenu.transform.localPosition;
            position.x = 0.27f;
            btMenu.transform.localPosition = position;
        }
        // A win hides retry and shows the risk button and result log; a loss does the reverse and
        // moves the log to x 1000.
        if (result == "win")
        {
            txtResult.text = txtDataWin;
            txt.text = txtDataWin2;
            {
                Vector3 position = btRetry.transform.localPosition;
                position.x = -1.5f;
                btRetry.transform.localPosition = position;
            }
            {
                Vector3 position = btRisk.transform.localPosition;
                position.x = 0.63f;
                btRisk.transform.localPosition = position;
            }
            {
                Vector3 position = resultLog.transform.localPosition;
                position.x = 0;
                resultLog.transform.localPosition = position;
            }
            StartCoroutine(initXpAndScore());
        }
        else
        {
            txtResult.text = txtDataLose;
            txt.text = txtDataLose2;
            {
                Vector3 position = btRisk.transform.localPosition;
                position.x = -1.5f;
                btRisk.transform.localPosition = position;
            }
            {
                Vector3 position = btRetry.transform.localPosition;
                position.x = 0.63f;
                btRetry.transform.localPosition = position;
            }
            {
                Vector3 position = resultLog.transform.localPosition;
                position.x = 1000;
                resultLog.transform.localPosition = position;
            }
        }
        // Runs after the win/lose layout, so cost overrides it. For example riskitPrice 50 with 30
        // doubloons hides the risk button even on a win, and the menu button shifts to x 0.5.
        if (riskitPrice > generator.nbDoublon)
        {
            {
                Vector3 position = btRisk.transform.localPosition;
                position.x = -1.5f;
                btRisk.transform.localPosition = position;
            }
            {
                Vector3 position = btMenu.transform.localPosition;
                position.x = 0.5f;
                btMenu.transform.localPosition = position;
            }
        }
        // Retry is also hidden when nbBossKill is exactly 1, whatever the player can afford.
        if (retryPrice > generator.nbDoublon || generator.nbBossKill == 1)
        {
            {
                Vector3 position = btRetry.transform.localPosition;
                position.x = -1.5f;
                btRetry.transform.localPosition = position;
            }
            {
                Vector3 position = btMenu.transform.localPosition;
                position.x = 0.5f;
                btMenu.transform.localPosition = position;
            }
        }
        // Slides the whole popup to x 0 over 0.3 s.
        iTween.MoveTo(gameObject, iTween.Hash("x", 0, "easeType", "easeOutSine", "time", 0.3f));
    }

    /// <summary>
    /// Fills the XP text and bar with the stored values before any gain is added.
    /// </summary>
    public virtual void initXPbar()
    {
        {
            initXp = (int) playerXP;
            if (playerXP == 0) playerXP = 1;
            if (playerLevel == 0) playerLevel = 1;
            // Level 1 needs 5000·1·0.5 = 2500, level 2 needs 10000, level 3 needs 22500.
            XPforNextLevel = (int) (5000 * playerLevel * (playerLevel / 2));
            xpText.text = Mathf.Round(playerXP) + "/" + XPforNextLevel;
            // Not clamped here, so a stored XP above the threshold gives a bar wider than its full
            // length.
            float ratio = playerXP / XPforNextLevel;
            Vector3 barScale = xpBar.transform.localScale;
            barScale.x = ratio;
            xpBar.transform.localScale = barScale;
        }
    }

    /// <summary>
    /// Reads doubloons, XP, level and score left in PlayerPrefs, fills the labels, then waits
    /// before xpGain.
    /// </summary>
    public virtual IEnumerator initXpAndScore()
    {
        int nbDoubloonEarned = PlayerPrefs.GetInt("doubloonEarned");
        playerXP = PlayerPrefs.GetInt("playerXP");
        playerLevel = PlayerPrefs.GetInt("playerLevel");
        txtEarned.guiText.text = string.Empty + nbDoubloonEarned;
        // Each child of a label is a shadow copy and gets the same text.
        foreach (Transform ombre in txtEarned.transform)
        {
            ombre.guiText.text = string.Empty + nbDoubloonEarned;
        }
        txtBanana.guiText.text = string.Empty + main.banana;
        foreach (Transform ombre in txtBanana.transform)
        {
            ombre.guiText.text = string.Empty + main.banana;
        }
        initXPbar();
        // Reset so the same earnings are not shown again on the next result.
        PlayerPrefs.SetInt("doubloonEarned", 0);
        score = PlayerPrefs.GetInt("score");
        // The local high score only ever rises.
        if (score > PlayerPrefs.GetInt("localHighScore")) PlayerPrefs.SetInt("localHighScore", score);
        txtScore.guiText.text = string.Empty + score;
        foreach (Transform ombre in txtScore.transform)
        {
            ombre.guiText.text = string.Empty + score;
        }
        {
            // Waits 0.01 s per earned doubloon, at least one frame each, so 200 doubloons delay
            // the XP animation by about 2 s or more.
            int incDoubloon = default(int);
            for (int i = 0; i < nbDoubloonEarned; i++)
            {
                incDoubloon++;
                yield return new WaitForSeconds(0.01f);
            }
        }
        StartCoroutine(xpGain());
    }

    /// <summary>
    /// iTween onupdate target: gets each interpolated value from ValueTo and shows it rounded over
    /// the current threshold.
    /// </summary>
    public virtual void updateFloat(float f)
    {
        xpText.text = Mathf.Round(f) + "/" + XPforNextLevel;
    }

    /// <summary>
    /// Consumes totalXpGain (floored, then reset to 0), animating the counter and bar at 2 s per
    /// full bar and rolling over levels.
    /// </summary>
    public virtual IEnumerator xpGain()
    {
        inAnimation = true;
        int gain = (int) Mathf.Floor(PlayerPrefs.GetFloat("totalXpGain"));
        PlayerPrefs.SetFloat("totalXpGain", 0);
        playerXP += gain;
        {
            float xpRatio;
            XPforNextLevel = (int) (5000 * playerLevel * (playerLevel / 2));
            xpRatio = playerXP / XPforNextLevel;
            float xpToAdd = default(float);
            // No level-up: count from initXp up to the new total, bar to the ratio.
            if (xpRatio <= 1)
            {
                iTween.ValueTo(gameObject, iTween.Hash("from", initXp, "to", playerXP, "easeType", "linear", "time", xpRatio * 2, "onupdate", "updateFloat"));
            }
            else
            {
                // Level-up: fill to the threshold and carry the rest. For example level 1, XP
                // 2000, gain 1000 gives 3000/2500 = 1.2, so 500 is carried.
                xpToAdd = playerXP - XPforNextLevel;
                xpRatio = 1;
                iTween.ValueTo(gameObject, iTween.Hash("from", initXp, "to", XPforNextLevel, "easeType", "linear", "time", xpRatio * 2, "onupdate", "updateFloat"));
            }
            iTween.ScaleTo(xpBar, iTween.Hash("x", xpRatio, "easeType", "linear", "islocal", true, "time", xpRatio * 2));
            yield return new WaitForSeconds(xpRatio * 2 + 0.2f);
            // One pass per extra level. Continuing the example, level 2 needs 10000, so 500 gives
            // ratio 0.05; the counter runs 0→500 in 0.1 s and the loop ends.
            while (xpToAdd > 0)
            {
                Vector3 barScale = xpBar.transform.localScale;
                barScale.x = 0;
                xpBar.transform.localScale = barScale;
                // XP restarts from the carried amount at each new level.
                playerXP = xpToAdd;
                playerLevel += 1;
                XPforNextLevel = (int) (5000 * playerLevel * (playerLevel / 2));
                print(XPforNextLevel);
                float xpRatioAdd = playerXP / XPforNextLevel;
                if (xpRatioAdd <= 1)
                {
                    iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", xpToAdd, "easeType", "linear", "time", xpRatioAdd * 2, "onupdate", "updateFloat"));
                    xpToAdd = 0;
                }
                else
                {
                    iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", XPforNextLevel, "easeType", "linear", "time", xpRatioAdd * 2, "onupdate", "updateFloat"));
                    xpToAdd = playerXP - XPforNextLevel;
                    xpRatioAdd = 1;
                }
                // The bar has just been set to 0; one fixed step passes before the new scale tween
                // starts.
                yield return new WaitForFixedUpdate();
                iTween.ScaleTo(xpBar, iTween.Hash("x", xpRatioAdd, "easeType", "linear", "islocal", true, "time", xpRatioAdd * 2));
                yield return new WaitForSeconds(xpRatioAdd * 2 + 0.2f);
            }
        }
        inAnimation = false;
        // XP and level are saved only after all animation steps have finished.
        PlayerPrefs.SetInt("playerXP", (int) playerXP);
        PlayerPrefs.SetInt("playerLevel", (int) playerLevel);
    }

    /// <summary>
    /// Callbacks that only print what they receive.
    /// </summary>
    public virtual void scorePosted(bool b)
    {
        print(b);
    }

    public virtual void postOnGC(bool b)
    {
        print("post on GC done");
    }

    /// <summary>
    /// Parses the parameter data and the "textData" string from PlayerPrefs, both with the same
    /// parser.
    /// </summary>
    public virtual void XMLdata()
    {
        {
            XMLParser xmlParser;
            xmlParser = new XMLParser();
            XMLNode allParameter;
            XMLNode allText;
            allParameter = xmlParser.Parse(paramManager.data);
            allText = xmlParser.Parse(PlayerPrefs.GetString("textData"));
            // Result texts use "|" as line breaks, converted by textSplitter.
            txtDataWin = textSplitter(allText.GetValue("allText>0>battleResultText>0>@win"));
            txtDataLose = textSplitter(allText.GetValue("allText>0>battleResultText>0>@lose"));
            txtDataWin2 = textSplitter(allText.GetValue("allText>0>battleResultText>0>@txtWin"));
            txtDataLose2 = textSplitter(allText.GetValue("allText>0>battleResultText>0>@txtLose"));
            xpTitleText.text = allText.GetValue("allText>0>gameOverText>0>@xp");
            {
                // Prices are kept as text for the price labels and their shadows, and as ints for
                // the checks in init.
                string _riskitPrice = allParameter.GetValue("allParameter>0>parameter>0>@riskitPrice");
                string _retryPrice = allParameter.GetValue("allParameter>0>parameter>0>@retryPrice");
                priceRiskText.text = _riskitPrice;
                ombrePriceRiskText.text = _riskitPrice;
                riskitPrice = UnityBuiltins.parseInt(_riskitPrice);
                retryPrice = UnityBuiltins.parseInt(_retryPrice);
                priceRetryText.text = _retryPrice;
                ombrePriceRetryText.text = _retryPrice;
            }
            // Keeps the popup hidden until the battle ends and it is shown again.
            gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Pulses the button to 80% (ping-pong, 0.1 s), plays a click and after 0.2 s restores its
    /// size, then acts by the GameObject's name.
    /// </summary>
    public virtual IEnumerator buttonAnimation(GameObject bt)
    {
        inAnimation = true;
        Camera.main.SendMessage("playSound", "click");
        iTween.ScaleTo(bt.gameObject, iTween.Hash("x", bt.transform.localScale.x * 0.8f, "y", bt.transform.localScale.y * 0.8f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
        yield return new WaitForSeconds(0.2f);
        iTween.Stop(bt);
        if (bt.name == "btMenu")
        {
            bt.transform.localScale = initBtSizeMenu;
            // The menu path only starts the fade to "loader"; the popup stays active.
            fondu.SendMessage("fadeIn", "loader");
        }
        else if (bt.name == "bt_riskit")
        {
            bt.transform.localScale = initBtSize;
            // Risk and retry slide the popup out to x -1, wait for the slide, then call the
            // generator and deactivate the popup.
            iTween.MoveTo(gameObject, iTween.Hash("x", -1, "easeType", "easeOutSine", "time", 0.3f));
            yield return new WaitForSeconds(0.3f);
            generator.riskIt(riskitPrice);
            inAnimation = false;
            gameObject.SetActiveRecursively(false);
        }
        else if (bt.name == "bt_retry")
        {
            bt.transform.localScale = initBtSize;
            iTween.MoveTo(gameObject, iTween.Hash("x", -1, "easeType", "easeOutSine", "time", 0.3f));
            yield return new WaitForSeconds(0.3f);
            // Generator movement and input flags are set before the retry coroutine starts.
            generator.move = false;
            generator.allDisable = true;
            StartCoroutine(generator.retry(retryPrice));
            inAnimation = false;
            gameObject.SetActiveRecursively(false);
        }
        inAnimation = false;
    }

    public virtual void Update()
    {
        if (Input.GetMouseButtonDown(0) && !inAnimation)
        {
            {
                // The else-if chain handles at most one button per press, checking menu, then
                // retry, then risk.
                if (btMenu.guiTexture.HitTest(Input.mousePosition) && !onMenu)
                    onMenu = true;
                else if (btRetry.guiTexture.HitTest(Input.mousePosition) && !onRetry)
                    onRetry = true;
                else if (btRisk.guiTexture.HitTest(Input.mousePosition) && !onRisk) onRisk = true;
            }
        }
        else if (Input.GetMouseButtonUp(0) && !inAnimation)
        {
            if (btMenu.guiTexture.HitTest(Input.mousePosition) && onMenu)
            {
                StartCoroutine(buttonAnimation(btMenu));
                onMenu = false;
            }
            else if (btRetry.guiTexture.HitTest(Input.mousePosition) && onRetry)
            {
                StartCoroutine(buttonAnimation(btRetry));
                onRetry = false;
            }
            else if (btRisk.guiTexture.HitTest(Input.mousePosition) && onRisk)
            {
                StartCoroutine(buttonAnimation(btRisk));
                onRisk = false;
            }
        }
    }

    /// <summary>
    /// Turns "|" into newlines, e.g. "You|won" becomes "You\nwon"; text without "|" is returned
    /// unchanged.
    /// </summary>
    public virtual string textSplitter(string t)
    {
        Array line = t.Split(new char[] {char.Parse("|")});
        // Starts as null; in C# adding a string to a null string treats the null as empty.
        string newstr = null;
        if (line.length > 1)
        {
            for (int i = 0; i < line.length; i++)
            {
                string item = (string) line[i];
                if (i > 0)
                    newstr += "\n" + item;
                else
                    newstr += item;
            }
            return newstr;
        }
        else
        {
            return t;
        }
    }
}
