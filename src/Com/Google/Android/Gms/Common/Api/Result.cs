/*
 * Declares a result type whose only member reports its status.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
        Com.Google.Android.Gms.Common.Api.Status getStatus();
	}
}
