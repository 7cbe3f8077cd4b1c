/*
 * Describes where one endpoint's data lives: file path, company name, location type, login details
 * and file options. Compare matches two locations on login (via LoginInfo.Compare), path, company,
 * type and header flag. DataFileExt, ArchiveFolder and AppendData play no part in the comparison.
 */
using System;

namespace Core
{
  public class DataLocation
  {
    #region Protected Members
    protected string m_DataFilePath = string.Empty;
    protected string m_CompanyName = string.Empty;
    /// <summary>
    /// Starts as an empty LoginInfo, so Compare and Validate can call into it without assigning one
    /// first.
    /// </summary>
    protected LoginInfo m_LoginInfo = new LoginInfo();
    protected eDataLocationType m_DataLocationType = eDataLocationType.eNull;
    protected bool m_HeaderRow;
    protected string m_sFileExt = string.Empty;
    protected string m_sArchiveFolder = string.Empty;
    protected bool m_bAppendData;

    #endregion

    #region Properties
		public string DataFilePath
		{
			get
			{
				return m_DataFilePath;
			}
			set
			{
				m_DataFilePath = value;
			}
		}

		public string CompanyName
		{
			get
			{
				return m_CompanyName;
			}
			set
			{
				m_CompanyName = value;
			}
		}

    public LoginInfo LoginInfo
		{
			get
			{
        return m_LoginInfo;
			}
			set
			{
        m_LoginInfo = value;
			}
		}

		public eDataLocationType DataLocationType 
		{
			set
			{
				m_DataLocationType = value;
			}
			get
			{
				return m_DataLocationType;
			}
		}

    public bool HeaderRow
    {
      get
      {
        return m_HeaderRow;
      }
      set
      {
        m_HeaderRow = value;
      }
    }
    public string DataFileExt
    {
      get { return m_sFileExt; }
      set { m_sFileExt = value; }
    }
    public string ArchiveFolder
    {
      set { m_sArchiveFolder = value; }
      get { return m_sArchiveFolder; }
    }
    public bool AppendData
    {
      set
      {
        m_bAppendData = value;
      }
      get
      {
        return m_bAppendData;
      }
    }


    #endregion

		#region Methods

    /// <summary>
    /// loc must be non-null; string fields compare by value, and login equality follows
    /// LoginInfo.Compare.
    /// </summary>
    public bool Compare( DataLocation loc )
    {
      if ( LoginInfo.Compare( loc.LoginInfo ) &&
				DataFilePath == loc.DataFilePath &&
				CompanyName == loc.CompanyName &&
				DataLocationType == loc.DataLocationType &&
				HeaderRow == loc.HeaderRow )
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Only FTP locations have anything checked; every other type, eNull included, returns true.
    /// Errors are appended under a "Login Info:" heading, indented by InsertTabs.
    /// </summary>
    public bool Validate( ref string sErrMsg )
		{
			bool bValid = true;
			if( eDataLocationType.FTP == DataLocationType )
			{
				string sLoginInfoErrMsg = "";
        if ( !LoginInfo.Validate( ref sLoginInfoErrMsg ) )
				{
					sErrMsg += "Login Info:" + Environment.NewLine;
          sErrMsg += Config.InsertTabs( sLoginInfoErrMsg );
					bValid = false;
				}
			}
			return bValid;
		}
		#endregion
  }
}
