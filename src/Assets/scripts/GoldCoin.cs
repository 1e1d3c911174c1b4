/*
 * Gives a new coin a random offset and a random upward velocity, shows its mesh, and schedules its
 * removal, all from Awake. GetGolgType resizes the coin according to a type from 1 to 8.
 */
using UnityEngine;

public class GoldCoin : MonoBehaviour
{
	public SoundController soundController;
	float hideTime = 0.85f;
	float hideAddTime;
	private Vector3 defaltVec;
	bool activeFlg;

	int goldType;

	// Use this for initialization
	void Awake ()
	{
		float distanceX = Random.Range (-0.5f, 0.5f);
		float distanceY = Random.Range (0f, 0.15f);

		gameObject.transform.position = new Vector3 (gameObject.transform.position.x + distanceX, gameObject.transform.position.y + distanceY, gameObject.transform.position.z);

		float addTime = Random.Range (0f, 0.35f);

		// The lifetime is 0.85 plus 0 to 0.35 seconds, so the coins in a burst vanish at staggered
		// times between 0.85 and 1.2 seconds.
		Invoke ("CoinDell", hideTime + addTime);
		CoinActive ();
	}

	void CoinActive ()
	{
		float distanceX = Random.Range (-1f, 1f);
		float distanceY = Random.Range (3f, 5f);
		
		// This needs a Rigidbody on the object; x from -1 to 1 and y from 3 to 5 make the coin pop
		// upward and sideways.
		gameObject.GetComponent<Rigidbody> ().velocity = new Vector3 (distanceX, distanceY, 0);

		gameObject.GetComponent<MeshRenderer> ().enabled = true;
		activeFlg = true;
	}

	void CoinDell(){
		GameObject.Destroy (gameObject);

	}

	void GetGolgType (int _goldType)
	{

		goldType = _goldType;

		// Types 1 to 8 multiply the current scale by 0.4 to 1.1 in steps of 0.1, so type 3 gives
		// 0.6. Any other value leaves the scale unchanged, and repeated calls compound.
		switch (goldType) {
	
		case 1:
			gameObject.transform.localScale*=0.4f;
			break;
		case 2:
			gameObject.transform.localScale*=0.5f;
			break;
		case 3:
			gameObject.transform.localScale*=0.6f;
			break;
		case 4:
			gameObject.transform.localScale*=0.7f;
			break;
		case 5:
			gameObject.transform.localScale*=0.8f;
			break;
		case 6:
			gameObject.transform.localScale*=0.9f;
			break;
		case 7:
			gameObject.transform.localScale*=1.0f;
			break;
		case 8:
			gameObject.transform.localScale*=1.1f;
			break;
		}

	}
}
