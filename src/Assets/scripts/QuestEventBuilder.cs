/*
 * Builds a weighted table of four event types for the current mission and draws events from it.
 * InstanceEncountData must run first. It reads the heaven or the normal mission table, loads the
 * four weights from DansionTypeDatas, sums them and sets GlobalParam.Distance. EventCheck then
 * picks an event type by weight. All state is static, so every caller shares it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestEventBuilder : MonoBehaviour
{
	static List<EncountDataList> eventEncountDataList = new List<EncountDataList>();

	static int MaxEncountPar;//最大遭遇確率用ランダムで使う

	/// <summary>
	/// The event that the previous EventCheck returned; it starts at 0.
	/// </summary>
	static int lastEventID;

	public static void InstanceEncountData ()
	{
		int dataTypeNum;
		//データ収納用変数の宣言
		if (GlobalParam.HevenPartyFlg) {

			//現在のミッションの遭遇データタイプDBを取得
			dataTypeNum = MissionData.HevenMissionDatas [GlobalParam.MissionID, 2];
			

			//原初修正
			eventEncountDataList.Clear ();

			// Each entry's first value is the event type that EventCheck returns, and its second
			// value is that type's weight.
			eventEncountDataList.Add (new EncountDataList (0, MissionData.DansionTypeDatas [dataTypeNum, 0]));
			eventEncountDataList.Add (new EncountDataList (1, MissionData.DansionTypeDatas [dataTypeNum, 1]));
			eventEncountDataList.Add (new EncountDataList (2, MissionData.DansionTypeDatas [dataTypeNum, 2]));
			eventEncountDataList.Add (new EncountDataList (3, MissionData.DansionTypeDatas [dataTypeNum, 3]));


			//確率をまとめて置く
			MaxEncountPar = MissionData.DansionTypeDatas [dataTypeNum, 0] + MissionData.DansionTypeDatas [dataTypeNum, 1] + MissionData.DansionTypeDatas [dataTypeNum, 2] + MissionData.DansionTypeDatas [dataTypeNum, 3];


			//移動距離収める

			if (GlobalParam.StartMissionID >= MissionData.HevenMissionDatas.GetLength (0)) {
				// When the start mission lies past the end of the table, the last heaven mission's
				// distance is used.
				GlobalParam.Distance = MissionData.HevenMissionDatas [MissionData.HevenMissionDatas.GetLength (0) - 1, 1];
			} else {
				GlobalParam.Distance = MissionData.HevenMissionDatas [GlobalParam.MissionID, 1];
			}

			
		} else {

			//現在のミッションの遭遇データタイプDBを取得
			dataTypeNum = MissionData.MissionDatas [GlobalParam.MissionID, 2];
			

			//原初修正
			eventEncountDataList.Clear ();
			
			eventEncountDataList.Add (new EncountDataList (0, MissionData.DansionTypeDatas [dataTypeNum, 0]));
			eventEncountDataList.Add (new EncountDataList (1, MissionData.DansionTypeDatas [dataTypeNum, 1]));
			eventEncountDataList.Add (new EncountDataList (2, MissionData.DansionTypeDatas [dataTypeNum, 2]));
			eventEncountDataList.Add (new EncountDataList (3, MissionData.DansionTypeDatas [dataTypeNum, 3]));
			
			
			//確率をまとめて置く
			MaxEncountPar = MissionData.DansionTypeDatas [dataTypeNum, 0] + MissionData.DansionTypeDatas [dataTypeNum, 1] + MissionData.DansionTypeDatas [dataTypeNum, 2] + MissionData.DansionTypeDatas [dataTypeNum, 3];
			
			
			//移動距離収める
			if (GlobalParam.StartMissionID >= MissionData.MissionDatas.GetLength (0)) {
				// Normal missions past the end of the table use a fixed distance of 35.
				GlobalParam.Distance = 35;
			} else {
				GlobalParam.Distance = MissionData.MissionDatas [GlobalParam.MissionID, 1];
			}
			
		}

	}
	
	public static int EventCheck ()
	{
		// The integer Range excludes its maximum, so rnd runs from 0 to MaxEncountPar-1. With
		// weights 50, 30, 20, 0 and rnd 65, the running sum first exceeds 65 at type 1. If every
		// weight is 0, rnd is 0, nothing is chosen and the result is -1.
		int rnd = UnityEngine.Random.Range (0, MaxEncountPar);
	
		int parNum = 0;
		int eventID = -1;
		
		for (int i = 0; i < eventEncountDataList.Count; i++) {
			parNum += eventEncountDataList [i].EventPar;

			if (parNum > rnd) {
				eventID = eventEncountDataList [i].EventType;

				// A non-zero event drawn twice in a row becomes 0, so only type 0 can repeat.
				if (lastEventID == eventID && eventID != 0) {
					eventID = 0;
					
				}
				break;
				
			}
		}
		
		//次の確認で使うために分けておく
		lastEventID = eventID;
		
		
		return eventID;
	}
}
