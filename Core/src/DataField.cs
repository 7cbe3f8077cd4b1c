namespace Core
{
	/// <summary>
  /// A container that has a QB name and a Value
	/// </summary>
  /// <remarks>
  /// The value will typically be a string, but can be any data type
  /// </remarks>
  public class DataField
  {
    #region Static Members
    public static readonly string FieldDelimiter = ":";
    #endregion

    #region Protected Properties
    protected string m_sID = string.Empty;
    protected string m_sName = string.Empty;
    /// <summary>
    /// Holds any type, and readers must cast it. It stays null when the one-argument constructor is
    /// used.
    /// </summary>
    protected object m_oVal;
    #endregion


		#region Constructors
    public DataField( string sName )
		{
      Initialize( sName, null );
		}

    public DataField( string sName, object oVal )
    {
      Initialize( sName, oVal );
    }
    #endregion

    #region Protected Methods
      /// <summary>
      /// ID and Name both start as sName. ID has no setter, so renaming through Name leaves ID at
      /// the first name.
      /// </summary>
      protected void Initialize(string sName, object oVal)
      {
          m_sID = sName;
          m_sName = sName;
          m_oVal = oVal;
      }
      
        #endregion

    #region Public Properties
      public string ID
      {
          get
          {
              return m_sID;
          }
      }
      public string Name
      {
          get
          {
              return m_sName;
          }
          set
          {
              m_sName = value;
          }
      }

    public object Value
    {
      get
      {
        return m_oVal;
      }
      set
      {
        m_oVal = value;
      }
    }
    #endregion

  }
}
