using BaseFrame;

namespace DorteTor.Define
{
    /// <summary>
    /// The item index of the currency products in the shop table, per currency tab
    /// (eCurrencyShopListType: Cash is tab 2 = coral, Diamond 3 = coin, Ticket 4 = pearl, Gold 5 = hook).
    /// </summary>
    public enum CurrencyID
    {
        Gold = (int)BF_Enum.eConsumeItem.Hook,
        Diamond = (int)BF_Enum.eConsumeItem.Coin,
        Cash = (int)BF_Enum.eConsumeItem.Coral,
        Ticket = (int)BF_Enum.eConsumeItem.Pearl,
    }
}
