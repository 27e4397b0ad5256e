/*
 * Lists the actions sent as Facebook app events; the members have no explicit values, so each
 * takes its position from zero and inserting one renumbers every member after it.
 */
namespace BaseFrame
{
	/// <summary>
	/// What happened, for a Facebook app event.
	/// </summary>
	public enum eFacebookEventParam
	{
		Title_Enter,
		Player_NickName_Create,
		Player_NickName_Edit,
		Achieve_Level,
		Play_Stage,
		Play_Mastercup,
		Item_Reinforce,
		Item_Repair,
		Item_Sell,
		Item_Trade,
		Partner_NickName_Edit,
		Partner_Gift,
		Partner_Change_Cloth,
		Partner_Skill_Reinforce,
		Partner_Cheer_Reinforce,
		Partner_Fishing,
		Partner_Fishbowl_Reward,
		Fishtank_Buy,
		Fishtank_Slot_Buy,
		Fishtank_Sell_Fish,
		Progress_Tutorial,
		Complete_Tutorial,
	}
}
