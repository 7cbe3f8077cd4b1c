/*
 * Holds a run's logging settings: an enabled flag that is off by default, plus location and type
 * strings that default to empty.
 */
using System;

namespace Core
{
  public class DataLog
  {
    #region Members
    protected bool m_bIsEnabled = false;
    protected string m_sLocation = string.Empty;
    protected string m_sType = string.Empty;
    #endregion

    #region Properties
    public bool IsEnabled
    {
      get { return m_bIsEnabled; }
      set { m_bIsEnabled = value; }
    }

    public string Location
    {
      get { return m_sLocation; }
      set { m_sLocation = value; }
    }
    public string Type
    {
      get { return m_sType; }
      set { m_sType = value; }
    }

    #endregion
  }
}
