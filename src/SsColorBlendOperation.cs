public enum SsColorBlendOperation : int
{
	Non		= 0, // ブレンド処理なし
	Mix,	// 半透明合成
	Mul,	// 乗算
	Add,	// 加算
	Sub,	// 減算
	/// <summary>
	/// Num is implicitly 5; values mirror SsAlphaBlendOperation one for one.
	/// </summary>
	Num
};
