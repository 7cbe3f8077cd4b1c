/*
 * Holds an operation's config file path and integer ID as plain settable properties.
 */
namespace Core
{
	public class OperationConfig
	{
		#region private vars	
		protected string m_sFile = string.Empty;
		protected int m_iID;
		#endregion

		#region public
		  public string ConfigFile { get { return m_sFile; } set { m_sFile = value; } }
		  public int ID { get { return m_iID; } set { m_iID = value; } }
		#endregion
	}
}
