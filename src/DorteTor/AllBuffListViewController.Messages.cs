/*
 * An empty struct nested in AllBuffListViewController; it carries no fields.
 */
namespace DorteTor
{
  public partial class AllBuffListViewController
  {
    public struct ChangePartnerBuff
    {
    }
  }
}
