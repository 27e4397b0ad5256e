/*
 * Interface with a single method returning a Status object.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	using UnityEngine;

	public interface Result
	{
		Status getStatus();
	}
}
