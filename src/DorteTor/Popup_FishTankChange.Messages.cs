namespace DorteTor
{
    public partial class Popup_FishTankChange
    {
        /// <summary>
        /// Has no fields; only its type tells it apart.
        /// </summary>
        public struct ChangedMessage
        {
        }
    }
}
