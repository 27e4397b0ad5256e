namespace DorteTor
{
	public partial class ShopViewController
	{
		/// <summary>
		/// Has no fields; only its type tells it apart.
		/// </summary>
		public struct RefreshShopMessage
		{
		}
	}
}
