/*
 * Raises the global click flag when message text finishes, and records that the first text has
 * ended.
 */
using UnityEngine;

public class MessageWindowScript : MonoBehaviour {

	bool farstTextFlg;

	public GameObject pointer;

	public void TextFinish(){

		if(farstTextFlg==true){
			GlobalParam.clickFlg=true;
		}else{
			farstTextFlg=true;
			GlobalParam.clickFlg=true;
		}

	}
}
