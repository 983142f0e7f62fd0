/*
 * Pairs a key attribute with its value type and cast type. NeedsInterpolatable is false only for
 * the User, Sound and Param value types and true for every other type.
 */
using System;

//! ssキー属性記述子
public class SsKeyAttrDesc
{
	//! イニシャライザ
	public SsKeyAttrDesc(SsKeyAttr a, SsKeyValueType v, SsKeyCastType c) {
		this.Attr = a;
		this.ValueType = v;
		this.CastType = c;
	}
	
	//! 属性
	public SsKeyAttr Attr {
		get;
		set;
	}
	
	//! 値の型
	public SsKeyValueType ValueType {
		get;
		set;
	}
	
	//! キャストの型
	public SsKeyCastType CastType {
		get;
		set;
	}
	
	//! 補間の可否
	public bool NeedsInterpolatable {
		get {
			switch(this.ValueType) {
				case SsKeyValueType.User:
				case SsKeyValueType.Sound:
				case SsKeyValueType.Param:
				return false;
			}
			return true;
		}
	}
}
