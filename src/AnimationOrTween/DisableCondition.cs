/*
 * Disable choices: -1 goes with reverse, 1 with forward, 0 means never.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1
	}
}
