/*
 * On Awake, requests every character of a text resource into baseFont's texture, then logs that
 * texture's size.
 */
using UnityEngine;

public class FontFormat : MonoBehaviour {
	public Font baseFont ;
	static string chineseTxt = null ;
	void Awake(){
		FixBrokenWord () ;
	}
	public void FixBrokenWord(){
		// The text loads once and is shared by all instances.
		if( chineseTxt == null ){
			TextAsset word = Resources.Load("force/config/chinese") as TextAsset ;
			chineseTxt = word.ToString() ;
		}
		baseFont.RequestCharactersInTexture(chineseTxt);
		Texture tex = baseFont.material.mainTexture ;
		Debug.Log( string.Format("texture:{0}   {1}", tex.width, tex.height ));
	}
}
