/*
 * Shows four images from listImage, 0.07 seconds each, then destroys its own object, so listImage
 * needs at least four entries; destroyMe removes the object early, ending the sequence.
 */
using System;
using UnityEngine;


[System.Serializable]
public class shiny : MonoBehaviour
{
    public Texture2D[] listImage;

    public System.Collections.IEnumerator Start()
    {
        this.guiTexture.texture = this.listImage[0];
        yield return new WaitForSeconds(.07f);
        this.guiTexture.texture = this.listImage[1];
        yield return new WaitForSeconds(.07f);
        this.guiTexture.texture = this.listImage[2];
        yield return new WaitForSeconds(.07f);
        this.guiTexture.texture = this.listImage[3];
        yield return new WaitForSeconds(.07f);
        Destroy(this.gameObject);
    }
    public void destroyMe()
    {
        Destroy(this.gameObject);
    }
}
