using System;
using System.IO;
using System.Security.Cryptography;

/// <summary>
/// Small helpers: the MD5 of a file (as the update lists hold it) and an easing curve.
/// </summary>
public class Util
{
	/// <summary>
	/// MD5 of the file as 32 upper-case hex digits, and its size in bytes.
	/// </summary>
	public static string GetMd5Hash(string path, out long size)
	{
		using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
		{
			size = file.Length;
			byte[] retVal = MD5.Create().ComputeHash(file);
			return BitConverter.ToString(retVal).Replace("-", string.Empty);
		}
	}

	/// <summary>
	/// Elastic ease in and out (Penner): from b at t = 0 to b + c at t = d.
	/// </summary>
	public static float ElasticInOut(float t, float b, float c, float d)
	{
		if (t == 0)
		{
			return b;
		}
		if ((t /= d / 2) == 2)
		{
			return b + c;
		}
		float p = d * (0.3f * 1.5f);
		float s = p / 4;
		if (t < 1)
		{
			t -= 1;
			return (float)(-0.5f * (c * Math.Pow(2, 10 * t) * Math.Sin((t * d - s) * (2 * Math.PI) / p))) + b;
		}
		t -= 1;
		return (float)(c * Math.Pow(2, -10 * t) * Math.Sin((t * d - s) * (2 * Math.PI) / p) * 0.5f) + c + b;
	}
}
