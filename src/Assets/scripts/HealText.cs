/*
 * Moves the text up by 60 units with its TweenPosition and destroys it after 0.95 seconds.
 */
using UnityEngine;


public class HealText : MonoBehaviour
{

	void Start ()
	{
		//　Destroy()関数、削除したいオブジェクトと削除するまでの時間(秒数)を第1,2引数に持ち、指定オブジェクトを削除する。
		GameObject.Destroy (gameObject, 0.95f);
		
		// Setting the start and end to the current position before raising only the end makes the
		// tween begin wherever the text spawned.
		gameObject.GetComponent<TweenPosition> ().SetStartToCurrentValue ();
		gameObject.GetComponent<TweenPosition> ().SetEndToCurrentValue();
		gameObject.GetComponent<TweenPosition>().to = new Vector3(gameObject.GetComponent<TweenPosition>().to.x,gameObject.GetComponent<TweenPosition>().to.y+60,gameObject.GetComponent<TweenPosition>().to.z);
		gameObject.GetComponent<TweenPosition> ().enabled = true;


	}
}
