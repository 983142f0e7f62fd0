/*
 * Holds a house's grade and its warehouse and field capacity steps, each writable only through its
 * own setter; clone copies all three into a new instance.
 */
using UnityEngine;

public class UserHouse
{
	public int grade { get; private set;}
	public int warehouseCapStep { get; private set; }
	public int fieldCapStep{ get; private set; }

	public void setGrade(int grade)
	{
		this.grade = grade;
	}

	public void setWarehouseCapStep( int warehouseCapStep)
	{
		this.warehouseCapStep = warehouseCapStep;
	}

	public void setFieldCapStep( int fieldCapStep)
	{
		this.fieldCapStep = fieldCapStep;
	}

	public UserHouse clone()
	{
		// The object initializer may assign the private setters because it runs inside the class.
		return new UserHouse {grade = this.grade, warehouseCapStep = this.warehouseCapStep, fieldCapStep = this.fieldCapStep};
	}
}
