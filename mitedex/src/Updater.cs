/*
 * Describes one available setup package: it looks the package up through a DataConnection,
 * downloads it into a local setup folder and can launch it. Select fills this object from the
 * reply when exactly one package comes back. Download then uses FilePath as the source and a file
 * name built from the Version parts as the local target, and InstallUpdate starts that same file.
 * Lookup completion is forwarded through RequestCompleted, and download outcome and progress
 * through DownloadCompleted and DownloadProgress.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Net;
using System.Security.Cryptography;
using System.IO;
using System.Windows;

namespace mitedex
{
    public class Updater
    {
        private uint? updateid = null;
        private Version version = new Version();
        private string filepath = "";
        private string status = "";
        private string changes = "";
        private DataConnection dataconnection = new DataConnection();
        /// <summary>
        /// Holds the most recently parsed lookup reply, and keeps its previous contents when a
        /// lookup fails.
        /// </summary>
        private List<Updater> updaters = new List<Updater>();

        public uint? UpdateID
        {
            get { return updateid; }
        }
        public Version Version
        {
            get { return version; }
        }
        public string FilePath
        {
            get { return filepath; }
        }
        public string Changes
        {
            get { return changes; }
        }

        public Updater()
        { }

        public Updater(uint? UpdateID)
        {
            updateid = UpdateID;
        }
        
        /// <summary>
        /// The constructors set a prefix of UpdateID, Version, FilePath and Changes, passing the
        /// version string straight to the Version constructor.
        /// </summary>
        public Updater(uint? UpdateID, string Version)
        {
            updateid = UpdateID;
            version = new Version(Version);
        }
        public Updater(uint? UpdateID, string Version, string FilePath)
        {
            updateid = UpdateID;
            version = new Version(Version);
            filepath = FilePath;
        }
        public Updater(uint? UpdateID, string Version, string FilePath, string Changes)
        {
            updateid = UpdateID;
            version = new Version(Version);
            filepath = FilePath;
            changes = Changes;
        }

        public void Select()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectUpdateCompleted);
            dataconnection.RequestUpdaters(this);
        }
        /// <summary>
        /// e.Result is read only on success. The copy runs whenever the list holds exactly one
        /// entry, including a list left from an earlier lookup when this one failed. With zero or
        /// several entries this object stays unchanged. Changes is not copied, so it keeps whatever
        /// the constructor set.
        /// </summary>
        private void SelectUpdateCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
                updaters = Converter.ParseToUpdater(e.Result);
            if (updaters.Count == 1)
            {
                updateid = updaters[0].UpdateID;
                version = updaters[0].Version;
                filepath = updaters[0].FilePath;
            }
            if (RequestCompleted != null) RequestCompleted(sender, e);
        }

        public event UploadStringCompletedEventHandler RequestCompleted;
        public event AsyncCompletedEventHandler DownloadCompleted;
        public event DownloadProgressChangedEventHandler DownloadProgress;
        
        /// <summary>
        /// Saves into dataconnection.temporary_setup and creates that folder first if needed. For
        /// version parts 1, 2, 0 and 3 the target file is setup_1_2_0_3.exe. If that file exists
        /// and Overwrite is false, nothing is requested and neither download event fires.
        /// </summary>
        public void Download(bool Overwrite = false)
        {
            dataconnection = new DataConnection();
            dataconnection.DownloadProgressChanged += new DownloadProgressChangedEventHandler(dataconnection_DownloadProgressChanged);
            dataconnection.DownloadCompleted += new AsyncCompletedEventHandler(dataconnection_DownloadCompleted);
            if (!Directory.Exists(dataconnection.temporary_setup))
            {
                System.IO.Directory.CreateDirectory(dataconnection.temporary_setup);
            }
            string file_name = Path.Combine(dataconnection.temporary_setup, "setup_" + this.Version.PublishVersion + "_" + version.SetupVersion + "_" + version.AlphaVersion + "_" + version.BetaVersion + ".exe");
            if (!File.Exists(file_name))
            {
                try
                {
                    dataconnection.DownloadUpdate(FilePath, file_name);
                    System.Console.WriteLine("Download Path: {0}", file_name);
                }
                catch (Exception ex)
                {
                    // Exceptions thrown while starting the download are only written to the
                    // console; no event is raised for them.
                    System.Console.WriteLine(ex.Message);
                }
            }
            else
            {
                if (Overwrite)
                {
                    try
                    {
                        dataconnection.DownloadUpdate(FilePath, file_name);
                        System.Console.WriteLine("Download Path: {0}", file_name);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex.Message);
                    }
                }
            }
        }
        /// <summary>
        /// Records a short outcome text, checking cancellation before error, then forwards the
        /// original event arguments unchanged.
        /// </summary>
        private void dataconnection_DownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                status = "Operation Cancelled";
            }
            else if(e.Error!=null)
            {
                    status = e.Error.Message;
            }
            else
            {
                status = "file downloaded successfully";
            }
            if (DownloadCompleted != null) DownloadCompleted(sender, e);
        }
        private void dataconnection_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (DownloadProgress != null)
                DownloadProgress(sender, e);
        }

        /// <summary>
        /// Builds the same file name as Download, and the two must stay in step or a different file
        /// is launched. It starts the file directly, so call it only after DownloadCompleted
        /// reports success.
        /// </summary>
        public void InstallUpdate()
        {
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = System.IO.Path.Combine(dataconnection.temporary_setup, "setup_" + this.Version.PublishVersion + "_" + this.Version.SetupVersion + "_" + this.Version.AlphaVersion + "_" + this.Version.BetaVersion + ".exe");
            proc.Start();
        }

        /// <summary>
        /// Writes four fields between Converter.Start and Converter.End: UpdateID (empty when
        /// null), Version through its own ToString, FilePath and Changes.
        /// </summary>
        public override string ToString()
        {
            StringBuilder csvline = new StringBuilder();
            csvline.Append(Converter.Start);
            csvline.Append(UpdateID);
            csvline.Append(Converter.Delimiter);
            csvline.Append(Version);
            csvline.Append(Converter.Delimiter);
            csvline.Append(FilePath);
            csvline.Append(Converter.Delimiter);
            csvline.Append(Changes);
            csvline.Append(Converter.End);
            return csvline.ToString();
        }
    }
}
