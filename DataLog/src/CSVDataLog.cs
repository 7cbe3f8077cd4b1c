/*
 * Appends each account object as one delimited row to a timestamped log file, with a header row
 * only when the file is new. The base LogFolder setter builds the path, so set it after
 * construction, once the name exists. One provider, kept in m_dp, formats every row.
 */
using System;
using System.IO;
using AcctObj;
using DelimitedFileDP;
using DataProvider;

namespace DataLog {
    public class CSVDataLog : DataLog {
        protected DelimitedDP m_dp;
        public CSVDataLog() {
            // The to-the-second timestamp gives each instance made in a different second its own
            // file.
            m_sLogFileName = String.Format("ValtatorLog_{0}.csv", DateTime.Now.ToString("yyyyMMdd_HHmmss"));
        }

        public override void AddDataObj(AcctObj.AcctObj obj) {
            bool bAddHeaders = false;
            // Checked before AppendText creates the file, so only a new file gets a header.
            if(!File.Exists(m_sLogFile)) {
                bAddHeaders = true;
            }
            StreamWriter sw = null;
            try {
                sw = File.AppendText(m_sLogFile);
                String sLog = String.Empty;
                // The provider is built once from the first object's type; later objects reuse it.
                if(m_dp == null) {
                    DelimitedDPFactory factory = new DelimitedDPFactory();
                    m_dp = factory.CreateDP(obj.Type) as DelimitedDP;
                    m_dp.HasHeaderRow = false;
                    m_dp.SaveToString = true;
                    if(bAddHeaders) {
                        sLog = m_dp.GetHeaderRow();
                        sw.WriteLine(sLog);
                    }
                }
                m_dp.Insert(obj);
                sLog = m_dp.Output;
                sw.WriteLine(sLog);
            } catch(Exception ex) {
                String dummy = ex.Message;
            } finally {
                if(sw != null) {
                    // Closing on every call keeps the file from being held open between rows.
                    sw.Close();
                }
            }
        }

    }
}
