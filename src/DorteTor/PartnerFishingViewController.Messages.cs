/*
 * Adds two empty structs, RefreshMessage and CastingMessage, to PartnerFishingViewController.
 */
namespace DorteTor
{
  public partial class PartnerFishingViewController
  {
    public struct RefreshMessage
    {
    }

    public struct CastingMessage
    {
    }
  }
}
