/*
 * Plays listAnimation on the GUITexture at timer seconds per frame, then either destroys its
 * object when oneShot is set or starts the same coroutine again, repeating without end. With
 * randomMove each run begins with a random delay and ends by placing the object near its starting
 * position at a random size.
 */
using System;
using System.Collections;
using UnityEngine;


[System.Serializable]
public class shinyBomb : MonoBehaviour
{
    public Texture2D[] listAnimation;
    public float timer;
    public bool oneShot;
    public bool randomMove;
    private Vector3 initPosition;
    private Vector3 initScale;




    public void Start()
    {
        this.initPosition = this.transform.localPosition;
        this.initScale = this.transform.localScale;
        this.StartCoroutine_Auto(this.animation());
    }


    public IEnumerator animation()
    {
        if (this.randomMove)
        {
            // The int overload of Random.Range excludes 2, so the delay is 0 or 1 second.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0, 2));
        }
        var i = 0;

        while (i < this.listAnimation.Length)
        {
            this.guiTexture.texture = this.listAnimation[i];
            yield return new WaitForSeconds(this.timer);
            i++;
        }

        if (this.randomMove)
        {
            // Offsets up to 0.25 on x and y from the position saved in Start with z fixed at 10,
            // and scales x and y by one shared factor from 0.6 to 1 of the saved scale.
            this.transform.localPosition = new Vector3(UnityEngine.Random.Range(this.initPosition.x - .25f, this.initPosition.x + .25f), UnityEngine.Random.Range(this.initPosition.y - .25f, this.initPosition.y + .25f), 10f);
            var rand = UnityEngine.Random.Range(0.6f, 1f);
            this.transform.localScale = new Vector3(this.initScale.x * rand, this.initScale.y * rand, 0);
        }
        if (!this.oneShot)
        {
            // Starts a fresh coroutine; the current one ends right after.
            this.relaunch();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    public void relaunch()
    {
        this.launchYoyo();
    }
    public void launchYoyo()
    {
        this.StartCoroutine_Auto(this.animation());
    }
}
