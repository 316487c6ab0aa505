/// <summary>
/// Destroys its own game object dieTime seconds after it starts.
/// </summary>
[System.Serializable]
public class dieTimer : UnityEngine.MonoBehaviour {
	public  float  dieTime ;
	public virtual System.Collections.IEnumerator  Start (  ) {
		yield return new UnityEngine.WaitForSeconds ( dieTime ) ;
		UnityEngine.Object.Destroy ( this.gameObject ) ;
	}
	public virtual void  Main (  ) {}
}
