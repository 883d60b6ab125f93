/*
 * Builds per-user temporary folder paths under the application data folder, decides whether a
 * server file should be fetched into a local copy, and empties those temporary folders. Which set
 * of four folder names is used depends on Server.SelectedServer when each path or the folder list
 * is read, so switching servers redirects every later call. ClearTemporaryFiles maps a
 * TemporaryFiles value to a folder index. DeleteTemporaryFiles then creates any missing folders
 * before deleting the files inside.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;

namespace mitedex {
    public static class FileManager {
        /// <summary>
        /// Every path here is roaming, then this folder, then one temporary folder name, joined
        /// with backslashes.
        /// </summary>
        private readonly static string rootfolder = "BeltaroDisciplinary";
        private readonly static string roaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).ToString();
        /// <summary>
        /// Both arrays share one index order: 0 image, 1 document, 2 advert, 3 setup. This differs
        /// from the TemporaryFiles enum order, so an enum value can't be used as an index directly.
        /// </summary>
        private readonly static string[] temporaryfiles = new string[] { "tempLogo", "tmpDocs", "tempAdvert", "tempSetup" };
        private readonly static string[] temporaryneasafiles = new string[] { "tempFENTELIOLogo", "tempFENTELIODocument", "tempFENTELIOAdvert", "tempFENTELIOSetup" };

        /// <summary>
        /// Evaluated on every read, so it reflects whichever server is selected at that moment.
        /// </summary>
        public static string[] tempFolders => Server.SelectedServer == BeltaroServer.FentelioServer ? temporaryneasafiles : temporaryfiles;

        /// <summary>
        /// With the non-Fentelio server selected this yields the application data folder plus
        /// BeltaroDisciplinary\tempLogo; the three properties below differ only in the array index.
        /// </summary>
        public static string TemporaryImageFolder => roaming + @"\" + rootfolder + @"\" + (Server.SelectedServer == BeltaroServer.FentelioServer ? FileManager.temporaryneasafiles[0] : FileManager.temporaryfiles[0]);
        public static string TemporaryDocumentFolder => roaming + @"\" + rootfolder + @"\" + (Server.SelectedServer == BeltaroServer.FentelioServer ? FileManager.temporaryneasafiles[1] : FileManager.temporaryfiles[1]);
        public static string TemporaryAdvertFolder => roaming + @"\" + rootfolder + @"\" + (Server.SelectedServer == BeltaroServer.FentelioServer ? FileManager.temporaryneasafiles[2] : FileManager.temporaryfiles[2]);
        public static string TemporarySetupFolder => roaming + @"\" + rootfolder + @"\" + (Server.SelectedServer == BeltaroServer.FentelioServer ? FileManager.temporaryneasafiles[3] : FileManager.temporaryfiles[3]);

        /// <summary>
        /// Only decides whether the server copy should be downloaded; nothing is copied. A missing
        /// server file gives false, and a missing local file gives true. With equal write times it
        /// returns true only when the sizes differ. Otherwise it returns true only when the local
        /// file is older: local written at 10:00 and server at 11:00 makes Compare negative and
        /// returns true, while the reverse returns false.
        /// </summary>
        public static bool DownloadFromServer(string LocalFile, string ServerFile) {
            if (File.Exists(ServerFile)) {
                if (File.Exists(LocalFile)) {
                    FileInfo localfile = new FileInfo(LocalFile);
                    FileInfo serverfile = new FileInfo(ServerFile);

                    Console.WriteLine("File Attributes: Server\n Creation Time: {0}\n Access Time: {1}\n Modified Time: {2}",serverfile.CreationTime, serverfile.LastAccessTime, serverfile.LastWriteTime);
                    Console.WriteLine("File Attributes: Cache\n Creation Time: {0}\n Access Time: {1}\n Modified Time: {2}",localfile.CreationTime, localfile.LastAccessTime, localfile.LastWriteTime);

                    if (localfile.LastWriteTime == serverfile.LastWriteTime) {
                        if (localfile.Length != serverfile.Length) {
                            return true; //Download if the files are the same time but different size.
                        } else {
                            return false; //Do nothing if the files are the same time and size.
                        }                        
                    } else {
                        if (DateTime.Compare(localfile.LastWriteTime,serverfile.LastWriteTime) < 0) {
                            return true;  //Download if the files are different and the local file is older.  
                        } else {
                            return false; //Do nothing if the files are different and the server file is older.                          
                        }
                    }
                } else {
                    Console.WriteLine("File does not exist. download.");
                    return true;  //Download if the file does not exist.                  
                }
            } else {
                return false; //Do nothing if the server file does not exist.
            }
        }

        /// <summary>
        /// With no argument, all four folders of the currently selected server are cleared; the
        /// other server's folders are left alone.
        /// </summary>
        public static void ClearTemporaryFiles(TemporaryFiles TemporaryFiles = TemporaryFiles.All) {
            switch (TemporaryFiles) {
                case TemporaryFiles.Image:
                    DeleteTemporaryFiles(0);
                    break;
                case TemporaryFiles.Advert:
                    DeleteTemporaryFiles(2);
                    break;
                case TemporaryFiles.Document:
                    DeleteTemporaryFiles(1);
                    break;
                case TemporaryFiles.Setup:
                    DeleteTemporaryFiles(3);
                    break;
                case TemporaryFiles.All:
                    for (int index = 0;index < 4;index++) {
                        DeleteTemporaryFiles(index);
                    }
                    break;
            }
        }

        /// <summary>
        /// Accepts only 0 to 3, because any other index fails when tempFolders is indexed. The
        /// folder chain is created first so GetFiles never runs on a missing directory. Only files
        /// directly inside the folder are removed, and subfolders stay.
        /// </summary>
        private static void DeleteTemporaryFiles(int index) {

            if (!Directory.Exists(roaming)) { Directory.CreateDirectory(roaming); }
            if (!Directory.Exists(roaming + @"\" + rootfolder)) { Directory.CreateDirectory(roaming + @"\" + rootfolder); }
            if (!Directory.Exists(roaming + @"\" + rootfolder + @"\" + FileManager.tempFolders[index])) { Directory.CreateDirectory(roaming + @"\" + rootfolder + @"\" + FileManager.tempFolders[index]); }
            if (index == 1) {
                string indexhtml = roaming + @"\" + rootfolder + @"\" + FileManager.tempFolders[index] + @"\index.html";
                // Dispose closes the stream that File.Create returns, so the new empty file isn't
                // left open.
                if (!File.Exists(indexhtml)) { File.Create(indexhtml, 10).Dispose(); };
                DirectoryInfo tempfiles = new DirectoryInfo(roaming + @"\" + rootfolder + @"\" + FileManager.tempFolders[index]);
                // index.html is skipped so the document folder still holds it after clearing.
                foreach (var file in tempfiles.GetFiles()) {
                    if (file.Name != "index.html") {
                        // A file that can't be deleted is logged and skipped, so one locked file
                        // doesn't stop the rest of the folder from being cleared.
                        try {
                            Console.WriteLine("Deleting {0}... ", file.Name);
                            file.Delete();
                        } catch (Exception ex) {
                            Console.WriteLine("Cannot Delete {0} File is in use by another program. {1} ", file.Name, ex.Message);
                        }
                    }
                }
            } else {
                DirectoryInfo tempfiles = new DirectoryInfo(roaming + @"\" + rootfolder + @"\" + FileManager.tempFolders[index]);
                foreach (var file in tempfiles.GetFiles()) {
                    try {
                        Console.WriteLine("Deleting {0}... ", file.Name);
                        file.Delete();
                    } catch (Exception ex) {
                        Console.WriteLine("Cannot Delete {0} File is in use by another program. {1} ", file.Name, ex.Message);
                    }
                }
            }
        }

        public enum TemporaryFiles {
            Image,
            Advert,
            Document,
            Setup,
            All
        };

    }

}
