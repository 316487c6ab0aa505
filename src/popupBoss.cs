/*
 * Drives the boss popup: setContent fills it either for a fight that is starting or for one that
 * has been won, and Update turns a press-and-release on the OK button into the buttonAnimation
 * coroutine. The phase field set by setContent decides what happens after the button pulse: a won
 * fight hands off to the generator's result screen, a starting fight to the generator's boss
 * sequence. inAnimation blocks clicks until the coroutine ends, and onOk makes a click count only
 * when both press and release land on the button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class popupBoss : MonoBehaviour
{
    private parameterManager paramManager;
    public ReportHF HFmanager;
    public mapGenerator generator;
    public mainScript main;
    public GameObject btOk;
    /// <summary>
    /// Set when the mouse goes down on the OK button and required when it comes up, so a press that
    /// starts elsewhere and is released on the button does nothing.
    /// </summary>
    private bool onOk;

    /// <summary>
    /// True while buttonAnimation runs, and Update ignores the mouse during that time.
    /// </summary>
    private bool inAnimation=false;
    /// <summary>
    /// Captured in Start and put back after a pulse, so repeated pulses do not leave the button
    /// shrunk.
    /// </summary>
    private Vector3 initBtSizeOk;
    public GameObject obResult;
    public GUIText score;
    public GUIText scoreOmbre;
    public GUIText doubloon;
    public GUIText doubloonOmbre;
    public GameObject containerHead;
    public GUIText textName;

    public GUIText descr;

    private int phase = 0; // = 0 le combat n'est pas fini, = 1 T'as battu le boss

    public GUITexture cross;
    public GameObject fondPopup;

    public GUITexture elite;

    private bool oneBoss = false;




    public void Start()
    {
        // Found by object name; the "bossEnd" branch of setContent reads its fruit name table, so
        // Start must have run before that.
        paramManager = (parameterManager)GameObject.Find("parameterManager").GetComponent(typeof(parameterManager));
        initBtSizeOk = btOk.transform.localScale;
    }
    public void setButtonOK(bool b)
    {

        // true puts the button at local x 0 and false at local x 100, keeping y and z.
        if (b)
        {
            var newPos= btOk.transform.localPosition;
            newPos.x = 0;
            btOk.transform.localPosition=newPos;
        }
        else
        {
            var newPos= btOk.transform.localPosition;
            newPos.x = 100;
            btOk.transform.localPosition=newPos;
        }

    }

    public void setContent(string t, string bossName, string bossDescr, string headToLoad, string result, bool boolElite, Texture2D bossFruit)
    {
        cross.enabled = false;
           
        // Only "bossStart" and "bossEnd" are handled; any other value just hides the cross.
        if (t == "bossStart")
        {
            // Removes the head of any previous boss so the container holds only the new one.
            foreach ( Transform child in containerHead.transform )
                Destroy(child.gameObject);



            phase = 0;  
            // The prefab is loaded by path from Resources and spawned far away, then parented and
            // zeroed so it sits at the container's origin.
            var goHead = (GameObject)Instantiate(Resources.Load("headBoss/" + headToLoad, typeof(GameObject)), new Vector3(1000, 1000, 0), Quaternion.identity);
            goHead.transform.parent = containerHead.transform;
            goHead.transform.localPosition = Vector3.zero;




            obResult.SetActiveRecursively(false);

            textName.text = bossName;
            descr.text = bossDescr;

            if (boolElite)
                elite.enabled = true;
            else
                elite.enabled = false;
        }
        else if (t == "bossEnd")

        {



            // Dims the popup background to 30% opacity over 0.3 seconds.
            iTween.FadeTo(fondPopup, iTween.Hash(
          "alpha", 0.3f,
         
          "easeType", "linear",
            "time", 0.3f
          ));

            cross.enabled = true;
            descr.text = string.Empty;
            phase = 1;
            


            obResult.SetActiveRecursively(true);

            // Children are matched by exact name; the fruit texture's name is the key both for the
            // localized label and for the PlayerPrefs flag set to 1 that records the fruit as won.
            foreach (Transform child in obResult.transform)
            {
                if (child.name == "fruit")
                {
                    child.guiTexture.texture = bossFruit;
                }
                else if (child.name == "txt")
                {
                    child.guiText.text = (string)paramManager.hashLocaFruit[bossFruit.name];
                    PlayerPrefs.SetInt(bossFruit.name, 1);


                }
                else if (child.name == "txtOmbre")
                {
                    child.guiText.text = (string)paramManager.hashLocaFruit[bossFruit.name];
                }


                 

            }
            
        }
    }
       

    public void Update()
    {
        if (Input.GetMouseButtonDown(0) && inAnimation == false)
        {
            if (btOk.guiTexture.HitTest(Input.mousePosition) && onOk == false)
            {
                onOk = true;
            }

        }
        else if (Input.GetMouseButtonUp(0) && inAnimation == false)
        {
         if (btOk.guiTexture.HitTest(Input.mousePosition) && onOk == true)
           {
                StartCoroutine(buttonAnimation(btOk));
                onOk = false;
            }
            onOk = false;
        }


	}
    public IEnumerator buttonAnimation(GameObject bt)
    {


        inAnimation = true;
        Camera.main.SendMessage("playSound", "click");
        // Shrinks the button to 80% and back in ping-pong, 0.1 s each way; after 0.2 s the tween
        // is stopped.
        iTween.ScaleTo(bt.gameObject, iTween.Hash(
                    "x", bt.transform.localScale.x * 0.8f,
                    "y", bt.transform.localScale.y * 0.8f,
                    "easeType", "linear",
                    "loopType", "pingPong",
                    "time", .1f
                    ));
        yield return new WaitForSeconds(.2f);
        iTween.Stop(bt);
        if (bt.name == "btOk")
        {
            if (phase == 1)// C le resultBattle
            {
                iTween.FadeTo(fondPopup, iTween.Hash(
                "alpha", 0,                
                "easeType", "linear",
                  "time", 0.3f
                ));
                iTween.MoveTo(this.gameObject, iTween.Hash(
               "y", 1,
               
               "easeType", "easeOutSine",
                 "time", 0.3f
               ));

                generator.endReloadGrid = true;

                StartCoroutine(generator.resultScreen(true, string.Empty));

            }
            else
            {
                bt.transform.localScale = initBtSizeOk;
                iTween.MoveTo(this.gameObject, iTween.Hash(
                 "y", 1,
               
                "easeType", "easeOutSine",
                  "time", 0.3f
                 ));
                // Waits for the 0.3 s slide to finish before the generator's boss sequence starts.
                yield return new WaitForSeconds(.3f);

                StartCoroutine(generator.showBoss());



            }
        }


        // Reached after either branch, so clicks are accepted again only once the handoff has been
        // started.
        inAnimation = false;
    }
    public IEnumerator killDoubloon()
    {

        // Counts down from one below the stored earned value to 0, one step every 0.035 s, writing
        // each number to the text and its shadow; a stored 3 shows 2, 1, 0, and 0 or less shows
        // nothing. The stored value is not changed.
        var value = PlayerPrefs.GetInt("doubloonEarned");
        value--;

        while (value >= 0)
        {

            doubloon.guiText.text = "" + value;

            doubloonOmbre.guiText.text = "" + value;


            value--;
            yield return new WaitForSeconds(.035f);
        }

    }
}
