/*
 * One owned supply box stack, with its rarity, preview items and new flag.
 */
using System.Collections.Generic;

public class SupplyBoxDesc
{
	public int Idx;

	public int Rarity;

	public int ShopItemIndex;

	public int Count;

	public List<SupplyBoxPreviewItemDesc> PreviewItemDesc;

	public bool IsNew;
}
