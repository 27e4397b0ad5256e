/*
 * Adds ChangePartnerMessage, an empty struct without fields, to Partner3DObjectViewController.
 */
namespace DorteTor
{
    public partial class Partner3DObjectViewController
    {
        public struct ChangePartnerMessage
        {
        }
    }
}
