/*
 * Writes a status name and its already formatted value into two labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyProfileStatusScrollItemViewController : MonoBehaviour
{
	#region [SerializeField]

	[SerializeField]
	private Text textStatusName;

	[SerializeField]
	private Text textStatusValue;

	#endregion

	/// <summary>
	/// 세팅
	/// </summary>
	public void Set(string _name, string _value)
	{
		textStatusName.text = _name;
		textStatusValue.text = _value;
	}
}
