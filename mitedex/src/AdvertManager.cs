/*
 * Keeps one shared, static list of advertisements fetched through an Advertisement request and
 * runs a background slideshow over it. getAdvertisements replaces the Advertisement instance,
 * hooks its completion and starts Select; the handler rebuilds the list in shuffled order along
 * with an ID-to-downloaded map, then raises RequestCompleted. StartPresentation runs a
 * once-per-second loop on a background thread, and the Pause, Resume and Stop methods only change
 * the flags and counter that this loop reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

namespace mitedex
{
    public static class AdvertManager
    {
        #region Fields

        private static Advertisement advertisement = new Advertisement();
        private static List<Advertisement> advertisements = new List<Advertisement>();
        /// <summary>
        /// Keyed by advertisement ID. Each ID from the latest fetch starts false, and
        /// RegisterDownloaded sets it to true.
        /// </summary>
        private static Dictionary<ulong, bool> downloadedads = new Dictionary<ulong, bool>();

        private static bool timeractive = false;
        private static bool timerpause = false;
        private static int interval = 0;
        private static int progress = 0;
        private static Thread timerthread;

        #endregion

        #region Events

        public static event AdvertDelegate LoadNextAdvert;
        public static event AdvertRegisterDelegate AdvertDownloaded;

        #endregion

        #region Properties

        public static List<Advertisement> Advertisements
        {
            get { return advertisements; }
        }

        public static Dictionary<ulong, bool> DownloadedAdvertisements
        {
            get { return downloadedads; }
        }

        #endregion

        #region HTTP Events

        public static event UploadStringCompletedEventHandler RequestCompleted;

        #endregion

        #region Methods

        /// <summary>
        /// IDs missing from the map are ignored, so only advertisements from the latest fetch can
        /// raise AdvertDownloaded.
        /// </summary>
        public static void RegisterDownloaded(Advertisement Advertisement)
        {
            if (downloadedads.ContainsKey(Advertisement.AdvertisementID.Value))
            {
                downloadedads[Advertisement.AdvertisementID.Value] = true;

                AdvertDownloaded(Advertisement);
            }
        }

        public static void getAdvertisements()
        {
            Initialize();

            advertisement.Select();
        }


        #region Timer

        /// <summary>
        /// The counter is not reset here. With Interval 5 and the counter at 0, five ticks bring it
        /// to 5 and the sixth raises LoadNextAdvert; after that an advert follows every 5 ticks.
        /// </summary>
        public static void StartPresentation(int Interval)
        {
            interval = Interval;

            timeractive = true;

            timerthread = new Thread(presentationAnimation);
            timerthread.IsBackground = true;

            timerthread.Start();
        }

        public static void PausePresentation()
        {
            timerpause = true;
        }

        public static void ResumePresentation(int AtTimeInterval)
        {            
            // Clamped to the interval: with an interval of 10, a request of 15 becomes 10, and the
            // next unpaused tick raises LoadNextAdvert at once.
            progress = (AtTimeInterval <= interval) ? AtTimeInterval : interval;

            timerpause = false;
        }

        public static void StopPresentation()
        {
            // The thread ends only after its current one-second sleep, when it checks the flag
            // again.
            timeractive = false;
        }
        #endregion
        #endregion


        private static void Initialize()
        {
            advertisement = new Advertisement();

            advertisement.RequestCompleted
                += advertisement_RequestCompleted;
        }

        static void advertisement_RequestCompleted(object sender,
            UploadStringCompletedEventArgs e)
        {
            // Fresh collections are assigned instead of clearing the old ones, so references taken
            // earlier through the properties keep the previous results.
            advertisements = new List<Advertisement>();
            downloadedads = new Dictionary<ulong, bool>();

            foreach (Advertisement ad in advertisement.Advertisements.AsRandom())
            {
                advertisements.Add(ad);
                
                // Dictionary.Add throws if two advertisements share an ID, and Value throws on a
                // null ID.
                downloadedads.Add(ad.AdvertisementID.Value,
                    false);
            }

            if (RequestCompleted != null) RequestCompleted(null, null);
        }

        private static void presentationAnimation()
        {
            // Until the adverts have loaded, the loop waits without counting.
            while (timeractive)
            {
                if (!timerpause && 0 < advertisements.Count)
                {
                    // An interval of 0 or less makes this true on every tick, so an advert loads
                    // once per second.
                    if (interval <= progress)
                    {
                        progress = 0;

                        LoadNextAdvert();
                    }
                    
                    progress++;
                }

                Thread.Sleep(1000);
            }
        }
    }
}
