// 所持ユニットの一覧の1行 (GetState.unitDataList)
public class UnitDataList {
	public int INDEX;	//"UnitData"+INDEX の保存番号
	public int HP;
	public int ATK;

	public UnitDataList(int index, int hp, int atk) {
		INDEX = index;
		HP = hp;
		ATK = atk;
	}

	/// <summary>
	/// Sort delegates that put higher HP or ATK first by comparing b to a.
	/// </summary>
	public static int CompareHPDesc(UnitDataList a, UnitDataList b) {
		return b.HP.CompareTo(a.HP);
	}

	public static int CompareATKDesc(UnitDataList a, UnitDataList b) {
		return b.ATK.CompareTo(a.ATK);
	}
}
