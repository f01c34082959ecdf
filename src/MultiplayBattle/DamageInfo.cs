/*
 * Carries one hit's attacker, damage amounts, damage type, element, pushing frames and motion
 * index, with a readable string for logging.
 */
using UnityEngine;

namespace MultiplayBattle
{
    public class DamageInfo
    {
        public GameObject attacker;
        public CharacterType attackerType;
        public Transform attackerTransform;
        public int totalDamage;
        public int subDamage;
        public DamageType damageType;
        public eElementType element;
        public int pushingFrame;

        /// <summary>
        /// Stays -1 unless a motion index is assigned.
        /// </summary>
        public int motionIndex = -1;

        public override string ToString()
        {
            // Only attackerType is printed; the attacker object and transform are omitted.
            return string.Format("[DamageInfo] Attacker: {0}, Total: {1}, Sub: {2}, Type: {3}, Element: {4}, MotionIndex: {5}, Pushing: {6}",
                attackerType, totalDamage, subDamage, damageType, element, motionIndex, pushingFrame);
        }
    }

}
