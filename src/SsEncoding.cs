using System;
using System.Text;

/// <summary>
/// 文字コード関連
/// </summary>
public static class SsEncoding
{
    /// <summary>
    /// shift-jis
    /// </summary>
    public static Encoding SJIS { get { return Encoding.GetEncoding(932); } }
	/// <summary>
    /// UTF-8
    /// </summary>
    public static Encoding UTF8 { get { return Encoding.GetEncoding("utf-8"); } }

    /// <summary>
    /// 文字コード変換
    /// </summary>
    /// <param name="srcEnc">現在の文字コード</param>
    /// <param name="dstEnc">変換する文字コード</param>
    /// <param name="srcStr">変換する文字列</param>
    /// <returns>dstEnc文字コードに変換された文字列</returns>
    public static string ConvertTo(Encoding srcEnc, Encoding dstEnc, string srcStr)
    {
        // Each step goes through srcEnc first, so characters srcEnc cannot encode are replaced by
        // its fallback before any conversion happens.
        byte[] srcBytes = srcEnc.GetBytes(srcStr);
        byte[] dstBytes = Encoding.Convert(srcEnc, dstEnc, srcBytes);
        // The buffer is sized from the exact decoded char count, so GetChars fills it completely.
        char[] dstChars = new char[dstEnc.GetCharCount(dstBytes, 0, dstBytes.Length)];
        dstEnc.GetChars(dstBytes, 0, dstBytes.Length, dstChars, 0);
        return new string(dstChars);
    }

}
