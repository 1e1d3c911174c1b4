// 所持魔石の一覧の1行 (GetState.HaveMaterialDataList)
public class SkillDataList {
	public int skillIndex;	//"ItemMaterialData"+skillIndex の保存番号
	public int ID;			//魔石のID
	public int rearty;
	public int getTime;		//手に入れた順番

	public SkillDataList(int skillIndex, int id, int rearty, int getTime) {
		this.skillIndex = skillIndex;
		ID = id;
		this.rearty = rearty;
		this.getTime = getTime;
	}

	/// <summary>
	/// Comparison delegates for List&lt;SkillDataList&gt;.Sort. The Desc forms compare b to a, so
	/// higher rarity or newer gems come first; the Asc forms keep the natural order, lowest first.
	/// </summary>
	public static int CompareReartyDesc(SkillDataList a, SkillDataList b) {
		return b.rearty.CompareTo(a.rearty);
	}

	public static int CompareRertyAsc(SkillDataList a, SkillDataList b) {
		return a.rearty.CompareTo(b.rearty);
	}

	public static int CompareGetTimeDesc(SkillDataList a, SkillDataList b) {
		return b.getTime.CompareTo(a.getTime);
	}

	public static int CompareIDAsc(SkillDataList a, SkillDataList b) {
		return a.ID.CompareTo(b.ID);
	}
}
