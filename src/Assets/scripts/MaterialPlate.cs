/*
 * Shows one owned material as a list plate, and handles its buttons either for selling in the shop
 * or for equipping at the blacksmith, as sellFlg chooses. The list controller sets the public
 * fields and calls InstancePlate to fill the labels, icon, rarity frame and protection state. It
 * then sends StartCorutin, which after a short delay starts a polling coroutine. When the plate
 * has scrolled up to a world y of at least 1, it asks the controller once for the plate six slots
 * further down, so the list is built lazily. Protection is stored per data index in PlayerPrefs
 * and blocks selling.
 */
using UnityEngine;
using System.Collections;

public class MaterialPlate : MonoBehaviour {
		
	public UILabel itemNameLabel;
	public UILabel skillTextLabel;
	public UISprite itemIcon;
	public UIButton buttonObj;
	public UILabel buttonText;
	public Color[] buttonColor;
	
	private int skillPos;
	private int materialID;
	private int materialRearty;
	
	private int index;
	public int posIndex;
	private int dataIndex;
	public GameObject startPlate;
	public GameObject itemRockMark;
		
	public UISprite shaine;
	public Color[] FlameColor;
	
	private bool instanceFlg;
	
	/// <summary>
	/// The frame size and button color are captured on the first InstancePlate call, so later calls
	/// scale from the original size and can restore the normal button look.
	/// </summary>
	private float defoltSize;
	private Color defaltButtonColor;
	private int sellGold;

	public BlackSmisControoler blackSmisControoler;
	public MaterialWindowControoler materialWindowControoler;
	public ShopControoler shopControoler;

	public int itemDataIndex;
	public int materialDataListIndex	;
	public bool sellFlg;
	public int itemRearty;
	public int itemID;
	
	
	
	private bool _isRendered = false;
	private float upDateTime = 0.02f;
	private float plateMargin = 0.437f;
	
	private bool plateInstancFlg;
	
	private Transform _transForm;

	/// <summary>
	/// The controller creates this many plates up front, and the plate at slot n spawns the plate
	/// at slot n plus this value.
	/// </summary>
	private int skipCount=6;

	public Color noProtectColor;
	public Color ProtectColor;
	public Color noSaleColor;
	public UILabel raretyLabel;

	public void InstancePlate (int _dataIndex,int _skillPos,int _index){
		
		if(_transForm == null){
			_transForm = gameObject.transform;	
		}
		skillPos=_skillPos;
		index=_index;
		
		dataIndex=_dataIndex;
		if (!instanceFlg) {
			instanceFlg=true;
			defoltSize = shaine.height;
			defaltButtonColor = buttonObj.GetComponent<UIButton> ().defaultColor;
		}
		
		// Entries used below: 0 is the material ID, 1 is passed with the ID to AbirtyText, 2 is
		// the rarity and 4 is the sell price.
		int[] materialData = GetState.MaterialIndexData (dataIndex);
		
		materialID =materialData[0];
		sellGold =materialData [4];

		
		itemIcon.spriteName = "material_Icon_" + materialID;
		

		materialRearty = materialData [2];

		if(GlobalParam.langage==(int)Langage.JP){
			itemNameLabel.text = ItemData.MaterialNameJp [materialID];
		}else {
			itemNameLabel.text = ItemData.MaterialNameEn [materialID];
		}
	
				
		skillTextLabel.text = string.Empty;

		skillTextLabel.text+=SkillDetealWindow.AbirtyText (materialData[0],materialData[1]);

		float reartyScale=0;

		if(itemRockMark!=null){
			if (PlayerPrefs.GetInt("ProtectionMaterial" + dataIndex) == 1) {
				itemRockMark.GetComponent<UIButton> ().defaultColor = ProtectColor;
			} else {
				itemRockMark.GetComponent<UIButton> ().defaultColor = noProtectColor;
			}
		}
		// Rarity scales the frame. For example, a default size of 100 at rarity 2 uses 1.65,
		// giving a 165 by 165 frame. Any unlisted rarity uses 2.3.
		switch (materialRearty) {
		case 0:
			reartyScale = 1f;
			break;
		case 1:
			reartyScale = 1.5f;
			break;
		case 2:
			reartyScale = 1.65f;
			break;
		case 3:
			reartyScale = 1.8f;
			break;
		case 4:
			reartyScale = 2f;
			break;
		case 5:
			reartyScale = 2.1f;
			break;
		default:
			reartyScale = 2.3f;
			break;
		}
		
		
		shaine.color=FlameColor [materialData[2]];
		shaine.height=(int)(defoltSize*reartyScale);
		shaine.width=(int)(defoltSize*reartyScale);

		if (sellFlg) {
			if (GlobalParam.langage == (int)Langage.JP) {
				buttonText.text = "[ffcc00]" + sellGold + "[-]ソウル";
			} else {
				buttonText.text = "[ffcc00]" + sellGold + "[-] Soul";
			}
			// A protected material replaces the price with a no-convert text and disables the
			// button, so it cannot be converted from this plate.
			if (PlayerPrefs.GetInt("ProtectionMaterial" + dataIndex) == 1) {
				buttonObj.GetComponent<UIButton> ().enabled = false;
                buttonObj.GetComponent<UIButton>().defaultColor = noSaleColor;
				if(GlobalParam.langage==(int)Langage.JP){
					buttonText.text = "変換不可";	
				}
				else {
					buttonText.text = "No Convert";
                    
				}
			} else {
				buttonObj.GetComponent<UIButton> ().enabled = true;
				buttonObj.GetComponent<UIButton> ().defaultColor = defaltButtonColor;
			}
		} else {
			// A skillPos of -1 turns the button into a plain close button. The list controller
			// always passes 0, so its plates show the equip text.
			if (skillPos != -1) {
				if(GlobalParam.langage==(int)Langage.JP){
					buttonText.text = "装着する";
				}else{
					buttonText.text = "Equip";
				}
			} else {
				buttonText.text = "CLOSE";
			}
			
			buttonObj.enabled=true;
			buttonObj.defaultColor=buttonColor[0];
			buttonText.color=buttonColor[1];
		}
		ShowRearty (materialRearty);
	}
	
	public void DisideButton (){

		if (sellFlg) {

			// Selling is ignored while any other window is counted as open.
			if(GlobalParam.WindowOpenCount==0){
				shopControoler.MaterialSell(sellGold,dataIndex,posIndex,materialDataListIndex);
			}
		} else {
			if (skillPos == -1) {
				gameObject.SetActive (false);
				GlobalParam.WindowOpenFlg=false;
			}else{
				// Equipping goes through the blacksmith's confirmation window, which is given both
				// the target item and this material.
				blackSmisControoler.MageYesNoWindow(itemDataIndex, dataIndex,itemRearty,itemID,materialID,materialRearty);
			}
		}
		
		
	}
	void OnWillRenderObject(){
		if(Camera.current.tag == "MainCamera"){
			_isRendered = true;
		}
	}
	void StartCorutin(){
		
		// The start is delayed by a short Invoke. The coroutine is started by name so that the
		// name-based StopCoroutine inside it can stop it.
		Invoke("StartCorutinGo",0.01f);
	}
	void StartCorutinGo(){
		
		StartCoroutine("UpdateFanction");
	}
	
	private IEnumerator UpdateFanction(){
		
		while (true) {
			// plateInstancFlg makes the spawn happen once per plate. The next list index comes
			// from the controller's most recently created plate, and nothing is spawned once the
			// list is used up.
			if(_transForm.position.y>=1 && plateInstancFlg==false){
				
				if(materialWindowControoler.nowMaterialListIndex+1 < GetState.HaveMaterialDataList.Count){
					materialWindowControoler.InstancePlate(posIndex+skipCount ,materialWindowControoler.nowMaterialListIndex+1);
				}
				plateInstancFlg=true;
				StopCoroutine("UpdateFanction");	
			}
			
			yield return new WaitForSeconds(upDateTime);
			
		}
	}
	public void ProtectionButton (){
		// Unprotecting deletes the key instead of writing 0, and GetInt then reads 0 by default.
		// In sell mode it also restores the price text and enables the button again.
		if(PlayerPrefs.GetInt("ProtectionMaterial" + dataIndex) == 1){
			PlayerPrefs.DeleteKey("ProtectionMaterial" + dataIndex);
			 itemRockMark.GetComponent<UIButton>().defaultColor = noProtectColor;
			 if (sellFlg) {
				 if(GlobalParam.langage==(int)Langage.JP){
				 	buttonText.text = "[ffcc00]" + sellGold +"[-] ソウル";
				 } else {
					 buttonText.text = "[ffcc00]" + sellGold + "[-] Soul";
				 }
				 buttonObj.GetComponent<UIButton> ().enabled = true;
				 buttonObj.GetComponent<UIButton> ().defaultColor = defaltButtonColor;
			 }
		}else{
			PlayerPrefs.SetInt("ProtectionMaterial" + dataIndex,1);
			itemRockMark.GetComponent<UIButton>().defaultColor = ProtectColor;
			 if(sellFlg){
				 if(PlayerPrefs.GetInt("ProtectionMaterial" + dataIndex) == 1){
					 buttonObj.GetComponent<UIButton> ().enabled = false;
					 buttonObj.GetComponent<UIButton>().defaultColor = noSaleColor;
					
						 if(GlobalParam.langage==(int)Langage.JP){
							buttonText.text = "変換不可";	
						 }
						 else {
							 buttonText.text = "No Convert";
						 }
					 
				 }
			 }
		}
	}

	void ShowRearty(int rearty){
		// Rarities 0 to 5 get a name and the same FlameColor entry as the frame. Any other value
		// leaves the label as it was.
		switch (rearty) {
		case 0:
			raretyLabel.text="COMMON";
			raretyLabel.color=FlameColor[0];
			break;
		case 1:
			raretyLabel.text="UNCOMMON";
			raretyLabel.color=FlameColor[1];
			break;
		case 2:
			raretyLabel.text="RARE";
			raretyLabel.color=FlameColor[2];
			break;
		case 3:
			raretyLabel.text="S.RARE";
			raretyLabel.color=FlameColor[3];
			break;
		case 4:
			raretyLabel.text="LEGEND";
			raretyLabel.color=FlameColor[4];
			break;
		case 5:
			raretyLabel.text="UNIQUE";
			raretyLabel.color=FlameColor[5];
			break;
			

		}
	}
}
