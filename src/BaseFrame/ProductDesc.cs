namespace BaseFrame
{
	/// <summary>
	/// A store product: its id and its price as the store shows it.
	/// </summary>
	public class ProductDesc
	{
		public string Id;
		public string LocalizedPrice;
	}
}
