/*
 * Empty struct whose type alone signals an added slot.
 */
namespace DorteTor
{
    public partial class FishTankSlotListUnit
    {
        public struct AddSlotMessage
        {
        }
    }
}
