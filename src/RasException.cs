namespace Genetibase.Network
{
	using System;

	/// <summary>
	/// A failed dial or hang-up of <see cref="NuGenConnect"/>.
	/// </summary>
	public class RasException : Exception
	{
		/// <summary>
		/// Makes the exception with the reason it gives.
		/// </summary>
		public RasException(string message) : base(message)
		{
		}
	}
}
