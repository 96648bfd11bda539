/*
 * Three tech states, locked, unlockable and unlocked, with values zero to two.
 */
namespace ValdaNo.Research {
	public enum TechStates { LOCKED, UNLOCKABLE, UNLOCKED }
}
