/*
 * Destroys its own game object 1.85 seconds after Start runs.
 */
using UnityEngine;

public class DellEffect : MonoBehaviour
{
	void Start ()
	{
		GameObject.Destroy (gameObject, 1.85f);
	}
}
