/*
 * Checks that with encryption on, a request body built by NetworkService hides the player id yet
 * opens back into JSON that keeps the id and the non-ASCII language name; the private message
 * builders are reached by reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using BaseFrame;
using DorteTor;
using DorteTor.Service;
using UnityEngine;
using Xunit;

public class AesTests
{
	// With BF_App.IsEncrypt on, NetworkService seals each request body with AES.Encode and opens each answer with AES.Decode.
	[Fact]
	public void EncryptedRequestBodyRoundTripsThroughNetworkService()
	{
		string dir = Path.Combine(Path.GetTempPath(), "aes_" + Guid.NewGuid().ToString("N"));
		EngineHost.Init(dir, dir);
		var app = BF_App.Instance;
		app.IsEncrypt = true;
		// Fresh random 32-byte key and 16-byte IV, as Base64, so each run encrypts under a new
		// pair.
		app.CryptoKey = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
		app.CryptoIV = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
		var network = new GameObject("NetworkService").AddComponent<NetworkService>();
		var request = new GameRunService.RequestContext { id = "guest-1", lang = "한국어" };

		string body = Call<string>(network, "GetRequestMsg", request, "/gameRun");

		Assert.DoesNotContain("guest-1", body);
		string opened = Call<string>(network, "GetResponseMsg", body);
		Assert.Contains("\"id\":\"guest-1\"", opened);
		Assert.Contains("한국어", opened);
	}

	static T Call<T>(object target, string method, params object[] args)
	{
		// An exception thrown inside the invoked method arrives wrapped in a
		// TargetInvocationException.
		return (T)target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
	}
}
