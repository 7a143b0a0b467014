namespace MMO.Common
{
	/// <summary>
	/// Return code of an operation response; anything but Ok is a fault.
	/// </summary>
	public enum ReturnCode : short
	{
		Ok = 0,
	}

	public static class ByteExtensions
	{
		/// <summary>
		/// Reads a byte from the wire as an enum whose underlying type is byte.
		/// </summary>
		public static T To<T>(this byte value)
		{
			return (T)(object)value;
		}
	}
}
