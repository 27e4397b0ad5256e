/// <summary>
/// One item received from opening a box, with count and confirmation flag.
/// </summary>
public class SupplyBoxRewardedItemDesc
{
	public int ItemIndex;

	public int ItemType;

	public int Count;

	public bool IsConfirmation;
}
