/*
 * A message with no fields, declared on MissionAchieveObj; its type alone is its content.
 */
namespace BaseFrame
{
    public partial class MissionAchieveObj
    {
        public struct RefreshAllMessage
        {
        }
    }
}
