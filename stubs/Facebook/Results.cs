// Stand-in for the Facebook SDK (Facebook.Unity): the callback delegates, the HTTP method and the
// results that login and Graph calls hand back.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		POST
	}

	/// <summary>
	/// Results carry only Error and Graph data; the SDK's also give RawResult and Cancelled, and
	/// login results the AccessToken.
	/// </summary>
	public interface IResult
	{
		string Error { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
		IDictionary<string, object> ResultDictionary { get; }
		UnityEngine.Texture2D Texture { get; }
	}

	internal class LoginResult : ILoginResult
	{
		public string Error { get; set; }
	}

	internal class GraphResult : IGraphResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public UnityEngine.Texture2D Texture { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }

		internal AccessToken(string userId, IEnumerable<string> permissions)
		{
			UserId = userId;
			Permissions = permissions;
		}
	}
}
