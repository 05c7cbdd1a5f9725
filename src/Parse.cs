/// <summary>
/// Reads values out of the game's binary data files.
/// </summary>
public class Parse
{
	private static Parse _instance;

	public static Parse Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new Parse();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The signed 16-bit value at index, low byte first.
	/// </summary>
	public short GetShort(byte[] data, int index)
	{
		return (short)(data[index] | (data[index + 1] << 8));
	}
}
