/*
 * Delegate receiving an array of PermissionData and returning nothing.
 */
namespace Garroren.Libs.Android
{
	public delegate void RequestResultDelegate(PermissionData[] datas);
}
