using System;

namespace DataProvider
{
	/// <summary>
	/// This is a container class for a basic error object.
	/// It is intended to provide standardized error reporting across all
	/// DataProvider implementations
	/// </summary>
	public class Error
	{
		#region Class vars/accessors
		/// <summary>
		/// Fields default to empty strings, so an Error read before it is populated yields empty
		/// text rather than null.
		/// </summary>
		protected string		m_sID = "";
		public string ID { get { return m_sID; } set { m_sID = value; } }
		
		protected string  m_sDetails = "";
		public string Details { get { return m_sDetails; } set { m_sDetails = value; } }

        protected string m_sTxnID = string.Empty;
        public string TxnID { get { return m_sTxnID; } set { m_sTxnID = value; } }
		#endregion

		public Error()
		{
		}
	}

	/// <summary>
	/// This exception is thrown when the call to Initialize() fails and the 
	/// DataProvider base is not ready to be used
	/// </summary>
	public class InitFailed : System.Exception
	{
		/// <summary>
		/// This exception carries no message. The failure details must be logged before it is
		/// thrown.
		/// </summary>
		public InitFailed()
		{
		}
	}
}
