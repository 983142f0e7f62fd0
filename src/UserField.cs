/// <summary>
/// ユーザーの持つ農場
/// </summary>
public class UserField {

	/// <summary>
	/// 農場ID
	/// </summary>
	public int fieldId { get; private set; }

	/// <summary>
	/// 農場の状態
	/// </summary>
	public FieldEnum state { get; private set; }
	/// <summary>
	/// These four are public fields rather than properties, so callers assign them directly and
	/// nothing here checks that nowExp stays below nextExp.
	/// </summary>
	public int level;
	public int baseExp;
	public int nowExp;
	public int nextExp;

	public void setFieldId( int fieldId ) {
		this.fieldId = fieldId;
	}

	public void setState( FieldEnum state ) {
		this.state = state;
	}
	
	/// <summary>
	/// Field-by-field copy; it can assign fieldId and state because their private setters are
	/// reachable inside the class.
	/// </summary>
	public UserField clone(){
		UserField f = new UserField();
		f.fieldId = this.fieldId;
		f.state = this.state;
		f.level = this.level;
		f.baseExp = this.baseExp;
		f.nowExp = this.nowExp;
		f.nextExp = this.nextExp;
		return f;
	}
}
