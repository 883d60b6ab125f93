/*
 * Saves an advert whose image is written from an embedded string, then checks that the banner
 * rotation, started before any adverts load, lists it, downloads it to the temporary advert folder
 * and shows at least one. A second test sends a connection test and expects the reply "1". Both
 * tests log in first, and both block on Live.Wait until a callback calls done.
 */
using System;
using System.IO;
using System.Linq;
using mitedex;
using Xunit;

namespace Tests
{
    // The advert banner and the connection status, as Main joins them.
    public class AdvertTests
    {
        [Fact]
        public void SavedAdvertIsListedDownloadedAndRotated()
        {
            Live.LogIn();
            string image = Path.Combine(Path.GetTempPath(), "banner" + Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(image, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
            Advertisement saveadvert = new Advertisement(null, "Banner", "Details");
            bool saved = false;
            saveadvert.RequestCompleted += (s, e) => saved = true;
            saveadvert.Save(image);
            // Nothing waits between Save and this check, so the test needs RequestCompleted to be
            // raised before Save returns.
            Assert.True(saved);
            Assert.True(1 == saveadvert.Result.RowsInserted, saveadvert.Result.OperationState);

            // The rotation starts before the adverts arrive, as gridBack_Loaded does, and still
            // shows one once they have loaded and downloaded.
            int shown = 0;
            AdvertDelegate next = () => shown++;
            AdvertManager.LoadNextAdvert += next;
            AdvertManager.StartPresentation(1);
            try
            {
                Live.Wait(done =>
                {
                    // Adverts stored by earlier tests may be listed too, so only the saved
                    // advert's download ends the wait.
                    AdvertManager.AdvertDownloaded += a => { if (a.AdvertisementID == saveadvert.AdvertisementID) done(); };
                    AdvertManager.RequestCompleted += (s, e) =>
                    {
                        foreach (Advertisement a in AdvertManager.Advertisements)
                        {
                            // The handlers are attached before Download starts, so a download that
                            // finishes quickly still gets registered.
                            a.DownloadCompleted += (d, f) => AdvertManager.RegisterDownloaded((Advertisement)d);
                            a.DownloadProgress += (d, f) => { };
                            a.Download();
                        }
                    };
                    AdvertManager.getAdvertisements();
                });
                Advertisement listed = AdvertManager.Advertisements.Single(a => a.AdvertisementID == saveadvert.AdvertisementID);
                Assert.Equal(1UL, listed.Width);
                Assert.True(File.Exists(Path.Combine(new DataConnection().temporaryadvert, listed.AdvertisementID + "_" + listed.Filename + listed.Extension)));
                // Polls at most 30 times, 200 ms apart, so for about 6 s, and stops as soon as an
                // advert has been shown.
                for (int i = 0; i < 30 && shown == 0; i++) System.Threading.Thread.Sleep(200);
                Assert.True(shown > 0);
            }
            finally
            {
                // AdvertManager's events are static, so the rotation is stopped and the handler
                // detached even when an assert fails; otherwise later tests would still increment
                // this counter.
                AdvertManager.StopPresentation();
                AdvertManager.LoadNextAdvert -= next;
            }
        }

        [Fact]
        public void ConnectionTestRepliesOnline()
        {
            Live.LogIn();
            string reply = null;
            Live.Wait(done =>
            {
                DataConnection connectiontest = new DataConnection();
                connectiontest.UploadStringCompleted += (s, e) => { reply = e.Result; done(); };
                connectiontest.RequestConnectionTest();
            });
            Assert.Equal("1", reply);
        }
    }
}
