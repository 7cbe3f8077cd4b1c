/*
 * Reads and writes operation config files as XML and opens the data files they point to.
 * LoadConfigFile walks the children of the Operation root and hands nested sections to the private
 * Parse helpers, which fill the Config's DataSource, DataDestination, DataLog and external fields.
 * SaveConfigFile and CreateDataSourceDestXML write the same element names back, so a name changed
 * on one side must change on the other. UpdateLastSyncDate stamps a run time and then rewrites the
 * whole file through SaveConfigFile. CreateTextReader, GetFirstCSVLines and
 * GetDownloadedFtpFilename turn a DataSourceDest into readable text from a local path, an FTP
 * server or a URL, and FTP downloads land in ftp.csv under the given data directory.
 */
using DataMgr;
using MsgLog;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Net;
using System.Text;

namespace Core
{
	public class ConfigManager
	{
		public ConfigManager()
		{
		}

		#region public
		/// <summary>
		/// Extension for operation config files, including the leading dot.
		/// </summary>
		public static string FileExtension { get { return ".cfg"; } }
		
		/// <summary>
		/// Stamps the current local time into LastRun on success or into LastAttempted otherwise,
		/// leaving the other field untouched, then rewrites the whole file at cfg.FileName, so
		/// FileName must already be set, as LoadConfigFile sets it when the Operation element has
		/// any child.
		/// </summary>
		public void UpdateLastSyncDate(Config cfg, bool success)
		{
			if (success == true)
			{
				cfg.LastRun = DateTime.Now; //overwrites the date inside the config file :-/ 
			}
			else
				cfg.LastAttempted = DateTime.Now;

			this.SaveConfigFile(cfg.FileName, cfg);
		}
		
		public bool DataFileExists(DataSourceDest dataSource)
		{
			return true;
		}
		
		/// <summary>
		/// Builds a Config from the XML file at path. Children of the Operation root may appear in
		/// any order, and unknown names are ignored. A wrong Version, a duplicate ExtField name, a
		/// bad HeaderRow or an exception from a LocationType conversion throws out of this method;
		/// bad booleans, dates and OperationType values are swallowed and leave the Config's
		/// defaults in place.
		/// </summary>
		public Config LoadConfigFile(string path)
		{
			Config cfg = new Config();
			// Everything up to and including the last directory separator, e.g. "C:\jobs\a.cfg" gives
			// "C:\jobs\". A path with no separator gives an empty string, because LastIndexOf
			// returns -1 and the +1 makes it 0.
			cfg.DataDirectory = path.Substring(0, path.LastIndexOf(Path.DirectorySeparatorChar)+1);	//default for batch files

			XmlReaderSettings settings = new XmlReaderSettings();
			// A document containing a DTD makes the reader throw an XmlException, and with the
			// resolver set to null no external resource is fetched while reading.
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			XPathDocument doc;
			// XPathDocument loads the whole file into memory, so the reader and its file handle
			// can be closed as soon as construction ends.
			using (XmlReader reader = XmlReader.Create(path, settings))
			{
				doc = new XPathDocument(reader);
			}
			XPathNavigator navigator = doc.CreateNavigator();

			//these map correspond to the elements in the operation file and make sure the file includes them
			string[] verifyFileStructure = new string[] { "Version", "PreviousRunData", "Type", "DataLocation", "Schedule", "HeaderRow", "DataFieldsMap", "FileName" };

			// Starts every expected element name at false; the loop below sets an entry to true
			// for each child element it meets, and it also adds entries for names that are outside
			// the list.
			Dictionary<string, bool> mapInspectElements = new Dictionary<string, bool>();
			foreach (string el in verifyFileStructure)
			{
				mapInspectElements[el] = false;
			}

			//inspect format of the loaded config file
			XPathNodeIterator it = navigator.Select("Operation");
			// Only the Operation root is visited, and each of its element children is dispatched
			// by name in the chain below.
			while (it.MoveNext())
			{
				XPathNodeIterator itChildren = it.Current.SelectChildren(XPathNodeType.Element);

				while (itChildren.MoveNext())
				{
					mapInspectElements[itChildren.Current.Name] = true;
					// FileName is recorded only once a child element is seen, so an Operation with
					// no children leaves it at its default.
					cfg.FileName = path;
					if (itChildren.Current.Name == "DataSource")
					{
						// The parsers fill the Config's existing DataSource and DataDestination
						// objects in place rather than returning new ones.
						ParseDataSourceDest(itChildren.Current.SelectChildren(XPathNodeType.Element), cfg.DataSource);
					}
				

					
					else if (itChildren.Current.Name == "DataDestination")
					{
						ParseDataSourceDest(itChildren.Current.SelectChildren(XPathNodeType.Element), cfg.DataDestination);
					}
				
					else if (itChildren.Current.Name == "Version")
					{
						// The trimmed text must equal the VersionNumber of a new Config, which is
						// the same value SaveConfigFile writes, so files saved by this code pass
						// the check.
						if (itChildren.Current.Value.Trim() != cfg.VersionNumber)
						{
							MessageBox.Show("Unable to load the operation.  The operation was built for a different version of this software.");
							// The message box appears before the throw, so a caller that catches
							// FileLoadException still shows the dialog.
							throw new FileLoadException("Attempted to load a config file of wrong version.");
						}
					}
					
					else if (itChildren.Current.Name == "PreviousRunData")
					{
						XPathNodeIterator itPreviousRunData = itChildren.Current.SelectChildren(XPathNodeType.Element);
						while (itPreviousRunData.MoveNext())
						{
							if (itPreviousRunData.Current.Name == "LastRun")
							{
								string sLast = itPreviousRunData.Current.Value.Trim();
								// NEVER is what SaveConfigFile writes for DateTime.MinValue, so
								// skipping it leaves LastRun unset and the round trip holds.
								if (sLast != "NEVER")
								{
									try
									{
										// The date was written with the current culture's format
										// and is parsed the same way, so a file moved to a machine
										// with a different date format can fail here; the failure
										// is swallowed and LastRun stays unset.
										cfg.LastRun = DateTime.Parse(sLast);
									}
									catch (Exception ex)
									{
									}
								}
							}
							
							else if (itPreviousRunData.Current.Name == "LastAttempt")
							{
								string sLast = itPreviousRunData.Current.Value.Trim();
								if (sLast != "NEVER")
								{
									try
									{
										// Same rules as LastRun: NEVER or an unparsable date
										// leaves LastAttempted unset.
										cfg.LastAttempted = DateTime.Parse(sLast);
									}
									catch (Exception ex)
									{
									}
								}
							}
						}
					}
					
					else if (itChildren.Current.Name == "OperationType")
					{
						try
						{
							// An unrecognised string does not throw. It comes back as eNull.
							cfg.OpType = EnumStr.eOperationTypeFromString(itChildren.Current.Value.Trim());
						}
						catch (Exception ex)
						{
						}
					}

					else if (itChildren.Current.Name == "SyncType")
					{
						//do nothing, we're deprecating this setting
					}
						
					else if (itChildren.Current.Name == "Schedule")
					{
						// The first entry is empty, so a blank Interval is among the accepted
						// values.
						string[] scheduleIntervals = new string[] { "", "Every 10 minutes", "Every 30 minutes", "Every 1 hour", "Every 4 hours", "Once per day" };
						int iIntervalFieldsFound = 0;

						//verify that we have the appropriate data in each Schedule interval
						XPathNodeIterator itSchedule = itChildren.Current.SelectChildren(XPathNodeType.Element);
						while (itSchedule.MoveNext())
						{
							if (itSchedule.Current.Name == "Interval")
							{
								iIntervalFieldsFound++;
								// The interval is stored even when it matches none of the listed
								// values.
								cfg.ScheduleInterval = itSchedule.Current.Value.Trim();
								bool bValidInterval = false;
								foreach (string sValidInterval in scheduleIntervals)
								{
									if (sValidInterval.Trim() == cfg.ScheduleInterval)
									{
										bValidInterval = true;
										break;
									}
								}
							}
							else if (itSchedule.Current.Name == "Time")
							{
								iIntervalFieldsFound++;
								cfg.ScheduleTime = itSchedule.Current.Value.Trim();

								try
								{
									DateTime.Parse(cfg.ScheduleTime);
								}
								catch (Exception ex)
								{
								}
							}
						}
					}

					
					else if (itChildren.Current.Name == "DataFieldsMap")
					{
						XPathNodeIterator itDataFieldsMap = itChildren.Current.SelectChildren(XPathNodeType.Element);
						while (itDataFieldsMap.MoveNext())
						{
							if (itDataFieldsMap.Current.Name == "DataField")
							{
								// Name and ID may come in either order. A Name seen before the ID
								// is held in sDataFieldName and applied when the DataField is
								// created. SaveConfigFile writes the ID first, so its files set
								// Name directly.
								DataField df = null;
								string sDataFieldName = "";
								XPathNodeIterator itDataField = itDataFieldsMap.Current.SelectChildren(XPathNodeType.Element);
								while (itDataField.MoveNext())
								{
									if (itDataField.Current.Name == "ID")
									{
										string sID = itDataField.Current.Value;
										// Line breaks and tabs are removed before trimming, so an
										// ID wrapped across lines collapses into one string; for
										// example, "Cust\r\n\tID" becomes "CustID".
										sID = sID.Replace("\r", "");
										sID = sID.Replace("\n", "");
										sID = sID.Replace("\t", "");
										sID = sID.Trim();
										df = new DataField(sID);
										if ("" != sDataFieldName)
											df.Name = sDataFieldName;
									}

									if (itDataField.Current.Name == "Name")
									{
										if (df == null)
										{
											sDataFieldName = itDataField.Current.Value.Trim();
										}

										else
										{
											df.Name = itDataField.Current.Value.Trim();
										}

									}
									
									else if (itDataField.Current.Name == "Value" && null != df)
									{
										// A Value is taken only after an ID has created the
										// DataField, and an empty or whitespace Value leaves the
										// DataField's Value unchanged.
										if (string.Empty != itDataField.Current.Value.Trim())
										{
											df.Value = itDataField.Current.Value.Trim();
										}
									}
								}
								// One entry is added for each DataField element, in file order.
								cfg.FieldsMap.Add(df);
							}
						}
					}
					else if (itChildren.Current.Name == "SilentMode")
					{
						try 
						{
							// Convert.ToBoolean accepts True or False in any letter case, which
							// matches what bool.ToString writes in SaveConfigFile. Other text
							// leaves the flag unchanged.
							cfg.SilentMode = Convert.ToBoolean(itChildren.Current.Value.Trim());
						}
						catch { }
					}
					else if (itChildren.Current.Name == "UseQBerchantSvcs")
					{
						// The element is read under the same name SaveConfigFile writes, and that
						// name differs from the property name.
						try
						{
							cfg.UseQBMerchantSvcs = Convert.ToBoolean(itChildren.Current.Value.Trim());
						}
						catch { }
					}
					else if (itChildren.Current.Name == "UseIDMapping")
					{
						try
						{
							cfg.UseIDMapping = Convert.ToBoolean(itChildren.Current.Value.Trim());
						}
						catch { }
					}
					else if (itChildren.Current.Name == "CheckUseForAllItems")
					{
						try
						{
							cfg.CheckUseForAllItems = Convert.ToBoolean(itChildren.Current.Value.Trim());
						}
						catch { }
					}

					else if (itChildren.Current.Name == "DataLog")
					{
            // DataLog is replaced with a newly built object instead of being filled in place.
            cfg.DataLog = ParseDataLogSection(itChildren.Current.SelectChildren(XPathNodeType.Element));
					}

					else if (itChildren.Current.Name == "ExtFields")
					{
            // A repeated ExtField Name makes Dictionary.Add throw ArgumentException, and nothing
            // in this method catches it.
            cfg.ExternalFields = ParseExternalFields(itChildren.Current.SelectChildren(XPathNodeType.Element));
					}
				}
			}

			//verify all the elements in an operation file are there
			string[] verify = new string[] { "Version", "PreviousRunData", "Type", "DataLocation", "Schedule", "HeaderRow" };
			foreach (string el in verify)
			{
				bool bFound = mapInspectElements[el];
			}

			return cfg;
		}
		#endregion

		#region protected
		/// <summary>
		/// Shows the message and then throws, so it never returns normally; loading stops at the
		/// throw.
		/// </summary>
		protected void OnError(string errMsg)
		{
			string strErrMsg = "Error in operation file: " + errMsg;
			System.Windows.Forms.MessageBox.Show(strErrMsg);
			throw new System.Exception(strErrMsg);
		}

		/// <summary>
		/// Returns up to numLines rows, each split into columns. Lines are split on "\r\n", "\n" or
		/// "\r", and a trailing empty piece from a final line break is not counted. For example,
		/// "a,b\rc,d\r" with numLines 5 gives 2 rows.
		/// </summary>
		public string[][] GetFirstCSVLines(int numLines, DataSourceDest dsd, string sDataDirectory)
		{
			// If CreateTextReader returns null for an unreadable source, ReadToEnd throws
			// NullReferenceException.
			TextReader tr = this.CreateTextReader(dsd, sDataDirectory);
			string sFileData = tr.ReadToEnd();

			// The order of the replacements matters. Replacing "\r\n" before a lone "\n" keeps
			// each Windows line ending as one break. The other order would turn each one into two
			// breaks and put empty rows between lines.
			string[] sLines = DataFieldMgr.SplitString(sFileData.Replace("\r\n", "\r").Replace('\n', '\r'), "\r");
			int max = sLines.Length;
			if ("" == sLines[sLines.Length-1])
				max -= 1;
			// Zero gives an empty result, and a negative numLines makes the array allocation below
			// throw OverflowException.
			int linesToRead = Math.Min(numLines, max);
			string[][] firstLinesValues = new string[linesToRead][];
			for(int i=0; i<firstLinesValues.Length; i++)
			{
      	// Trimming removes the spaces around each line before the columns are split.
      	sLines[i] = sLines[i].Trim();
				firstLinesValues[i] = DataFieldMgr.SplitString(sLines[i], DataFieldMgr.eSplitType.eColumn);
			}

			return firstLinesValues;
		}

    public string UploadFTPFile(DataSourceDest dataDest, string sLocalFileName)
    {
      throw new System.NotImplementedException("ConfigManager.UploadFTPFile()");
    }


		/// <summary>
		/// Downloads the remote file to ftp.csv in sDataDirectory and returns that local path. The
		/// path is built by plain concatenation, so sDataDirectory needs its trailing separator, as
		/// the DataDirectory set by LoadConfigFile has.
		/// </summary>
		public string GetDownloadedFtpFilename(DataSourceDest dsd, string sDataDirectory)
		{
			//download the data
			FTPMgr ftp = new FTPMgr();
			ftp.UserName = dsd.DataLocation.LoginInfo.UserName;
			ftp.Password = dsd.DataLocation.LoginInfo.Password;
			ftp.URL = dsd.DataLocation.LoginInfo.Server;

			string ftpPath = sDataDirectory + "ftp.csv";
			FTPMgr.RetCode rc = ftp.GetTextFile(dsd.DataLocation.DataFilePath, ftpPath);
		string sError = "";
			// A bad login, a missing remote file or any unlisted code throws. eFileCreateError and
			// eSuccess leave sError empty, so both return the path.
			switch (rc)
			{
				case FTPMgr.RetCode.eNotLoggedIn:
					sError = "Invalid FTP username or password.";
					break;
				case FTPMgr.RetCode.eFileNotFound:
					sError = "File not found on FTP server";
					break;
        case FTPMgr.RetCode.eFileCreateError:
          break;
        case FTPMgr.RetCode.eSuccess:
          break;
        default:
          sError = "Unknown FTP Error";
          break;
			}

			if ("" != sError) 
			{
				throw new Exception(sError);
			}
			return ftpPath;
		}

		/// <summary>
		/// Returns a reader over the source's data. It returns null when the file or URL cannot be
		/// opened, when the FTP download does not succeed, or when the location type is not Local,
		/// FTP or URL. The caller owns the reader and must dispose it.
		/// </summary>
		public TextReader CreateTextReader(DataSourceDest dsd, string sDataDirectory)
		{
			TextReader tr = null;
			
			if (dsd.DataLocation.DataLocationType == eDataLocationType.Local)
			{
				try
				{
					// StreamReader detects a byte order mark and otherwise reads UTF-8.
					tr = new StreamReader(dsd.DataLocation.DataFilePath);
				}
				catch (Exception )
				{
					tr = null;
				}
			}
			else if (eDataLocationType.FTP == dsd.DataLocation.DataLocationType)
			{
				//download the data
				FTPMgr ftp = new FTPMgr();
				ftp.UserName = dsd.DataLocation.LoginInfo.UserName;
				ftp.Password = dsd.DataLocation.LoginInfo.Password;
				ftp.URL = dsd.DataLocation.LoginInfo.Server;
				
				// Each FTP read overwrites the same ftp.csv, so all sources read through one data
				// directory share that file.
				string ftpPath = sDataDirectory + "ftp.csv";
				FTPMgr.RetCode rc = ftp.GetTextFile(dsd.DataLocation.DataFilePath, ftpPath);
				switch (rc)
				{
					case FTPMgr.RetCode.eSuccess:
						// The reader opens the local copy rather than the network stream, so the
						// file stays on disk after the reader is closed.
						tr = new StreamReader(ftpPath);
						break;
					case FTPMgr.RetCode.eNotLoggedIn:
						tr = null;
						break;
					default:
						tr = null;
						break;
				}
			}
			else if (eDataLocationType.URL == dsd.DataLocation.DataLocationType)
			{

				// this code reads from a URL instead of the file
				//build a URL for reading a remote file (the csv/iif file)
				WebClient wc = new WebClient();
				try
				{
					System.IO.Stream strm = wc.OpenRead(dsd.DataLocation.DataFilePath);
					// The response is decoded as UTF-8 whatever charset the server sends, and
					// disposing the reader also closes the stream.
					tr = new StreamReader(strm, Encoding.UTF8);
				}
				catch (Exception )
				{
					tr = null;
				}
			}
			return tr;
		}
		#endregion

		#region private 
		/// <summary>
		/// Writes cfg to path as a new XML document and replaces any existing file. The element
		/// names and nesting must stay in step with LoadConfigFile and the Parse helpers that read
		/// them back.
		/// </summary>
		public void SaveConfigFile(string path, Config cfg)
		{
			XmlDocument xmlDoc = new XmlDocument();

			XmlElement elOperation = xmlDoc.CreateElement("Operation");
      
			XmlElement elVersion = xmlDoc.CreateElement("Version");
			elVersion.InnerText = cfg.VersionNumber;
			elOperation.AppendChild(elVersion);
			XmlElement elOperationType = xmlDoc.CreateElement("OperationType");
			elOperationType.InnerText =Core.EnumStr.eOperationTypeToString(cfg.OpType);
			elOperation.AppendChild(elOperationType);
			
			//optional
			XmlElement elSilentMode = xmlDoc.CreateElement("SilentMode");
			elSilentMode.InnerText = cfg.SilentMode.ToString();
			elOperation.AppendChild(elSilentMode);
			XmlElement elUseQBMerchantSvcs = xmlDoc.CreateElement("UseQBerchantSvcs");
			elUseQBMerchantSvcs.InnerText = cfg.UseQBMerchantSvcs.ToString();
			elOperation.AppendChild(elUseQBMerchantSvcs);
			XmlElement elCheckUseForAllItems = xmlDoc.CreateElement("CheckUseForAllItems");
			elCheckUseForAllItems.InnerText = cfg.CheckUseForAllItems.ToString();
			elOperation.AppendChild(elCheckUseForAllItems);
			XmlElement elUseIDMapping = xmlDoc.CreateElement("UseIDMapping");
			elUseIDMapping.InnerText = cfg.UseIDMapping.ToString();
			elOperation.AppendChild(elUseIDMapping);
      
			XmlElement elDataSource = this.CreateDataSourceDestXML(xmlDoc, cfg.DataSource, false);
			elOperation.AppendChild(elDataSource);

			XmlElement elDataDestination = this.CreateDataSourceDestXML(xmlDoc, cfg.DataDestination, true);
			elOperation.AppendChild(elDataDestination);
			
			XmlElement elPreviousRunData = xmlDoc.CreateElement("PreviousRunData");
			
			XmlElement elLastRun = xmlDoc.CreateElement("LastRun");
      // DateTime.MinValue marks a date never set and is written as NEVER, which LoadConfigFile
      // skips. Any other date is written in the current culture's format.
      elLastRun.InnerText = cfg.LastRun == System.DateTime.MinValue ? "NEVER" : cfg.LastRun.ToString();
			
			XmlElement elLastAttempt = xmlDoc.CreateElement("LastAttempt");
			elLastAttempt.InnerText = cfg.LastAttempted == System.DateTime.MinValue ? "NEVER" : cfg.LastAttempted.ToString();

			elPreviousRunData.AppendChild(elLastRun);
			elPreviousRunData.AppendChild(elLastAttempt);
			elOperation.AppendChild(elPreviousRunData);

			XmlElement elSchedule = xmlDoc.CreateElement("Schedule");
			XmlElement elIntervalType = xmlDoc.CreateElement("Interval");
			elIntervalType.InnerText = cfg.ScheduleInterval;
			XmlElement elTime = xmlDoc.CreateElement("Time");
			elTime.InnerText = cfg.ScheduleTime;

			elSchedule.AppendChild(elIntervalType);
			elSchedule.AppendChild(elTime);
			elOperation.AppendChild(elSchedule);

			
			// DataLog is written only when present, so a file without it loads with the Config's
			// default DataLog.
			if (cfg.DataLog != null)
			{
				XmlElement elDataLog = xmlDoc.CreateElement("DataLog");
				XmlElement elIsEnabled = xmlDoc.CreateElement("IsEnabled");
				XmlElement elLocation = xmlDoc.CreateElement("Location");
				XmlElement elType = xmlDoc.CreateElement("Type");

				elIsEnabled.InnerText = System.Convert.ToString(cfg.DataLog.IsEnabled);
				elLocation.InnerText = cfg.DataLog.Location;
				elType.InnerText = cfg.DataLog.Type;

				elDataLog.AppendChild(elIsEnabled);
				elDataLog.AppendChild(elLocation);
				elDataLog.AppendChild(elType);

				elOperation.AppendChild(elDataLog);
			}
      
      XmlElement elFieldsMap = xmlDoc.CreateElement("DataFieldsMap");
			for (int i=0; i<cfg.FieldsMap.Count; i++)
			{
				XmlElement elDataField = xmlDoc.CreateElement("DataField");
				XmlElement elName = xmlDoc.CreateElement("Name");
				XmlElement elID = xmlDoc.CreateElement("ID");
				XmlElement elValue = xmlDoc.CreateElement("Value");
				XmlElement elHeaderRowIndex = xmlDoc.CreateElement("HeaderRowIndex");
				elName.InnerText = cfg.FieldsMap[i].Name;
				elID.InnerText = cfg.FieldsMap[i].ID;
				// A null Value leaves the Value element empty, and the check below then keeps it
				// out of the file.
				if (cfg.FieldsMap[i].Value != null)
				{
					elValue.InnerText = cfg.FieldsMap[i].Value.ToString();
				}
				// ID is written before Name, so LoadConfigFile creates the DataField before it
				// reads the Name.
				elDataField.AppendChild(elID);
				elDataField.AppendChild(elName);
				if (string.Empty != elValue.InnerText)
				{
					elDataField.AppendChild(elValue);
				}
				elFieldsMap.AppendChild(elDataField);
			}
			elOperation.AppendChild(elFieldsMap);

			XmlElement elExtFields = xmlDoc.CreateElement("ExtFields");
			foreach (KeyValuePair<string, string> extField in cfg.ExternalFields)
			{
				XmlElement elExtField = xmlDoc.CreateElement("ExtField");
				XmlElement elName = xmlDoc.CreateElement("Name");
				XmlElement elValue = xmlDoc.CreateElement("Value");
				elName.InnerText = extField.Key;
				elValue.InnerText = extField.Value;
				elExtField.AppendChild(elName);
				elExtField.AppendChild(elValue);
				elExtFields.AppendChild(elExtField);
			}
			elOperation.AppendChild(elExtFields);

			// With a null reference node, InsertAfter puts the element first in the document,
			// which makes it the root.
			xmlDoc.InsertAfter(elOperation, null/*later child node reference*/);
			// FileMode.Create truncates an existing file, and FileShare.ReadWrite lets other
			// handles open the file while it is written.
			FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
			xmlDoc.Save(fs);
			fs.Close();
			fs.Dispose();
		}

		/// <summary>
		/// Builds a DataSource element, or a DataDestination element when bIsDest is true. Its
		/// children mirror what ParseDataSourceDest, ParseDataLocation and ParseLoginInfo read.
		/// </summary>
		private XmlElement CreateDataSourceDestXML(XmlDocument doc, DataSourceDest sourceDest, bool bIsDest)
		{
			XmlElement elDataSource = null;
			if (!bIsDest)
				elDataSource = doc.CreateElement("DataSource");
			else
				elDataSource = doc.CreateElement("DataDestination");

			XmlElement elDataProvider = doc.CreateElement("DataProvider");
			elDataProvider.InnerText = Core.EnumStr.eDataProviderToString(sourceDest.DataProvider);

			XmlElement elSelectConditions = doc.CreateElement("SelectConditions");
		
			XmlElement elDataLocation = doc.CreateElement("DataLocation");

			XmlElement elLocationType = doc.CreateElement("LocationType");
			XmlElement elDataFilePath = doc.CreateElement("DataFilePath");
			XmlElement elCompanyName = doc.CreateElement("CompanyName");
			XmlElement elLoginInfo = doc.CreateElement("LoginInfo");
			XmlElement elUsername = doc.CreateElement("Username");
			XmlElement elPassword = doc.CreateElement("Password");
			XmlElement elToken = doc.CreateElement("Token");
			XmlElement elServer = doc.CreateElement("Server");
			XmlElement elHeaderRow = doc.CreateElement("HeaderRow");
			XmlElement elDataFileExt = doc.CreateElement("DataFileExt");
			XmlElement elAppendData = doc.CreateElement("AppendData");
			XmlElement elArchiveFolder = doc.CreateElement("ArchiveFolder"); 

			elLocationType.InnerText = Core.EnumStr.eDataLocationTypeToString(sourceDest.DataLocation.DataLocationType);
			elDataFilePath.InnerText = sourceDest.DataLocation.DataFilePath;
			elCompanyName.InnerText = sourceDest.DataLocation.CompanyName;
			elUsername.InnerText = sourceDest.DataLocation.LoginInfo.UserName;
			elPassword.InnerText = sourceDest.DataLocation.LoginInfo.Password;
			elToken.InnerText = sourceDest.DataLocation.LoginInfo.Token;
			elServer.InnerText = sourceDest.DataLocation.LoginInfo.Server;
			// HeaderRow is written as True or False, the form that bool.Parse accepts when
			// loading.
			elHeaderRow.InnerText = sourceDest.DataLocation.HeaderRow.ToString();
			elDataFileExt.InnerText = sourceDest.DataLocation.DataFileExt;
			elAppendData.InnerText = sourceDest.DataLocation.AppendData.ToString();
			elArchiveFolder.InnerText = sourceDest.DataLocation.ArchiveFolder;
			
			elLoginInfo.AppendChild(elUsername);
			elLoginInfo.AppendChild(elPassword);
			elLoginInfo.AppendChild(elToken);
			elLoginInfo.AppendChild(elServer);

			elDataLocation.AppendChild(elLocationType);
			elDataLocation.AppendChild(elDataFilePath);
			elDataLocation.AppendChild(elCompanyName);
			elDataLocation.AppendChild(elLoginInfo);
			elDataLocation.AppendChild(elHeaderRow);
			elDataLocation.AppendChild(elDataFileExt);
			elDataLocation.AppendChild(elArchiveFolder);
			elDataLocation.AppendChild(elAppendData);

			elSelectConditions.InnerText = sourceDest.SelectConditions;

    
			elDataSource.AppendChild(elDataProvider);
			elDataSource.AppendChild(elDataLocation);
			elDataSource.AppendChild(elSelectConditions);
			return elDataSource;
		}

		/// <summary>
		/// Returns a DataLog with its defaults unless the iterator's Current is named DataLog. In
		/// that case IsEnabled, Location and Type are read from its children, and an unreadable
		/// IsEnabled keeps its default.
		/// </summary>
		private DataLog ParseDataLogSection(XPathNodeIterator itDataLog)
		{
			DataLog dlog = new DataLog();
			if ("DataLog" == itDataLog.Current.Name)
			{
				XPathNodeIterator itSections = itDataLog.Current.SelectChildren(XPathNodeType.Element);
				while(itSections.MoveNext())
				{
					string sName = itSections.Current.Name;
					string sValue = itSections.Current.Value.Trim();
					if("IsEnabled" == sName)
					{
						try
						{
							dlog.IsEnabled = System.Convert.ToBoolean(sValue);
						}
						catch (System.Exception ex)
						{
							//ignore
						}

					}
					else if ("Location" == sName)
					{
						dlog.Location = sValue;
					}
					else if ("Type" == sName)
					{
						dlog.Type = sValue;
					}
				}
			}
			return dlog;
		}

		/// <summary>
		/// Collects each ExtField's Name and Value into a dictionary. A missing Name or Value
		/// becomes an empty string, and a repeated Name throws ArgumentException from Add.
		/// </summary>
		private Dictionary<string, string> ParseExternalFields(XPathNodeIterator itExtFields)
		{
			Dictionary<string, string> mapExtFields = new Dictionary<string, string>();
			while (itExtFields.MoveNext())
			{
				if ("ExtField" == itExtFields.Current.Name)
				{
					string sName = "";
					string sValue = "";
					XPathNodeIterator itExtField = itExtFields.Current.SelectChildren(XPathNodeType.Element);
					while (itExtField.MoveNext())
					{
						string sNodeName = itExtField.Current.Name;
						string sNodeValue = itExtField.Current.Value.Trim();
						if("Name" == sNodeName)
						{
							sName = sNodeValue;
						}
						else if("Value" == sNodeName)
						{
							sValue = sNodeValue;
						}
					}
					mapExtFields.Add(sName, sValue);
				}
			}
			return mapExtFields;
		}

		/// <summary>
		/// Fills sourceDest in place from its child elements. Unknown names are ignored, and a
		/// missing element keeps the existing value.
		/// </summary>
		private void ParseDataSourceDest(XPathNodeIterator itDataSourceDest, DataSourceDest sourceDest )
		{
			while (itDataSourceDest.MoveNext())
			{
				if (itDataSourceDest.Current.Name == "DataProvider")
				{
					sourceDest.DataProvider = Core.EnumStr.eDataProviderFromString(itDataSourceDest.Current.Value.Trim());
				}

				else if (itDataSourceDest.Current.Name == "DataLocation")
				{
					ParseDataLocation(itDataSourceDest.Current.SelectChildren(XPathNodeType.Element), sourceDest.DataLocation);
				}

				else if (itDataSourceDest.Current.Name == "SelectConditions")
				{
					sourceDest.SelectConditions = itDataSourceDest.Current.Value.Trim();
				}

			}

		}
		
		/// <summary>
		/// Fills dataLocation in place and trims each text value. Bad AppendData text is ignored. A
		/// HeaderRow that bool.Parse rejects throws FormatException, and an exception from the
		/// LocationType conversion goes through OnError.
		/// </summary>
		private void ParseDataLocation(XPathNodeIterator itDataLocation, DataLocation dataLocation)
		{
			while (itDataLocation.MoveNext())
			{
				if (itDataLocation.Current.Name == "LocationType")
				{
					try
					{
						dataLocation.DataLocationType = Core.EnumStr.eDataLocationTypeFromString(itDataLocation.Current.Value.Trim());
					}
					catch (Exception ex)
					{
						// An unknown string returns eNull without throwing, so this branch is
						// reached only on an exception such as a null value.
						OnError("Invalid data location type found in operation file.");
					}
				}
				else if (itDataLocation.Current.Name == "DataFilePath")
				{
					dataLocation.DataFilePath = itDataLocation.Current.Value.Trim();
				}
				else if (itDataLocation.Current.Name == "DataFileExt")
				{
					dataLocation.DataFileExt = itDataLocation.Current.Value.Trim();
				}
				else if (itDataLocation.Current.Name == "AppendData")
				{
					try
					{
						dataLocation.AppendData = Convert.ToBoolean(itDataLocation.Current.Value.Trim());
					}
					catch { }
				}
				else if (itDataLocation.Current.Name == "ArchiveFolder")
				{
					dataLocation.ArchiveFolder = itDataLocation.Current.Value.Trim();
				}
				else if (itDataLocation.Current.Name == "CompanyName")
				{
					dataLocation.CompanyName = itDataLocation.Current.Value.Trim();
				}
				else if (itDataLocation.Current.Name == "LoginInfo")
				{
					ParseLoginInfo(itDataLocation.Current.SelectChildren(XPathNodeType.Element), dataLocation.LoginInfo);	
				}
				else if (itDataLocation.Current.Name == "HeaderRow")
				{
					// The emptiness check is made before trimming, so a whitespace-only HeaderRow
					// reaches bool.Parse as an empty string and throws.
					if ("" != itDataLocation.Current.Value)
					{
						dataLocation.HeaderRow = bool.Parse(itDataLocation.Current.Value.Trim());
					}
				}
			}
		}
		
		/// <summary>
		/// Unlike the other sections, login values are stored untrimmed, so whitespace around them
		/// in the file is kept.
		/// </summary>
		private void ParseLoginInfo(XPathNodeIterator itLoginInfo, LoginInfo loginInfo)
		{
			while (itLoginInfo.MoveNext())
			{
				if (itLoginInfo.Current.Name == "Username")
				{
					loginInfo.UserName = itLoginInfo.Current.Value.ToString(); ;
				}
				else if (itLoginInfo.Current.Name == "Password")
				{
					loginInfo.Password = itLoginInfo.Current.Value.ToString(); ;
				}
				else if (itLoginInfo.Current.Name == "Server")
				{
					loginInfo.Server = itLoginInfo.Current.Value.ToString(); ;
				}
				else if (itLoginInfo.Current.Name == "Token")
				{
					loginInfo.Token = itLoginInfo.Current.Value.ToString(); ;
				}
			}
		}
		#endregion
	}
}
