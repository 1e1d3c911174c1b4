/*
 * Builds one unit's 20-integer record from the base tables and stores it through
 * GetState.SetUnitData. A single rank roll drives both the stat spread and the skill odds. Slots
 * 0-5 are stats, 6 is the ultimate skill, 7 is the element, 8 is the base ID, 9 is the
 * ability-level count, 10-12 are learned skills and 13 onward are cumulative ability levels. It
 * returns the slot used and the rank.
 */
using UnityEngine;
//基準のステータスから加算してデータを作成する
public class UnitDataGenerate : MonoBehaviour
{

    public static int[] UnitGenerate(int unitBaseID, int areaID, int dataIndex)
    {
        int[] unitData = new int[20];
        int[] genelatedInfo = new int[2];//生成されたデータのインデックスと強さランク
        // Rolls 0-99 as follows: below 40 gives rank 0, 40-69 gives 1, 70-86 gives 2 and 87-95
        // gives 3. The top 4% makes a second roll, of which 10% becomes rank 5, so rank 5 comes up
        // 0.4% of the time.
        int unitRank = Random.Range(0, 100);

        //ランク。数P ‐->　0,数N ‐>　1, 中 ‐>　2, 大999 ‐>３,特大900+100 ‐>４


        if (unitRank < 40)
        {
            unitRank = 0;
        }
        else if (unitRank < 70)
        {
            unitRank = 1;
        }
        else if (unitRank < 87)
        {
            unitRank = 2;
        }
        else if (unitRank < 96)
        {
            unitRank = 3;
        }
        else if (Random.Range(0, 100) < 10)
        {
            unitRank = 5;
        }
        else
        {
            unitRank = 4;
        }

        genelatedInfo[1] = unitRank;

        for (int i = 0; i < 6; i++)
        {
            int unitBase = 0;
            float minYosei = 0;
            float maxYosei = 0;

            //マスク込みの基礎値
            unitBase = UnitData.UnitDatas[unitBaseID, i * 2];
            //頑張り値。　i　は0-5
            switch (i)
            {
                case 4:
                    // Stat 4 ignores rank and spreads symmetrically by plus or minus the table
                    // value.
                    minYosei = UnitData.UnitDatas[unitBaseID, i * 2 + 1] * -1;
                    maxYosei = UnitData.UnitDatas[unitBaseID, i * 2 + 1];
                    break;

                case 5:
                    // Rank pushes this roll upward by 2·rank², which is +8 at rank 2 and +50 at
                    // rank 5. The integer Random.Range excludes its maximum, so the bands add
                    // -7..-4, -3..4, 5..8 or 9..13.
                    int kabu = Random.Range(0, 100) + unitRank * unitRank * 2;
                    if (kabu < 8)
                    {
                        unitBase += Random.Range(-7, -3);
                    }
                    else if (kabu < 75)
                    {
                        unitBase += Random.Range(-3, 5);
                    }
                    else if (kabu < 98)
                    {
                        unitBase += Random.Range(5, 9);
                    }
                    else
                    {
                        unitBase += Random.Range(9, 14);
                    }

                    // A missing key also reads as 0, and that replaces the rolled value with
                    // 8..11.
                    if (PlayerPrefs.GetInt("TrainingTyutorealFlg2") == 0)
                    {
                        unitBase = Random.Range(8, 12);
                    }

                    minYosei = 0;
                    maxYosei = 0;
                    break;

                default:
                    // The spread grows with rank. For a table value of 10 at rank 2 the range is
                    // 15..25, while rank 0 gives -5..5.
                    minYosei = UnitData.UnitDatas[unitBaseID, i * 2 + 1] * (unitRank - 0.5f);
                    maxYosei = UnitData.UnitDatas[unitBaseID, i * 2 + 1] * (unitRank + 0.5f);
                    break;
            }

            // The float range is truncated toward zero by the cast.
            int yosei = (int)Random.Range(minYosei, maxYosei);

            unitData[i] = unitBase + yosei;
        }

        //必殺技の度合い
        int wazaRank = Random.Range(0, 100);

        int addRate = 0;//加算したレート
        int ultimiteSkillId = -1; //取得する必殺技のID
        // Rates accumulate over the non-empty entries. With rates 30 and 50, a roll of 0-29 picks
        // the first skill, 30-79 picks the second, and 80 or more leaves -1.
        for (int i = 0; i < 4; i++)
        {
            if (UnitData.UltimateSkillDBData[unitBaseID, i * 2] != -1)
            {

                addRate += UnitData.UltimateSkillDBData[unitBaseID, i * 2 + 1];

                if (wazaRank < addRate)
                {
                    ultimiteSkillId = UnitData.UltimateSkillDBData[unitBaseID, i * 2];
                    break;
                }

            }
        }

        //必殺技
        unitData[6] = ultimiteSkillId;

        //属性
        unitData[7] = UnitData.UnitDatas[unitBaseID, 13];

        //ベースID
        unitData[8] = unitBaseID;

        //アビリティ獲得レベル数
        int abirtyGetLevelMax = Random.Range(UnitData.UnitDatas[unitBaseID, 17], UnitData.UnitDatas[unitBaseID, 18]);
        // The range is exclusive of column 18. Levels fill from slot 13, so this count must stay
        // at most 7 to fit the 20 slots.
        unitData[9] = abirtyGetLevelMax;

        int getSkillCount = 0;
        //習得させるスキルのID
        unitData[10] = -1;
        unitData[11] = -1;
        unitData[12] = -1;
        for (int i = 0; i < 3; i++)
        {
            if (UnitData.SkillGetData[unitBaseID, i * 3] != -1)
            {

                // The chance falls from 90% to 60% to 30% as skills are gained. Each row
                // contributes one of its three candidate IDs at random, and the first -1 row ends
                // the search.
                if (Random.Range(0, 100) < 90 - getSkillCount * 30)
                {
                    int rand = Random.Range(0, 3);
                    unitData[10 + getSkillCount] = UnitData.SkillGetData[unitBaseID, i * 3 + rand];
                    getSkillCount++;
                }

            }
            else
            {
                break;
            }

            if (getSkillCount >= 3)
            {
                break;
            }
        }


        int maeStatus = 0;

        //レベル毎に上がるステータスの設定
        for (int i = 0; i < abirtyGetLevelMax; i++)
        {
            maeStatus = SetAbirtyGetLevel(unitBaseID, i, maeStatus);
            unitData[13 + i] = maeStatus;
        }


        //配列として呼ばれたときは一気に。配列じゃない場合は指定したデータインデックスで生成する
        if (dataIndex == -1)
        {
            // The first slot without a saved key is used. If every slot is taken, the slot stays
            // 0.
            for (int i = 0; i < GlobalParam.maxPartyNum; i++)
            {
                if (!PlayerPrefs.HasKey("UnitData" + i))
                {
                    genelatedInfo[0] = i;
                    break;
                }
            }
        }
        else
        {
            genelatedInfo[0] = dataIndex;
        }

        GetState.SetUnitData(unitData, genelatedInfo[0]);
        return genelatedInfo;

    }




    /// <summary>
    /// Returns the table base plus -5..4 plus the previous level, so successive levels accumulate.
    /// </summary>
    private static int SetAbirtyGetLevel(int unitBaseID, int num, int maeLevel)
    {
        int abilityBruLevel = 0;
        //総量　基礎値+ブレ+レベル
        //基礎＋-5＋前回習得の値
        abilityBruLevel = UnitAbirtyData.AbirtyDatas[unitBaseID, num * 3 + 2] + Random.Range(-5, 5) + maeLevel;

        return abilityBruLevel;

    }

}
