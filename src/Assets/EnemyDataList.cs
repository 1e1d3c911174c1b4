// 出現する敵の候補 (EnemyDataBuilder)
public class EnemyDataList {
	public int ID;
	public int par;		//出現の重み
	public int rank;

	/// <summary>
	/// Stores the values as given; nothing here checks the weight or the rank.
	/// </summary>
	public EnemyDataList(int id, int par, int rank) {
		ID = id;
		this.par = par;
		this.rank = rank;
	}
}
