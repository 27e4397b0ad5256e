/*
 * One previewed box reward: item, amount range, drop rate, and confirmed-or-random kind.
 */
using BaseFrame;

public class SupplyBoxPreviewItemDesc
{
	public int ItemIndex;

	public int RewardType;

	public float dropRate;

	public int rateGroupType;

	public int ItemType;

	public int MinAmount;

	public int MaxAmount;

	public BF_Enum.eSupplyBoxRateType RateType;
}
