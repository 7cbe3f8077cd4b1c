/*
 * Holds where a data log is written: a file name and a folder, joined into the full path
 * m_sLogFile by the folder setter, while subclasses record account objects through AddDataObj.
 */
using System;

namespace DataLog {
    public abstract class DataLog {
        protected String m_sLogFileName = "DataLog.draritec";
        protected String m_sLogFolder = "";
        protected String m_sLogFile = String.Empty;
        /// <summary>
        /// Setting the name afterwards leaves m_sLogFile unchanged, so set it before LogFolder.
        /// </summary>
        public String LogFileName { get { return m_sLogFileName; } set { m_sLogFileName = value; } }
        public String LogFolder { set {
                string sFolder = value;
                // Lower-casing makes "#Desktop#" match too.
                if("#desktop#" == sFolder.ToLower()) {
                    sFolder = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                }
                m_sLogFolder = sFolder;
                // A trailing separator is ensured so "C:\Logs" joins the name as "C:\Logs\name".
                if(!m_sLogFolder.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString())) {
                    m_sLogFolder += System.IO.Path.DirectorySeparatorChar;
                }
                m_sLogFile = String.Format("{0}{1}", m_sLogFolder, m_sLogFileName);
            } }
        public abstract void AddDataObj(AcctObj.AcctObj obj);
    }
}
