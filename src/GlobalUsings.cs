// AttackType and SkillFunction are the ones AfDefines already holds (the motion table and the skill
// tables are read with AfDefines' numbers); callers outside AfDefines name them without the prefix.
global using AttackType = AfDefines.AttackType;
global using SkillFunction = AfDefines.SkillFunction;
