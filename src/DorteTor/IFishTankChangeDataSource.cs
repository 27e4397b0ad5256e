/*
 * Interface for adding slots to, buying and switching fish tanks by index, and fetching
 * FishTankInfo.
 */
namespace DorteTor
{
	public interface IFishTankChangeDataSource
	{
		void AddSlot(int fishTankIndex);
		void BuyFishTank(int fishTankIndex);
		void ChangeFishTank(int fishTankIndex);
		FishTankInfo GetFishTankInfo(int index);
		FishTankInfo GetNowFishTankInfo();
	}
}
