using UnityEngine;

//スキル一覧の窓
public class SkillListWindowControoler : MonoBehaviour {
}
