/*
 * Builds display text for skills and weapon abilities, and hides the window this component sits
 * on. The two skill methods read one row of the shared SkillData.SkillDatas table. Each first
 * picks a target phrase from column 3, then switches on the action type in column 0 to add numbers
 * scaled by the caster's entry in GlobalParam.skillPowerBunas. The Japanese builder appends its
 * clauses after the target word, while the English builder mostly rebuilds the sentence around the
 * target phrase and also prints the chance stored in column 8. AbirtyText picks Japanese or
 * English from GlobalParam.langage and formats one ability value. The text builders are static and
 * keep no state of their own.
 */
using UnityEngine;

/// <summary>
/// Close is the only instance member and the only one that uses the inherited gameObject; the three
/// static builders can be called without an instance and depend only on the global tables they
/// read.
/// </summary>
public class SkillDetealWindow : MonoBehaviour
{
    
    //スキルの説明文作成
    public static string SkillTextShowJP(int skillID, int index)
    {
        // Returns a Japanese sentence for skill skillID as used from party slot index. Any slot at
        // or past maxPartyNum is folded onto the single slot maxPartyNum, so skillPowerBunas needs
        // at least maxPartyNum + 1 entries; a negative index is not clamped and would fail on the
        // array read.
        if (index >= GlobalParam.maxPartyNum)
        {
            index = GlobalParam.maxPartyNum; //ダミースキルはスキル補正は発生しない
        }
        // The sentence starts as the target word, and every action case except the random
        // multi-hit one appends to it. A target code outside 0 to 4 leaves this empty, and an
        // action code with no case returns only the target word.
        string text = string.Empty;
        // Column 3 holds the target code: 0 and 1 are one or all enemies, 2 and 3 are one or all
        // allies, and 4 is the user itself.
        switch(SkillData.SkillDatas[skillID, 3])
        {
            case 0:
                text = "敵単体";
                break;
                
            case 1:
                text = "敵全体";
                break;
                
            case 2:
                text = "味方一人";
                break;
                
            case 3:
                text = "味方全員";
                break;
                
            case 4:
                text = "自分";
                break;
                
            
        }
        
        // coefficient is a multiple of normal attack damage, printed with two decimals; effect is
        // a whole percentage. Each case sets only the one or two it prints.
        float coefficient = 0;
        int effect=0;
        // Column 0 holds the action type, compared against the SkillActionType values cast to int.
        switch(SkillData.SkillDatas[skillID, 0])
        {
            case (int)SkillActionType.Attack:
                // Damage multiplier = base/100 plus base*bonus/10000, which is the base percentage
                // raised by bonus percent. With column 1 = 150 and a bonus of 20: 1.5 + 3000/10000
                // = 1.5 + 0.3, printed as "1.80" using the current culture's decimal separator.
                coefficient = ( SkillData.SkillDatas[skillID, 1] / 100.0f) + ( SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                text = text + "に通常攻撃の" + coefficient.ToString("F2") + "倍のダメージを与える";
                break;
                
            case (int)SkillActionType.Recovery:
                // Percentage effect = base plus base*bonus/100, then cast to int, which truncates
                // toward zero. With base 25 and bonus 10: 25 + 250/100 = 27.5, shown as 27. The
                // same formula is used for every buff, debuff and recovery percentage below.
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                text = text + "のHPを" + effect + "%回復する";
                break;
                
            case (int)SkillActionType.Buff_Atk:
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                text = text + "の攻撃力を" + effect + "%上昇させる";
                break;
                
            case (int)SkillActionType.Debuff_Atk:
                // Debuff cases split the row: column 9 is the optional damage percentage, scaled
                // like an attack, and column 1 is the debuff strength, scaled like a buff.
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                // A column 9 value of zero or less means the skill does no damage, so only the
                // debuff clause is written after the target word.
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = text + "に通常攻撃の" + coefficient.ToString("F2") + "倍のダメージを与え、確率で攻撃力を" + effect + "%減少させる";
                }
                else
                {
                    text = text + "の攻撃力を確率で" + effect + "%減少させる";
                }
                break;
                
            case (int)SkillActionType.Buff_Def:
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                text = text + "の防御力を" + effect + "%上昇させる";
                break;
                
            case (int)SkillActionType.Debuff_Def:
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = text + "に通常攻撃の" + coefficient.ToString("F2") + "倍のダメージを与え、確率で防御力を" + effect + "%減少させる";
                }
                else
                {
                    text = text + "の防御力を確率で" + effect + "%減少させる";
                }
                break;
                
            case (int)SkillActionType.Debuff_AtkDef:
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = text + "に通常攻撃の" + coefficient.ToString("F2") + "倍のダメージを与え、確率で攻撃力と防御力を" + effect + "%減少させる";
                }
                else
                {
                    text = text + "の攻撃力と防御力を確率で" + effect + "%減少させる";
                }
                break;
                
            case (int)SkillActionType.Atk_Abs:
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                
                text = text + "に通常攻撃の" + coefficient.ToString("F2") + "倍のダメージを与え、その" + effect + "%分、自分のHPを回復する";
                break;
                
            case (int)SkillActionType.Atk_Num:
                // In this case column 1 is the per-hit power and column 9 is the hit count, which
                // is printed unscaled.
                coefficient = ( SkillData.SkillDatas[skillID, 1] / 100.0f) + ( SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 10000.0f); //威力は複数回攻撃の場合はそれぞれのダメージに補正がかかるため
                
                
                text = text + "に通常攻撃の" + coefficient.ToString("F2") + "倍のダメージを" + SkillData.SkillDatas[skillID, 9] + "回与える";
                break;
                
            case (int)SkillActionType.Atk_Num_random:
                // The random multi-hit case swaps the columns of the fixed multi-hit case: column
                // 9 is the per-hit power and column 1 is the number of attacks.
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f); //多段乱数攻撃の場合は1発ずつ威力が異なるので威力は確率派も含め発動前確定させる
                
                // Assigns instead of appending, so the target word chosen above is dropped from
                // this sentence.
                text = "通常攻撃の" + coefficient.ToString("F2") + "倍の攻撃を" + SkillData.SkillDatas[skillID, 1] + "回行う";
                break;
                
            case (int)SkillActionType.Paralysis:
                // Status ailment cases have no percentage effect; only the optional damage from
                // column 9 is scaled, and the sentence states the ailment without a number.
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = text + "に通常攻撃の" + coefficient.ToString("F2") + "倍のダメージを与え、確率で麻痺させる";
                }
                else
                {
                    text = text + "を確率で麻痺させる";
                }
                break;
                
            case (int)SkillActionType.Confusion:
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = text + "に通常攻撃の" + coefficient.ToString("F2") + "倍のダメージを与え、確率で混乱させる";
                }
                else
                {
                    text = text + "を確率で混乱させる";
                }
                break;
                
            case (int)SkillActionType.Seal:
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = text + "に通常攻撃の" + coefficient.ToString("F2") + "倍のダメージを与え、確率でスキルを封印する";
                }
                else
                {
                    text = text + "のスキルを確率で封印する";
                }
                break;
                
            case (int)SkillActionType.Poison:
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = text + "に通常攻撃の" + coefficient.ToString("F2") + "倍のダメージを与え、確率で毒状態にする";
                }
                else
                {
                    text = text + "を確率で毒状態にする";
                }
                break;
                
            case (int)SkillActionType.Buff_DefRecovery:
                // Column 1 is the defence increase and column 9 the HP recovery; both get the same
                // bonus scaling.
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                // Declared inside a switch section, so its scope is the whole switch block; the
                // English builder declares its own copy in its own switch.
                int recoveryEffect = (int)( SkillData.SkillDatas[skillID, 9] + SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                
                text = text + "の防御力を" + effect + "%上昇させ、HPを" + recoveryEffect + "%回復する";
                break;
                
                
            case (int)SkillActionType.Stun:
                // Writes the skill ID and slot to the Unity console each time a Stun description
                // is built.
                Debug.Log(skillID + " + " + index);
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = text + "に通常攻撃の" + coefficient.ToString("F2") + "倍のダメージを与え、確率でスタン状態にする";
                }
                else
                {
                    text = text + "を確率でスタン状態にする";
                }
                break;
                
            case (int)SkillActionType.Recovery_Cure:
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                text = text + "のHPを" + effect + "%回復し、状態異常を治す";
                break;
                
            case (int)SkillActionType.Buff_AtkSpeed://攻撃速度アップ効果
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                text = text + "の攻撃速度を" + effect + "%上昇させる";
                break;//攻撃速度アップ効果
                
            case (int)SkillActionType.Buff_Atk_Def://攻撃力と防御力アップ効果
                // One effect value covers both stats, so attack and defence are always shown with
                // the same percentage.
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                text = text + "の攻撃力と防御力を" + effect + "%上昇させる";
                break; //攻撃力と防御力アップ効果
                
            case (int)SkillActionType.Debuff_AtkSpeed://攻撃速度ダウン効果
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = text + "に通常攻撃の" + coefficient.ToString("F2") + "倍のダメージを与え、確率で攻撃速度を" + effect + "%減少させる";
                }
                else
                {
                    text = text + "の攻撃速度を確率で" + effect + "%減少させる";
                }
                break;//攻撃速度ダウン効果
                
            case (int)SkillActionType.Buff_Atk_AtkSpeed://攻撃力と攻撃速度アップ
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                text = text + "の攻撃力と攻撃速度を" + effect + "%上昇させる";
                break;
                
            case (int)SkillActionType.Debuff_Atk_AtkSpeed://攻撃力&攻撃速度ダウン
                // Damage from column 9 and the shared attack and attack speed reduction from
                // column 1, following the same pattern as the other debuffs.
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = text + "に通常攻撃の" + coefficient.ToString("F2") + "倍のダメージを与え、確率で攻撃力と攻撃速度を" + effect + "%減少させる";
                }
                else
                {
                    text = text + "の攻撃力と攻撃速度を" + effect + "%減少させる";
                }
                break;
                
                
        }
        
        return text;
    }
    
    /// <summary>
    /// English counterpart of SkillTextShowJP with the same slot folding, the same column layout
    /// and the same formulas. It differs in sentence order and in printing the chance from column
    /// 8. An action code with no case returns just the padded target phrase.
    /// </summary>
    public static string SkillTextShowEn(int skillID, int index)
    {
        if (index >= GlobalParam.maxPartyNum)
        {
            index = GlobalParam.maxPartyNum; //ダミースキルはスキル補正は発生しない
        }
        string text = string.Empty;
        // The target phrases carry leading and trailing spaces because they are spliced into the
        // middle of sentences such as "Do 1.80x damage on" + phrase.
        switch(SkillData.SkillDatas[skillID, 3])
        {
            case 0:
                text = " a single enemy ";
                break;
                
            case 1:
                text = " all enemies ";
                break;
                
            case 2:
                text = " Single ally's ";
                break;
                
            case 3:
                text = " All the allies' ";
                break;
                
            case 4:
                text = " One's ";
                break;
                
            
        }
        
        float coefficient = 0;
        int effect=0;
        // Most cases below replace text, keeping the target phrase only where they splice it back
        // in.
        switch(SkillData.SkillDatas[skillID, 0])
        {
            case (int)SkillActionType.Attack:
                coefficient = ( SkillData.SkillDatas[skillID, 1] / 100.0f) + ( SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                // With the Attack example above and target 0 this yields "Do 1.80x damage on a
                // single enemy " including the trailing space.
                text = "Do " + coefficient.ToString("F2") + "x damage on" + text;
                break;
                
            case (int)SkillActionType.Recovery:
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                // For target codes 2, 3 and 4 the phrase is swapped for a full subject. Any other
                // code keeps the padded target phrase chosen above in front of the number.
                switch(SkillData.SkillDatas[skillID, 3])
                {
                    case 2:
                        text = "Single ally's HP is restored to ";
                        break;
                    
                    case 3:
                        text = "All the allies' HP are restored to ";
                        break;
                    
                    case 4:
                        text = "One's HP is restored to ";
                        break;
                
                }
                // With base 25 and bonus 10 and target 3 this reads "All the allies' HP are
                // restored to 27%."
                text = text + effect + "%.";
                break;
                
            case (int)SkillActionType.Buff_Atk:
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                // Only codes 3 and 4 get a rewritten subject here; any other code keeps the
                // earlier target phrase before the number.
                switch(SkillData.SkillDatas[skillID, 3])
                {
                    case 3:
                        text = "All the allies' attack power increases by ";
                        break;
                    
                    case 4:
                        text = "One's attack power increases by ";
                        break;
                }
                text = text + effect + "%.";
                break;
                
            case (int)SkillActionType.Debuff_Atk:
                // Column 8 is printed as a chance after dividing by 100.0f with default float
                // formatting. For example 3000 prints "30" and 2550 prints "25.5".
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                // Three shapes are used: a damage sentence when column 9 is positive, a single
                // enemy sentence when the target code is 0, and an entire enemy sentence for every
                // other code, including ally codes.
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = "Do " + coefficient.ToString("F2") + "x damage on" + text + ", and the attack power decrease by " + effect + "% with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else if (SkillData.SkillDatas[skillID, 3] == 0)
                {
                    text = "A single enemy's attack power decrease by " + effect + "% with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else
                {
                    text = "The entire enemy's attack power decrease by " + effect + "% with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                
                }
                break;
                
            case (int)SkillActionType.Buff_Def:
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                switch(SkillData.SkillDatas[skillID, 3])
                {
                    case 3:
                        text = "All the allies' defensive power increases by ";
                        break;
                    
                    case 4:
                        text = "One's defensive power increases by ";
                        break;
                }
                text = text + effect + "%.";
                break;
                
            case (int)SkillActionType.Debuff_Def:
                // Same branching as the attack debuff above, with defence in place of attack.
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = "Do " + coefficient.ToString("F2") + "x damage on" + text + ", and the defensive power decrease by " + effect + "% with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else if (SkillData.SkillDatas[skillID, 3] == 0)
                {
                    text = "A single enemy's defensive power decrease by " + effect + "% with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else
                {
                    text = "The entire enemy's defensive power decrease by " + effect + "% with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                
                }
                break;
                
            case (int)SkillActionType.Debuff_AtkDef:
                // Same branching again, with one effect value covering both attack and defence.
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = "Do " + coefficient.ToString("F2") + "x damage on" + text + ", and the attack power and defensive power decrease by " + effect + "% with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else if (SkillData.SkillDatas[skillID, 3] == 0)
                {
                    text = "A single enemy's attack power and defensive power decrease by " + effect + "% with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else
                {
                    text = "The entire enemy's attack power and defensive power decrease by " + effect + "% with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                
                }
                break;
                
            case (int)SkillActionType.Atk_Abs:
                // Column 9 is the damage percentage and column 1 the share of that damage returned
                // as HP, both scaled by the slot bonus.
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                
                text = "Do " + coefficient.ToString("F2") + "x damage on" + text + ", and the remaining " + effect + "% is used to restore one's HP.";
                break;
                
            case (int)SkillActionType.Atk_Num:
                coefficient = ( SkillData.SkillDatas[skillID, 1] / 100.0f) + ( SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 10000.0f); //威力は複数回攻撃の場合はそれぞれのダメージに補正がかかるため
                
                
                // The target phrase supplies the space before the hit count, giving for example
                // "Do 1.80x damage to a single enemy 3 times."
                text = "Do " + coefficient.ToString("F2") + "x damage to" + text + SkillData.SkillDatas[skillID, 9] + " times.";
                break;
                
            case (int)SkillActionType.Atk_Num_random:
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f); //多段乱数攻撃の場合は1発ずつ威力が異なるので威力は確率派も含め発動前確定させる
                
                // As in the Japanese version, the target phrase is not used and the attack count
                // comes from column 1 unscaled.
                text = "Do attack " + SkillData.SkillDatas[skillID, 1] + " times by " + coefficient.ToString("F2") + "x damage.";
                break;
                
            case (int)SkillActionType.Paralysis:
                // Ailment cases print only the column 8 chance, with no percentage effect.
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = "Do " + coefficient.ToString("F2") + "x damage on" + text + ", and it is paralyzed with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else if (SkillData.SkillDatas[skillID, 3] == 0)
                {
                    text = "A single enemy is paralyzed with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else
                {
                    text = "The entire enemy is paralyzed with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                
                }
                break;
                
            case (int)SkillActionType.Confusion:
                // Same three-way branching as the paralysis case, with confusion as the ailment.
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = "Do " + coefficient.ToString("F2") + "x damage on" + text + ", and it is thrown into confusion with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else if (SkillData.SkillDatas[skillID, 3] == 0)
                {
                    text = "A single enemy is thrown into confusion with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else
                {
                    text = "The entire enemy is thrown into confusion with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                
                }
                break;
                
            case (int)SkillActionType.Seal:
                // Same three-way branching, sealing the target's skills.
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = "Do " + coefficient.ToString("F2") + "x damage on" + text + ", and its skills are sealed with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else if (SkillData.SkillDatas[skillID, 3] == 0)
                {
                    text = "A single enemy's skills are sealed with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else
                {
                    text = "The entire enemy's skills are sealed with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                
                }
                break;
                
            case (int)SkillActionType.Poison:
                // Same three-way branching, with poison as the ailment.
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = "Do " + coefficient.ToString("F2") + "x damage on" + text + ", and it is poisoned with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else if (SkillData.SkillDatas[skillID, 3] == 0)
                {
                    text = "A single enemy is poisoned with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else
                {
                    text = "The entire enemy is poisoned with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                
                }
                break;
                
            case (int)SkillActionType.Buff_DefRecovery:
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                int recoveryEffect = (int)( SkillData.SkillDatas[skillID, 9] + SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                
                // The target phrase sits between "of" and "by", so its padding supplies both
                // spaces. This sentence has no trailing period, unlike the other cases.
                text = " Increase defense of" + text + "by " + effect + "% and recover HP by " + recoveryEffect + "%";
                break;
                
                
            case (int)SkillActionType.Stun:
                // Same three-way branching as the other ailments; the English builder has no
                // console logging here.
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = "Do " + coefficient.ToString("F2") + "x damage on" + text + ", and it is stunned with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else if (SkillData.SkillDatas[skillID, 3] == 0)
                {
                    text = "A single enemy is Stunned with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else
                {
                    text = "The entire enemy is Stunned with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                
                }
                break;
                
            case (int)SkillActionType.Recovery_Cure:
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                // Same subject rewrite as the plain recovery case; codes other than 2, 3 and 4
                // keep the earlier target phrase.
                switch(SkillData.SkillDatas[skillID, 3])
                {
                    case 2:
                        text = "Single ally's HP is restored to ";
                        break;
                    
                    case 3:
                        text = "All the allies' HP are restored to ";
                        break;
                    
                    case 4:
                        text = "One's HP is restored to ";
                        break;
                
                }
                text = text + effect + "%, and their abnormal condition is cured.";
                break;
                
            case (int)SkillActionType.Buff_AtkSpeed://攻撃速度アップ効果
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                
                // Appends after the possessive target phrase, for example " All the allies' attack
                // speed increases by 30%."; the leading space stays in the result.
                text = text + "attack speed increases by " + effect + "%.";
                break;//攻撃速度アップ効果
                
            case (int)SkillActionType.Buff_Atk_Def://攻撃力と防御力アップ効果
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                // One effect value covers both stats, as in the Japanese version.
                text = text + "attack power and defensive power increase by " + effect + "%.";
                break; //攻撃力と防御力アップ効果
                
            case (int)SkillActionType.Debuff_AtkSpeed://攻撃速度ダウン効果
                // Same three-way branching as the other debuffs, for attack speed.
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = "Do " + coefficient.ToString("F2") + "x damage on" + text + ", and the attack speed slows by " + effect + "% with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else if (SkillData.SkillDatas[skillID, 3] == 0)
                {
                    text = "A single enemy's attack speed slows by " + effect + "% with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else
                {
                    text = "The entire enemy's attack speed slows by " + effect + "% with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                
                }
                break;//攻撃速度ダウン効果
                
            case (int)SkillActionType.Buff_Atk_AtkSpeed://攻撃力と攻撃速度アップ
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                // The single effect value is printed twice, once for each stat.
                text = text + "attack power increases by " + effect + "% and attack speed increases by " + effect + "%.";
                break;
                
            case (int)SkillActionType.Debuff_Atk_AtkSpeed://攻撃力&攻撃速度ダウン
                
                // Damage from column 9, the shared reduction from column 1 and the chance from
                // column 8, following the same three-way branching as the other debuffs.
                coefficient = ( SkillData.SkillDatas[skillID, 9] / 100.0f) + ( SkillData.SkillDatas[skillID, 9] * GlobalParam.skillPowerBunas[index] / 10000.0f);
                
                effect = (int)( SkillData.SkillDatas[skillID, 1] + SkillData.SkillDatas[skillID, 1] * GlobalParam.skillPowerBunas[index] / 100.0f);
                
                if ( SkillData.SkillDatas[skillID, 9] > 0)
                {
                    text = "Do " + coefficient.ToString("F2") + "x damage on" + text + ", and the attack speed slows by " + effect + "% and attack power decrease by " + effect + "% with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else if (SkillData.SkillDatas[skillID, 3] == 0)
                {
                    text = "A single enemy's attack speed slows by " + effect + "% and attack power decrease by " + effect + "% with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                }
                else
                {
                    text = "The entire enemy's attack speed slows by " + effect + "% and attack power decrease by " + effect + "% with " + SkillData.SkillDatas[skillID, 8]/100.0f + "% probability.";
                
                }
                break;
                
                
        }
        
        return text;
    }
    
    /// <summary>
    /// Hides the window by deactivating its GameObject and clears the shared WindowOpenFlg, so both
    /// the scene and that flag show the window as closed.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        GlobalParam.WindowOpenFlg = false;
    }
    
    //武器アビリティの説明文作成
    public static string AbirtyText(int koukaID, int koukaNum)
    {
        // Builds the text for one weapon ability: koukaID selects the ability and koukaNum is
        // printed as a percentage, unchanged. An ID with no case returns the empty string.
        string Text = string.Empty;
    
        // Only the JP value selects Japanese; any other langage value falls through to the English
        // branch.
        if(GlobalParam.langage == (int)Langage.JP)
        {
             switch (koukaID)
             {
                 case (int)AbirtyType.ATK:       
                     // The number and its percent sign sit between an opening bracket tag and
                     // "[-]", which the label that shows this text is left to interpret. Every
                     // ability line uses the same pair.
                     Text += "攻撃力 [fff700]" + koukaNum + "%[-]UP";
                     break;
                 
                 case (int)AbirtyType.DEF:
                     Text += "防御力 [fff700]" + koukaNum + "%[-]UP";
                     break;
                     
                 case (int)AbirtyType.HP:
                     Text += "HP [fff700]" + koukaNum + "%[-]UP";
                     break;
                     
                 case (int)AbirtyType.ATKSPEED:
                     Text += "攻撃速度 [fff700]" + koukaNum + "%[-]UP";
                     break;
                 
                 case (int)AbirtyType.CT:
                     // Cases that assign and cases that append give the same result, since Text is
                     // still empty when exactly one case runs.
                     Text = "CT [fff700]" + koukaNum + "%[-]短縮";
                     break;
                     
                 case (int)AbirtyType.GET_EMEMYSOUL:
                     Text = "敵からの獲得ソウル [fff700]" + koukaNum + "%[-]UP";
                     break;
                     
                 case (int)AbirtyType.HOBSE_RECOVERY:
                     Text = "HP回復量 [fff700]" + koukaNum + "%[-]UP";
                     break;
                     
                 case (int)AbirtyType.TOKUI_BONUS:
                     Text = "得意武器ボーナス [fff700]" + koukaNum + "%[-]UP";
                     break;
                 
                 case (int)AbirtyType.SKILLPOWER:
                     Text = "スキル威力 [fff700]" + koukaNum + "%[-]UP";
                     break; 
                     
                case (int)AbirtyType.EXP:
                    Text = "獲得経験値 [fff700]" + koukaNum + "%[-]UP";
                    break;

                case (int)AbirtyType.NonSTATUSABNORMAL:
                    Text = "状態異常を[fff700]" + koukaNum + "%[-]の確率で無効化";
                    break;
                    
                 case (int)AbirtyType.NonSTATUSDOWN:
                     Text = "ステータス低下を[fff700]" + koukaNum + "%[-]の確率で無効化";
                     break;
                     
                 case (int)AbirtyType.ATKBONUS:
                     // The bonus variants of attack, defence and HP print exactly the same text as
                     // the plain ones, so the two kinds look the same to the player.
                     Text += "攻撃力 [fff700]" + koukaNum + "%[-]UP";
                     break;
                 
                 case (int)AbirtyType.DEFBONUS:
                     Text += "防御力 [fff700]" + koukaNum + "%[-]UP";
                     break;
                     
                 case (int)AbirtyType.HPBONUS:
                     Text += "HP [fff700]" + koukaNum + "%[-]UP";
                     break;
                     
                 case (int)AbirtyType.CRITICAL:
                     Text = "クリティカル発生率 [fff700]" + koukaNum + "%[-]UP";
                     break;
                     
             }
        }
        else
        {
             // English labels use the same markup around the number; only the wording changes.
             switch (koukaID)
             {
                 case (int)AbirtyType.ATK:       
                     Text += "ATK [fff700]" + koukaNum + "%[-]UP";
                     break;
                 
                 case (int)AbirtyType.DEF:
                     Text += "DEF [fff700]" + koukaNum + "%[-]UP";
                     break;
                     
                 case (int)AbirtyType.HP:
                     Text += "HP [fff700]" + koukaNum + "%[-]UP";
                     break;
                     
                 case (int)AbirtyType.ATKSPEED:
                     Text += "ATK Speed [fff700]" + koukaNum + "%[-]UP";
                     break;
                 
                 case (int)AbirtyType.CT:
                     Text = "Charge time [fff700]" + koukaNum + "%[-] reduced";
                     break;
                     
                 case (int)AbirtyType.GET_EMEMYSOUL:
                     Text = "Soul earned [fff700]" + koukaNum + "%[-] UP";
                     break;
                     
                 case (int)AbirtyType.HOBSE_RECOVERY:
                     Text = "HP recovery volume [fff700]" + koukaNum + "%[-]UP";
                     break;
                     
                 case (int)AbirtyType.TOKUI_BONUS:
                     Text = "Proficient weapon bonus increases by [fff700]" + koukaNum + "%[-]UP";
                     break;
                 
                 case (int)AbirtyType.SKILLPOWER:
                     Text = "Skill power [fff700]" + koukaNum + "%[-]UP";
                     break; 
                     
                case (int)AbirtyType.EXP:
                    Text = "Exp earned [fff700]" + koukaNum + "%[-]UP";
                    break;

                case (int)AbirtyType.NonSTATUSABNORMAL:
                    Text = "Disable status effects [fff700]" + koukaNum + "%[-] of the time";
                    break;
                    
                 case (int)AbirtyType.NonSTATUSDOWN:
                     Text = "Disable decreased status [fff700]" + koukaNum + "%[-] of the time";
                     break;
                     
                 case (int)AbirtyType.ATKBONUS:
                     // As in Japanese, the bonus variants share their text with ATK, DEF and HP.
                     Text += "ATK [fff700]" + koukaNum + "%[-]UP";
                     break;
                 
                 case (int)AbirtyType.DEFBONUS:
                     Text += "DEF [fff700]" + koukaNum + "%[-]UP";
                     break;
                     
                 case (int)AbirtyType.HPBONUS:
                     Text += "HP [fff700]" + koukaNum + "%[-]UP";
                     break;
                     
                 case  (int)AbirtyType.CRITICAL:
                     Text = "Critical hits increase by [fff700]" + koukaNum + "%[-]UP";
                     break;
                     
             }
        }
                     
        // Returns the empty string when koukaID matches no case in the selected language.
        return Text;                          
    }
    
}
