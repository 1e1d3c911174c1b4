/*
 * Plays the scripted story scene chosen by GlobalParam.storyMissonID. Awake reads that mission's
 * range of text rows and its background from the current language's tables. Update shows one row
 * at a time through the typewriter label, starting after a one-second wait. Before a row is shown,
 * CheckEvent may fire staged actions from tmpExEventNum, such as placing character sprites,
 * flashes or windows, and the row's speaker column drives TalkEffect. A click is accepted only
 * after TextFinish reports the line done, and Clock then queues the next row; reaching the range
 * end or pressing skip runs EventEnd, which saves progress keys and loads the next scene.
 */
using UnityEngine;

public class EventController : MonoBehaviour {

	public UILabel text;
	public UISprite[] chara;
	public GameObject soundButton;
	public GameObject pointer;
	public GameObject skipButton;

	public UIAtlas charaAtlas;

	AudioListener lisner;

	public UITexture backTexture;

	public SoundController soundControoler;

	public GameObject socialWindow;


	float seanAddTime;
	float stanbyTime = 1f;

	bool clickFlg;
	bool waitFlg;

	/// <summary>
	/// Text row waiting to be shown; 0 means nothing is pending, so row 0 can only appear as the
	/// opening line.
	/// </summary>
	int nextNum;
	int NowNum;
	/// <summary>
	/// First text row past this mission; once nextNum reaches it the scene ends.
	/// </summary>
	int eventEndTextNum;

	bool goBattleFlg;

	bool endingFlg;
	bool eventEndFlg;

	/// <summary>
	/// One row per story mission: column 0 is its first text row and column 3 its background
	/// number, with -1 meaning the default image.
	/// </summary>
	int[,] tmpEventCntorrolData;

	bool stanbyFlg;
	float stanbyAddTime;
	/// <summary>
	/// Row of tmpExEventNum where CheckEvent starts scanning; it is kept between calls so earlier
	/// rows are not searched again.
	/// </summary>
	int contenueCount;

	bool jugeFlg;

	public GameObject jugeButton;

	public AudioSource audio;
	public AudioClip frendAudio;

	public GameObject flashEff;
	public GameObject flashSlowEff;
	public GameObject blackEff;
	public Animation gate;

	/// <summary>
	/// While true, Update does nothing at all, the Android back key included; each effect that sets
	/// it relies on a timer or callback to clear it.
	/// </summary>
	bool effectFlg;

	/// <summary>
	/// Columns: the text row that triggers the action, the action code, its parameter, and 1 to
	/// hide that row's text.
	/// </summary>
	int[,] tmpExEventNum;

	public GameObject powerUpWindow;

	Vector3[] defaltSpriteVec = new Vector3[2];

	public GameObject deanaObj;
	public GameObject HideEff;

	public GameObject blackFade;
	public GameObject SkipButtonObj;

	// Use this for initialization
	void Awake () {
		Time.timeScale = 1f;
		int tmpSpriteNum = 0;
		int tmpAtlasSide = 0;
		int tmpSide = 0;
		int tmpFlg = 1;
		string tmpSpriteName = string.Empty;
// データのロード
		if (GlobalParam.langage == (int)Langage.JP) {
			tmpExEventNum = EventData.exEventNum;
			tmpEventCntorrolData = EventData.eventCntorrolData;
		} else {
			tmpExEventNum = EventData.exEventNumEn;
			tmpEventCntorrolData = EventData.eventCntorrolDataEn;
		}

		defaltSpriteVec [0] = chara [0].transform.position;
		defaltSpriteVec [1] = chara [1].transform.position;

		blackFade.SetActive (true);
		// Example: if column 0 holds 40 for this mission and 55 for the next, the scene shows rows
		// 40 to 54.
		nextNum = tmpEventCntorrolData [GlobalParam.storyMissonID, 0];
		NowNum = nextNum;
		contenueCount = nextNum;
		// The last mission has no following row, so its range runs to the end of the text table.
		if (GlobalParam.storyMissonID >= tmpEventCntorrolData.GetLength (0) - 1) { //エンディング
			if (GlobalParam.langage == (int)Langage.JP) {
				eventEndTextNum = EventData.eventTextJp.GetLength (0);
			} else {
				eventEndTextNum = EventData.eventTextEn.GetLength (0);
			}
		} else {
			eventEndTextNum = tmpEventCntorrolData [GlobalParam.storyMissonID + 1, 0];
		}

		Texture tmpTexture = null;
		if (tmpEventCntorrolData [GlobalParam.storyMissonID, 3] == -1) { //BGNum = -1のとき
			tmpTexture = Resources.Load ("BG/BG-1") as Texture;
		} else {
			tmpTexture = Resources.Load ("BattleBG/bg_" + tmpEventCntorrolData [GlobalParam.storyMissonID, 3]) as Texture;
		}
		backTexture.mainTexture = tmpTexture;
	}

	// Update is called once per frame
	void Update () {
		if (effectFlg == false) {
			if (Input.GetMouseButtonDown (0)) {
				// A click while the line is still typing only completes it; a click after
				// TextFinish has set clickFlg advances.
				if (clickFlg) {
					Clock ();
				} else {
					text.gameObject.GetComponent<TypewriterEffect> ().Finish ();
				}
			}
			if (stanbyFlg) {
				if (nextNum != 0 && eventEndFlg == false && jugeFlg == false) {
					// Invoke delays the fade by a second, and eventEndFlg stops this branch from
					// scheduling it again on later frames.
					if (nextNum >= eventEndTextNum) {
						Invoke ("EventEnd", 1f);
						eventEndFlg = true;
					} else {
						bool tmpShowFlg = CheckEvent ();

						if (tmpShowFlg) {
							if (GlobalParam.langage == (int)Langage.JP) {
								text.text = EventData.eventTextJp [nextNum, 0];
								text.gameObject.GetComponent<TypewriterEffect> ().ResetToBeginning ();
								TalkEffect (System.Convert.ToInt32 (EventData.eventTextJp [nextNum, 1]));
							} else {
								text.text = EventData.eventTextEn [nextNum, 0];
								text.gameObject.GetComponent<TypewriterEffect> ().ResetToBeginning ();
								TalkEffect (System.Convert.ToInt32 (EventData.eventTextEn [nextNum, 1]));
							}
						}

						// Resetting nextNum to 0 makes the row show only once, until Clock queues
						// the following one.
						NowNum = nextNum;
						nextNum = 0;
					}
				}
			} else {
				// The opening line skips the range check and does not update NowNum, which Awake
				// already set to the same row.
				stanbyAddTime += Time.deltaTime;
				if (stanbyAddTime > stanbyTime) {
					stanbyFlg = true;
					bool tmpShowFlg = CheckEvent ();
					text.gameObject.GetComponent<TypewriterEffect> ().enabled = true;
					if (tmpShowFlg) {
						if (GlobalParam.langage == (int)Langage.JP) {
							text.text = EventData.eventTextJp [nextNum, 0];
							text.gameObject.GetComponent<TypewriterEffect> ().ResetToBeginning ();
							TalkEffect (System.Convert.ToInt32 (EventData.eventTextJp [nextNum, 1]));
						} else {
							text.text = EventData.eventTextEn [nextNum, 0];
							text.gameObject.GetComponent<TypewriterEffect> ().ResetToBeginning ();
							TalkEffect (System.Convert.ToInt32 (EventData.eventTextEn [nextNum, 1]));
						}
					}
					nextNum = 0;
				}
			}

			// The judge button appears only once the typewriter has stopped, so it never covers a
			// line that is still being typed.
			if (jugeFlg && text.gameObject.GetComponent<TypewriterEffect> ().isActive == false && jugeButton.activeSelf == false) {
				jugeButton.SetActive (true);
			}

			if (Application.platform == RuntimePlatform.Android && Input.GetKey (KeyCode.Escape)) {
				Application.Quit ();
			}
		}
	}

	/// <summary>
	/// Runs every tmpExEventNum row whose column 0 equals nextNum, and returns false if any of them
	/// hides the text. Rows for the same text must sit next to each other: after a matching row, if
	/// the next row belongs to another text, the index is saved to contenueCount and the scan
	/// stops. Non-matching rows are stepped over, so a text with no actions scans to the end of the
	/// table.
	/// </summary>
	bool CheckEvent(){
		bool tmpShowFlg = true;
		for (int i = contenueCount; i <  tmpExEventNum.GetLength (0); i++) { //切り替えにかかる部分のスプライトの移動判定
			if (tmpExEventNum [i, 0] == nextNum) {
				if (tmpExEventNum [i, 3] == 1) {
					tmpShowFlg = false;
				}
				switch (tmpExEventNum [i, 1]) {
				case 0: //左側にセット
					ShowSprite (i, 0);
					break;
				case 1: //左側移動
					// Disables the first TweenScale and enables the second, so it depends on the
					// order of the components on the sprite; the sprite is hidden 1.5 seconds
					// later.
					TweenScale[] tmpModosuN = chara [0].gameObject.GetComponents<TweenScale> ();
					tmpModosuN [0].enabled = false;
					tmpModosuN [1].enabled = true;
					Invoke ("HideSprite0", 1.5f);
					break;
				case 2:
					ShowSprite (i, 1);
					break;
				case 3: //右側移動
					TweenScale[] tmpModosu = chara [1].gameObject.GetComponents<TweenScale> ();
					tmpModosu [0].enabled = false;
					tmpModosu [1].enabled = true;
					Invoke ("HideSprite1", 1.5f);
					break;
				case 4: //コンテニュー
					seanAddTime -= tmpExEventNum [i, 2];
					break;
				case 5: //ジャッジ待ち
					
					break;

				case 6: //ボスの何らかの動き
					chara [1].gameObject.GetComponent<Animation> ().Play ();
					break;

				case 7: //フラッシュ演出
					flashEff.SetActive (true);
					// Blocks input until EndFlashEvent runs 3.5 seconds later.
					effectFlg = true;
					Invoke ("EndFlashEvent", 3.5f);
					soundControoler.SoundPlay (24);
					break;

				case 8:
					deanaObj.SetActive (true);
					break;

				case 9:
					TweenScale[] tmpModosu2 = deanaObj.GetComponents<TweenScale> ();
					tmpModosu2 [0].enabled = false;
					tmpModosu2 [1].enabled = true;
					HideEff.SetActive (true);
					Invoke ("HideEffDown", 5f);
					effectFlg = true;
					ParticleSystem[] tmpHideEffs = HideEff.GetComponentsInChildren<ParticleSystem> ();
					for (int a = 0; a < tmpHideEffs.GetLength (0); a++) {
						// Turning loop off lets each particle system finish its current cycle
						// rather than repeat, before HideEffDown hides everything 5 seconds later.
						tmpHideEffs [a].loop = false;
					}
					soundControoler.SoundPlay (18);
					break;

				case 10:
					powerUpWindow.SetActive (true);
					break;

				case 11:
					powerUpWindow.SetActive (false);
					break;
				}
				if ((i + 1) < tmpExEventNum.GetLength (0)) {
					if(tmpExEventNum [i + 1, 0] != nextNum) {
						contenueCount = i;
						break;
					}
				}

			}
		}
		return tmpShowFlg;
	}

	void EndFlashEvent(){
		flashEff.SetActive(false); 
		effectFlg = false;
	}

	void HideEffDown(){
		HideEff.SetActive(false); 
		deanaObj.SetActive(false);
		effectFlg = false;
	}

	void HideSprite0(){
		chara [0].gameObject.SetActive (false);
	}

	void HideSprite1(){
		chara [1].gameObject.SetActive (false);
	}

	/// <summary>
	/// Called from Update once the range ends and from SkipButton; effectFlg stays set, so Update
	/// ignores clicks during the two seconds before SeanChangeMain.
	/// </summary>
	public void EventEnd(){
		blackEff.SetActive(true);
		effectFlg = true;

		if(GlobalParam.storyMissonID == 9){
			PlayerPrefs.SetFloat("VarktyPower",31);
		}

		PlayerPrefs.SetInt("NextEventID", 0);

		// Set only once, so a replay keeps the stored value.
		if(PlayerPrefs.HasKey("OpningEvenEndFlg") == false){
			PlayerPrefs.SetInt("OpningEvenEndFlg", 1);
		}

		Invoke ("SeanChangeMain", 2f);
	}

	void SeanChangeMain(){
		if (GlobalParam.storyMissonID == 5) {
			// StartMissionID is set to the MissionDatas row count, the index just past the last
			// row of that table.
			GlobalParam.StartMissionID = MissionData.MissionDatas.GetLength (0);	//狂気の塔の1階へ
			GlobalParam.MissionID = 0;
			Application.LoadLevel ("Battle");
		} else {
			Application.LoadLevel ("Main");
		}
		// -1 clears the story mission selection; LoadLevel does not switch scenes until the frame
		// ends, so this line still runs.
		GlobalParam.storyMissonID = -1;
	}

	void SeanChangeEnding(){
		GlobalParam.nextStep = GlobalParam.STEP.TITLE;
		Application.LoadLevel ("EndingEvent");
	}

	/// <summary>
	/// Queues NowNum + 1 for Update to show; clickFlg is checked again, so a call before TextFinish
	/// only completes the typing.
	/// </summary>
	void Clock(){
		text.gameObject.GetComponent<TypewriterEffect>().Finish();

		if (clickFlg) {
			nextNum = NowNum + 1;
			clickFlg = false;
			seanAddTime = 0f;
			soundControoler.SoundPlay (22);
			if (jugeFlg == false) {
				pointer.SetActive (false);
			}
		}
	}

	/// <summary>
	/// eventEndFlg makes a second press, or a press after the range has already ended, do nothing.
	/// </summary>
	public void SkipButton(){
		if (eventEndFlg == false) {
			soundControoler.SoundPlay (0);
			SkipButtonObj.GetComponent<Animation> ().Play ();
			EventEnd ();
			eventEndFlg = true;
		}
	}

	void ShowSprite(int exEventNum,int side){
		int tmpHeight = 0;
		int tmpWidth = 0;

		int tmpSpriteNum = 0;


		tmpSpriteNum = tmpExEventNum [exEventNum, 2];
		if (chara [side].gameObject.activeSelf == false) {
			chara [side].gameObject.SetActive (true);
			// Sprite entry 0 also brings in the phone sprite, except in mission 0; for the right
			// side it is mirrored by flipping it and negating the x of its position and of both
			// tween ends.
			if (tmpSpriteNum == 0 && GlobalParam.storyMissonID != 0) { //電話したとき以外
				chara [2].gameObject.SetActive (true); //スマホの表示
				if (side == 1) {
					chara [2].flip = UIBasicSprite.Flip.Horizontally;
					chara [2].transform.position = new Vector3 (chara [2].transform.position.x * -1, chara [2].transform.position.y, chara [2].transform.position.z);
					chara [2].GetComponent<TweenPosition> ().from = new Vector3 (chara [2].GetComponent<TweenPosition> ().from.x * -1, chara [2].GetComponent<TweenPosition> ().from.y, chara [2].GetComponent<TweenPosition> ().from.z);
					chara [2].GetComponent<TweenPosition> ().to = new Vector3 (chara [2].GetComponent<TweenPosition> ().to.x * -1, chara [2].GetComponent<TweenPosition> ().to.y, chara [2].GetComponent<TweenPosition> ().to.z);
				}
					chara [2].GetComponent<TweenPosition> ().PlayForward ();
			}

		}

		// Column 0 is a percentage scale: 80 on a 500 by 400 atlas sprite gives 400 by 320. Column
		// 2 picks the player or monster name prefix, and column 1 the number.
		float tmpOffsetAndMag = EventData.SpriteParam [tmpSpriteNum, 0] / 100f;
		string tmpSpriteName = string.Empty;
		if (EventData.SpriteParam [tmpSpriteNum, 2] == 0) {
			tmpSpriteName = "player_" + EventData.SpriteParam [tmpSpriteNum, 1].ToString ();
		} else {
			tmpSpriteName = "monster_" + EventData.SpriteParam [tmpSpriteNum, 1].ToString ();
		}

		tmpHeight = (int)(charaAtlas.GetSprite (tmpSpriteName).height * tmpOffsetAndMag);
		tmpWidth = (int)(charaAtlas.GetSprite (tmpSpriteName).width * tmpOffsetAndMag);

		chara [side].spriteName = tmpSpriteName;
		chara [side].height = tmpHeight;
		chara [side].width = tmpWidth;
	}

	bool farstTextFlg;

	/// <summary>
	/// The first call only sets farstTextFlg; from the second call on, each call shows the pointer
	/// and enables the click that advances.
	/// </summary>
	public void TextFinish(){
		if (farstTextFlg) {
			pointer.SetActive(true);
			clickFlg = true;
		} else {
			farstTextFlg = true;
		}
	}

	bool farstTalkFlg;

	/// <summary>
	/// side comes from the text row's second column: 0 and 1 animate the left or right character, 2
	/// is centred narration shown at once, and 3 to 5 animate the phone sprite.
	/// </summary>
	void TalkEffect(int side){
		if (side == 0) {
			chara [0].gameObject.GetComponent<Animation> ().Play ();
			text.pivot = UIWidget.Pivot.TopLeft;
		} else if (side == 1) {
			chara [1].gameObject.GetComponent<Animation> ().Play ();
			text.pivot = UIWidget.Pivot.TopLeft;
		} else if (side == 2) {
			text.gameObject.GetComponent<TypewriterEffect> ().Finish();
			text.pivot = UIWidget.Pivot.Center;
		} else if(side == 3){ //電話もちあげる
			// Flips the phone only the first time; side 5 flips it on every call.
			if (farstTalkFlg == false) {
				if (chara [2].flip == UIBasicSprite.Flip.Horizontally) {
					chara [2].flip = UIBasicSprite.Flip.Nothing;
				} else {
					chara [2].flip = UIBasicSprite.Flip.Horizontally;

				}
				farstTalkFlg = true;
			}
			chara [2].GetComponent<Animation> ().Play ();
			text.pivot = UIWidget.Pivot.TopLeft;

		}else if (side == 4) { //でなと交互に
			chara [2].GetComponent<Animation> ().Play ();
			text.pivot = UIWidget.Pivot.TopLeft;
		}else if (side == 5) {
			if (chara [2].flip == UIBasicSprite.Flip.Horizontally) {
				chara [2].flip = UIBasicSprite.Flip.Nothing;
			} else {
				chara [2].flip = UIBasicSprite.Flip.Horizontally;

			}
			chara [2].GetComponent<Animation> ().Play ();
			text.pivot = UIWidget.Pivot.TopLeft;
		}
	}

	bool flashEffReversFlg;

	/// <summary>
	/// Expects two calls: the first plays the alpha tween backwards, and the second, after it has
	/// faded out, releases input.
	/// </summary>
	public void EndFlashEffect(){
		if (flashEffReversFlg == false) {
			flashEffReversFlg = true;
			flashEff.GetComponent<TweenAlpha> ().PlayReverse ();
		} else {
			effectFlg = false;
		}
	}

	bool flashSlowEffReversFlg;

	public void EndFlashSlowEffect(){
		if (flashSlowEffReversFlg == false) {
			flashSlowEffReversFlg = true;
			flashSlowEff.GetComponent<TweenAlpha> ().PlayReverse ();
		} else {
			effectFlg = false;
		}
	}

	public void EndBlackFadeEffect(){
		effectFlg = false;
	}
}
