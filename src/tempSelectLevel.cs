/*
 * Shows and edits the saved level of three modes, paint, shuffle and armor, stored in PlayerPrefs.
 * Start shows LOCKED for a mode with no saved key. Each release over a button cycles that mode's
 * level and saves it.
 */
using UnityEngine;

[System.Serializable]
public class tempSelectLevel : MonoBehaviour{

	public GameObject btLvlPaint;
	public GameObject btLvlShuffle;
	public GameObject btLvlArmor;
	public GUIText txtLvlPaint;
	public GUIText txtLvlShuffle;
	public GUIText txtLvlArmor;
	private int lvlPaint;
	private int lvlShuffle;
	private int lvlArmor;
	
	void Start(){
		if(!PlayerPrefs.HasKey("paint")){
			txtLvlPaint.text = "LOCKED";
		}else{
			lvlPaint = PlayerPrefs.GetInt("paint");
			txtLvlPaint.text = lvlPaint+"";
		}
		
		if(!PlayerPrefs.HasKey("shuffle")){
			txtLvlShuffle.text = "LOCKED";
		}else{
			lvlShuffle = PlayerPrefs.GetInt("shuffle");
			txtLvlShuffle.text = lvlShuffle+"";
		}
		
		if(!PlayerPrefs.HasKey("armor")){
			txtLvlArmor.text = "LOCKED";
		}else{
			lvlArmor = PlayerPrefs.GetInt("armor");
			txtLvlArmor.text = lvlArmor+"";
		}
	}
	
	void Update(){
		// Acts on the release alone, without checking where the press began.
		if(Input.GetMouseButtonUp(0)){
			if(btLvlPaint.guiTexture.HitTest(Input.mousePosition)){
				changeLvlPaint();
			}else if(btLvlShuffle.guiTexture.HitTest(Input.mousePosition)){
				changeLvlShuffle();
			}else if(btLvlArmor.guiTexture.HitTest(Input.mousePosition)){
				changeLvlArmor();
			}
		}
	}
	
	/// <summary>
	/// A locked mode is first set to 0, which creates the key; after that each click goes 0, 1, 2,
	/// 3, 4 and back to 0.
	/// </summary>
	void changeLvlPaint(){
		if(!PlayerPrefs.HasKey("paint")){
			lvlPaint = 0;
		}else{
			if(lvlPaint < 4){
				lvlPaint++;
			}else{
				lvlPaint = 0;
			}
		}
		txtLvlPaint.text = lvlPaint+"";
		PlayerPrefs.SetInt("paint",lvlPaint);
	}

	/// <summary>
	/// Same cycle as changeLvlPaint, for the shuffle key.
	/// </summary>
	void changeLvlShuffle(){
		if(!PlayerPrefs.HasKey("shuffle")){
			lvlShuffle = 0;
		}else{
			if(lvlShuffle < 4){
				lvlShuffle++;
			}else{
				lvlShuffle = 0;
			}
		}
		txtLvlShuffle.text = lvlShuffle+"";
		PlayerPrefs.SetInt("shuffle",lvlShuffle);
	}
	
	/// <summary>
	/// Same cycle, for the armor key.
	/// </summary>
	void changeLvlArmor(){
		if(!PlayerPrefs.HasKey("armor")){
			lvlArmor = 0;
		}else{
			if(lvlArmor < 4){
				lvlArmor++;
			}else{
				lvlArmor = 0;
			}
		}
		txtLvlArmor.text = lvlArmor+"";
		PlayerPrefs.SetInt("armor",lvlArmor);
	}
	
}
