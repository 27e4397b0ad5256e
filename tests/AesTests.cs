using System;
using System.Security.Cryptography;
using Xunit;

public class AesTests
{
	// NetworkService sends JSON bodies through AES.Encode and reads answers through AES.Decode when BF_App.IsEncrypt is on.
	[Fact]
	public void RequestBodyRoundTripsThroughEncodeAndDecode()
	{
		string key = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
		string iv = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
		string body = "{\"id\":\"guest-1\",\"nick\":\"낚시왕\"}";

		string sealedBody = AES.Encode(body, iv, key);

		Assert.NotEqual(body, sealedBody);
		Assert.Equal(body, AES.Decode(sealedBody, iv, key));
		Assert.Equal(string.Empty, AES.Encode("", iv, key));
	}
}
