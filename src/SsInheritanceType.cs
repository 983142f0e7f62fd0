/// <summary>
/// Num is 2, the count of inheritance modes before it.
/// </summary>
public enum SsInheritanceType : int
{
	Parent = 0, // 親パーツのアトリビュート情報を継承する
	Self,       // 自分自身のアトリビュート情報を使用する
	Num
};
