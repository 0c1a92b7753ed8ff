/// <summary>
/// Counts one item ID from 0 up to a cap of 10, and Add or Remove returns false rather than leave
/// that range.
/// </summary>
public class PUAO_ID_Inv
{
	public string ID = string.Empty;
	public byte count;
	private byte _maxCount = 10;
	
	public bool Add()
	{
		if (this.count >= _maxCount)
		{
			return false;
		}
		else
		{
			this.count++;
			return true;
		}
	}
	
	public bool Remove()
	{
		if (this.count == 0)
		{
			return false;
		}
		else
		{
			this.count--;
			return true;
		}
	}
}
