/// @brief カラーブレンド演算手法
public enum SsMaterialColorBlendOperation : int
{
	Non = 0,
	Mul,
	/// <summary>
	/// Num is 2, the count of operations before it.
	/// </summary>
	Num
}


/// インスタンス間のshader共通化フラグ
public enum UseUnifiedShaderEnum : int
{
	/// <summary>
	/// Default takes the value 0, Yes is 1 and No is 2.
	/// </summary>
	Default ,
	Yes ,
	No
}
