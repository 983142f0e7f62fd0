/*
 * Packs a colour blend operation into bits 0 to 3, an alpha blend operation into bits 4 to 7, and
 * a material colour flag into bit 8.
 */
using System;

/// shader列挙
[Flags]
public enum SsShaderType : int
{
	NonColor		= 0,
	MixColor,
	MulColor,
	AddColor,
	SubColor,
	/// <summary>
	/// ColorMask is 15; shifting a colour value left by AlphaShift gives its alpha form, so
	/// MixAlpha is 16.
	/// </summary>
	ColorMask		= ( 1 << 4 ) -1,
	/// <summary>
	/// AlphaShift is 4, the same value as SubColor, so the two compare equal.
	/// </summary>
	AlphaShift		= 4,

	NonAlpha		= ( NonColor << AlphaShift ),
	MixAlpha		= ( MixColor << AlphaShift ),
	MulAlpha		= ( MulColor << AlphaShift ),
	AddAlpha		= ( AddColor << AlphaShift ),
	SubAlpha		= ( SubColor << AlphaShift ),

	/// <summary>
	/// Subtraction binds tighter than the shift, so this is 15 shifted left by 4, which is 240.
	/// </summary>
	AlphaMask		= ( 1 << 4 ) - 1 << AlphaShift,

	MatColShift		= 8,
	NonMatColor		= ( 0 << MatColShift ),
	MulMatColor		= ( 1 << MatColShift ),

	/// <summary>
	/// Mask covers nine bits and equals 511; MixColor combined with AddAlpha gives 49.
	/// </summary>
	Mask			= ( 1 << ( 4 + 4 + 1 ) ) - 1,
	//
	// 上記のビットマスク定義では、Cg上でコーディングがしずらいので、
	// 定義として提供する。
	Num = 50
}
