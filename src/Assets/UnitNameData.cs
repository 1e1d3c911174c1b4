/*
 * Static name pools of ten male and ten female names, each in Japanese and English; index i in a
 * Japanese array matches index i in its English array.
 */
using UnityEngine;

public class UnitNameData : MonoBehaviour {

	public static string[] MensNameJp = new string[]{
		"シグルド", "ベオウルフ", "ラグナル", "ハーラル", "エイリーク", "ビョルン", "グンナル", "ヘルギ", "オーラヴ", "スヴェン"
	};
	public static string[] MensNameEn = new string[]{
		"Sigurd", "Beowulf", "Ragnar", "Harald", "Eirik", "Bjorn", "Gunnar", "Helgi", "Olaf", "Sven"
	};
	public static string[] WomansNameJp = new string[]{
		"ブリュンヒルド", "グズルーン", "シグニー", "ヘルガ", "アストリッド", "イングリッド", "ソルヴェイグ", "ラグンヒルド", "フレイディス", "ウルズ"
	};
	public static string[] WomansNameEn = new string[]{
		"Brynhild", "Gudrun", "Signy", "Helga", "Astrid", "Ingrid", "Solveig", "Ragnhild", "Freydis", "Urd"
	};
}
