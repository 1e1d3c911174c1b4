// 所持アイテムの一覧の1行 (GetState.haveItemDataList)
public class ItemDataList {
	public int itemIndex;	//"ItemData"+itemIndex の保存番号
	public int ID;			//アイテムのID
	public int kind;		//装備の種類
	public int rearty;
	public int rank;
	public int getTime;		//手に入れた順番

	public ItemDataList(int itemIndex, int id, int kind, int rearty, int rank, int getTime) {
		this.itemIndex = itemIndex;
		ID = id;
		this.kind = kind;
		this.rearty = rearty;
		this.rank = rank;
		this.getTime = getTime;
	}

	/// <summary>
	/// Comparison delegates for List&lt;ItemDataList&gt;.Sort. The Desc forms compare b to a, so
	/// larger values come first (rarity 4 before 0). List.Sort is not stable, so items with equal
	/// keys may change order between sorts.
	/// </summary>
	public static int CompareReartyDesc(ItemDataList a, ItemDataList b) {
		return b.rearty.CompareTo(a.rearty);
	}

	public static int CompareReartyAsc(ItemDataList a, ItemDataList b) {
		return a.rearty.CompareTo(b.rearty);
	}

	public static int CompareRankDesc(ItemDataList a, ItemDataList b) {
		return b.rank.CompareTo(a.rank);
	}

	public static int CompareRankAsc(ItemDataList a, ItemDataList b) {
		return a.rank.CompareTo(b.rank);
	}

	/// <summary>
	/// A larger getTime means the item was obtained later, so this puts the newest items first.
	/// </summary>
	public static int CompareGetTimeDesc(ItemDataList a, ItemDataList b) {
		return b.getTime.CompareTo(a.getTime);
	}

	public static int CompareKindAsc(ItemDataList a, ItemDataList b) {
		return a.kind.CompareTo(b.kind);
	}
}
