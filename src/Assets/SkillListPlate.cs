using UnityEngine;

//スキル一覧のプレート
public class SkillListPlate : MonoBehaviour {
}
