using UnityEngine;

public class DropItemMove : MonoBehaviour {

	public int ID;

	public int dataIndex;

	public int rearty;

	public bool dropFlg;

	public UISprite glow;

	public Color[] reartyColor;

	public bool notDestroyFlg;

	public ResultController resultControoler;

	public bool skillFlg;

	public bool materialFlg;

	public int sellPrice;

	public UILabel sellPriseLabel;

	public StockCkecker stockChecker;

	public InheritanceControoler inheritanceControoler;


	void Start () {

		// Start records the current position as both tween ends, then raises the end 100 units, so
		// playing forward floats the icon upward from where it was placed.
		gameObject.GetComponent<TweenPosition>().SetStartToCurrentValue();
		gameObject.GetComponent<TweenPosition>().SetEndToCurrentValue();
		gameObject.GetComponent<TweenPosition>().to = new Vector3(gameObject.GetComponent<TweenPosition>().to.x, gameObject.GetComponent<TweenPosition>().to.y + 100,gameObject.GetComponent<TweenPosition>().to.z);
		gameObject.GetComponent<TweenPosition>().PlayForward();

		if(materialFlg){

			GetComponent<UISprite>().spriteName = "material_Icon_"+ ID;

		}else{
			// Materials name their sprite from ID directly; ID 10000 uses a fixed sprite; any
			// other ID is looked up in ItemData.ItemDatas.
			if(ID == 10000){
				GetComponent<UISprite>().spriteName = "items_10000";
			}else{
				GetComponent<UISprite>().spriteName = "items_"+ ItemData.ItemDatas[ID,0];
			}
		}

		// Glow scale grows 0.25 per rarity step above 1: a base scale of 1 with rearty 3 gives
		// 1.5. rearty also indexes reartyColor, so it must be within that array.
		float sc = glow.transform.localScale.x + 0.25f * (rearty-1);
		glow.color = reartyColor[rearty];
		glow.transform.localScale = new Vector3(sc,sc,sc);

		// One depth below the icon draws the glow behind it.
		glow.depth = gameObject.GetComponent<UISprite>().depth - 1;

		if(!notDestroyFlg){
			// Dropped icons vanish after 1.5 seconds, others after 2.5.
			if(dropFlg){
				Destroy(gameObject, 1.5f);
			}else{
				Destroy(gameObject,2.5f);
			}
		}

		if(sellPrice > 0){
			if(GlobalParam.langage == (int)Langage.JP){
				sellPriseLabel.text = sellPrice + "\nソウル変換済";
			}else{
				sellPriseLabel.text = sellPrice + "\nSoul";
			}
			sellPriseLabel.gameObject.SetActive(true);
		}
	}

	public void ReversMove(){
		// Freezes the current spot as the end, slows the tween slightly and drops the start 10
		// units, then plays back toward it.
		gameObject.GetComponent<TweenPosition>().SetEndToCurrentValue();
		gameObject.GetComponent<TweenPosition>().duration += 0.06f;
		gameObject.GetComponent<TweenPosition>().from = new Vector3(gameObject.GetComponent<TweenPosition>().from.x, gameObject.GetComponent<TweenPosition>().from.y-10,gameObject.GetComponent<TweenPosition>().from.z);
		gameObject.GetComponent<TweenPosition>().PlayReverse();
	}

	public void ShowItemData(){
		// Routes to stockChecker first, then inheritanceControoler, else resultControoler;
		// dataIndex -1 only shows the ID 10000 plate.
		if(	!GlobalParam.WindowOpenFlg){
			if(dataIndex != -1){
				if(stockChecker != null){
					if(skillFlg){
						stockChecker.ShowSkillPlate(dataIndex);
					}else if(materialFlg){
						stockChecker.ShowMateriallate(dataIndex);
					}else{
						stockChecker.ShowItemPlate(dataIndex);
					}
				}else if(inheritanceControoler != null){
					if(skillFlg){

					}else if(materialFlg){
						GlobalParam.WindowOpenFlg = true;
						inheritanceControoler.ShowMateriallate(dataIndex);
					}else{
					}

				}else{
					if(skillFlg){
						resultControoler.ShowSkillPlate(dataIndex);
					}else if(materialFlg){
						resultControoler.ShowMaterialPlate(dataIndex);
					}else{
						resultControoler.ShowItemPlate(dataIndex);
					}
				}
			}else{
				if(ID == 10000){
					if(resultControoler != null){
						resultControoler.ShowSPItemPlate();
					}
				}
			}

		}
	}
}
