/*
 * Builds the AI behaviour table: LoadTable reads AITable.tsv from the table path, decodes it from
 * Base64, parses each line into an AI row and groups rows by index, then appends fixed built-in
 * rows under indexes -1 to -5. Each row pairs a Condition with action weights that are turned into
 * running totals for a weighted pick. LoadTable returns early once the dictionary holds anything,
 * so rows are not loaded twice, and GetAI finds nothing until it has run.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using ICSharpCode.SharpZipLib.Zip;

namespace MultiplayBattle
{
    // READ ONLY
    public class AfAITable : AfSingleton<AfAITable>
    {
        /// <summary>
        /// Maps an AI index to its rows in load order; file rows use whatever index their first
        /// column holds, while -1 to -5 are taken by the built-in rows, so a file row using one of
        /// those makes the built-in Add throw ArgumentException.
        /// </summary>
        private Dictionary<int, List<AI>>		_aiInfos = new Dictionary<int, List<AI>>();

        /// <summary>
        /// Because the guard below tests Count, a load that threw after storing some rows is not
        /// rerun by a later call.
        /// </summary>
        public void LoadTable()
        {
            // 이미 로드 되어있음..
            if (_aiInfos.Count > 0)
            {
                return;
            }

            // If the file is missing, the method returns before the built-in rows are added, so
            // GetAI returns null even for -1 to -5.
            string path = MonoSingletonPersistent<AfGlobalData>.Instance.g_kTablePath + "AITable.tsv";
            FileInfo theSourceFile = new FileInfo(path);
            if (!theSourceFile.Exists)
            {
                return;
            }

            // Read the file content and parsing...
            StreamReader sr = new StreamReader(path, Encoding.UTF8);
            string tableData = sr.ReadToEnd();
            sr.Close();
            // The whole file is Base64 text and is decoded in one piece before being split into
            // lines.
            tableData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.ConvertBase64ToString(tableData, Encoding.UTF8, true);

            // Every non-empty line is parsed as a row; empty lines, such as one after a final
            // newline, are skipped. A short line throws, and the rows read so far stay in the dictionary.
            string[] lineArray = Regex.Split(tableData, "\n");
            for (int i = 0; i < lineArray.Length; ++i)
            {
                if (lineArray[i].Trim().Length == 0)
                {
                    continue;
                }
                // A row needs at least 28 tab-separated columns: index, state, skill1Range,
                // skill2Range, attackRange, monsterDistance pair, playerDistance pair,
                // notAttackTime, playerHP pair, myHP pair, battleTime pair, idle pair, chaseOwner
                // pair, chaseEnemy triple, attack pair, skill weight, berserk pair; trailing extra
                // columns are ignored.
                string[] elemArray = Regex.Split(lineArray[i], "\t");

                int elemIndex = 0;
                AI info = new AI();
                info.index = int.Parse(elemArray[elemIndex++]);
                info.condition = new AI.Condition();
                // The enum fields are cast from the parsed integer with no range check, so any
                // integer is accepted.
                info.condition.currentState = (AIState)int.Parse(elemArray[elemIndex++]);
                info.condition.skill1Range = (AIRange)int.Parse(elemArray[elemIndex++]);
                info.condition.skill2Range = (AIRange)int.Parse(elemArray[elemIndex++]);
                info.condition.attackRange = (AIRange)int.Parse(elemArray[elemIndex++]);
                // In each bound pair the first column is parsed as an int, and a negative value
                // gives null (no bound); otherwise MinMax gets the second column first and the
                // first column second, e.g. columns 10 and 5 give new MinMax(5f, 10f). The first
                // column must be a whole number, since int.Parse rejects 2.5.
                info.condition.monsterDistance = int.Parse(elemArray[elemIndex]) < 0 ? null : new MinMax(float.Parse(elemArray[elemIndex + 1], CultureInfo.InvariantCulture), float.Parse(elemArray[elemIndex], CultureInfo.InvariantCulture));
                // Both columns are skipped even when the bound is null, keeping later columns
                // aligned.
                elemIndex += 2;
                info.condition.playerDistance = int.Parse(elemArray[elemIndex]) < 0 ? null : new MinMax(float.Parse(elemArray[elemIndex + 1], CultureInfo.InvariantCulture), float.Parse(elemArray[elemIndex], CultureInfo.InvariantCulture));
                elemIndex += 2;
                // Read as is, with no scaling, unlike the HP and battle-time bounds.
                info.condition.notAttackTime = float.Parse(elemArray[elemIndex++], CultureInfo.InvariantCulture);
                // HP bounds are stored as fractions: columns 80 and 20 give new MinMax(0.2f,
                // 0.8f).
                info.condition.playerHP = int.Parse(elemArray[elemIndex]) < 0 ? null : new MinMax(float.Parse(elemArray[elemIndex + 1], CultureInfo.InvariantCulture) * 0.01f, float.Parse(elemArray[elemIndex], CultureInfo.InvariantCulture) * 0.01f);
                elemIndex += 2;
                info.condition.myHP = int.Parse(elemArray[elemIndex]) < 0 ? null : new MinMax(float.Parse(elemArray[elemIndex + 1], CultureInfo.InvariantCulture) * 0.01f, float.Parse(elemArray[elemIndex], CultureInfo.InvariantCulture) * 0.01f);
                elemIndex += 2;
                // Battle time uses the same 0.01 scale, so a column of 3000 becomes 30.
                info.condition.battleTime = int.Parse(elemArray[elemIndex]) < 0 ? null : new MinMax(float.Parse(elemArray[elemIndex + 1], CultureInfo.InvariantCulture) * 0.01f, float.Parse(elemArray[elemIndex], CultureInfo.InvariantCulture) * 0.01f);
                elemIndex += 2;
                // Action weights stack into running totals: with idle 20, chaseEnemy 30, attack 50
                // and the rest 0, idle.select is 20, chaseEnemy.select 50, attack.select 100 and
                // totalRate ends at 100. A weight of 0 or less leaves that state null and adds
                // nothing.
                info.totalRate = 0f;
                // Idle
                if (int.Parse(elemArray[elemIndex]) > 0)
                {
                    info.idle = new AI.IdleState();
                    // The weight column is read again as a float; int.Parse above has already
                    // required it to be an integer.
                    info.idle.select = float.Parse(elemArray[elemIndex]) + info.totalRate;
                    info.idle.duration = float.Parse(elemArray[elemIndex + 1], CultureInfo.InvariantCulture);
                    info.totalRate = info.idle.select;
                }
                // The step is taken whether or not the state was created, so a null state still
                // uses up its columns.
                elemIndex += 2;
                // ChaseOwner
                if (int.Parse(elemArray[elemIndex]) > 0)
                {
                    info.chaseOwner = new AI.ChaseOwnerState();
                    info.chaseOwner.select = float.Parse(elemArray[elemIndex]) + info.totalRate;
                    info.chaseOwner.duration = float.Parse(elemArray[elemIndex + 1], CultureInfo.InvariantCulture);
                    info.totalRate = info.chaseOwner.select;
                }
                elemIndex += 2;
                // ChaseEnemy
                if (int.Parse(elemArray[elemIndex]) > 0)
                {
                    info.chaseEnemy = new AI.ChaseEnemyState();
                    info.chaseEnemy.select = float.Parse(elemArray[elemIndex]) + info.totalRate;
                    info.chaseEnemy.duration = float.Parse(elemArray[elemIndex + 1], CultureInfo.InvariantCulture);
                    // Speed is a percentage: 150 becomes 1.5.
                    info.chaseEnemy.speed = float.Parse(elemArray[elemIndex + 2], CultureInfo.InvariantCulture) * 0.01f;
                    info.totalRate = info.chaseEnemy.select;
                }
                // ChaseEnemy takes three columns: weight, duration and speed.
                elemIndex += 3;
                // Attack
                if (int.Parse(elemArray[elemIndex]) > 0)
                {
                    info.attack = new AI.AttackState();
                    info.attack.select = float.Parse(elemArray[elemIndex]) + info.totalRate;
                    info.attack.duration = float.Parse(elemArray[elemIndex + 1], CultureInfo.InvariantCulture);
                    info.totalRate = info.attack.select;
                }
                elemIndex += 2;
                // Skill
                if (int.Parse(elemArray[elemIndex]) > 0)
                {
                    info.skill = new AI.SkillState();
                    info.skill.select = float.Parse(elemArray[elemIndex]) + info.totalRate;
                    info.totalRate = info.skill.select;
                }
                // Skill has only a weight column and no duration.
                elemIndex += 1;
                // Berserk
                if (int.Parse(elemArray[elemIndex]) > 0)
                {
                    info.berserk = new AI.BerserkState();
                    info.berserk.select = float.Parse(elemArray[elemIndex]) + info.totalRate;
                    info.berserk.duration = float.Parse(elemArray[elemIndex + 1], CultureInfo.InvariantCulture);
                    info.totalRate = info.berserk.select;
                }
                elemIndex += 2;

                List<AI> list;
                // Rows with the same index are appended to one list in file order.
                if (_aiInfos.TryGetValue(info.index, out list))
                {
                    list.Add(info);
                }
                else
                {
                    list = new List<AI>();
                    list.Add(info);
                    _aiInfos.Add(info.index, list);
                }
            }

            // Init Own Character
            AI owner = new AI();
            // Built-in rows start here; fields left unset, such as monsterDistance, playerHP and
            // notAttackTime, keep their Condition defaults of null, null and -1.
            owner.index = -1;
            owner.condition = new AI.Condition();
            owner.condition.currentState = AIState.AfAIIdle;
            owner.condition.skill1Range = AIRange.NotUse;
            owner.condition.skill2Range = AIRange.NotUse;
            owner.condition.attackRange = AIRange.NotUse;
            owner.condition.playerDistance = null;
            owner.condition.myHP = null;
            owner.condition.battleTime = null;
            owner.totalRate = 0f;
            owner.idle = new AI.IdleState();
            // Index -1 has a single row: from the idle state it picks idle, whose weight of 100 is
            // the whole total, for a duration of 60.
            owner.idle.select = 100f + owner.totalRate;
            owner.idle.duration = 60f;
            owner.totalRate = owner.idle.select;

            List<AI> ownerList = new List<AI>();
            ownerList.Add(owner);
            // Throws ArgumentException if the file already supplied index -1; the same holds for
            // -2 to -5 below.
            _aiInfos.Add(owner.index, ownerList);

            // Index -2 holds two rows: from idle with skill1Range Inner it picks the skill action,
            // and once in AfAISkill1 it picks idle for a duration of 2.
            AI skill1Start = new AI();
            skill1Start.index = -2;
            skill1Start.condition = new AI.Condition();
            skill1Start.condition.currentState = AIState.AfAIIdle;
            skill1Start.condition.skill1Range = AIRange.Inner;
            skill1Start.condition.skill2Range = AIRange.NotUse;
            skill1Start.condition.attackRange = AIRange.NotUse;
            skill1Start.condition.playerDistance = null;
            skill1Start.condition.myHP = null;
            skill1Start.condition.battleTime = null;
            skill1Start.totalRate = 0f;
            skill1Start.skill = new AI.SkillState();
            skill1Start.skill.select = 100f + skill1Start.totalRate;
			skill1Start.totalRate = skill1Start.skill.select;

			AI skill1Action = new AI();
			skill1Action.index = -2;
			skill1Action.condition = new AI.Condition();
			skill1Action.condition.currentState = AIState.AfAISkill1;
			skill1Action.condition.skill1Range = AIRange.NotUse;
			skill1Action.condition.skill2Range = AIRange.NotUse;
			skill1Action.condition.attackRange = AIRange.NotUse;
			skill1Action.condition.playerDistance = null;
			skill1Action.condition.myHP = null;
			skill1Action.condition.battleTime = null;
			skill1Action.totalRate = 0f;
			skill1Action.idle = new AI.IdleState();
			skill1Action.idle.select = 100f + skill1Action.totalRate;
			skill1Action.idle.duration = 2;
			skill1Action.totalRate = skill1Action.idle.select;

            List<AI> skill1List = new List<AI>();
            // The list is stored before it is filled; the dictionary holds this same list object,
            // so the two Adds below are seen through GetAI.
            _aiInfos.Add(skill1Start.index, skill1List);
            skill1List.Add(skill1Start);
			skill1List.Add(skill1Action);

            // Index -3 mirrors -2, using skill2Range and AfAISkill2.
            AI skill2Start = new AI();
            skill2Start.index = -3;
            skill2Start.condition = new AI.Condition();
            skill2Start.condition.currentState = AIState.AfAIIdle;
            skill2Start.condition.skill1Range = AIRange.NotUse;
            skill2Start.condition.skill2Range = AIRange.Inner;
            skill2Start.condition.attackRange = AIRange.NotUse;
            skill2Start.condition.playerDistance = null;
            skill2Start.condition.myHP = null;
            skill2Start.condition.battleTime = null;
            skill2Start.totalRate = 0f;
            skill2Start.skill = new AI.SkillState();
            skill2Start.skill.select = 100f + skill2Start.totalRate;
            skill2Start.totalRate = skill2Start.skill.select;
			
			AI skill2Action = new AI();
			skill2Action.index = -3;
			skill2Action.condition = new AI.Condition();
			skill2Action.condition.currentState = AIState.AfAISkill2;
			skill2Action.condition.skill1Range = AIRange.NotUse;
			skill2Action.condition.skill2Range = AIRange.NotUse;
			skill2Action.condition.attackRange = AIRange.NotUse;
			skill2Action.condition.playerDistance = null;
			skill2Action.condition.myHP = null;
			skill2Action.condition.battleTime = null;
			skill2Action.totalRate = 0f;
			skill2Action.idle = new AI.IdleState();
			skill2Action.idle.select = 100f + skill2Action.totalRate;
			skill2Action.idle.duration = 2;
			skill2Action.totalRate = skill2Action.idle.select;

			List<AI> skill2List = new List<AI>();
			_aiInfos.Add(skill2Start.index, skill2List);
			skill2List.Add(skill2Start);
			skill2List.Add(skill2Action);

            // Index -4: from idle it attacks for a duration of 20, and from AfAIAttack it idles
            // for a duration of 2.
            AI playerFirstStart = new AI();
            playerFirstStart.index = -4;
            playerFirstStart.condition = new AI.Condition();
            playerFirstStart.condition.currentState = AIState.AfAIIdle;
            playerFirstStart.condition.skill1Range = AIRange.NotUse;
            playerFirstStart.condition.skill2Range = AIRange.NotUse;
            playerFirstStart.condition.attackRange = AIRange.NotUse;
            playerFirstStart.condition.playerDistance = null;
            playerFirstStart.condition.myHP = null;
            playerFirstStart.condition.battleTime = null;
            playerFirstStart.totalRate = 0f;
            playerFirstStart.attack = new AI.AttackState();
            playerFirstStart.attack.select = 100f + playerFirstStart.totalRate;
            playerFirstStart.attack.duration = 20f;
            playerFirstStart.totalRate = playerFirstStart.attack.select;

			AI tutorialPlayerAction = new AI();
			tutorialPlayerAction.index = -4;
			tutorialPlayerAction.condition = new AI.Condition();
			tutorialPlayerAction.condition.currentState = AIState.AfAIAttack;
			tutorialPlayerAction.condition.skill1Range = AIRange.NotUse;
			tutorialPlayerAction.condition.skill2Range = AIRange.NotUse;
			tutorialPlayerAction.condition.attackRange = AIRange.NotUse;
			tutorialPlayerAction.condition.playerDistance = null;
			tutorialPlayerAction.condition.myHP = null;
			tutorialPlayerAction.condition.battleTime = null;
			tutorialPlayerAction.totalRate = 0f;
			tutorialPlayerAction.idle = new AI.IdleState();
			tutorialPlayerAction.idle.select = 100f + tutorialPlayerAction.totalRate;
			tutorialPlayerAction.idle.duration = 2;
			tutorialPlayerAction.totalRate = tutorialPlayerAction.idle.select;

			List<AI> playerFirstAttackList = new List<AI>();
			_aiInfos.Add(playerFirstStart.index, playerFirstAttackList);
			playerFirstAttackList.Add(playerFirstStart);
			playerFirstAttackList.Add(tutorialPlayerAction);

            // Index -5: from idle it attacks, and from AfAIAttack it idles, both for randomised
            // durations.
            AI monsterFirstStart = new AI();
            monsterFirstStart.index = -5;
            monsterFirstStart.condition = new AI.Condition();
            monsterFirstStart.condition.currentState = AIState.AfAIIdle;
            monsterFirstStart.condition.skill1Range = AIRange.NotUse;
            monsterFirstStart.condition.skill2Range = AIRange.NotUse;
            monsterFirstStart.condition.attackRange = AIRange.NotUse;
            monsterFirstStart.condition.playerDistance = null;
            monsterFirstStart.condition.myHP = null;
            monsterFirstStart.condition.battleTime = null;
            monsterFirstStart.totalRate = 0f;
            monsterFirstStart.attack = new AI.AttackState();
            monsterFirstStart.attack.select = 100f + monsterFirstStart.totalRate;
            // Float Random.Range gives 0.8 to 2.0 here; the roll happens once, during LoadTable,
            // and as LoadTable does not run again, every GetAI(-5) caller sees the same value.
            monsterFirstStart.attack.duration = 1.4f + UnityEngine.Random.Range(-0.6f, 0.6f);
			monsterFirstStart.totalRate = monsterFirstStart.attack.select;

			AI tutorialMonsterAction = new AI();
			tutorialMonsterAction.index = -5;
			tutorialMonsterAction.condition = new AI.Condition();
			tutorialMonsterAction.condition.currentState = AIState.AfAIAttack;
			tutorialMonsterAction.condition.skill1Range = AIRange.NotUse;
			tutorialMonsterAction.condition.skill2Range = AIRange.NotUse;
			tutorialMonsterAction.condition.attackRange = AIRange.NotUse;
			tutorialMonsterAction.condition.playerDistance = null;
			tutorialMonsterAction.condition.myHP = null;
			tutorialMonsterAction.condition.battleTime = null;
			tutorialMonsterAction.totalRate = 0f;
			tutorialMonsterAction.idle = new AI.IdleState();
			tutorialMonsterAction.idle.select = 100f + tutorialMonsterAction.totalRate;
			// Rolled the same way, giving a duration from 2 to 4.
			tutorialMonsterAction.idle.duration = 3f + UnityEngine.Random.Range(-1f, 1f);
            tutorialMonsterAction.totalRate = tutorialMonsterAction.idle.select;

			List<AI> monsterFirstAttackList = new List<AI>();
			_aiInfos.Add(monsterFirstStart.index, monsterFirstAttackList);
			monsterFirstAttackList.Add(monsterFirstStart);
			monsterFirstAttackList.Add(tutorialMonsterAction);
        }

        /// <summary>
        /// Returns the stored list itself, so a caller's changes affect later lookups; returns null
        /// for an unknown index or before LoadTable has loaded anything.
        /// </summary>
        public List<AI> GetAI(int index)
        {
            List<AI> list;
            if (_aiInfos.TryGetValue(index, out list))
            {
                return list;
            }
            return null;
        }
    }
}
