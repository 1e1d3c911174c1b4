/*
 * Collects the rows of the tutorial table for the current language whose second column equals the
 * step, and shows them one line at a time. A tap finishes the typing if GlobalParam.clickFlg is
 * still false (ShowLine clears it); otherwise it moves to the next line. After the last line,
 * EndText saves a flag, clears the global flags and hides the window. Steps 1 and 10 then hand
 * control to inheritanceControoler.
 */
using UnityEngine;
using System.Collections.Generic;

//セフィのチュートリアル: その番号の文をタップごとに1行ずつ出す
public class TyutorealControoler : MonoBehaviour {

	public UILabel text;
	public InheritanceControoler inheritanceControoler;

	int step;
	List<string> lines;
	int lineNum;

	public void CallShowText(int _step){
		step = _step;
		string[,] textData = GlobalParam.langage == (int)Langage.JP ? EventData.TyutorealTextJP : EventData.TyutorealTextEn;
		lines = new List<string>();
		for (int i = 0; i < textData.GetLength(0); i++) {
			if (textData[i, 1] == step.ToString()) {
				lines.Add(textData[i, 0]);
			}
		}
		lineNum = 0;
		GlobalParam.tyutorealOpenFlg = true;
		ShowLine();
	}

	void ShowLine(){
		GlobalParam.clickFlg = false;
		text.text = "セフィ:\n" + lines[lineNum];
		if (GlobalParam.langage != (int)Langage.JP) {
			text.text = "Sefi:\n" + lines[lineNum];
		}
		text.GetComponent<TypewriterEffect>().ResetToBeginning();
	}

	void Update(){
		if (lines != null && Input.GetMouseButtonDown(0)) {
			if (GlobalParam.clickFlg) {
				lineNum++;
				if (lineNum < lines.Count) {
					ShowLine();
				} else {
					EndText();
				}
			} else {
				text.GetComponent<TypewriterEffect>().Finish();
			}
		}
	}

	void EndText(){
		PlayerPrefs.SetInt("TrainingTyutorealFlg" + step, 1);
		GlobalParam.tyutorealOpenFlg = false;
		GlobalParam.NotHomeButtonFlg = false;	//説明が終わったら画面を操作できるように
		GlobalParam.WindowOpenFlg = false;
		// With lines null, Update ignores further taps.
		lines = null;
		gameObject.SetActive(false);
		if (step == 1) {
			inheritanceControoler.StartEvent();
		} else if (step == 10) {
			inheritanceControoler.EndStep2();
		}
	}
}
