/// <summary>
/// Drives one board element drawn as a GUITexture. whoIam and nextCoord copy its identity and
/// target coordinates in from arrays, and setNeeded turns it into a monkey that needs bananas and
/// removes its multiplier. setMyObject starts a loop: yieldFunction waits a random time, shiny
/// spawns a sparkle child, and replayShiny starts the wait again. This continues while the element
/// is not dimmed below 0.4 alpha. Other methods animate it through iTween; die shrinks and destroys
/// it, and transformInBanana clears its children, flies it to the banana_ui object, then calls die.
/// init relies on the scale that Start captures.
/// </summary>
[System.Serializable]
public class elementScript : UnityEngine.MonoBehaviour {
	UnityEngine.Vector3  initSize ;
	string  myObject ;
	public  string  myColor ;
	public  string  myType ;
	public  int  idColor ;
	public  int  idType ;
	public  int  nextX ;
	public  int  nextY ;
	public  int  bananaNeeded ;
	UnityEngine.GameObject  uiBanana ;
	public  int  bonusPower ;
	public  UnityEngine.GameObject  multiplier ;
	public  UnityEngine.Texture2D  bananaTex ;
	bool  isMonkey ;
	public  UnityScript.Lang.Array  arData ;
	public virtual void  Awake (  ) {
		uiBanana = UnityEngine.GameObject.Find ("banana_ui") ;
	}
	public virtual void  setNeeded ( int n ) {
		UnityEngine.Object.Destroy ( multiplier ) ;
		isMonkey = true ;
		bananaNeeded = n;
	}
	public virtual void  setBonus ( int n ) {
		bonusPower = n;
	}
	/// <summary>
	/// Expects this order: [0] colour name, [1] type name, [2] colour id and [3] type id. The (int)
	/// casts unbox, so they throw if those slots do not hold boxed ints.
	/// </summary>
	public virtual void  whoIam ( UnityScript.Lang.Array ar ) {
		myColor =  (( string )ar [0]) ;
		myType =  (( string )ar [1]) ;
		idColor =  ((int)(ar [2])) ;
		idType =  ((int)(ar [3])) ;
	}
	public virtual void  nextCoord ( UnityScript.Lang.Array ar ) {
		nextX =  ((int)(ar [0])) ;
		nextY =  ((int)(ar [1])) ;
	}
	/// <summary>
	/// Returns the pair [idColor, idType].
	/// </summary>
	public virtual  UnityScript.Lang.Array  getID (  ) {
		return  new UnityScript.Lang.Array (new object[]{idColor,idType})  ;
	}
	/// <summary>
	/// myObject picks the prefab "prefabs/shiny_" + myObject, so it must be set before the first
	/// sparkle spawns.
	/// </summary>
	public virtual void  setMyObject ( string s ) {
		myObject = s;
		StartCoroutine ( yieldFunction (  ) ) ;
	}
	/// <summary>
	/// Random.Range with ints excludes the maximum, so the wait is 1 to 29 whole seconds. A dimmed
	/// element (alpha 0.3) spawns nothing, and the loop stops until replayShiny runs.
	/// </summary>
	public virtual System.Collections.IEnumerator  yieldFunction (  ) {
		yield return new UnityEngine.WaitForSeconds (  UnityEngine.Random.Range ( 1 , 30 ) ) ;
		if (( guiTexture.color.a > 0.4f )) {
			StartCoroutine ( shiny (  ) ) ;
		}
	}
	public virtual System.Collections.IEnumerator  shiny (  ) {
		UnityEngine.Vector3  pos =  transform.position ;
		pos.z = (pos.z + 1) ;
		// Raising z by one layers the sparkle above the element. Parenting it makes the sparkle
		// move and die with the element.
		UnityEngine.GameObject  s =  ( ( UnityEngine.GameObject ) UnityEngine.Object.Instantiate (  UnityEngine.Resources.Load (("prefabs/shiny_" + myObject), typeof(UnityEngine.GameObject) ) , pos , UnityEngine.Quaternion.identity )) ;
		s.transform.parent =  transform ;
		yield return new UnityEngine.WaitForSeconds ( 1 ) ;
		replayShiny (  ) ;
	}
	public virtual void  destroyShiny (  ) {
		// Sends destroyMe to this object and all its children; DontRequireReceiver avoids an error
		// when nothing handles it.
		this.gameObject.BroadcastMessage ("destroyMe", UnityEngine.SendMessageOptions.DontRequireReceiver);
	}
	public virtual void  replayShiny (  ) {
		StartCoroutine ( yieldFunction (  ) ) ;
	}
	public virtual void  Start (  ) {
		initSize =  transform.localScale ;
	}
	public virtual void  move ( float f ) {
		iTween.MoveTo ( this.gameObject , iTween.Hash ( "y" ,  f , "easeType" ,  "linear" , "islocal" ,  true , "time" ,  0.1f  )) ;
	}
	public virtual void  yoyo (  ) {
		iTween.ScaleTo ( this.gameObject , iTween.Hash ( "x" ,  ( transform.localScale.x * 1.2f ) , "y" ,  ( transform.localScale.y * 1.2f ) , "easeType" ,  "linear" , "loopType" ,  "pingPong" , "time" ,  0.3f  )) ;
	}
	/// <summary>
	/// Setting alpha to 0.3 also stops yieldFunction from starting new sparkles.
	/// </summary>
	public virtual void  yoyoAlpha (  ) {
		UnityEngine.Color  col =  guiTexture.color;
		col.a = 0.3f;
		guiTexture.color = col;
		iTween.ScaleTo ( this.gameObject , iTween.Hash ( "x" ,  ( transform.localScale.x * 1.2f ) , "y" ,  ( transform.localScale.y * 1.2f ) , "easeType" ,  "linear" , "loopType" ,  "pingPong" , "time" ,  0.3f  )) ;
	}
	/// <summary>
	/// true fades to 0.3 over 0.3 s. false brings a dimmed non-monkey back to 0.5, which is above
	/// the 0.4 sparkle check; a monkey stays dimmed.
	/// </summary>
	public virtual void  fadeMe ( bool b ) {
		if ( b ) {
			iTween.FadeTo ( this.gameObject , iTween.Hash ( "alpha" ,  0.3f , "easeType" ,  "linear" , "includechildren" ,  false , "time" ,  0.3f  )) ;
		} else if ( ! isMonkey) {
			if ((guiTexture.color.a < 0.4f )) {
				UnityEngine.Color  col =  guiTexture.color;
				col.a = 0.5f;
				guiTexture.color = col;
			}
		}
	}
	public virtual void  init (  ) {
		iTween.Stop ( this.gameObject ) ;
		transform.localScale =  initSize ;
	}
	/// <summary>
	/// Clearing the name and tag first stops the element from matching its old name or tag. It
	/// grows to 130% in 0.1 s, shrinks to zero in 0.1 s, and is destroyed after 0.3 s in total.
	/// </summary>
	public virtual System.Collections.IEnumerator  die (  ) {
		name = "die";
		gameObject.tag = null;
		iTween.ScaleTo ( this.gameObject , iTween.Hash ( "x" ,  ( transform.localScale.x * 1.3f ) , "y" ,  ( transform.localScale.y * 1.3f ) , "easeType" ,  "linear" , "time" ,  0.1f  )) ;
		yield return new UnityEngine.WaitForSeconds ( 0.1f ) ;
		iTween.ScaleTo ( this.gameObject , iTween.Hash ( "x" ,  0 , "y" ,  0 , "easeType" ,  "linear" , "time" ,  0.1f  )) ;
		yield return new UnityEngine.WaitForSeconds ( 0.2f ) ;
		UnityEngine.Object.Destroy ( this.gameObject ) ;
	}
	public virtual System.Collections.IEnumerator  transformInBanana ( string tex ) {
		name = "die";
		gameObject.tag = null;
		// Destroys every child, such as sparkles or the multiplier, before the banana texture is
		// shown.
		System.Collections.IEnumerator  childEnumerator =  (UnityScript.Lang.UnityRuntimeServices.GetEnumerator (  gameObject.transform )) ;
		while ( childEnumerator.MoveNext (  ) ) {
			 UnityEngine.Transform  ob =  (( UnityEngine.Transform )childEnumerator.Current) ;
			UnityEngine.Object.Destroy ( ob.gameObject ) ;
			UnityScript.Lang.UnityRuntimeServices.Update(childEnumerator, ob);
		}
		UnityEngine.Vector3  pos =  transform.position;
		// z = 560 draws the banana above the board while it flies.
		pos.z = 560;
		transform.position = pos;
		this.guiTexture.texture =  bananaTex ;
		iTween.ScaleTo ( this.gameObject , iTween.Hash ( "x" ,  ( transform.localScale.x * 1.5f ) , "y" ,  ( transform.localScale.y * 1.5f ) , "easeType" ,  "linear" , "time" ,  0.2f  )) ;
		iTween.MoveTo ( this.gameObject , iTween.Hash ( "x" ,  uiBanana.transform.position.x , "y" ,  uiBanana.transform.position.y , "easeType" ,  "easeInBack" , "time" ,  0.4f  )) ;
		yield return new UnityEngine.WaitForSeconds ( 0.2f ) ;
		// Divides the scale at that moment by 1.5, which roughly undoes the 150% grow. At 0.6 s
		// the easeInBack move to banana_ui has finished, and die runs.
		iTween.ScaleTo ( this.gameObject , iTween.Hash ( "x" ,  ( transform.localScale.x / 1.5f ) , "y" ,  ( transform.localScale.y / 1.5f ) , "easeType" ,  "linear" , "time" ,  0.2f  )) ;
		yield return new UnityEngine.WaitForSeconds ( 0.4f ) ;
		StartCoroutine ( die (  ) ) ;
	}
	public virtual void  Main (  ) {}
}
