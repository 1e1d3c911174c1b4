/*
 * Fills a unit info window with the unit's job name and text. It also shows a sprite named from
 * column 14 of the unit's data row, drawn at three times its atlas size.
 */
using UnityEngine;

public class UnitTextWindow : MonoBehaviour {

	public UILabel unitName;
	public UILabel unitText;
	public UISprite unitSprite;
	public UIAtlas charaAtlas;

	public void ShowUnitWindow(int unitID){
		unitName.text = UnitData.JobNameJp [unitID];
		unitText.text = UnitData.JobTextJp [unitID];


		int ratio = 3;
		string stanbaiName = "player_" + UnitData.UnitDatas [unitID, 14];
		// Example: a 32×40 atlas sprite is shown at 96×120.
		int height = charaAtlas.GetSprite (stanbaiName).height * ratio;
		int width = charaAtlas.GetSprite (stanbaiName).width * ratio;

		unitSprite.spriteName = stanbaiName;
		unitSprite.height = height;
		unitSprite.width = width;
	}
}
