namespace Core
{
	public class EnumStr
	{
		#region data provider

    /// <summary>
    /// Only QBSDK9 has a name. Every other provider saves as "Unknown", which loads back as
    /// eDataProvider.Unknown.
    /// </summary>
    public static string eDataProviderToString(eDataProvider provider)
		{
			string sProvider;
			switch (provider)
			{
				case eDataProvider.QBSDK9:
					sProvider = "SDK";
					break;
				default:
					sProvider = "Unknown";
					break;
			}

			return sProvider;
		}

    public static eDataProvider eDataProviderFromString(string sProvider)
		{
			// Matching ignores case here, unlike the other FromString methods in this class, which
			// compare exactly.
			switch(sProvider.ToUpper())
			{
				case "SDK":
				case "SDK9":
					return eDataProvider.QBSDK9;
				default:
					return eDataProvider.Unknown;
			}
		}
		#endregion

		#region operation type
		public static string eOperationTypeToString(eOperationType opType)
		{
			switch (opType)
			{
				case eOperationType.Export:
					return "Export";
				case eOperationType.Import:
					return "Import";
				default:
					return "Undefined";
			}
		}

		/// <summary>
		/// The match is case-sensitive. "import" gives Undefined.
		/// </summary>
		public static eOperationType eOperationTypeFromString(string opType)
		{
			switch (opType)
			{
				case "Import":
					return eOperationType.Import;
				case "Export":
					return eOperationType.Export;
				default:
					return eOperationType.Undefined;
			}
		}
		#endregion

		#region data location type
		/// <summary>
		/// The match is case-sensitive and must use the exact strings that
		/// eDataLocationTypeToString writes.
		/// </summary>
		public static eDataLocationType eDataLocationTypeFromString(string type)
		{
			switch (type)
			{
				case "FTP":
					return eDataLocationType.FTP;
				case "Local":
					return eDataLocationType.Local;
				case "URL":
					return eDataLocationType.URL;
				default:
					return eDataLocationType.Unknown;
			}
		}

		public static string eDataLocationTypeToString(eDataLocationType dlt)
		{
			switch (dlt)
			{
				case eDataLocationType.FTP:
					return "FTP";
				case eDataLocationType.Local:
					return "Local";
				case eDataLocationType.URL:
					return "URL";
				default:
					return "Unknown";
			}
		}
		#endregion
	}
}
