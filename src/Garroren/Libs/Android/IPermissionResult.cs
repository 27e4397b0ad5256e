/*
 * Interface exposing three events: two check callbacks and one request-result callback.
 */
namespace Garroren.Libs.Android
{
	public interface IPermissionResult
	{
		event CheckResultDelegate OnCheckPermissionCallback;

		event CheckResultDelegate OnCheckPermissionRationaleCallback;

		event RequestResultDelegate OnRequestResultCallback;
	}
}
