/*
 * Sets its sprite from itemID. A tap reports the item to the battle view and plays sound 14; the
 * item is removed on tap or after three seconds.
 */
using UnityEngine;

//道に落ちているアイテム: タップすると効果が出る
public class HealItem : MonoBehaviour {

	public int itemID;
	public BattleViwe battleView;

	public void InstancePlate(){
		GetComponent<UISprite>().spriteName = "eventItem_" + itemID;
		Destroy(gameObject, 3f);	//通り過ぎると消える
	}

	public void TapItem(){
		battleView.GetItemShow(itemID, 0);
		battleView.ShowGetEventItem(itemID);
		battleView.soundControoler.SoundPlay(14);
		Destroy(gameObject);
	}
}
