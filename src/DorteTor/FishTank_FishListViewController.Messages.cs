/*
 * Empty struct used only as a close signal, carrying no data.
 */
namespace DorteTor
{
	public partial class FishTank_FishListViewController
	{
		public struct CloseMessage
		{
		}
	}
}
