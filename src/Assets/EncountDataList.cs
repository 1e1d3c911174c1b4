// 移動中のイベントの候補 (QuestEventBuilder)
public class EncountDataList {
	public int EventType;
	public int EventPar;	//起きる重み

	/// <summary>
	/// Stores both values as given; nothing here checks that the weight is positive.
	/// </summary>
	public EncountDataList(int type, int par) {
		EventType = type;
		EventPar = par;
	}
}
