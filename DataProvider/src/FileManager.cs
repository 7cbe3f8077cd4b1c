using System;
using System.IO;

namespace DataProvider
{
	/// <summary>
	/// responsible for all file access.
	/// singleton class.
	/// </summary>
	public class FileManager
	{
        private static FileManager instance;

        /// <summary>
        /// Not thread safe at all
        /// </summary>
        /// <returns></returns>
        public static FileManager Instance()
        {
            // Two threads can both see null here and each create an instance. Lazy creation gives
            // one shared instance only under single-threaded use.
            if (instance == null)
            {
                instance = new FileManager();
            }
            return instance;
        }


        #region Class variables
        // file that we're using for storage
        protected string m_sDataFile = "";

        // folder where we're storing the files
        protected string m_sFolder = "";

        // whether we're being used as a source or a target
        protected bool m_bIsSource = false;

        #endregion

        protected FileManager()
        {
            // empty
        }

        #region Class properties
        /// <summary>
        /// Sets the data file that we're going to use.
        /// Always write with full path
        /// </summary>
        public string DataFile
        {
            get { return m_sDataFile; }
            set
            {
                // The folder is captured when DataFile is set. Set Folder first, because changing
                // Folder later does not update an already set DataFile.
                m_sDataFile = String.Format("{0}{1}", m_sFolder, value );
            }
        }

        /// <summary>
        /// Gets or sets the folder where we're going to read/write files from
        /// </summary>
        public string Folder
        {
            get
            {
                return m_sFolder;
            }
            set
            {
                // An empty value is ignored and the previous folder is kept. A null value passes
                // this check and is stored as a lone backslash.
                if ("" != value)
                {
                    // Appends a backslash unconditionally, so a value that already ends in one
                    // becomes a double separator, e.g. "C:\data\" becomes "C:\data\\".
                    m_sFolder = String.Format("{0}\\", value );

                    // A folder is created as soon as it is assigned, even if no file is ever
                    // written there.
                    if (!Directory.Exists(m_sFolder))
                    {
                        // create it in this case
                        Directory.CreateDirectory(m_sFolder);
                    }
                }
            }
        }

        /// <summary>
        /// sets whether the file location is being used as a source or a target.
        /// </summary>
        public bool IsSource
        {
            get { return m_bIsSource; }
            set { m_bIsSource = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns whether the file exists or not
        /// </summary>
        /// <returns></returns>
        public bool FileExists()
        {
            if (File.Exists(DataFile))
                return true;

            // Only a target may create a missing file. A missing source file is reported as not
            // existing.
            if (!IsSource)
            {
                // try to create file, since we're not a source
                try
                {
                    // Creating the file truncates nothing here, because this branch only runs when
                    // the file does not exist. The stream is closed at once so later writers can
                    // open it.
                    FileStream fs = File.Create(DataFile);
                    if (null != fs)
                    {
                        fs.Close();
                        return true;
                    }
                }
                catch (Exception)
                {
                    // Any creation failure, such as a bad path or denied access, is reported as
                    // false and the cause is discarded.
                    return false;
                }
            }

            return false;
        }
        #endregion


    }
}
