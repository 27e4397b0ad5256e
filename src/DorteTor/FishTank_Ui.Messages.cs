/*
 * Empty structs signalling fish-tank sell, move and list refresh by type alone.
 */
namespace DorteTor
{
    public partial class FishTank_Ui
    {
        public struct SuccessSellMessage
        {
        }

        public struct SuccessMoveMessage
        {
        }

        public struct RefreshFishListMessage
        {
        }
    }
}
