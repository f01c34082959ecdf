/*
 * Holds one AI behaviour row: a Condition giving the state, ranges, distance, HP and battle-time
 * bounds under which the row applies, plus optional action states for a weighted choice of what to
 * do next. As the table loader fills them, each state's select is a running total of the weights
 * before it, totalRate is the sum of all present weights, and a state stays null when its weight
 * is not positive.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using ICSharpCode.SharpZipLib.Zip;

namespace MultiplayBattle
{
	public class AI
	{
		public class Condition
		{
			public AIState				currentState = AIState.AfAIIdle;
			public AIRange				skill1Range;
			public AIRange				skill2Range;
			public AIRange				attackRange;
			public MinMax						monsterDistance;
			public MinMax						playerDistance;
			public float						notAttackTime = -1f;
			public MinMax						playerHP;
			public MinMax						myHP;
			public MinMax						battleTime;

			/// <summary>
			/// Null MinMax bounds print as NULL; the enum fields and notAttackTime are formatted
			/// directly.
			/// </summary>
			public override string ToString()
			{
				return string.Format("currentState: {0}, skill1Range: {1}, skill2Range: {2}, attackRange: {3}, monsterDistance: {4}, playerDistance: {5}, notAttackTime: {6}, playerHP: {7}, myHP: {8}, battleTime: {9}", currentState, skill1Range, skill2Range, attackRange, monsterDistance == null ? "NULL" : monsterDistance.ToString(), playerDistance == null ? "NULL" : playerDistance.ToString(), notAttackTime, playerHP == null ? "NULL" : playerHP.ToString(), myHP == null ? "NULL" : myHP.ToString(), battleTime == null ? "NULL" : battleTime.ToString());
			}
		}

		public class IdleState
		{
			/// <summary>
			/// Cumulative upper bound for a weighted pick: with idle weight 30 and attack weight
			/// 70, idle.select is 30 and attack.select is 100.
			/// </summary>
			public ObscuredFloat select;
			public ObscuredFloat duration;
		}

		public class ChaseOwnerState
		{
			public ObscuredFloat select;
			public ObscuredFloat duration;
		}

		public class ChaseEnemyState
		{
			public ObscuredFloat select;
			public ObscuredFloat duration;
			/// <summary>
			/// Loaded as the table percentage times 0.01, so 150 becomes 1.5.
			/// </summary>
			public ObscuredFloat speed;
		}

		public class AttackState
		{
			public ObscuredFloat select;
			public ObscuredFloat duration;
		}

		public class SkillState
		{
			public ObscuredFloat select;
		}

		public class BerserkState
		{
			public ObscuredFloat select;
			public ObscuredFloat duration;
		}

		public int				index;
		public Condition		condition;
		public float			totalRate;
		public IdleState		idle;
		public ChaseOwnerState	chaseOwner;
		public ChaseEnemyState	chaseEnemy;
		public AttackState		attack;
		public SkillState		skill;
		public BerserkState		berserk;
	}
}
