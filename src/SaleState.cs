/// <summary>
/// Each amount is a separate int; nothing here derives save from sale and income.
/// </summary>
public class SaleState
{
    	public int count;       //件数	
		public int lastIdx;     //最小出品ID
		public int sale;        //売上額
		public int income;      //手数料
		public int save;        //振込結果額
}
