/// <summary>
/// Pairs a proposal status int with its expiry kept as a string.
/// </summary>
public class ProposeInfo
{
	//プロポーズの状態
	public int proposalStatus;

	//プロポーズの期限日時
	public string proposalExpiry;
}
