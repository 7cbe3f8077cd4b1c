/*
 * Pairs a data provider with a DataLocation to describe one end of a transfer, and adds select
 * conditions and a working directory. Compare and Validate delegate to the location, and Compare
 * also requires the same provider.
 */
using System;

namespace Core
{
	public class DataSourceDest
	{
    #region Members
    protected eDataProvider m_DataProvider = eDataProvider.eNull;
    protected DataLocation m_DataLocation = new DataLocation();
    protected string m_sSelectConditions = "";
    /// <summary>
    /// The working directory of the data file location
    /// </summary>
    protected string m_sDataDirectory = "";
    #endregion

    #region Properties

    public string DataDirectory
    {
      set { m_sDataDirectory = value; }
      get { return m_sDataDirectory; }
    }

		public eDataProvider DataProvider
		{
			set
			{
				m_DataProvider = value;
			}
			get
			{
				return m_DataProvider;
			}
		}

    public DataLocation DataLocation
		{
			set
			{
				m_DataLocation = value;
			}
			get
			{
        return m_DataLocation;
			}
		}

    public string SelectConditions
    {
      set
      {
        m_sSelectConditions = value;
      }
      get
      {
        return m_sSelectConditions;
      }
    }

    /// <summary>
    /// Reads and writes through to the current DataLocation, so replacing DataLocation changes what
    /// this returns.
    /// </summary>
    public string DataFilePath
    {
      get
      {
        return DataLocation.DataFilePath;
      }
      set
      {
        DataLocation.DataFilePath = value;
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// SelectConditions and DataDirectory do not take part, so endpoints differing only in those
    /// compare equal.
    /// </summary>
    public bool Compare( DataSourceDest dsd )
    {
      if ( DataLocation.Compare(dsd.DataLocation)&&
			DataProvider == dsd.DataProvider
				)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Location errors are appended under a "Data Location:" heading and indented one tab by
    /// InsertTabs.
    /// </summary>
    public bool Validate( ref string sErrMsg )
		{
			bool bValid = true;
      string sDataLocationErrMsg = "";

      if( false == DataLocation.Validate( ref sDataLocationErrMsg ) )
			{
				sErrMsg += "Data Location:" + Environment.NewLine;
        sErrMsg += Config.InsertTabs( sDataLocationErrMsg );
				bValid = false;
			}
			return bValid;
		}
		#endregion
	}
}
