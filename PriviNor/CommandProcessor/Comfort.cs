using System;
using PriviNor.ConnectionHandling;

namespace PriviNor.CommandProcessor
{
	/// <summary>
	/// Base of the comfort classes that send their commands through one connection to a VCI.
	/// </summary>
	public abstract class Comfort : IDisposable
	{
		protected Comfort(Connection connection)
		{
			Connection = connection;
		}

		/// <summary>
		/// The connection the commands go through.
		/// </summary>
		public Connection Connection { get; private set; }

		protected virtual void Dispose(bool disposing)
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
