namespace BaseFrame
{
	/// <summary>
	/// A purchase reported to Facebook.
	/// </summary>
	public class FBPurchaseParam
	{
		public string productId;
		public int priceAmount;
	}
}
