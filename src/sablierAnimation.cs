/*
 * Plays frame-by-frame animations on this object's GUITexture, choosing each Update's frame from
 * the time since the current clip started. The ten texture arrays are pushed into listAnimation in
 * order, so id 0 is animation1 and id 1 is animation2, and Awake starts on id 1. In loop mode,
 * once per pass through a clip, the code picks the next clip: it may switch to clip 0 for one
 * pass, with chances that rise as the generator's remaining turns fall, and after such a pass it
 * always returns to clip 1.
 */
using UnityEngine;
using UnityScript.Lang;


[System.Serializable]
public class sablierAnimation : MonoBehaviour
{
    private mapGenerator generatorScript;
    public int fps = 10;
    public int totalCells;
    /// <summary>
    /// Clip being drawn; set by setAnimation and handed to SetSpriteAnimation by Update.
    /// </summary>
    private Array selectedAnimation;
    private float oldTime;
    public Texture[] animation1;
    public Texture[] animation2;
    public Texture[] animation3;
    public Texture[] animation4;
    public Texture[] animation5;
    public Texture[] animation6;
    public Texture[] animation7;
    public Texture[] animation8;
    public Texture[] animation9;
    public Texture[] animation10;
    public Array listAnimation = new Array();
    public bool loopMode = true;
    private int currentIndex;
    private int lastId;
    public bool invert;
    private Vector3 scaleOrigine;
    private float randTimer;
    private bool oneShot;
    /// <summary>
    /// Index of the loop pass that has already rolled for the next clip, -1 when none has; without
    /// it the roll would repeat on every Update spent on the last frame.
    /// </summary>
    private int rolledLoop = -1;

    public void Awake()
    {
        generatorScript = (mapGenerator)Camera.main.gameObject.GetComponent(typeof(mapGenerator));

        this.listAnimation.Push(this.animation1);
        this.listAnimation.Push(this.animation2);
        this.listAnimation.Push(this.animation3);
        this.listAnimation.Push(this.animation4);
        this.listAnimation.Push(this.animation5);
        this.listAnimation.Push(this.animation6);
        this.listAnimation.Push(this.animation7);
        this.listAnimation.Push(this.animation8);
        this.listAnimation.Push(this.animation9);
        this.listAnimation.Push(this.animation10);
        this.selectedAnimation = this.animation1;
        this.totalCells = this.selectedAnimation.length;
        this.setAnimation(1);
    }


    public void Update()
    {
        this.SetSpriteAnimation(this.selectedAnimation, this.fps);
    }
    public void setFPS(int nb)
    {
        this.fps = nb;
    }

    public void setAnimation(int id)
    {
        lastId = id;
        // id must be 0 to 9; resetting oldTime restarts frame counting at frame 0 of the new clip,
        // and resetting rolledLoop lets its first pass roll again.
        selectedAnimation = (System.Array)this.listAnimation[id];
        this.totalCells = this.selectedAnimation.length;
        oldTime = Time.time;
        rolledLoop = -1;
    }
    public void setLoopMode(bool loop)
    {
        loopMode = loop;
    }
    /// <summary>
    /// true sets the x scale to 1 and false to -1, flipping the sprite horizontally; any earlier x
    /// magnitude is replaced.
    /// </summary>
    public void setInvert(bool @bool)
    {
        if (@bool)
        {
            Vector3 scale = this.transform.localScale;
            scale.x = 1;
            this.transform.localScale = scale;
        }
        else
        {
            Vector3 scale = this.transform.localScale;
            scale.x = -1;
            this.transform.localScale = scale;
        }
    }

    public void SetSpriteAnimation(Array selectedAnimation, int fps)
    {
        float elapsed = (Time.time - this.oldTime);
        // Example: 0.75 s at 10 fps gives frame 7; with 5 cells in loop mode that is pass 1, frame
        // 2.
        int index = ((int)(elapsed * fps));
        if (loopMode)
        {
            int loop = index / this.totalCells;
            index = index % this.totalCells;

            // On the first Update of the last frame the next clip is picked, once a loop: after a
            // warning always back to the normal loop, otherwise a random chance of a warning.
            if (index == this.totalCells - 1 && loop != rolledLoop)
            {
                rolledLoop = loop;
                if (!oneShot)
                {
                    // on prend leng maximum, si on est a 1 de run max on baisse les chances, si a 2, on baisse moins ...
                    var rand = 0;
                    // Random.Range with ints excludes the upper bound, so 0 to 50 gives a 1 in 50
                    // chance of 0 and 0 to 5 a 1 in 5 chance; a count below the listed cases
                    // leaves rand at 0, so the switch then always happens.
                    if (generatorScript.typeLevel != "survival")
                    {
                        if (generatorScript.totalTurn > 2)
                            rand = Random.Range(0, 50);
                        else if (generatorScript.totalTurn == 2)
                            rand = Random.Range(0, 25);
                        else if (generatorScript.totalTurn == 1)
                            rand = Random.Range(0, 12);
                        else if (generatorScript.totalTurn == 0)
                            rand = Random.Range(0, 5);
                    }
                    else
                    {
                        if (generatorScript.totalTurnToSurvive - generatorScript.turn > 3)
                            rand = Random.Range(0, 50);
                        else if (generatorScript.totalTurnToSurvive - generatorScript.turn == 3)
                            rand = Random.Range(0, 25);
                        else if (generatorScript.totalTurnToSurvive - generatorScript.turn == 2)
                            rand = Random.Range(0, 12);
                        else if (generatorScript.totalTurnToSurvive - generatorScript.turn == 1)
                            rand = Random.Range(0, 5);

                    }
                    if (rand == 0)
                    {
                        this.setAnimation(0);
                        oneShot = true;
                    }
                }
                else
                {
                    this.setAnimation(1);
                    oneShot = false;
                }
            }

        }
        else if (index < this.totalCells)
        {
            index = index % this.totalCells;
        }
        else
        {
            index = this.totalCells - 1;
        }
        Texture curFrame = (Texture)selectedAnimation[index];
        this.guiTexture.texture = curFrame;
    }
}
