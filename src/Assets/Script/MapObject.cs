/*
 * Unity component that only holds public, Inspector-editable values for a scene object.
 */
using UnityEngine;

public class MapObject : MonoBehaviour {

	public int objNum;
	/// <summary>
	/// Defaults to -1 rather than 0.
	/// </summary>
	public int BunasNum = -1;
	public bool sumonObjFlg;

}
