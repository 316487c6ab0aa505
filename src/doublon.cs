/// <summary>
/// Start stores the starting scale; yoyo pulses the object to 120% and back without end, and init
/// stops that tween and restores the stored scale.
/// </summary>
[System.Serializable]
public class doublon : UnityEngine.MonoBehaviour {
	UnityEngine.Vector3  size ;
	public virtual void  Start (  ) {
		size =  transform.localScale ;
	}
	public virtual void  yoyo (  ) {
		iTween.ScaleTo ( this.gameObject , iTween.Hash ( "x" ,  ( transform.localScale.x * 1.2f ) , "y" ,  ( transform.localScale.y * 1.2f ) , "easeType" ,  "linear" , "loopType" ,  "pingPong" , "time" ,  0.15f  )) ;
	}
	public virtual void  init (  ) {
		iTween.Stop ( this.gameObject ) ;
		transform.localScale =  size ;
	}
	public virtual void  Main (  ) {}
}
