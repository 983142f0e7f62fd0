using UnityEngine;


/// <summary>
/// デバッグログ
/// </summary>
public static class SsDebugLog
{
    /// <summary>
    /// 終了する
    /// </summary>
    public static void Close()
    {
    }


    /// <summary>
    /// ログファイル出力
    /// </summary>
    public static void Printf(string format, params object[] objs)
    {
    }

    /// <summary>
    /// ログファイル出力
    /// </summary>
    public static void Print(string str)
    {
    }

    /// <summary>
    /// ログファイル出力
    /// </summary>
    public static void PrintLn(string str)
    {
    }
}
