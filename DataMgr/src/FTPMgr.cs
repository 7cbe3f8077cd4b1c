/*
 * Downloads text files from, uploads files to, deletes files on and lists a single remote FTP
 * directory through FtpWebRequest. Callers first set URL, UserName, Password and IsSecure; each
 * operation then builds a request URI by joining URL and a file name with a slash, attaches the
 * same credentials, and turns on SSL when IsSecure is true. Every outcome is written to MsgLog and
 * reported through a return value rather than an exception: a RetCode for downloads, a bool for
 * uploads and deletes, and a list that may be empty for listings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using MsgLog;

namespace DataMgr
{
    public class FTPMgr 
    {
        /// <summary>
        /// Result of GetTextFile; eFileNotFound and eNotLoggedIn let callers tell a missing remote
        /// file or a rejected login apart from any other failure.
        /// </summary>
        public enum RetCode 
            {
                eFileNotFound = 0,
                eFileUploaded = 1,
                eFileDownloaded = 2,
                eFailure = 3,
                eSuccess = 4,
                eNotLoggedIn = 5,
                eFileCreateError = 6
            }
        
        /// <summary>
        /// When true, every request sets EnableSsl so the session runs over TLS; when false, plain
        /// FTP is used.
        /// </summary>
        protected bool m_bIsSecure;
        /// <summary>
        /// Base directory that every method prefixes with "/" and a file name, so a base X and a
        /// name a.txt become X/a.txt; a trailing slash on X gives a doubled slash.
        /// </summary>
        protected string m_sURL = "";
        protected string m_sUserName = "";
        protected string m_sPwd = "";
        protected string m_sErrorMsg = "";

        public FTPMgr()
        {
        }

        public string URL 
        {
            get 
            {
                return m_sURL;
            }
            set 
            {
                m_sURL = value;
            }
        }

        public string UserName 
        {
            get 
            {
                return m_sUserName;
            }
            set 
            {
                m_sUserName = value;
            }

        }

        /// <summary>
        /// Passed unchanged to a new NetworkCredential on every request.
        /// </summary>
        public string Password 
        {
            get
            {
                return m_sPwd;
            }
            set 
            {
                m_sPwd = value;
            }
        }

        public bool IsSecure 
        {
            get 
            {
                return m_bIsSecure;
            }
            set 
            {
                m_bIsSecure = value;
            }
        }

        public string ErrorMsg 
        {
            get 
            {
                return m_sErrorMsg;
            }
        }


        //get remote text file and store it locally
        //return value indicates success or failure
        public RetCode GetTextFile(string sRemoteFile,
                                  string sLoc) 
        {
            //
            // Delegate for the callback to validate the Certificate
            //
            System.Net.ServicePointManager.ServerCertificateValidationCallback =
            new System.Net.Security.RemoteCertificateValidationCallback(ValidateCertificate);

            // Starts as success and is lowered only by the outer catch; the early returns inside
            // the inner catch leave the method before this value is used.
            RetCode ret = RetCode.eSuccess;
            FtpWebResponse response = null;
            
            StreamWriter fs = null;
            StreamReader sr = null; 

            try 
            {
                //create URI target
                string sURI = String.Format("{0}/{1}", m_sURL, 
                                    sRemoteFile);

                //Create the web request using the target URI
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(sURI);
                request.Method = WebRequestMethods.Ftp.DownloadFile;

                //credentials
                request.Credentials = new NetworkCredential(m_sUserName, m_sPwd);
                // Active mode, where the server opens the data connection back to the client; only
                // downloads set this, while the other methods keep the default passive mode.
                // KeepAlive false closes the control connection once the request ends.
                request.UsePassive = false;
                request.KeepAlive = false;

                if (m_bIsSecure) 
                {
                    request.EnableSsl = true;
                }

                // The inner try isolates failures of GetResponse so that FTP status codes sent by
                // the server can be mapped to specific RetCode values.
                try 
                {
                    response = (FtpWebResponse)request.GetResponse();
                } 
                catch (WebException ex) 
                {
                    MsgLog.MsgLog.AddMessage (ex.Message);

                    // A WebException without an FtpWebResponse, such as a failure to connect,
                    // carries no FTP status to inspect.
                    if (!(ex.Response is FtpWebResponse))
                    {
                        return RetCode.eFailure;
                    }

                    // Need to handle Specific case where file not available on the site....
                    // Treat as non-Fatal Error, so return code for the caller to decide 

                    if (FtpStatusCode.ActionNotTakenFileUnavailable ==
                        ((FtpWebResponse)ex.Response).StatusCode)
                    {
                        //since the client can monitor and upload files at 
                        //anytime we check for a specific exception that means this particular
                        //file does not exist
                        FtpWebResponse oRes = ex.Response as FtpWebResponse;
                        MsgLog.MsgLog.AddMessage (string.Format("FTP status --  Details: Code={0}, Desc={1}", 
                            oRes.StatusCode, oRes.StatusDescription));

                        //return file not found to calling code so client can handle if they desire
                        return RetCode.eFileNotFound; 
                    }
                    else if (FtpStatusCode.NotLoggedIn ==
                        ((FtpWebResponse)ex.Response).StatusCode) 
                    {
                        // FTP status 530: the server rejected the credentials.
                        return RetCode.eNotLoggedIn;
                    }
                    else
                    {
                        return RetCode.eFailure;
                    }
                }
                // Reached only when GetResponse succeeded, so response is not null here.
                MsgLog.MsgLog.AddMessage (String.Format("FTP status --  Details: Code={0}, Desc={1}", 
                    response.StatusCode, response.StatusDescription));

                // The whole remote file is read into memory as text and written in one call;
                // File.CreateText replaces any file already at sLoc.
                Stream ftpStream = response.GetResponseStream();
                sr = new StreamReader(ftpStream);
                

                fs = System.IO.File.CreateText(sLoc);
                fs.Write(sr.ReadToEnd());
            } 
            catch (Exception ex) 
            {
                // Also covers failures creating or writing the local file and reading the stream.
                ret = RetCode.eFailure;
                MsgLog.MsgLog.AddMessage(String.Format("exception getting file via FTP; Details: {0}",ex.Message));
            }
            finally
            {        
               
                // Each null check covers an exception thrown before that object was created; the
                // writer is flushed and closed before the reader and response are closed.
                if (null != fs)
                {
                    fs.Flush(); //not closing the stream leads to a corrupt download
                    fs.Close();
                }
                
                // Closing the reader also closes the FTP response stream it wraps.
                if (null != sr)
                    sr.Close();
                
                if(null != response) 
                    response.Close();
            }
    
            return ret;
        }

        //put local file to FTP site named the same as local file
        public bool PutFile(string sFile) 
        {
            // The same string serves as both local path and remote name, so any directory part of
            // sFile also ends up in the remote URI.
            return PutFile(sFile, sFile);
        }

        //put local file to FTP site
        public bool PutFile(string sLocalFile,string sRemoteFile) 
        {
            //
            // Delegate for the callback to validate the Certificate
            //
            System.Net.ServicePointManager.ServerCertificateValidationCallback =
            new System.Net.Security.RemoteCertificateValidationCallback(ValidateCertificate);

            // Stays true unless one of the catch blocks runs.
            bool ret = true;
            FtpWebResponse response = null;

            try 
            {
                //create URI target
                string sURI = String.Format("{0}/{1}", m_sURL, 
                                    sRemoteFile);

                //Create the web request using the target URI
                FtpWebRequest request = 
                            (FtpWebRequest)WebRequest.Create(sURI);
                
                request.Method = WebRequestMethods.Ftp.UploadFile;
                //credentials
                request.Credentials = new NetworkCredential(m_sUserName, m_sPwd);

                if (m_bIsSecure) 
                {
                    request.EnableSsl = true;
                }

                // A missing local file makes fi.Length throw, which the general catch turns into
                // false.
                FileInfo fi = new FileInfo(sLocalFile);

                //size buffer to hold data to send
                byte[] buffer = new byte[fi.Length];

                // The buffer is sized from fi.Length; Convert.ToInt32 throws OverflowException for
                // files larger than int.MaxValue bytes, which also ends in false.
                using (FileStream fsFile = fi.OpenRead()) 
                {
                    //read local file into buffer
                    fsFile.Read(buffer, 0, 
                                Convert.ToInt32(fi.Length));
                }

                //write file to FTP stream
                using (Stream requestStream = request.GetRequestStream()) 
                {
                    // The using block closes the request stream before GetResponse, which
                    // completes the upload so the server's reply can be read.
                    requestStream.Write(buffer, 0, buffer.Length);
                }

                // Its status is logged only; any status returned without an exception still leaves
                // ret true.
                response = (FtpWebResponse)request.GetResponse();
                MsgLog.MsgLog.AddMessage(String.Format("FTP status --  Details: Code={0}, Desc={1}", 
                    response.StatusCode, response.StatusDescription));

            } 
            catch (WebException ex) 
            {
                // WebException covers server-side FTP errors and connection failures; the next
                // catch handles local I/O and everything else the same way.
                ret = false;
                MsgLog.MsgLog.AddMessage(String.Format("exception uploading file via FTP; Details: {0}",ex.Message));
            }
            catch(Exception ex) 
            {
                ret = false;
                MsgLog.MsgLog.AddMessage(String.Format("exception uploading file via FTP; Details: {0}",ex.Message));
            }
            finally 
            {
                if (null != response)
                    response.Close();
            }
    
            return ret;
        }

        //Delegate - accepts the certificate only when it passes validation
        public bool ValidateCertificate(Object sender, System.Security.Cryptography.X509Certificates.X509Certificate cert,
            System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors Errors)
        {
            // Any policy error, such as a host name mismatch, an untrusted chain or a missing
            // certificate, rejects the server, so the SSL request throws and the calling method
            // reports failure. GetTextFile and PutFile install this as the process-wide
            // ServicePointManager callback; DeleteFile and GetFileList use whichever callback is
            // set at the time.
            return Errors == SslPolicyErrors.None;
        }

        //delete file from FTP site
        public bool DeleteFile(string sFile) 
        {
            // True unless any exception occurs, including a server error for a file that does not
            // exist.
            bool ret = true;
            FtpWebResponse response = null;

            try 
            {
                //create URI target
                string sURI = String.Format("{0}/{1}", m_sURL, 
                                    sFile);

                //Create the web request using the target URI
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(sURI);
                request.Method = WebRequestMethods.Ftp.DeleteFile;
                

                //credentials
                request.Credentials = new NetworkCredential(m_sUserName, m_sPwd);

                if (m_bIsSecure) 
                {
                    request.EnableSsl = true;
                }
                // For DeleteFile the deletion is carried out by GetResponse; reaching the log line
                // means the server accepted it.
                response = (FtpWebResponse)request.GetResponse();
                MsgLog.MsgLog.AddMessage(String.Format("FTP status --  Details: Code={0}, Desc={1}", 
                    response.StatusCode, response.StatusDescription));

            } 
            catch (Exception ex) 
            {
                ret = false;
                MsgLog.MsgLog.AddMessage(String.Format("exception deleting file via FTP; Details: {0}",ex.Message));
            }
            finally 
            {
                if (null != response)
                    response.Close();
            }
    
            return ret;
        }

        //get a list of files from the FTP site
        public List<string> GetFileList() 
        {
            FtpWebResponse response = null;
            
            // Returned empty on any failure, so an empty result can mean either an empty directory
            // or an error.
            List<string> ret = new List<string>();

            try 
            {
                //create URI target
                string sURI = String.Format("{0}", m_sURL);

                //Create the web request using the target URI
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(sURI);
                // ListDirectory asks for names only, one per line, with no sizes or dates.
                request.Method = WebRequestMethods.Ftp.ListDirectory;

                //credentials
                request.Credentials = new NetworkCredential(m_sUserName, m_sPwd);

                if (m_bIsSecure) 
                {
                    request.EnableSsl = true;
                }

                response = (FtpWebResponse)request.GetResponse();
                MsgLog.MsgLog.AddMessage(String.Format("FTP status --  Details: Code={0}, Desc={1}", 
                    response.StatusCode, response.StatusDescription));

                // Each reply line becomes one list entry, read until ReadLine returns null at the
                // end of the stream.
                StreamReader listStream = new StreamReader(response.GetResponseStream());

                string line = listStream.ReadLine();
                while (line != null) 
                {
                    ret.Add(line);

                    line = listStream.ReadLine();
                }

            } 
            catch (Exception ex) 
            {
                MsgLog.MsgLog.AddMessage(String.Format("exception deleting file via FTP; Details: {0}",ex.Message));
            }
            finally 
            {
                if (null != response)
                    response.Close();
            }

            return ret;
        }


    }
}
