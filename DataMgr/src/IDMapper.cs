/*
 * Keeps a two-way table between internal IDs and externally created IDs for one map type, stored
 * in a text file named after the type with the extension .AFMap beside the executing assembly, one
 * "ID,ExternalID" line per pair. The constructor only fixes the file path; Load must be called to
 * bring earlier pairs into memory. AddItem appends to both the list and the file, the Find methods
 * scan the list, and ClearMap deletes the file and empties the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace DataMgr
{
    //simple class to provide ID mapping functionality for a client
    //for example - if a client needs Assessed with AF as ...1
    //but they have created it as ...2 - use this to map/track
    //mapping between internal ID and Externally created ID
    // sType - type of ID Map to create (Assessed, Sample, Pier)
    // should come from CoreTypeDefinitions -> TypeAFSamples/TypeAFEventSets/TypeAFAssessedAssets
    public class IDMapper 
    {
        protected List<IDMap> m_listIDs = new List<IDMap>();
        protected string m_sDataFile = string.Empty;
        protected string m_sType = string.Empty;

        public IDMapper(string sType) 
        {
            // The type names the file, so type Pier maps to Pier.AFMap.
            m_sType = sType;

            //Create Path to Store In Assembly Directory
            m_sDataFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), sType + ".AFMap");
        }

        public void Load() 
        {
            if(!File.Exists(m_sDataFile))
                    return;

            // Pairs are appended to whatever is already in the list, so calling Load twice
            // duplicates every entry.
            StreamReader frOrg = new StreamReader(m_sDataFile);
            string sLine = null;
            while ((sLine = frOrg.ReadLine()) != null) 
            {
                // The line is split at its first comma: "17,A-9,x" gives ID "17" and ExternalID
                // "A-9,x". A line without a comma makes IndexOf return -1 and Substring throw.
                string sID = sLine.Substring(0, sLine.IndexOf(","));
                string sExtID = sLine.Substring(sLine.IndexOf(",") + 1);
                m_listIDs.Add(new IDMap(sID, sExtID));
            }
            frOrg.Close();

        }

        public string FindExternalMatch(string sID) 
        {
            string ret = string.Empty;
            foreach(IDMap map in m_listIDs) 
            {
                // Linear scan where the first match wins; no match returns an empty string.
                if(sID == map.ID) 
                {
                    ret = map.ExternalID;
                    break;
                }
            }

            return ret;
        }

        public string FindIDMatch(string sExternalID) 
        {
            string ret = string.Empty;
            foreach(IDMap map in m_listIDs) 
            {
                if(sExternalID == map.ExternalID) 
                {
                    ret = map.ID;
                    break;
                }
            }

            return ret;
        }

        public void AddItem(IDMap map) 
        {
            // No duplicate check is made; the pair is added to memory first, then appended to the
            // file, which is created if missing.
            m_listIDs.Add(map);
            StreamWriter outputFile = null;

            FileInfo fi = new FileInfo(m_sDataFile);
            if(fi.Exists) 
            {
                outputFile = fi.AppendText();
            }
            else 
            {
                outputFile = fi.CreateText();
            }

            outputFile.WriteLine(string.Format("{0},{1}",map.ID, map.ExternalID));
            outputFile.Close();
        }

        public void ClearMap() 
        {
            // The in-memory list is cleared only when the file existed.
            if(File.Exists(m_sDataFile)) 
            {
                File.Delete(m_sDataFile);

                m_listIDs.Clear();
            }
        }

        /// <summary>
        /// Returns the live list, so changes made by the caller affect later lookups but are not
        /// written to the file.
        /// </summary>
        public List<IDMap> IDList 
        {
            get 
            {
                return m_listIDs;
            }
        }
    }
    
    public class IDMap 
    {
        protected string m_sID = string.Empty;
        protected string m_sExternalID = string.Empty;

        public IDMap(string sID, string sExtID) 
        {
            m_sID = sID;
            m_sExternalID = sExtID;
        }

        public string ID 
        {
            get 
            {
                return m_sID;
            }
            set 
            {
                m_sID = value;
            }
        }

        public string ExternalID 
        {
            get 
            {
                return m_sExternalID;
            }
            set 
            {
                m_sExternalID = value;
            }
        }
    }
}
