/*
 * Byte enum of three modes: Disabled 0, Background 1, Normal 2.
 */
namespace CodeStage.AdvancedFPSCounter
{
	public enum OperationMode : byte
	{
		Disabled,
		Background,
		Normal
	}
}
