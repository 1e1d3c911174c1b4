/*
 * Drives the home screen. Awake applies one-time save-data adjustments, sets frame, vsync and
 * sleep options, then either loads another scene (opening, story event or inheritance) or builds
 * the home view. For the home view it runs the tutorial check, shows a random hint from the helper
 * character, and draws the background and party sprites. The public Open/Close handlers open and
 * close sub-windows. They share GlobalParam.NotHomeButtonFlg as a lock: most openers act only
 * while it is false and set it, and closers clear it. Timed steps are chained with Invoke by
 * method name, so renaming those methods breaks the chains.
 */
using UnityEngine;
public class MainControoler : MonoBehaviour
{

    public GameObject socialWindow;
    public GameObject socialButton;
    public UILabel[] statsuLabel;
    public UIAtlas charaAtlas;
	float stanbyTime = 1;
	float stanbyAddTime;
	int socialWindowOpenNum = 100;
	
    public GameObject pointer;
    public  GameObject[] hideObj;
    public Color[] buttonColor;
    bool textWaintFlg;
    int eventNum;

    public GameObject BGMObj;
	public GameObject debugObj;

    bool tyutorealTextFlg;
    bool bloodPlusFlg;
	bool clickActive;
	
	bool startEffectFlg;
	public GameObject HomeMenueObj;
    public GameObject plusEff;
    public GameObject UnitDetealWindow;
    public GameObject[] hideMapOpenObj;
    public GameObject mapObj;
    public GameObject mapPanel;
    public MapControoler mapControoler;
    public BunasWindowControoler bunasItemWindowControoler;
    public GameObject optionWindow;
	public GameObject helpWindow;
	public GameObject stackWindow;
    bool sellWindowFlg;
    public GameObject itemWindow;
    public TyutorealControoler tyutorealControoler;
    public GameObject materialWindow;
    public GameObject materialItemWindow;
    public GameObject blackSmisWindow;
    public SoundController soundControoler;
    public TweenPosition[] blackSmithButton;
    public TeamWindow teamWindow;
    public GameObject tyutorealHand;
    public JugeButtonController jugeButtonController;
    public ArratWindow arratWindow;

    public GameObject textWindow;
    public UITexture backTexture;
	public GameObject[] homeButton;
    public UISprite playerSprite;
    public UISprite[] charaSprite;
    
	public GameObject odenKillButton;
	
	public UIButton homeBlackSmithButton;
	
	//クラフトbage
	public GameObject stackButton;
	
	public GameObject gameStartText;

  public bool farstTextFlg;
  public UILabel messageText;


	
	/// <summary>
	/// Japanese hint lines. ShowText(0) picks one at random. The index is drawn from the length of
	/// whichever array matches the current language, so this array and the English one need not
	/// have the same length or order.
	/// </summary>
	string[] CharaTextJp = 
	{
	   "隊列はとても重要です\n特に前列には防御力やHPの高い戦士を配置して後列の戦士を守ってあげてください",			"獲得経験値は戦闘参加メンバーに分配されます\n戦闘参加メンバーが少ないほど一人当たりが獲得する経験値は多くなりますよ",		"隊列はとても重要です\n前列には防御力やHPの高い戦士を配置して後列の戦士を守ってあげてくださいね",		"弓や杖が得意武器の戦士がその武器を装備すれば、後列からの攻撃でもダメージが半減しないんですよ",
		"CP(キャパシティ)が多い戦士ほどたくさんダンジョンでレベルをあげられるので強くなりやすいですよ",		"素質の高い戦士はレベルが高くなるほど能力が大きく伸びますよ",		"覚醒能力が多い戦士の方がレベルが上がった時に受ける恩恵が大きいですよ",		"ラグナロクで勝利すればオーディン様にヴァルキュリア様の力をさらに引き出してもらえますよ",
	    "ヴァルハラに戦士を送ったりラグナロクで勝利すれば、ヴァルキュリア様の能力強化に使うルーンがもらえますよ",		"サブスキルは戦士が独自の判断で使ってくれますよ",		"細かくダンジョンを出入りするよりも一気にダンジョンを進んだ方が経験値ボーナスが入る分、経験値が多くもらえますよ",		"ダンジョンは奥へ行くほど魔物も強力になります。でもその分、もらえる経験値も多くなりますよ",
		"強敵はアルティメットリンクを使って一気に倒してしまいましょう",		"魔法石の合成はしていますか？\n指輪によっては最大3つまで魔法石を合成できるみたいですよ",		"回復スキルを持っている戦士を一人は入れておきたいですね",		"ダンジョンを制覇すれば新しいダンジョンや魂の選定場所が見つかりますよ",
		"得意武器を装備すれば武器の効果値にボーナスがつきますよ",		"装備品についている特殊効果を確認していますか？\n最大で3つまで特殊効果が付くようですよ",		"復活の羽の能力は便利なので早めに強化するのがオススメです",		"地上で魔物に勝てなくなったらどんどんヴァルハラへ戦士を送るようにしましょう",
	   "ヴァルハラへ戦士を送る時はちゃんとした装備をさせてあげてくださいね",		"攻撃速度が速い戦士は攻撃の回避も得意みたいですよ",		"レアリティの低い装備品がいらない場合は自動ソウル変換設定をしておくと便利ですよ",		"育てた戦士は全てヴァルハラに送らず、一人は地上に残しておいた方が新しい戦士の育成が楽ですよ",
		"ヴァルキュリア様のレベルは同行している戦士のレベルの平均になので、レベルの低い戦士は早めにパーティーから外した方がいいですよ",		"オーディン様に信頼されていると褒美で貰えるソウルの量が増えますよ",		"スキルの中には後列の敵にもダメージが半減しないものがありますよ\nヴァルキュリア様のアルティメットスキルもその一つですね",		"魔法石は地上ではなかなか手に入りませんが、神界ではよく手に入るようですよ",
		"ヴァルキュリア様\nあまり無理をしないでくださいね",		"私が集めてきたソウルや宝箱は全てヴァルキュリア様のものです\n好きな時に回収してくださいね",		"オーディン様がたまに見せる冷徹な表情・・・\n私はときどきオーディン様を恐ろしく感じることがあります",		"剣が得意な戦士はバランスが取れているので装備次第でいろいろな役目を担ってくれそうです",
		"斧が得意な戦士は攻撃力とHPが高く前衛として優れているのですが、少しレベルが上がりづらいようですね",		"短剣が得意な戦士は攻撃速度が速く敵に状態異常を引き起こすスキルも多く持っていますよ",		"槍が得意な戦士は防御力が優れているので一人で前列を任せることもできるかもしれませんね",		"鈍器が得意な戦士は回復スキルを多く持っているので復活の羽の節約に役立ってくれますよ",
		"弓が得意武器の戦士はスキルの発動が速く、弓を装備して後列に配置すれば与えるダメージも半減されませんよ",		"杖が得意な戦士は強力な全体攻撃スキルが多く、杖を装備して後列に配置すれば与えるダメージも半減されませんよ"
	};
	
	/// <summary>
	/// English hint lines, used whenever GlobalParam.langage is not Langage.JP.
	/// </summary>
	string[] CharaTextEn = 
	{
	   "Unit formation is critical.\nPlace warriors with high defense or HP on the front line, protecting the back.",	"Units proficient in bows and wands can be equipped with those weapons and placed at the back. They will do full damage.",
		"Units with higher CP (capacity) can gain more levels in dungeons.",						"Warriors with high attributes will become even stronger as they level up.",						              		"Be victorious in Ragnarok and Odin will grant you more power.",					   	                                               		 "Warriors will trigger subskills at their choosing.",
	    "Instead of dipping in and out of dungeons, going as far as you can in one will lead to higher bonuses and experience.",						"Strong enemies can be felled using the Ultimate Link.",																   				        "Have you enchanted magic stones yet?\nYou can enchant rings with up to three magic stones.",					   				   "Equipping items your warrior is proficient in confers a bonus.",
		"Warriors with high attack speed are also good at evading attacks.",								"You can set automatic soul conversion to dispose of non-rare equipment.",												   				      "It’s best to leave at least one warrior on Earth and not send him to Valhalla. This makes training new warriors easier.",		   					   				   "Your level is the average of your warriors’ levels. Those with a low level should be released from your party early.",
		"If Odin trusts you, he will give you more souls.",											"Some skills let you do full damage to enemies on the back line.\nYour Ultimate Skill also has that ability.",															 		 			 "All of the souls and chests I have collected are yours.\nCome back to collect them sometime.",						   "Odin sometimes looks aloof and distant...\nSometimes he can be quite frightening.",
		"Sword-proficient warriors are balanced, so they can handle different roles depending on equipment.",								"Axe-proficient warriors have high attack and HP and can be on the front lines. They take longer to level up, though.",				  						     "Short sword-proficient warriors have fast attack and can trigger status effects in enemies.",										"Spear-proficient warriors have good defense, so they can withstand the front lines.",
		"Blunt weapon-proficient warriors have many recovery skills, letting you save on Wings of Recovery.",				"Bow-proficient warriors have fast skill activation. If equipped with a bow and put on the back line, their attack damage will not be halved.",				"Wand-proficient warriors have strong area-of-attack skills. If equipped with a wand and put on the back line, their attack damage will not be halved.",
		"Experience gained is divided among members. The fewer members, the more experience they each gain."
	};
	
	
	/// <summary>
	/// Runs the save-data adjustments before anything reads the affected keys. It then decides the
	/// scene: with no opening flag saved it loads the opening event; with a pending NextEventID it
	/// loads the story event; with ClearHevenDansionFlg set it loads inheritance. Otherwise it
	/// prepares the home screen. The final ShowWorld, ShowStatsu and CheckShowBage calls sit inside
	/// the else branch of the opening check, so they also run when the event or inheritance scene
	/// load is requested.
	/// </summary>
	void Awake () 
	{
        // One-shot block, guarded by the BalamceFlg3 key, which is written first so the block
        // never repeats. It adds 0.4 VarktyPower for each heaven dungeon cleared beyond the
        // mission table's row count, capped at GlobalParam.addVarkryPower steps.
        if (!PlayerPrefs.HasKey("BalamceFlg3"))
        {
            PlayerPrefs.SetInt("BalamceFlg3", 1);
           
            float karyPower = 0;
            // Example with 10 mission rows and ClearHevenDansion 12: i=0 gives 12>10 and adds 0.4,
            // i=1 gives 12>11 and adds 0.4, i=2 gives 12>12, which is false, so the loop breaks
            // with a total of 0.8.
            for (int i = 0; i < GlobalParam.addVarkryPower; i++)
            {
                Debug.Log(i + " + " + PlayerPrefs.GetInt("ClearHevenDansion"));
                if (PlayerPrefs.GetInt("ClearHevenDansion") > MissionData.HevenMissionDatas.GetLength(0) + i)
                {
                    karyPower += 0.4f;
                    Debug.Log("ヴァルキリーパワー" + karyPower);
                }
                else
                {
                    break;
                }
            }
            Debug.Log(PlayerPrefs.GetInt("VarktyPower"));
            PlayerPrefs.SetFloat("VarktyPower", PlayerPrefs.GetFloat("VarktyPower") + karyPower);
            Debug.Log(PlayerPrefs.GetInt("VarktyPower"));

            // Only a save with ClearDansion exactly 150 gets its dungeon-open and summon-dungeon
            // counters set to these fixed values.
            if (PlayerPrefs.GetInt("ClearDansion") == 150)
            {
                PlayerPrefs.SetInt("OpenDansion", 13);
                PlayerPrefs.SetInt("NewDungeonNum", 12);

                PlayerPrefs.SetInt("SummonDungeon", 8);
                PlayerPrefs.SetInt("NewSummonDungeonNum", 7);
                Debug.Log("きたよ");
            }
        }

        // Second one-shot block, guarded by BalamceFlg4. It grants rune power for each heaven
        // clear beyond the mission table's row count. A count of zero or less grants nothing.
        if (!PlayerPrefs.HasKey("BalamceFlg4"))
        {
            PlayerPrefs.SetInt("BalamceFlg4", 1);
            int missionNum = PlayerPrefs.GetInt("ClearHevenDansion") - MissionData.HevenMissionDatas.GetLength(0);
            int getRuneNum = 0;
            if (missionNum > 0)
            {
                for (int i = 0; i < missionNum; i++)
                {
                    // Each extra clear i adds (i+1)*(i+1+rows). With 10 rows and 12 clears: i=0
                    // adds 1*11=11, i=1 adds 2*12=24, so 35 is added to HaveRunepower.
                    getRuneNum += (i + 1) * (i + 1 + MissionData.HevenMissionDatas.GetLength(0));
                    Debug.Log("GEt ルーンです " + i + " + " + getRuneNum);
                }
                PlayerPrefs.SetInt("HaveRunepower", PlayerPrefs.GetInt("HaveRunepower") + getRuneNum);
            }
        }


		if (GlobalParam.debugModeFlg)
			debugObj.SetActive(true);
		else
			debugObj.SetActive(false);
	
		// Frame rate is pinned to 30. vSync is on only when LowSpecFlg is 0; any other value,
		// including unknown ones, turns it off.
		Application.targetFrameRate = 30;

        if (PlayerPrefs.GetInt("LowSpecFlg") == 0)
        {
            QualitySettings.vSyncCount = 1;
        }
        else if (PlayerPrefs.GetInt("LowSpecFlg") == 1)
        {
            QualitySettings.vSyncCount = 0;
        }
        else
        {
            QualitySettings.vSyncCount = 0;
        }
		// Resets the shared GlobalParam flags so state left from a previous scene cannot block the
		// home buttons.
		Time.timeScale = 1;
		GlobalParam.eventBossBattleFlg = false;
		GlobalParam.NotHomeButtonFlg = false;
		GlobalParam.WindowOpenFlg = false;
		GlobalParam.restartFlg = false;
		
	    // Any system language other than Japanese switches the texts to the English arrays and
	    // strings.
	    if (Application.systemLanguage.ToString() != "Japanese")
         {
           GlobalParam.langage = 1;
         }
		
		
		// AppSleepMode 1 lets the OS dim the screen. Any other value keeps the screen awake.
		if (PlayerPrefs.GetInt("AppSleepMode") == 1)
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
		else
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		

		// On the first launch the game data is created and the flag saved before the opening scene
		// loads. Because of this, a later Awake takes the else path.
		if (!PlayerPrefs.HasKey("OpningEvenEndFlg"))
		{
			GetState.GameDataInstance();
            PlayerPrefs.SetString("OpningEvenEndFlg", "trus");
			Application.LoadLevel("OpningEvent");
		}
		else
		{

			// Loads the player's stats before any of the checks below read them.
			GetState.GetPlayerStatsu();
			
			// MagicEffectDell is a one-time request: MagicEffect is reset to -1 and the request is
			// cleared.
			if (PlayerPrefs.GetInt("MagicEffectDell") == 1)
			{
				PlayerPrefs.SetInt("MagicEffect", -1);
				PlayerPrefs.SetInt("MagicEffectDell", 0);
			}
			
			
			
			// A positive NextEventID takes priority over the heaven-clear check. The ID is passed
			// to the Event scene through GlobalParam.
			int eventId = PlayerPrefs.GetInt("NextEventID");
			if(eventId > 0)
			{
				GlobalParam.storyMissonID = eventId;
				Application.LoadLevel ("Event");
				
			}
			else if(PlayerPrefs.GetInt("ClearHevenDansionFlg") != 0)
			{
			   // Marks the party as the heaven party for the inheritance scene.
			   GlobalParam.HevenPartyFlg = true;
			   Application.LoadLevel ("Inheritance");
			}
			else
			{

				// When a tutorial step is shown, item and material data are not loaded.
				// GlobalParam.itemHaveNum and materialHaveNum then keep whatever values they
				// already had, and HevenDungeonButton relies on those values.
				if (!TyutorealCheck())
				{	
					GetState.GetItemData(-1, false);
					GetState.GetMaterialData();
					GlobalParam.itemHaveNum = GetState.haveItemDataList.Count;
					GlobalParam.materialHaveNum = GetState.HaveMaterialDataList.Count;
					
	
					// The social button is revealed once, at exactly one heaven clear, and the
					// SocialButtonFlg key stops it from being set again.
					if(!PlayerPrefs.HasKey("SocialButtonFlg") && PlayerPrefs.GetInt("ClearHevenDansion") == 1)
					{
	              		socialButton.SetActive(true);
	              		PlayerPrefs.SetInt("SocialButtonFlg",1);
					}
				
	                ShowText(0);
				}
			}
			
			ShowWorld();
			ShowStatsu();
            stackWindow.GetComponent<StockCkecker>().CheckShowBage();
		}
    }
	

    void Update()
    {
    }

    /// <summary>
    /// Hides the home UI and locks the home buttons for an ability event. Nothing here unlocks them
    /// again.
    /// </summary>
    private void CallGetAbirtyEvent()
    {
	  for(int i = 0; i < hideObj.Length; i++)
	  {
	    hideObj[i].SetActive(false);
	  }
	  HomeMenueObj.SetActive(false);
	  GlobalParam.NotHomeButtonFlg = true;
		
    }
	
	/// <summary>
	/// Shows the plus effect and schedules EndEff one second later unless startEffectFlg is already
	/// true.
	/// </summary>
	void StartEffect()
	{
	  
      plusEff.SetActive(true);
	  if(!startEffectFlg)
	  {
        Invoke("EndEff", 1f);
	  }
	}
	
	/// <summary>
	/// Ends the plus effect. In event step 2, with a pending new-ability unit (GetNewAbrtyUnitID
	/// not -1), it moves the event on to step 3 and sets bloodPlusFlg while leaving the home
	/// buttons locked. Otherwise it unlocks the home buttons and marks the text as waiting.
	/// </summary>
	void EndEff()
	{
	  if(eventNum == 2 && PlayerPrefs.GetInt("GetNewAbrtyUnitID") != -1)
	  {
	    plusEff.SetActive(false);
	    pointer.SetActive(true);
		eventNum = 3;
    	bloodPlusFlg = true;
	  }
	  else
	  {  
        plusEff.SetActive(false);

		GlobalParam.NotHomeButtonFlg = false;
        textWaintFlg = true;
		startEffectFlg = false;
        pointer.SetActive(true);
	  }
	}
    /// <summary>
    /// Writes one line for the helper character into messageText, played by a TypewriterEffect.
    /// Type 0 and any unknown type give a random hint. Types 1 to 3 are fixed smithing messages.
    /// Type 4 reports the Odin gift result from GlobalParam.giftCount, giftPoints and the saved
    /// trust value. The pointer is hidden each time.
    /// </summary>
    public void ShowText(int type)
    {
        string  str = string.Empty;
		
		
		// The random index is bounded by the array of the active language, so it stays in range
		// for that array.
		int textNum = CharaTextJp.Length;
		if(GlobalParam.langage != (int)Langage.JP)
		textNum = CharaTextEn.Length;
		
		int charaRandomNum = Random.Range(0, textNum);

       	// On every call after the first, the running typewriter is finished before the new text is
       	// set. ResetToBeginning below then restarts it on the new text. The first call skips both
       	// steps.
       	if(farstTextFlg)messageText.gameObject.GetComponent<TypewriterEffect>().Finish();
		
		messageText.gameObject.GetComponentInChildren<TypewriterEffect>().enabled = true;
        switch(type)
        {
           default:
           if(GlobalParam.langage == (int)Langage.JP)
           {
           str = "セフィ:\n";
           str +=CharaTextJp[charaRandomNum];
           }
           else
           {
           str = "Sefi:\n";
           str +=CharaTextEn[charaRandomNum];
           }
				break;
				
			case 1:
			   if(GlobalParam.langage == (int)Langage.JP)
		       str = "セフィ:\n魔法石の合成完了です！";
			   else
		       str = "Sefi:\nMagic stone crafting compete!";
				break;
				
			case 2:
			   if(GlobalParam.langage == (int)Langage.JP)
		       str = "セフィ:\n魔法石の効果を全てリセットしました！";
			   else
		       str = "Sefi:\nMagic stone attributes have been reset.";
				break;
				
				
			case 3:
			   if(GlobalParam.langage == (int)Langage.JP)
				 str = "セフィ:\n魔法石の合成をしますか?";
			   else
				 str = "Sefi:\nCraft magic stone?";
			 
				break;


			// Type 4 reads giftCount and giftPoints, so callers must call it before those values
			// are reset. The bracket tags are NGUI color markup.
			case 4:
			   if(GlobalParam.langage == (int)Langage.JP)
				 str = "セフィ:\nオーディン様に\n[ffcc00]" + GlobalParam.giftCount + "個[-]のアイテムを献上し\n[ffcc00]" +  GlobalParam.giftPoints + "[-]の信頼を得ることができました！\n[ffcc00](オーディンの信頼度:" + PlayerPrefs.GetInt("HaveLikePoint") + ")[-]";
			   else
				 str = "Sefi:\nGave Odin \n[ffcc00]" + GlobalParam.giftCount + "[-] item(s) and gained [ffcc00]" +  GlobalParam.giftPoints + "[-] trust!\n[ffcc00](Odin's trust: " + PlayerPrefs.GetInt("HaveLikePoint") + ")[-]";
				break;
        }
		
		
		messageText.text = str;
			
		if(farstTextFlg)messageText.gameObject.GetComponent<TypewriterEffect>().ResetToBeginning();

		// Set after the first call so that later calls finish and restart the typewriter.
		farstTextFlg = true;
		
        pointer.SetActive(false);
    }

    void ShowStatsu()
    {
    }

    /// <summary>
    /// Opens the unit detail window only when the home buttons are free. It hides the hideObj group
    /// and takes the lock.
    /// </summary>
    public void UnitDetealWindowOpen()
    {
        if (!GlobalParam.NotHomeButtonFlg)
        {
            soundControoler.SoundPlay(0);

            for (int i = 0; i < hideObj.Length; i++)
            {
                hideObj[i].SetActive(false);
            }
            GlobalParam.NotHomeButtonFlg = true;
            UnitDetealWindow.SetActive(true);
        }

    }
    /// <summary>
    /// Closes the unit detail window only when no nested window is counted (WindowOpenCount 0) and
    /// WindowOpenFlg is false. It restores the hidden UI, shows a new hint and releases the lock.
    /// </summary>
    public void CloseUnitDetealWindowOpen()
    {
		
        if (GlobalParam.WindowOpenCount == 0 && !GlobalParam.WindowOpenFlg)
        {
            soundControoler.SoundPlay(3);

            for (int i = 0; i < hideObj.Length; i++)
            {
                hideObj[i].SetActive(true);
            }
           
            ShowStatsu();

            ShowText(0);
            GlobalParam.WindowOpenCount = 0;
            UnitDetealWindow.SetActive(false);
            GlobalParam.WindowOpenFlg = false;
			GlobalParam.NotHomeButtonFlg = false;
        }
    }





    /// <summary>
    /// Opens the map only when the home buttons are free. Only the hideMapOpenObj group is hidden,
    /// not hideObj.
    /// </summary>
    public void OpenMapWindow()
    {
        if (!GlobalParam.NotHomeButtonFlg)
        {
            soundControoler.SoundPlay(0);

            for (int i = 0; i < hideMapOpenObj.Length; i++)
            {
                hideMapOpenObj[i].SetActive(false);
            }
            GlobalParam.NotHomeButtonFlg = true;
            GlobalParam.mapWindowFlg = false;
            mapObj.SetActive(true);
            mapPanel.SetActive(true);
            mapControoler.ShowMapObj();
            mapControoler.MapButtonFlg = false;
            // Restores the saved map scroll position from MapPosX and MapPosY, with z fixed at 15.
            mapObj.transform.position = new Vector3(PlayerPrefs.GetFloat("MapPosX"), PlayerPrefs.GetFloat("MapPosY"), 15);
            // MapButtonFlg stays false for 0.3 seconds after opening and is then switched on by
            // MapButtonFlgOn.
            Invoke("MapButtonFlgOn", 0.3f);
        }
    }

    void MapButtonFlgOn()
    {
        mapControoler.MapButtonFlg = true;
    }


    /// <summary>
    /// Closes the map only while mapWindowFlg is false. It restores the hidden group and clears
    /// both the lock and the map button flag.
    /// </summary>
    public void CloseMapWindow()
    {
        if (!GlobalParam.mapWindowFlg)
        {
            for (int i = 0; i < hideMapOpenObj.Length; i++)
            {
                hideMapOpenObj[i].SetActive(true);

            }
            soundControoler.SoundPlay(3);
            mapObj.SetActive(false);
            mapPanel.SetActive(false);
            GlobalParam.NotHomeButtonFlg = false;
            mapControoler.MapButtonFlg = false;
            GlobalParam.mapWindowFlg = false;
        }
    }


    /// <summary>
    /// Takes the lock before checking the tutorial, so the lock is held whether tutorial step 13 or
    /// the bonus item window is shown.
    /// </summary>
    public void OpenBunasItemWindow()
    {
        if (!GlobalParam.NotHomeButtonFlg)
        {
            soundControoler.SoundPlay(0);
            GlobalParam.NotHomeButtonFlg = true;

            if (PlayerPrefs.GetInt("TrainingTyutorealFlg13") == 0)
            {
                tyutorealControoler.gameObject.SetActive(true);
                tyutorealControoler.CallShowText(13);
            }
            else
            {
                bunasItemWindowControoler.gameObject.SetActive(true);
                bunasItemWindowControoler.ShowWindow();
            }
        }
    }
    /// <summary>
    /// Closes the bonus item window unless WindowOpenFlg marks another window as open.
    /// </summary>
    public void CloseBunasItemWindow()
    {
        if (!GlobalParam.WindowOpenFlg)
        {
            soundControoler.SoundPlay(3);
            GlobalParam.NotHomeButtonFlg = false;
            bunasItemWindowControoler.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the option window when the home buttons are free. CloseOptionWindow releases the lock
    /// without checking it.
    /// </summary>
    public void OpenOptionWindow()
    {
        if (!GlobalParam.NotHomeButtonFlg)
        {
            soundControoler.SoundPlay(0);
            optionWindow.SetActive(true);
            GlobalParam.NotHomeButtonFlg = true;
        }
    }
    public void CloseOptionWindow()
    {
        soundControoler.SoundPlay(3);
        optionWindow.SetActive(false);
        GlobalParam.NotHomeButtonFlg = false;
    }
	
	
	public void OpenSocialWindow()
	{
        if (!GlobalParam.NotHomeButtonFlg)
        {
            soundControoler.SoundPlay(0);
            socialWindow.SetActive(true);
            GlobalParam.NotHomeButtonFlg = true;
        }
	}
	
	
		
    public void OpenHelpWindow()
    {
        if (!GlobalParam.NotHomeButtonFlg)
        {
            soundControoler.SoundPlay(0);
            helpWindow.SetActive(true);
			helpWindow.GetComponent<HelpControoler>().ShowHelpList();
            GlobalParam.NotHomeButtonFlg = true;
        }
    }
    public void CloseHelpWindow()
    {
        soundControoler.SoundPlay(3);
        helpWindow.SetActive(false);
        GlobalParam.NotHomeButtonFlg = false;
    }
	



    /// <summary>
    /// Until tutorial 16 is done, the tutorial step is shown instead of the stock window, and the
    /// lock is not taken.
    /// </summary>
    public void OpenStackWindow()
    {
      if (!GlobalParam.NotHomeButtonFlg)
      {
	    if (PlayerPrefs.GetInt("TrainingTyutorealFlg16") == 0)
		{
		  tyutorealControoler.gameObject.SetActive(true);
		  tyutorealControoler.CallShowText(16);
		}
		else
		{
          soundControoler.SoundPlay(0);
          stackWindow.SetActive(true);
		  stackWindow.GetComponent<StockCkecker>().ShowGetSomething();
          GlobalParam.NotHomeButtonFlg = true;
		}
      }
    }
    public void CloseStackWindow()
    {
        soundControoler.SoundPlay(3);
        stackWindow.SetActive(false);
        GlobalParam.NotHomeButtonFlg = false;
    }


    /// <summary>
    /// Opens the item window in sell mode. sellWindowFlg tells CloseItemWindow which closing path
    /// to take.
    /// </summary>
    public void OpenSellItemWindow()
    {
        if (!GlobalParam.NotHomeButtonFlg)
        {
            soundControoler.SoundPlay(0);
            sellWindowFlg = true;
            GlobalParam.NotHomeButtonFlg = true;
            itemWindow.SetActive(true);
            itemWindow.GetComponent<ItemWindowControoler>().CallShopItemWindow(0, false, 1, false, false);
        }
    }

    /// <summary>
    /// CloseItemWindow is shared by the sell window and the item window opened over the unit detail
    /// window.
    /// </summary>
    public void CloseItemWindow()
    {
        soundControoler.SoundPlay(3);
	 // Sell mode restores the home UI, releases the lock, clears the mode flag and shows a new
	 // hint.
	 if (sellWindowFlg)
        {
            foreach (var t in hideObj)
            {
                t.SetActive(true);
            }
            GlobalParam.NotHomeButtonFlg = false;
            itemWindow.SetActive(false);
            sellWindowFlg = false;
            ShowText(0);
        }
        else
        {
            // Without sell mode, the window closes only when exactly one nested window is counted.
            // The count drops back to 0 and the unit detail window's scroll view is re-enabled.
            if (GlobalParam.WindowOpenCount == 1)
            {
                GlobalParam.WindowOpenCount -= 1;
                itemWindow.SetActive(false);
				this.UnitDetealWindow.GetComponentInChildren<UIScrollView>().enabled = true;
            }
        }
    }


    /// <summary>
    /// Gift counters are cleared before anything else, so the totals only cover this gift session.
    /// Until tutorial 18 is done, that step is shown instead and the lock is not taken.
    /// </summary>
    public void OpenGiftItemWindow()
    {
        if (!GlobalParam.NotHomeButtonFlg)
        {
            GlobalParam.giftPoints = 0;
            GlobalParam.giftCount = 0;
            if (PlayerPrefs.GetInt("TrainingTyutorealFlg18") == 0)
            {
                tyutorealControoler.gameObject.SetActive(true);
                tyutorealControoler.CallShowText(18);
            }
            else
            {
                soundControoler.SoundPlay(0);
                GlobalParam.NotHomeButtonFlg = true;
                itemWindow.SetActive(true);
                itemWindow.GetComponent<ItemWindowControoler>().CallShopItemWindow(0, false, 1, false, true);
            }
        }
    }

    /// <summary>
    /// If anything was gifted, the item window stays open and the type 4 summary is shown.
    /// Otherwise the item window is closed. The lock is released in both cases.
    /// </summary>
    public void CloseGiftWindow()
    {
        soundControoler.SoundPlay(3);
        if (GlobalParam.giftPoints > 0)
        {
            GlobalParam.NotHomeButtonFlg = false;
            ShowText(4);
        }
        else
        {
            GlobalParam.NotHomeButtonFlg = false;
            itemWindow.SetActive(false);
        }
        // The counters are reset only after ShowText(4) has read them.
        GlobalParam.giftPoints = 0;
        GlobalParam.giftCount = 0;
    }


    /// <summary>
    /// Takes the lock, then shows either tutorial step 15 (also setting WindowOpenFlg) or the
    /// blacksmith window with its prompt text. Both button tweens are rewound and replayed each
    /// time it opens.
    /// </summary>
    public void OpenBlackSmisWindow()
    {
        if (!GlobalParam.NotHomeButtonFlg)
        {
            soundControoler.SoundPlay(0);
            GlobalParam.NotHomeButtonFlg = true;
            if (PlayerPrefs.GetInt("TrainingTyutorealFlg15") == 0)
            {
                tyutorealControoler.gameObject.SetActive(true);
                tyutorealControoler.CallShowText(15);
                GlobalParam.WindowOpenFlg = true;
            }
            else
            {
                blackSmisWindow.SetActive(true);
                ShowText(3);
                blackSmithButton[0].ResetToBeginning();
                blackSmithButton[1].ResetToBeginning();
                blackSmithButton[0].Play();
                blackSmithButton[1].Play();
            }
        }
    }

    public void CloseBlackSmisWindow()
    {
        soundControoler.SoundPlay(3);
        GlobalParam.NotHomeButtonFlg = false;
        blackSmisWindow.SetActive(false);
        ShowText(0);
    }

    /// <summary>
    /// Moves from the blacksmith window to the material item window in crafting mode. It keeps the
    /// home lock that the blacksmith window took.
    /// </summary>
    public void OpenMageMaterialWindow()
    {
        blackSmisWindow.SetActive(false);
        materialItemWindow.gameObject.SetActive(true);
        materialItemWindow.GetComponent<MaterialItemWindowControoler>().CallItemWindow(false, -1, 0, 0);
        soundControoler.SoundPlay(0);
    }
    public void CloseMageMaterialWindow()
    {
        soundControoler.SoundPlay(3);
        materialWindow.SetActive(false);
        materialItemWindow.gameObject.SetActive(true);
        ShowText(0);
    }


    /// <summary>
    /// Same as OpenMageMaterialWindow, but opens the material item window in reset mode.
    /// </summary>
    public void OpenBlackSmisResetWindow()
    {
        soundControoler.SoundPlay(0);
        blackSmisWindow.SetActive(false);
        materialItemWindow.gameObject.SetActive(true);
        materialItemWindow.GetComponent<MaterialItemWindowControoler>().CallItemResetWindow(false, -1, 0, 0);
    }

    /// <summary>
    /// Closes the reset window and releases the lock that OpenBlackSmisWindow took.
    /// </summary>
    public void CloseBlackSmisResetWindow()
    {
        soundControoler.SoundPlay(3);
        materialItemWindow.SetActive(false);
        GlobalParam.NotHomeButtonFlg = false;
        ShowText(0);
    }


    /// <summary>
    /// Opens the team window and builds its member plates. If the tutorial hand is showing, it is
    /// hidden.
    /// </summary>
    public void OpenTeamWindow()
    {
        if (!GlobalParam.NotHomeButtonFlg)
        {
            soundControoler.SoundPlay(0);
            teamWindow.gameObject.SetActive(true);
            teamWindow.generateMissionMemberPlate();
            GlobalParam.NotHomeButtonFlg = true;
            if (tyutorealHand.activeSelf) tyutorealHand.SetActive(false);
        }
    }


    /// <summary>
    /// In the heaven party, the home sprites are redrawn after the team window closes because the
    /// members may have changed.
    /// </summary>
    public void CloseTeamWindow()
    {
        soundControoler.SoundPlay(3);
        teamWindow.gameObject.SetActive(false);
        GlobalParam.NotHomeButtonFlg = false;
        ShowText(0);
        if (GlobalParam.HevenPartyFlg) ShowMemberSprite();
    }

    /// <summary>
    /// Shows the confirm buttons for changing world (mode 6) and takes the lock.
    /// </summary>
    public void OpenChengeWorld()
    {
        if (!GlobalParam.NotHomeButtonFlg)
        {
            jugeButtonController.gameObject.SetActive(true);
            jugeButtonController.InstanceJugeButton(6, -1, -1);
            GlobalParam.NotHomeButtonFlg = true;
        }
    }

	/// <summary>
	/// Until tutorial 12 is done, that step is shown. After that, the heaven dungeon entry is
	/// blocked by alert 13 when the item or material count has reached its display limit. Otherwise
	/// the confirm buttons in mode 7 are shown. Both of these paths take the lock.
	/// </summary>
	public void HevenDungeonButton()
	{
		
		
      if(!GlobalParam.NotHomeButtonFlg)
      {
	    if (PlayerPrefs.GetInt("TrainingTyutorealFlg12") == 0)
		{
		  tyutorealControoler.gameObject.SetActive(true);
		  tyutorealControoler.CallShowText(12);
		}
		else
		{
		   if(GlobalParam.itemHaveNum >= GlobalParam.maxHaveItemNumShow
		     || GlobalParam.materialHaveNum >= GlobalParam.maxHaveMaterialNumShow)
		   {
		   	 arratWindow.gameObject.SetActive(true);
		     arratWindow.ShowText(13);
			 GlobalParam.NotHomeButtonFlg = true;
		   }
		   else
		   {
		     jugeButtonController.gameObject.SetActive(true);
			 jugeButtonController.InstanceJugeButton(7,-1,-1);
             GlobalParam.NotHomeButtonFlg = true;
		   }
		}
      }
		
	}


    /// <summary>
    /// Shows alert 15 and takes the lock without checking it first.
    /// </summary>
    public void OdenKllButton()
    {
		arratWindow.gameObject.SetActive(true);
		arratWindow.ShowText(15);
	   GlobalParam.NotHomeButtonFlg = true;
    }

	/// <summary>
	/// Shows the item-gain event for a unit: it locks and hides the home UI and adds the item
	/// listed in column 18 of the unit's table row. It then shows its name in a scaling text window
	/// for 2 seconds before EndEvent runs.
	/// </summary>
	void GetAbrtyItemText()
	{
		GlobalParam.NotHomeButtonFlg = true;
		for(int i = 0; i < hideObj.Length; i++)
		{
		 hideObj[i].SetActive(false);
		}
		HomeMenueObj.SetActive(false);
		// The unit row comes from the saved unitID key.
		int itemIDNum = UnitData.UnitDatas[PlayerPrefs.GetInt("unitID"), 18];
		
		GetState.SetItemData(itemIDNum);
		textWindow.SetActive(true);
		
       if(GlobalParam.langage == (int)Langage.JP)
	   {
	     textWindow.GetComponentInChildren<UILabel>().text = "[fff900]" + ItemData.ItemNameJp[itemIDNum] + "[-]を獲得！";
	   }
	   else
	   {
		  textWindow.GetComponentInChildren<UILabel>().text = "A [fff900]" + ItemData.ItemNameEn[itemIDNum] + "[-] has appeared!";
	   }

	   textWindow.GetComponentInChildren<TweenScale>().ResetToBeginning();
	   textWindow.GetComponentInChildren<TweenScale>().Play();
	   
		this.Invoke("EndEvent", 2);
	}
	/// <summary>
	/// Restores the home UI hidden by GetAbrtyItemText, saves PlayerPrefs so the added item is
	/// written, and shows a new hint.
	/// </summary>
	void EndEvent()
	{
		for(int i = 0; i < hideObj.Length; i++)
		{
		 hideObj[i].SetActive(true);
		}
		HomeMenueObj.SetActive(true);
		textWindow.SetActive(false);
		GlobalParam.NotHomeButtonFlg = false;
		
		PlayerPrefs.Save();
		this.GetComponent<MainControoler>().ShowText(0);
	}
	
    /// <summary>
    /// Draws the home scene for the current world, heaven party or ground, chosen by
    /// GlobalParam.HevenPartyFlg. It sets the background, the home button variant, the title text
    /// and the buttons that depend on progress. It then draws the party and starts the chain
    /// ShowPlayer, then HideStartText1 after 2 seconds, then HideStartText2 after 1 second.
    /// </summary>
    public void ShowWorld()
    {	
		Texture worldTexture;
	   if(GlobalParam.HevenPartyFlg){
		worldTexture = Resources.Load("BG/BG-1") as Texture;
		homeButton[1].SetActive(true);
		homeButton[0].SetActive(false);
       if(GlobalParam.langage == (int)Langage.JP)
	    {
	        gameStartText.GetComponent<UILabel>().text = "ヴァルハラ";
	    }
	    else
	    {
	        gameStartText.GetComponent<UILabel>().text = "Valhalla";
	    }

		// The Odin button appears once the heaven clear count reaches the number of heaven mission
		// rows. The stock button is always hidden in this world.
		if(PlayerPrefs.GetInt("ClearHevenDansion") >= MissionData.HevenMissionDatas.GetLength(0))
		 {
		  odenKillButton.SetActive(true);
		 }
		 
		 stackButton.SetActive(false);
	   }else{
		worldTexture = Resources.Load("BG/BG-0") as Texture;
		homeButton[0].SetActive(true);
		homeButton[1].SetActive(false);
       
       if(GlobalParam.langage == (int)Langage.JP)
	    {
	        gameStartText.GetComponent<UILabel>().text = "忘れ去られた村";
	    }
	    else
	    {
	        gameStartText.GetComponent<UILabel>().text = "Forgotten Village";
	    }
		
		// With no heaven clear yet, the home blacksmith button is disabled and recolored with
		// buttonColor[1].
		if (PlayerPrefs.GetInt("ClearHevenDansion") == 0)
		{
		  homeBlackSmithButton.enabled = false;
		  homeBlackSmithButton.defaultColor = buttonColor[1];
		  homeBlackSmithButton.GetComponentInChildren<UILabel>().color = buttonColor[1];
		}
		
		
		// The stock button appears after tutorial 11. Its max badge is shown until tutorial 16 is
		// done.
		if (PlayerPrefs.GetInt("TrainingTyutorealFlg11") == 1)
		{
		  stackButton.SetActive(true);
		   if(PlayerPrefs.GetInt("TrainingTyutorealFlg16") == 0)
		   {
            stackWindow.GetComponent<StockCkecker>().maxBuge.SetActive(true);
		   }
		}
	   }
		
		backTexture.mainTexture = worldTexture;
		
		
		ShowMemberSprite();
		// The player sprite starts hidden and is shown 0.5 seconds later by ShowPlayer.
		playerSprite.gameObject.SetActive(false);
		
		
		this.Invoke("ShowPlayer",0.5f);
    }
	
	//キャラタップ処理用
	public void HideCharaSprite(int index)
	{
		// Finds the first party slot holding unit index. It disables that slot's first TweenScale
		// and plays the second forward. The order of the TweenScale components on each sprite
		// matters, and a unit not in the party is ignored.
		int[] missionMember = GetState.GetMissionMember(GlobalParam.HevenPartyFlg);
		
		 for (int i = 0; i < missionMember.Length; i++)
            {
                if (missionMember[i] == index)
                {
				  TweenScale[] charTweenScales = charaSprite[i].gameObject.GetComponents<TweenScale>();
        		  charTweenScales[0].enabled = false;
        		  charTweenScales[1].PlayForward();
	              break;
                }
            }
	}
	
	/// <summary>
	/// Slot i of the mission member list is drawn by charaSprite[i], so charaSprite needs at least
	/// as many entries as there are slots. A slot of -1 is empty and its sprite is hidden.
	/// </summary>
	public void ShowMemberSprite()
	{
		int[] missionMember = GetState.GetMissionMember(GlobalParam.HevenPartyFlg);
		
		for(int i = 0; i < missionMember.Length; i++)
		{
                if (missionMember[i] != -1)
                {
		        int[]  unitMember;
				// Member 0 is always read with the heaven flag false. The other members use the
				// current world's flag.
				if (missionMember[i] == 0)
				{
					unitMember = GetState.GetUnitData(missionMember[i], false);
				}
				else
				{
                     unitMember = GetState.GetUnitData(missionMember[i], GlobalParam.HevenPartyFlg);
				}
				
        			// The on-screen size is the atlas sprite size times 4 times column 15 of the
        			// unit row as a percentage. For example, an atlas height of 32 with a value of
        			// 75 gives 32*4*75/100 = 96.
        			float  scalValue = 4f;
        
        			string  unitSpriteName = "player_" + UnitData.UnitDatas[unitMember[8], 14].ToString();
        			// Column 8 of the unit data gives the unit table row. Column 14 of that row
        			// supplies the sprite name suffix.
        			int  height = (int)(charaAtlas.GetSprite (unitSpriteName).height *scalValue * UnitData.UnitDatas[unitMember[8], 15] / 100);
					int  width = (int)(charaAtlas.GetSprite (unitSpriteName).width *scalValue * UnitData.UnitDatas[unitMember[8], 15] / 100);
					charaSprite[i].spriteName = unitSpriteName;
					charaSprite[i].height = height;
					charaSprite[i].width = width;
					charaSprite[i].gameObject.SetActive(true);
                }
                else
                {
                    charaSprite[i].gameObject.SetActive(false);
                }
			
			
		}
	}
	
    /// <summary>
    /// Shows the player, plays the second TweenScale on the player sprite, and shows the world
    /// title for 2 seconds.
    /// </summary>
    void ShowPlayer()
    {
	  this.playerSprite.gameObject.SetActive(true);
	  TweenScale[] playerTweenScale = playerSprite.gameObject.GetComponents<TweenScale>();
	  playerTweenScale[1].PlayForward();
	  gameStartText.SetActive(true);
	  Invoke("HideStartText1",2);
    }
	/// <summary>
	/// Fades the title out by playing its alpha tween in reverse, then deactivates it after 1
	/// second.
	/// </summary>
	void HideStartText1()
	{
	  gameStartText.GetComponent<TweenAlpha>().PlayReverse();
	  Invoke("HideStartText2",1);
	}
	void HideStartText2()
	{
	  gameStartText.SetActive(false);
	}

    /// <summary>
    /// Checks the tutorial conditions in a fixed order. Only the first one that matches opens its
    /// step, so at most one tutorial step starts per call. Returns true when a step was started,
    /// which makes Awake skip loading items and the random hint.
    /// </summary>
    bool TyutorealCheck()
    {
        bool tyutorealFlg = false;
        if (PlayerPrefs.GetInt("TrainingTyutorealFlg0") == 0)
        {
            tyutorealControoler.gameObject.SetActive(true);
            tyutorealControoler.CallShowText(0);
            tyutorealFlg = true;
        }
        else if (PlayerPrefs.GetInt("TrainingTyutorealFlg1") == 1 && PlayerPrefs.GetInt("TrainingTyutorealFlg2") == 0)
        {
            tyutorealControoler.gameObject.SetActive(true);
            tyutorealControoler.CallShowText(2);
            tyutorealFlg = true;
        }
        else if (PlayerPrefs.GetInt("TrainingTyutorealFlg5") == 1 && PlayerPrefs.GetInt("TrainingTyutorealFlg8") == 0)
        {
            tyutorealControoler.gameObject.SetActive(true);
            tyutorealControoler.CallShowText(8);
            tyutorealFlg = true;
        }
        else if (PlayerPrefs.HasKey("UnitData1") && PlayerPrefs.GetInt("unitLP1") == 0 && PlayerPrefs.GetInt("TrainingTyutorealFlg9") == 0 && PlayerPrefs.GetInt("TrainingTyutorealFlg2") == 1)
        {
            tyutorealControoler.gameObject.SetActive(true);
            tyutorealControoler.CallShowText(9);
            tyutorealFlg = true;
        }
        else if (PlayerPrefs.GetInt("TrainingTyutorealFlg10") == 1 && PlayerPrefs.GetInt("TrainingTyutorealFlg11") == 0)
        {
            tyutorealControoler.gameObject.SetActive(true);
            tyutorealControoler.CallShowText(11);
            tyutorealFlg = true;
        }
		else if (PlayerPrefs.GetInt("ClearHevenDansion") == 1 && PlayerPrefs.GetInt("TrainingTyutorealFlg14") == 0 && !GlobalParam.HevenPartyFlg)
		{
		  tyutorealControoler.gameObject.SetActive(true);
          tyutorealControoler.CallShowText(14);
		  tyutorealFlg = true;
		}
		else if (GlobalParam.HevenPartyFlg && PlayerPrefs.GetInt("TrainingTyutorealFlg17") == 0)
		{
		  tyutorealControoler.gameObject.SetActive(true);
          tyutorealControoler.CallShowText(17);
		  tyutorealFlg = true;
		}
		
		// False means none of the conditions matched and the normal home flow continues.
		return tyutorealFlg;
		
    }
}
