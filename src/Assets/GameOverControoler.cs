/*
 * Runs the game-over scene as a step counter. Step 0 waits three seconds, steps 1 to 6 each type
 * one line of dialogue in the current language, and step 7 resets saved progress and returns to
 * the Main scene. Update advances on a click once TextFinish has marked the line done, and
 * StepControoler then acts on the new step.
 */
using UnityEngine;

public class GameOverControoler : MonoBehaviour {

	float effectTime = 3f;

	bool effectFlg;

	bool clickFlg;

	public UILabel text;

	int nowStep;

	public SoundController soundControoler;

	public GameObject pointer;

	float effectAddTime;

	public GameObject seanChangeEff;

	int eventStep;
	float seanAddTime;

	// Use this for initialization
	void Start () {
		StepControoler ();
	}

	// Update is called once per frame
	void Update () {
		// effectAddTime is never reset, so the timed branch serves only the opening wait; after
		// it, effectFlg stays false.
		if (effectFlg == false) {
			if (Input.GetMouseButtonDown (0)) {
				if (clickFlg) {
					Click ();
				} else {
					text.gameObject.GetComponent<TypewriterEffect> ().Finish ();
				}
			}
		} else {
			effectAddTime += Time.deltaTime;
			if (effectAddTime > effectTime) {
				effectFlg = false;
				nowStep++;
				StepControoler ();
			}
		}
	}

	void StepControoler(){
		// Steps past 7 fall to the default case and do nothing.
		switch (nowStep) {
		case 0: //Gameover.textのShow
			effectFlg = true;
			break;

		case 1: //Gameoverにタップ 
			ShowText(nowStep);

			break;

		case 2: //Gameoverにタップ 
			ShowText(nowStep);

			break;

		case 3: //Gameoverにタップ 
			ShowText(nowStep);

			break;

		case 4: //Gameoverにタップ 
			ShowText(nowStep);
			break;
			
		case 5: //Gameoverにタップ 
			ShowText(nowStep);
			break;
			
		case 6: //Gameoverにタップ 
			ShowText(nowStep);
			break;

		case 7: //retry
			RetryGame ();
			break;

		default:

			break;
		}
	}

	void ShowText(int textNum){
		// The typewriter is re-enabled here and restarted after the text is set, so each line is
		// typed from its start.
		text.gameObject.GetComponent<TypewriterEffect> ().enabled = true;
		if(GlobalParam.langage == (int)Langage.JP){
			switch (textNum){
			case 1:
				text.text = "ヴァルキリー:\nクッ、ラグナロクが始まってしまったか";
				break;
				
			case 2:
				text.text = "ヴァルキリー:\nだが、まだ諦める必要はない";
				break;
				
			case 3:
				text.text = "ヴァルキリー:\n時空転移でもう一度過去に戻ればいい";
				break;
				
			case 4:
				text.text = "ヴァルキリー:\n倒した神々は復活してしまうが、今持っている装備品や私のレベル、解放した土地などはそのまま残る";
				break;
			
			case 5:
				text.text = "ヴァルキリー:\nつまり強くてニューゲームができるわけだ";
				break;
			
			case 6:
				text.text = "ヴァルキリー:\n次こそは勝つぞ";
				break;
			}
		}else{
			switch (textNum){
			case 1:
				text.text = "Valkyrie:\nUgh, so Ragnarok has begun";
				break;
				
			case 2:
				text.text = "Valkyrie:\nBut there's no need to give up yet";
				break;
				
			case 3:
				text.text = "Valkyrie:\nI just have to go back to the past once more through time";
				break;
				
			case 4:
				text.text = "Valkyrie:\nThe gods we defeated will come back, but the equipment we have, my level and the lands we freed will all remain";
				break;
			
			case 5:
				text.text = "Valkyrie:\nIn other words, a new game, only stronger";
				break;
			
			case 6:
				text.text = "Valkyrie:\nNext time we'll win";
				break;
			}
		}
		text.gameObject.GetComponent<TypewriterEffect> ().ResetToBeginning ();
	}

	void RetryGame(){
		// Shows the transition effect, resets progress at once, and loads Main six seconds later.
		seanChangeEff.SetActive (true);
		DataReset ();
		Invoke ("SeanChange", 6f);
	}

	void SeanChange(){
		Application.LoadLevel ("Main");
	}

	void DataReset(){
		PlayerPrefs.DeleteKey ("QuestClesrFlg");
		PlayerPrefs.SetInt ("AcceptQuestPos", -1);
		PlayerPrefs.SetInt ("QuestID0", -1);
		PlayerPrefs.SetInt ("QuestID1", -1);
		PlayerPrefs.SetInt ("QuestID2", -1);
		PlayerPrefs.SetInt ("QuestID3", -1);

		PlayerPrefs.DeleteKey ("MapPosX");
		PlayerPrefs.DeleteKey ("MapPosY");
		PlayerPrefs.DeleteKey ("HaveEXP");
		PlayerPrefs.SetInt ("ActionCount", -50);
	}

	void Click(){
		text.gameObject.GetComponent<TypewriterEffect> ().Finish ();

		if (clickFlg) {
			// Advancing happens only after TextFinish; a click at step 6 reaches step 7 and starts
			// the retry.
			nowStep++;
			clickFlg = false;
			seanAddTime = 0f;
			soundControoler.SoundPlay (36);
			pointer.SetActive (false);
			StepControoler ();
		}
	}

	bool farstTextFlg;

	/// <summary>
	/// The first call only sets farstTextFlg; later calls allow the advancing click and show the
	/// pointer.
	/// </summary>
	public void TextFinish(){
		if (farstTextFlg) {
			clickFlg = true;
			pointer.SetActive(true);
		} else {
			farstTextFlg = true;
		}
	}
}
