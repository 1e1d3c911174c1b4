/*
 * Fills one roster plate with a unit's name, level, stats, LP and sprite. Data comes from
 * PlayerPrefs keys indexed by unit and from GetState.GetUnitStatsu, with Heven-prefixed keys while
 * GlobalParam.HevenPartyFlg is set. The type given to InstancePlate sets the action button's
 * label, the detail mode OpenDetealWindow opens and what DesideButton does. PosChangeButton
 * toggles a saved position flag for the plate's list slot, and SetPlatePos mirrors the plate
 * across x to show it. InstancePlate must run first, because it records the start position and the
 * index the other handlers use.
 */
using UnityEngine;

public class UnitPlate : MonoBehaviour
{
	public UILabel nameText;

	public UILabel ATKText;

	public UILabel DEFText;

	public UILabel HPText;

	public UILabel AGIText;

	public UILabel LevelText;

	public UISprite charaSprite;

	public UILabel jobLabel;

	public UILabel totalParamLabel;

	public UnitDetealWindow unitDetealWindow;

	public TeamWindow teamWindow;

	public GameObject getNewAbilityLabel;

	public GameObject getSkillLabel;

	public UILabel likeWeaponLabel;

	/// <summary>
	/// InstancePlate sets this equal to index; it keys the per-unit position entries.
	/// </summary>
	private int unitID;

	public bool choiceFlg;

	public UILabel[] buttonText;

	public GameObject[] button;

	public GameObject[] PositionButton;

	/// <summary>
	/// Plate type from InstancePlate; 0, 1, 2 and 4 get their own handling and other values fall
	/// through to defaults.
	/// </summary>
	private int unitDetealType;

	public GameObject infoButton;

	public GameObject menberMark;

	public int defaltUnitID;

	public Color[] enableColor;

	/// <summary>
	/// Team slot assigned by the owner that keys the per-slot position in PlayerPrefs, separate
	/// from index, which names the unit.
	/// </summary>
	public int listIndex;

	private bool notActiveFlg;

	private int index;

	/// <summary>
	/// Captured once in InstancePlate; SetPlatePos always mirrors from this value, so repeated
	/// toggles do not drift.
	/// </summary>
	private Vector3 defaltPos;

	public UIAtlas charaAtlas;

	public UILabel LPLabel;

	public GameObject tyutorealHand;

	public Color[] specialTextColor;

	public InheritanceControoler inheritanceControoler;

	public void InstancePlate(int _index, int type)
	{
		// Must be captured before SetPlatePos below, which places the plate relative to it.
		defaltPos = gameObject.transform.position;
		unitDetealType = type;
		index = _index;
		unitID = _index;
		charaSprite.gameObject.SetActive(true);
		int level;
		int[] unitStatsu;
		// Unit 0 has its own level source, loses the action button and passes 0 as the third stats
		// argument; type 4 passes 11 there instead.
		if (index == 0)
		{
			button[1].SetActive(false);
			level = GetState.GetVarkyLevel();
			nameText.text = PlayerPrefs.GetString("unitName" + index);
			unitStatsu = GetState.GetUnitStatsu(level, index, index, false);
		}
		else if (unitDetealType == 4)
		{
			level = PlayerPrefs.GetInt("unitLevel" + index);
			nameText.text = PlayerPrefs.GetString("unitName" + index);
			unitStatsu = GetState.GetUnitStatsu(level, index, 11, false);
		}
		else
		{
			if (GlobalParam.HevenPartyFlg)
			{
				level = PlayerPrefs.GetInt("HevenUnitLevel" + index);
				nameText.text = PlayerPrefs.GetString("HevenUnitName" + index);
			}
			else
			{
				level = PlayerPrefs.GetInt("unitLevel" + index);
				nameText.text = PlayerPrefs.GetString("unitName" + index);
			}
			unitStatsu = GetState.GetUnitStatsu(level, index, index, GlobalParam.HevenPartyFlg);
		}
		// unitStatsu[7] indexes the item kind names, and [8] is the UnitDatas row used for the
		// sprite below.
		if (GlobalParam.langage == (int)Langage.JP)
		{
			likeWeaponLabel.text = ItemData.ItemKindNameJp[unitStatsu[7]];
		}
		else
		{
			likeWeaponLabel.text = ItemData.ItemKindNameEn[unitStatsu[7]];
		}
		ATKText.text = unitStatsu[0].ToString();
		DEFText.text = unitStatsu[1].ToString();
		if (GlobalParam.langage == (int)Langage.JP)
		{
			// Stored in hundredths, so 150 shows as "1.50 sec.".
			AGIText.text = ((float)unitStatsu[3] * 0.01f).ToString("f2") + "秒";
		}
		else
		{
			AGIText.text = ((float)unitStatsu[3] * 0.01f).ToString("f2") + " sec.";
		}
		HPText.text = unitStatsu[2].ToString();
		// Levels are stored from 0 and shown from 1.
		LevelText.text = (level + 1).ToString();
		if (index == 0 || GlobalParam.HevenPartyFlg)
		{
			LPLabel.text = "-";
		}
		else
		{
			// Shows current LP out of unitStatsu[5]; unit 0 and heaven-party plates show "-"
			// instead.
			LPLabel.text = PlayerPrefs.GetInt("unitLP" + index) + "/" + unitStatsu[5];
		}
		string spriteName = "player_" + UnitData.UnitDatas[unitStatsu[8], 14];
		float scale = 3f;
		// Atlas size is tripled, then scaled by the UnitDatas column 15 percentage, truncating at
		// each step: a 32-pixel sprite at 80 becomes 96, then 76.
		int spriteHeight = (int)((float)charaAtlas.GetSprite(spriteName).height * scale);
		int spriteWidth = (int)((float)charaAtlas.GetSprite(spriteName).width * scale);
		spriteHeight = (int)((float)spriteHeight * UnitData.UnitDatas[unitStatsu[8], 15] / 100f);
		spriteWidth = (int)((float)spriteWidth * UnitData.UnitDatas[unitStatsu[8], 15] / 100f);
		charaSprite.spriteName = spriteName;
		charaSprite.height = spriteHeight;
		charaSprite.width = spriteWidth;
		SetPlatePos();
		if (unitDetealType == 0)
		{
			if (GlobalParam.HevenPartyFlg)
			{
				if (GlobalParam.langage == (int)Langage.JP)
				{
					buttonText[1].text = "外す";
				}
				else
				{
					buttonText[1].text = "Remove";
				}
			}
			else if (PlayerPrefs.GetInt("unitLP" + index) == 0)
			{
				// A unit with 0 LP gets a flashing button offering the transfer, and the tutorial
				// hand shows until TrainingTyutorealFlg10 is set.
				button[1].GetComponent<TweenColor>().enabled = true;
				if (GlobalParam.langage == (int)Langage.JP)
				{
					buttonText[1].text = "神界転送";
				}
				else
				{
					buttonText[1].text = "Send to Valhalla";
				}
				if (PlayerPrefs.GetInt("TrainingTyutorealFlg10") == 0)
				{
					tyutorealHand.SetActive(true);
				}
			}
			else if (GlobalParam.langage == (int)Langage.JP)
			{
				buttonText[1].text = "解放する";
			}
			else
			{
				buttonText[1].text = "Release";
			}
		}
		else if (unitDetealType == 1)
		{
			if (GlobalParam.langage == (int)Langage.JP)
			{
				buttonText[1].text = "入れる";
			}
			else
			{
				buttonText[1].text = "Join";
			}
		}
		else if (unitDetealType == 2)
		{
			if (GlobalParam.langage == (int)Langage.JP)
			{
				buttonText[1].text = "除隊";
			}
			else
			{
				buttonText[1].text = "Remove";
			}
		}
	}

	public void OpenDetealWindow()
	{
		// Ignored while a tutorial window is open. Type 0 hides the team window and opens mode 1
		// with the list slot. Types 2 and 4 open modes 3 and 4, any other type opens mode 2, and
		// these non-zero cases hide the stack window.
		if (!GlobalParam.tyutorealOpenFlg)
		{
			unitDetealWindow.gameObject.SetActive(true);
			unitDetealWindow.soundControoler.SoundPlay(0);
			if (unitDetealType == 0)
			{
				teamWindow.gameObject.SetActive(false);
				unitDetealWindow.InstanceDetealPlate(1, index, true, listIndex);
			}
			else if (unitDetealType == 2)
			{
				unitDetealWindow.InstanceDetealPlate(3, index, true, -1);
				unitDetealWindow.stackWindow.SetActive(false);
			}
			else if (unitDetealType == 4)
			{
				unitDetealWindow.InstanceDetealPlate(4, index, true, -1);
				unitDetealWindow.stackWindow.SetActive(false);
			}
			else
			{
				unitDetealWindow.InstanceDetealPlate(2, index, true, -1);
				unitDetealWindow.stackWindow.SetActive(false);
			}
		}
	}

	private void CallTyutorealWindow()
	{
	}

	/// <summary>
	/// Shows the banner for 1.5 seconds in the colour pair at specialTextColor[type*2] and
	/// [type*2+1]; only types 0 to 2 set text, and only type 0 plays a sound.
	/// </summary>
	private void ShowSpecialText(int type)
	{
		getNewAbilityLabel.SetActive(true);
		getNewAbilityLabel.GetComponent<TweenPosition>().ResetToBeginning();
		getNewAbilityLabel.GetComponent<TweenPosition>().PlayForward();
		getNewAbilityLabel.GetComponent<TweenPosition>().ResetToBeginning();
		// Invoke finds the method by its name string, so renaming HideGetNewAbilityLabel stops the
		// banner from hiding.
		Invoke("HideGetNewAbilityLabel", 1.5f);
		getNewAbilityLabel.GetComponent<UILabel>().gradientTop = specialTextColor[type * 2];
		getNewAbilityLabel.GetComponent<UILabel>().gradientBottom = specialTextColor[type * 2 + 1];
		switch (type)
		{
		case 0:
			if (GlobalParam.langage == (int)Langage.JP)
			{
				getNewAbilityLabel.GetComponent<UILabel>().text = "新しいアビリティが解放された！";
			}
			else
			{
				getNewAbilityLabel.GetComponent<UILabel>().text = "A new ability has been unlocked!";
			}
			unitDetealWindow.soundControoler.SoundPlay(5);
			break;
		case 1:
			if (GlobalParam.langage == (int)Langage.JP)
			{
				getNewAbilityLabel.GetComponent<UILabel>().text = "ユニットがアップグレードされた！";
			}
			else
			{
				getNewAbilityLabel.GetComponent<UILabel>().text = "Upgraded!";
			}
			break;
		case 2:
			if (GlobalParam.langage == (int)Langage.JP)
			{
				getNewAbilityLabel.GetComponent<UILabel>().text = "アップグレードしました！";
			}
			else
			{
				getNewAbilityLabel.GetComponent<UILabel>().text = "Upgraded!";
			}
			break;
		}
	}

	private void GetNewSkill(int skillID)
	{
		unitDetealWindow.soundControoler.SoundPlay(5);
		if (GlobalParam.langage == (int)Langage.JP)
		{
			// [ffcc00]…[-] is NGUI colour markup around the skill name.
			getSkillLabel.GetComponent<UILabel>().text = "[ffcc00]" + SkillData.SkillNameJp[skillID] + "[-]を習得した！";
		}
		else
		{
			getSkillLabel.GetComponent<UILabel>().text = "[ffcc00]" + SkillData.SkillNameEn[skillID] + "[-] acquired!";
		}
		getSkillLabel.SetActive(true);
		getSkillLabel.GetComponent<TweenPosition>().ResetToBeginning();
		getSkillLabel.GetComponent<TweenPosition>().PlayForward();
		getSkillLabel.GetComponent<TweenPosition>().ResetToBeginning();
		Invoke("HideGetSkillLabel", 1.5f);
		// Marks the skill as owned in saved data, apart from the banner.
		PlayerPrefs.SetInt("HaveSkill" + skillID, 1);
	}

	private void HideGetNewAbilityLabel()
	{
		getNewAbilityLabel.SetActive(false);
	}

	private void HideGetSkillLabel()
	{
		getSkillLabel.SetActive(false);
	}

	/// <summary>
	/// Type 0 removes the unit from the heaven party, or else starts the transfer and records the
	/// unit in GlobalParam.deleatIndex. Type 1 adds the unit to the team and type 2 deletes it
	/// through inheritanceControoler. Other types only play the sound.
	/// </summary>
	public void DesideButton()
	{
		unitDetealWindow.soundControoler.SoundPlay(0);
		switch (unitDetealType)
		{
		case 0:
			if (GlobalParam.HevenPartyFlg)
			{
				teamWindow.UnitCancel(index);
				break;
			}
			teamWindow.GoToHevenButton(index);
			GlobalParam.deleatIndex = index;
			break;
		case 1:
			teamWindow.SetMemberID(index);
			break;
		case 2:
			inheritanceControoler.HevenUnitDeleat(index);
			break;
		}
	}

	public void PosChangeButton()
	{
		// Acts only when no window is open. Flips the slot's position between 0 and 1, copies it
		// onto the unit's own key (Heven-prefixed in heaven-party mode), then redraws.
		if (GlobalParam.WindowOpenCount == 0 && !GlobalParam.WindowOpenFlg)
		{
			unitDetealWindow.soundControoler.SoundPlay(0);
			if (GlobalParam.HevenPartyFlg)
			{
				if (PlayerPrefs.GetInt("HevenTeamPositon" + listIndex) == 1)
				{
					PlayerPrefs.SetInt("HevenTeamPositon" + listIndex, 0);
					PlayerPrefs.SetInt("HevenUnitPos" + unitID, 0);
				}
				else
				{
					PlayerPrefs.SetInt("HevenTeamPositon" + listIndex, 1);
					PlayerPrefs.SetInt("HevenUnitPos" + unitID, 1);
				}
			}
			else if (PlayerPrefs.GetInt("TeamPositon" + listIndex) == 1)
			{
				PlayerPrefs.SetInt("TeamPositon" + listIndex, 0);
				PlayerPrefs.SetInt("UnitPos" + unitID, 0);
			}
			else
			{
				PlayerPrefs.SetInt("TeamPositon" + listIndex, 1);
				PlayerPrefs.SetInt("UnitPos" + unitID, 1);
			}
			SetPlatePos();
		}
	}

	private void SetPlatePos()
	{
		int teamPosition;
		if (GlobalParam.HevenPartyFlg)
		{
			teamPosition = PlayerPrefs.GetInt("HevenTeamPositon" + listIndex);
		}
		else
		{
			teamPosition = PlayerPrefs.GetInt("TeamPositon" + listIndex);
		}
		// Types 1 and 2 hide both position buttons, type 4 changes nothing, and other types show
		// the button for the current position.
		if (unitDetealType != 1 && unitDetealType != 2)
		{
			if (unitDetealType == 4)
			{
				return;
			}
			Vector3 position = defaltPos;
			if (teamPosition == 1)
			{
				PositionButton[1].SetActive(true);
				PositionButton[0].SetActive(false);
			}
			else
			{
				PositionButton[0].SetActive(true);
				PositionButton[1].SetActive(false);
				// Position 0 mirrors x, so a default x of 2 becomes −2; position 1 keeps the
				// default.
				position = new Vector3(defaltPos.x * -1f, defaltPos.y, defaltPos.z);
			}
			gameObject.transform.position = position;
		}
		else
		{
			PositionButton[1].SetActive(false);
			PositionButton[0].SetActive(false);
		}
	}
}
