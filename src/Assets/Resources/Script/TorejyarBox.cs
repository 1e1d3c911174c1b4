/*
 * Runs a treasure box from placement to removal. InstanceTrejyrBox or InstanceGoldTrejyrBox stores
 * dropFlg and, if it is set, tweens the box down into place. Each then uses Invoke to call an open
 * method 1.5 or 2 seconds later. OpenTorejar rolls a material or an item, spawns an icon that
 * carries the drop data and the controller references, and may auto-sell the item. The box
 * schedules its own destruction unless notDestroyFlg is set.
 */
using UnityEngine;

public class TorejyarBox : MonoBehaviour {

	public int dropRearity;

	public ResultController resultControoler;

	public GameObject getItemIcon;

	public bool notDestroyFlg;

	public SoundController soundControoler;

	GameObject itemObj;

	public BattleViwe battleVier;

	public InheritanceControoler inheritanceControoler;

	bool dropFlg;

	public int areaNum;

	public int StartMissionID;

	public StockCkecker stockChecker;

	public GameObject dellEff;

	// Use this for initialization
	void Start () {

		if(Application.loadedLevelName!="Main"){
			// Outside the Main scene, the sprite shows the drop rarity; for example, rarity 3
			// gives "TorejyarBox-3". The open methods later append "-op" to this name.
			gameObject.GetComponent<UISprite>().spriteName="TorejyarBox-"+dropRearity;


		}

	}

	public void InstanceTrejyrBox(bool _dropFlg,bool dellFlg){
		dropFlg=_dropFlg;

		// With dellFlg set, the box is never opened. It shrinks and is destroyed, so no drop is
		// rolled.
		if(dellFlg==true){
			Invoke("DellTorejyar",1.5f);
		}else{
			if(dropFlg==true){
				// The tween ends at the current position and starts one unit above it, so the box
				// falls into place.
				gameObject.GetComponent<TweenPosition>().SetEndToCurrentValue();
				gameObject.GetComponent<TweenPosition>().from=new Vector3(gameObject.GetComponent<TweenPosition>().to.x,gameObject.GetComponent<TweenPosition>().to.y+1,gameObject.GetComponent<TweenPosition>().to.z);
				gameObject.GetComponent<TweenPosition>().PlayForward();
				
				Invoke("OpenTorejar",1.5f);
			}else{
				Invoke("OpenTorejar",1.5f);
			}
			
		}


	}

	public void OpenTorejar(){
		gameObject.GetComponent<UISprite>().spriteName=gameObject.GetComponent<UISprite>().spriteName+"-op";

		soundControoler.SoundPlay(4);

		int itemID=-1;
		int itemRearity=-1;
		int itemDataIndex=-1;
		bool skillItemFlg=false;
		

		bool materialFlg=false;

		int percent=Random.Range(0,10);


			// && binds tighter than ||. A material therefore drops on a 1-in-10 roll in the Battle
			// scene once ClearHevenDansion is nonzero, or whenever HevenPartyFlg is set, whatever
			// the roll.
			if(percent==0 && (PlayerPrefs.GetInt("ClearHevenDansion")!=0 && Application.loadedLevelName=="Battle") || GlobalParam.HevenPartyFlg){
			//素材を取りに行くコード
			materialFlg=true;

			itemID=GetDoropItem.GetDropMaterialID();
			itemRearity=GetDoropItem.GetItemRearty(dropRearity);
			itemDataIndex=ItemDataGenerate.MaterialGenerate(itemID,itemRearity);
			
			GlobalParam.materialHaveNum++;


		}else{
			//アイテムを取りに行くコード
			itemID=GetDoropItem.GetDropItemID(dropRearity,areaNum);
			
			if(ItemData.ItemDatas[itemID,17]==2){
				skillItemFlg=true;
			}
			
			// A value of 1 in column 14 fixes the rarity at 5 instead of rolling it.
			if(ItemData.ItemDatas[itemID,14]==1){
				itemRearity=5;
			}else{
				itemRearity=GetDoropItem.GetItemRearty(dropRearity);
			}

			
			itemDataIndex=ItemDataGenerate.ItemGenerate(itemID,itemRearity,StartMissionID);

			GlobalParam.itemHaveNum++;
		}


		// The icon is parented to the box with unit scale and drawn one depth above it. When the
		// box is destroyed, the icon goes with it.
		itemObj=Instantiate(getItemIcon,gameObject.transform.position,gameObject.transform.rotation) as GameObject;
		itemObj.transform.parent=gameObject.transform;
		itemObj.transform.localScale=new Vector3(1,1,1);

		itemObj.GetComponent<DropItemMove>().ID=itemID;
		itemObj.GetComponent<DropItemMove>().dataIndex=itemDataIndex;
		itemObj.GetComponent<DropItemMove>().rearty=itemRearity;
		itemObj.GetComponent<DropItemMove>().dropFlg=dropFlg;



		itemObj.GetComponent<UISprite>().depth=gameObject.GetComponent<UISprite>().depth+1;
		itemObj.GetComponent<DropItemMove>().notDestroyFlg=notDestroyFlg;
		itemObj.GetComponent<DropItemMove>().resultControoler=resultControoler;
		itemObj.GetComponent<DropItemMove>().stockChecker=stockChecker;
		
		itemObj.GetComponent<DropItemMove>().inheritanceControoler=inheritanceControoler;

		itemObj.GetComponent<DropItemMove>().skillFlg=skillItemFlg;
		itemObj.GetComponent<DropItemMove>().materialFlg=materialFlg;


		if(inheritanceControoler!=null){
			inheritanceControoler.ShowGetItemText(itemID,itemRearity);
		}



		// An extra sound plays for rarity 4 and above.
		if(itemRearity>3){
			soundControoler.SoundPlay(5);
		}

		if(notDestroyFlg==false){
			if(dropFlg==true){
				Destroy(gameObject,2f);
			}else{
				Destroy(gameObject,2.5f);
			}
		}

		int autoSellFlg=PlayerPrefs.GetInt("AutoSellFlg");

		// This is integer division. With maxMissonNum 10, a StartMissionID of 25 gives 2 steps of
		// the per-round price bonus.
		int missionPlus=StartMissionID/GlobalParam.maxMissonNum;

		// AutoSellFlg works as a threshold: items below that rarity are sold at once. A missing
		// key reads as 0, so no item of rarity 0 or above is sold. Materials are never sold.
		if(autoSellFlg>itemRearity && !materialFlg){
			int itemPrice=ItemData.ItemDatas[itemID,15]+ItemData.RaoundData[ItemData.ItemDatas[itemID,18],4]*missionPlus;
			
			
			// Rarity scales the price quadratically. A base of 100 at rarity 2 adds
			// (int)(100*2*2/2)=200, giving 300.
			itemPrice+=(int)((itemPrice*itemRearity*itemRearity)/2f);
			
			
			
			GlobalParam.haveGold+=itemPrice;
			PlayerPrefs.SetString("HaveGold",GlobalParam.haveGold.ToString());
			itemObj.GetComponent<DropItemMove>().sellPrice=itemPrice;
			
			// The saved record is deleted and the icon's dataIndex is set to -1, so the icon no
			// longer points at removed data.
			itemObj.GetComponent<DropItemMove>().dataIndex=-1;
			PlayerPrefs.DeleteKey("ItemData"+itemDataIndex);
			
			GlobalParam.itemHaveNum--;
			
		}

	}

	public void InstanceGoldTrejyrBox(bool _dropFlg){
		dropFlg=_dropFlg;

		gameObject.GetComponent<UISprite>().spriteName="TorejyarBox-"+dropRearity;

		if(dropFlg==true){
			gameObject.GetComponent<TweenPosition>().SetEndToCurrentValue();
			// Gold boxes fall from 100 units above instead of one.
			gameObject.GetComponent<TweenPosition>().from=new Vector3(gameObject.GetComponent<TweenPosition>().to.x,gameObject.GetComponent<TweenPosition>().to.y+100,gameObject.GetComponent<TweenPosition>().to.z);
			gameObject.GetComponent<TweenPosition>().PlayForward();
		}
		
		Invoke("OpenGoldTorejar",2f);

	}

	void OpenGoldTorejar(){
		gameObject.GetComponent<UISprite>().spriteName=gameObject.GetComponent<UISprite>().spriteName+"-op";

		// The sound controller is looked up by tag here, not taken from the soundControoler field.
		GameObject.FindWithTag("SoundController").SendMessage("SoundPlay",26);

		if(dropFlg==true){
			Destroy(gameObject,2f);
		}else{
			Destroy(gameObject,2.5f);
		}

	}

	void DellItemObj(){
		Destroy(itemObj);
	}

	void DestroyBox(){
		Destroy(itemObj);
		Destroy(gameObject);
	}
	
	void DellTorejyar(){
		GetComponent<TweenScale>().Play();

		Destroy(gameObject,0.5f);


	}
}
