/*
 * Shows an in-game help screen: a list of topic titles and, for a chosen topic, its text one
 * sentence at a time with Next and Back buttons. Titles are indexed by topic ID, and each text row
 * pairs a sentence with its topic ID stored as a string; the rows of one topic sit next to each
 * other. ShowTextList opens a topic by finding its first row, and ShowText then pages through
 * neighbouring rows, enabling each button only while the neighbouring row has the same topic. The
 * language is chosen on every display from GlobalParam.langage: Japanese for the JP value, English
 * for any other value.
 */
using UnityEngine;

public class HelpControoler : MonoBehaviour {

	public UILabel TitleLabel;
	public UILabel TextLabel;

	public GameObject textWindow;
	public GameObject helpListWindow;

	public GameObject nextButton;
	public GameObject backButton;

	/// <summary>
	/// One label per list entry; entry i shows title i, so this array must not be longer than the
	/// title arrays (19 entries).
	/// </summary>
	public UILabel[] titleLabel;

	/// <summary>
	/// Row index of the first sentence of the open topic, set when a topic opens.
	/// </summary>
	private int startNum;
	/// <summary>
	/// Topic ID of the open text; it is compared against row IDs to keep paging inside the topic.
	/// </summary>
	private int nowID;

	/// <summary>
	/// Row index of the sentence on screen; Next and Back step from it.
	/// </summary>
	private int nowTextNum;

	public SoundController soundController;

	/// <summary>
	/// Indexed by topic ID, 0 to 18; the English array must keep the same order.
	/// </summary>
	private string[] HelpTitleJP = {"隊列について","アルティメットスキルについて","サブスキルについて","復活の羽について","経験値ボーナスについて","遠距離攻撃について","得意武器について","ヴァルキュリアのレベルについて","成長限界について","神界転送について","オーディンの信頼度について","ラグナロクについて","ヴァルキュリアのステータス強化について","ルーンによる能力強化について","魔法石合成について","魂選定のコツ","セフィの宝箱について","アイテム献上について","進化の秘薬について"};

	private string[] HelpTitleEn = {"About formation","About Ultimate Skill","About subskills","About The Wings of Revival","About experience bonus","About ranged abilities","About proficient weapon","About Valkyria level","About capacity","About send to Valhalla","About Odin's trust","About Ragnarok","About Valkyria's base status","About runes","About enchant rings","About summoning","About Sefi's Treasure Chest","About Present item","About a Potions of Evolution"};

	/// <summary>
	/// Each row is {sentence, topic ID}. This table's ID column also drives navigation when English
	/// text is shown, so HelpTextEn must match it row for row and in length.
	/// </summary>
	private string[,] HelpTextJP = {{"隊列には前列と後列があります","0"},{"前列はよく狙われるので防御力の高い戦士を配置する必要があります","0"},{"後列は狙われる頻度は低く、さらに受けるダメージも半減しますが与えるダメージも半減します","0"},{"また、前列の戦士が全て戦闘不能になると後列にいても前列と同じ扱いになります","0"},{"ただし遠距離攻撃の場合は後列にいても与えるダメージが半減することはありません","0"},{"隊列はパーティー編成画面でユニットの横に表示されている矢印をタップすることで変更できます","0"},{"アルティメットゲージが溜まるとアルティメットスキルを発動することができます","1"},{"アルティメットスキルは画面下のアルティメットスキルボタンを押せば発動できます","1"},{"アルティメットスキルは連続して発動するとアルティメットリンクが発生し、スキルの威力が上がります","1"},{"アルティメットゲージの溜まる速度はアルティメットスキルのCT(チャージタイム)で確認できます","1"},{"サブスキルを持つユニットは戦闘中に自動でサブスキルを発動します","2"},{"サブスキルもアルティメットスキル同様にCT(チャージタイム)があり、一度使用すると次に使用できるようになるまで時間がかかります","2"},{"「復活の羽」は戦闘不能になったユニットのHPを自動で回復し、戦闘に復帰させてくれます","3"},{"「復活の羽」の使用回数や復活時のHP回復量はルーンを使って増やすことができます","3"},{"ターニングポイントから続けてダンジョンを探索した場合、次のエリアで獲得できる経験値にボーナスがつきます","4"},{"連続してダンジョンを探索し続ければ経験値ボーナスもさらに増えていくので、ユニット育成中はなるべく連続してダンジョンを探索するようにしましょう","4"},{"遠距離攻撃判定になっている攻撃は後列から攻撃してもダメージが半減しません","5"},{"また、後列の敵に与えるダメージも半減しません","5"},{"遠距離攻撃判定は弓か杖が得意武器のユニットがその武器を装備すると発生します","5"},{"スキルの中にも遠距離攻撃判定が付いているものがあります","5"},{"敵の中にも遠距離攻撃判定をもつ者がいるので注意しましょう","5"},{"ユニットにはそれぞれ得意な武器があります","6"},{"得意な武器を装備している場合、その武器の効果値が1.25倍されます","6"},{"また弓と杖が得意武器のユニットはそれらを装備していると通常攻撃が遠距離攻撃となり、後列から攻撃してもダメージが半減しなくなります","6"},{"ヴァルキュリアのレベルは戦闘では上がらず、同行している戦士たちのレベルの平均値となります","7"},{"全てのユニットを神界に転送してしまうとヴァルキュリアのレベルが大幅に下がってしまうので注意しましょう","7"},{"各ユニットにはCP(キャパシティ)が設定されており、ダンジョンに入るたびに1消費されます","8"},{"ターニングポイントでさらにダンジョンを進んだ場合にもCPが1消費されます","8"},{"CPが0になったユニットはレベルが上がらなくなる代わりに神界に転送できるようになります","8"},{"CP(キャパシティ)が0になったユニットは神界に転送することができます","9"},{"ユニットを神界に転送するとオーディンによって評価が行われ、その評価に応じたソウルとルーンを獲得することができます","9"},{"神界に転送したユニットはラグナロク戦でパーティーメンバーとして戦闘に参加させることができます","9"},{"その際、神界転送時に装備していた装備品で戦闘に参加します","9"},{"神界転送後に装備品を変更することはできないので、神界転送時は良い装備をさせるようにしましょう","9"},{"オーディンのヴァルキュリアに対する信頼度はオーディンのユニット評価時にもらえるソウルの量に影響します","10"},{"信頼度は強いユニットを神界に送ったりラグナロクで勝利することで上昇し、弱いユニットを神界に送ったりラグナロクで敗北することで減少します","10"},{"ラグナロクに勝利することがこのゲームの目的となります","11"},{"ラグナロクは複数回の戦闘に分かれており、その全てで勝利する必要が有ります","11"},{"ラグナロクは敗北しても何度も挑むことができますが敗北するとそこで獲得した宝箱とソウルは全て失います","11"},{"ヴァルキュリアの基本ステータスはラグナロクで勝利する度にオーディンが強化してくれます","12"},{"基本ステータスが強化されるとレベルアップ時に増えるステータス量も増加します","12"},{"他のユニットに比べてヴァルキュリアのステータスが低い時は、ラグナロクで勝利すればヴァルキュリアのステータスも高くなるでしょう","12"},{"ルーンを使ってヴァルキュリアの能力を強化することができます","13"},{"強化できる能力は獲得経験値を増やすものや復活の羽の使用回数を増やすものなど様々です","13"},{"自分のプレイスタイルにあった能力を選んで強化しましょう","13"},{"ルーンはユニットを神界に送ったり、ラグナロクで勝利することでオーディンからもらえます","13"},{"魔法石は指輪に合成することができます","14"},{"魔法石を指輪に合成すると魔法石の効果が指輪に付与されます","14"},{"魔法石は指輪の空きスロットの数だけ合成することができます","14"},{"指輪に付与した効果はリセットすることができますが、その際、付与されていた効果は消滅します","14"},{"魂選定で見つかるユニットの能力は様々でほぼ無限に存在します","15"},{"全ての能力をしっかり吟味するもの良いですが、まず一番にCP(キャパシティ)を見るようにしましょう","15"},{"CPが多いほど成長限界に達するまでにたくさんダンジョンを探索できるため、レベルを高くしやすくなります","15"},{"CPの次は素質を見るようにしましょう。素質はD〜SSまであり、素質が高いほどレベルアップ時にパラメータがよく伸びます","15"},{"また素質が高いほどサブスキルや覚醒能力を多く覚えている傾向があります","15"},{"セフィの宝箱には時間経過でソウルと宝箱が蓄えられていきます","16"},{"蓄えられたソウルや宝箱はいつでも回収することができます","16"},{"最大貯蓄量は決まっていますので、その前にこまめに回収するようにしましょう","16"},{"ヴァルハラではオーディンにアイテムを献上することができます","17"},{"オーディンにアイテムを献上すると献上したアイテムのレアリティに応じてオーディンの信頼度が増加します","17"},{"ただし、献上できるアイテムはS.RARE以上のアイテムのみとなっています","17"},{"進化の秘薬を地上のユニットに使用するとCPを1増やすことができます","18"},{"進化の秘薬は狂気の塔を探索時に時々乱入してくるカインを倒すことで手に入ります","18"},{"進化の秘薬は装備変更画面から使用することができます","18"}};

	/// <summary>
	/// Only the sentence column of this table is read; its topic column is never consulted.
	/// </summary>
	private string[,] HelpTextEn = {{" You have a front and back line. ","0"},{" The front line is often targeted, so you'll need soldiers with good defense. ","0"},{" The back line is usually left alone and sustains 50% damage, but the damage they deal is also halved. ","0"},{" When the warriors on the front line fall, the back line is subject to the same attacks as the front line. ","0"},{" Note that ranged attacks are not subject to half damage even when attacking from the back. ","0"},{" Tap the arrow to the side of the party edit screen to arrange your troops. ","0"},{"With a full gauge, you can launch your Ultimate Skill. ","1"},{"This skill is triggered by pushing the Ultimate Skill button at the bottom of the screen. ","1"},{"Activate the Ultimate Skill several times in a row to trigger an Ultimate Link that is stronger. ","1"},{"Your Ultimate Skill CT (Charge Time) determines the rate of Ultimate Gauge increase. ","1"},{"Units with subskills will trigger them in battle. ","2"},{"Like your Ultimate Skill, subskills have a CT (Charge Time) that takes time before it can be used again. ","2"},{"The Wings of Revival automatically revive a fallen unit and return them to battle. ","3"},{"You can use runes to increase the Wings of Recovery and HP restored. ","3"},{"If you descend into the dungeon past a turning point, you will get a bonus on experience gained in the next area. ","4"},{"This bonus continues to increase if you keep exploring, so try to descend further when training your units. ","4"},{"Ranged attacks sent from the back line are not halved. ","5"},{"Damage done to enemies on the back line is also not halved. ","5"},{"Ranged attacks are activated by equipping a bow-proficient warrior with a bow weapon. ","5"},{"Some skills include ranged attack ability. ","5"},{"Note that some enemies may also have ranged abilities. ","5"},{"Units are proficient with different weapons. ","6"},{"When equipped with their proficient weapon, it will be 1.25x more effective. ","6"},{"Units proficient in bows and wands launch ranged attacks by default when equipped with these, and they do full damage when attacking from the back row. ","6"},{"Your level does not increase by battling -- it is the average of the level of your warriors. ","7"},{"Sending all units to Valhalla will cause your level to plunge, so use caution. ","7"},{"Each unit has a CP (capacity) rating that decreases by one when entering a dungeon. ","8"},{"When you go further into a dungeon at a turning point, another CP will be consumed. ","8"},{"Units with 0 CP will not gain any more levels, but they can be sent to Valhalla. ","8"},{"When units reach 0 CP, they can be sent to the celestial realm. ","9"},{"When you send units to Valhalla, Odin evaluates them and gives you souls and runes accordingly. ","9"},{"Units sent to Valhalla can be used in your party for Ragnarok. ","9"},{"They will appear in battle with the equipment they wore when sent to Valhalla. ","9"},{"You cannot change their equipment after the fact, so equip them properly. ","9"},{"Odin's level of trust in you affects the amount of souls you will receive when he rates units. ","10"},{"Sending high-trust units to Valhalla and winning in Ragnarok increases trust, while the opposite decreases it. ","10"},{"The goal of this game is winning in Ragnarok. ","11"},{"Ragnarok is split up into multiple battles, all of which you must beat. ","11"},{"You can continue attempting Ragnarok if you are defeated, but you will lose all souls and chests. ","11"},{"Your base status is enhanced by Odin when you win in Ragnarok. ","12"},{"A higher base status increases the status benefits you gain when leveling up. ","12"},{"If your status is lower than that of your units, winning in Ragnarok can help you raise it. ","12"},{"You can use runes to enhance your abilities. ","13"},{"Enhancements include increased experience, more Wings of Recovery, and so on. ","13"},{"Select the abilities that match your personal playstyle. ","13"},{"Odin will grant you runes for sending warriors to Valhalla and winning in Ragnarok. ","13"},{"You can enchant rings with magic stones. ","14"},{"Enchanting rings with magic stones imbues them with the stones' properties. ","14"},{"You can combine as many stones as there are ring slots. ","14"},{"You can reset ring effects, but they will disappear completely. ","14"},{"Units you discover have an infinite permutation of abilities. ","15"},{"Carefully considering these is important, but first focus on CP (capacity). ","15"},{"Higher capacity lets warriors explore dungeons further before reaching the limit, gaining more levels. ","15"},{"After checking CP, consider attributes. These range from D to SS. The higher they are, the more the parameter increases when leveling up. ","15"},{"Warriors with higher abilities also tend to have more subskills and awakening ability. ","15"},{"Souls and chests accumulate over time in Sefi's Treasure Chest. ","16"},{"You can collect these at any time. ","16"},{"The maximum storage is fixed, so collect your loot before it fills up. ","16"},{"You can increase his trust by giving him items.","17"},{"Only items of S.RARE or higher rarity can be presented, though.","17"},{"If you do something to lose his trust, you can contribute items to raise it.","17"},{"Use a Potion of Evolution on a ground unit to increase their CP by 1.","18"},{"You can acquire Potions of Evolution by defeating Cain in battle while exploring the Tower of Madness.","18"},{"You can use Potions of Evolution from the Change Equipment screen.","18"}};

	public void ShowHelpList(){

		helpListWindow.SetActive (true);

		// Title labels are refilled every time the list opens, so a language change shows up on
		// the next open.
		for(int i = 0;i < titleLabel.Length;i ++){
			if(GlobalParam.langage == (int)Langage.JP){
				titleLabel [i].text = HelpTitleJP [i];
			}else{
				titleLabel [i].text = HelpTitleEn [i];
			}
		}

	}

	public void CloseHelpList(){

		soundController.SoundPlay(3);

		// Returns from a topic's text to the list by showing the list and hiding the text window.
		helpListWindow.SetActive (true);
		textWindow.SetActive (false);

	}

	private void InstanceText(int ID){
	
		// Opening a topic hides the list and shows the text window before any sentence is chosen.
		startNum = 0;
		nowID = ID;
		helpListWindow.SetActive (false);
		textWindow.SetActive (true);

		if(GlobalParam.langage == (int)Langage.JP){
			TitleLabel.text = HelpTitleJP[ID];
		}else{
			TitleLabel.text = HelpTitleEn[ID];
		}
	
		// Linear scan for the first row tagged with the topic; because a topic's rows are
		// contiguous, that row starts the topic. For example, ID 1 stops at row 6, after the six
		// rows of topic 0. If no row carries the ID, the title changes but the text label and
		// buttons keep what they showed before.
		for(int i = 0;i < HelpTextJP.GetLength(0);i ++){

			Debug.Log (ID + " + " + (int.Parse (HelpTextJP [i, 1])));

			// The ID column is parsed with int.Parse on each comparison, so every entry must be a
			// plain integer string or a FormatException is thrown.
			if((int.Parse (HelpTextJP [i, 1])) == ID){

				startNum = i;
				ShowText(i);

				Debug.Log (ID);

				// Stopping at the first match keeps later rows of the same topic from replacing
				// it.
				break;

			}

		}

	}

	/// <summary>
	/// Displays row num and resets both buttons for it. Opening a topic, Next and Back all go
	/// through here, so each step plays sound 0.
	/// </summary>
	private void ShowText(int num){
	
		soundController.SoundPlay (0);

		nowTextNum = num;

		// The sentence comes from the table for the current language, but the neighbour checks
		// below always read the Japanese table's ID column.
		if(GlobalParam.langage == (int)Langage.JP){
			TextLabel.text = HelpTextJP[num,0];
		}else{
			TextLabel.text = HelpTextEn[num,0];
		}
	
		// Row 0 has no predecessor, so the check is skipped there to avoid reading index -1.
		// Otherwise Back appears only if the previous row belongs to the open topic: showing row
		// 6, the first of topic 1, hides it because row 5 is topic 0.
		if (num != 0) {
			if (int.Parse (HelpTextJP [num - 1, 1]) != nowID) {
				backButton.SetActive (false);
			} else {
				backButton.SetActive (true);
			}
		} else {
			backButton.SetActive(false);		
		}
	

		// Mirrors the Back check: the last row never gets Next, and Next appears only if the
		// following row has the same topic. Row 6 shows Next because row 7 is still topic 1.
		if(num < HelpTextJP.GetLength(0) - 1){
			if((int.Parse (HelpTextJP [num + 1, 1])) == nowID){
				nextButton.SetActive(true);
			}else{
				nextButton.SetActive (false);
			}
		}else{
			nextButton.SetActive (false);	
		}

	}

	/// <summary>
	/// There is no bounds check here; the step stays inside the topic only because ShowText hid the
	/// button when no same-topic row follows.
	/// </summary>
	public void NextButton(){
	
		ShowText (nowTextNum + 1);

	}

	/// <summary>
	/// Same reliance as NextButton: Back is only visible when the previous row belongs to the open
	/// topic.
	/// </summary>
	public void BackButton(){

		ShowText (nowTextNum - 1);

	}
	
	/// <summary>
	/// Public entry for the list buttons; it opens the topic with the given ID, which must be 0 to
	/// 18 because it indexes the title arrays directly.
	/// </summary>
	public void ShowTextList(int id){
	
		InstanceText (id);
	
	}

}
