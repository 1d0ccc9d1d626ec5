/*
 * Footer component with empty Start and Update hooks; footer taps are handled through MenuButton's
 * FOOTER kinds.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuFooterManager : MonoBehaviour {
	
	/*--------------------
	  ライフサイクルメソッド
	--------------------*/
	
	void Start () {
		
	}
	
	void Update (){
		
	}
}
