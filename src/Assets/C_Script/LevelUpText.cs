/*
 * Scales the level-up text in with a tween, later plays it in reverse and then hides the object.
 */
using UnityEngine;

public class LevelUpText : MonoBehaviour {

    //レベルアップエフェクトの最大演出
    public TweenScale text;

    //削除判定用の変数
    private bool dellOkFlg = false;

    //レベルアップエフェクトの開始
    private void StartLevelUpEff()
    {
        text.enabled = true;
        text.Play();
        text.ResetToBeginning();

        dellOkFlg = false;

     
    }

    //回収
    public void ReversAnimation()
    {
        // The hide only happens if the flag is still true after 0.55 s; StartLevelUpEff clears it,
        // which keeps the text shown.
        text.PlayReverse();
        dellOkFlg = true;
        Invoke("HideText", 0.55f);
    }

    //アクティブを非にする
    private void HideText()
    {
        //演出が終わっているか確認
        if (dellOkFlg)
        {
            gameObject.SetActive(false);
        }

    }
}
