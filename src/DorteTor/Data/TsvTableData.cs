namespace DorteTor.Data
{
	public partial class TsvTableData : UnityEngine.MonoBehaviour
	{
	}
}
