/*
 * Generic callback interface whose one method receives a Result-constrained value.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	using UnityEngine;

	public interface ResultCallback<R> where R : Result
	{
		void onResult(R arg_Result_1);
	}
}
