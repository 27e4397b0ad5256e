/*
 * Adds TierUpMessage, an empty nested struct with no fields, to ListUnitTierLocked.
 */
namespace DorteTor
{
    public partial class ListUnitTierLocked
    {
        public struct TierUpMessage
        {
        }
    }
}
