/*
 * Holds server, user name, password and token for a remote location. Compare matches server, user
 * name and password but not Token, and Validate requires only a non-blank Server.
 */
using System;

namespace Core
{
  public class LoginInfo
  {
    #region Members
    protected string m_sServer = string.Empty;
    protected string m_sUsername = string.Empty;
    protected string m_sPassword = string.Empty;
    protected string m_sToken = string.Empty;
    #endregion

    #region Properties
    public string Server
    {
      get
      {
        return m_sServer;
      }
      set
      {
        m_sServer = value;
      }
    }

    public string UserName
    {
      get
      {
        return m_sUsername;
      }
      set
      {
        m_sUsername = value;
      }
    }

    public string Password
    {
      get
      {
        return m_sPassword;
      }
      set
      {
        m_sPassword = value;
      }
    }

    public string Token
    {
      get
      {
        return m_sToken;
      }
      set
      {
        m_sToken = value;
      }
    }
    #endregion

    #region Methods
    public bool Compare( LoginInfo loginInfo )
    {
      if ( Server == loginInfo.Server &&
        UserName == loginInfo.UserName &&
        Password == loginInfo.Password )
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    public bool Validate( ref string sErrMsg )
    {
      bool bValid = true;

      // Trim makes a whitespace-only Server count as blank; the message is appended to whatever
      // sErrMsg already holds.
      if( "" == Server.Trim() )
      {
        sErrMsg += "The Url of the FTP location is blank.";
        sErrMsg += Environment.NewLine;
        bValid = false;
      }

      return bValid;
    }
    #endregion
  }
}
