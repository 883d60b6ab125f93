/*
 * Keeps a static, application-wide index of user-to-notification links. Each link is stored by its
 * LinkID and mirrored in two lookups, one from users to notification IDs and one from
 * notifications to user IDs. Add fills all three together and Clear empties all three, which keeps
 * them consistent; no single link can be removed. getRecievers reads the notification lookup to
 * collect contacts from NotificationManager's address book.
 */
using System.Collections.Generic;

namespace mitedex
{
    public static class UserNotificationLibrary
    {
        static Dictionary<ulong, UserNotificationLink> library = new Dictionary<ulong, UserNotificationLink>();
        static Dictionary<ulong, List<ulong>> useridlookup = new Dictionary<ulong, List<ulong>>();
        static Dictionary<ulong, List<ulong>> notificationlookup = new Dictionary<ulong, List<ulong>>();

        public static int Count { get { return library.Count; } }

        public static bool Add(UserNotificationLink Link)
        {
            ulong linkid = Link.LinkID.Value;
            ulong userid = Link.UserID.Value;
            ulong notificationid = Link.NotificationID.Value;

            // Zero in any ID rejects the link; a null ID instead makes Value throw above, before
            // this check.
            if (linkid == 0 || userid == 0 || notificationid == 0)
            {
                return false;
            }
            // A repeated LinkID is ignored and returns false, but links with different LinkIDs and
            // the same user and notification are both kept, so that pair appears twice in each
            // lookup.
            if (!library.ContainsKey(Link.LinkID.Value))
            {
                library.Add(linkid, Link);
                
                if (useridlookup.ContainsKey(userid))
                {
                    useridlookup[userid].Add(notificationid);
                }
                else
                {
                    List<ulong> lookup = new List<ulong>();
                    lookup.Add(notificationid);
                    useridlookup.Add(userid, lookup);
                }

                if (notificationlookup.ContainsKey(notificationid))
                {

                    notificationlookup[notificationid].Add(userid);
                }
                else
                {
                    List<ulong> lookup = new List<ulong>();
                    lookup.Add(userid);
                    notificationlookup.Add(notificationid, lookup);
                }

                return true;
            }
            return false;
        }
        /// <summary>
        /// Forgets every link, when the user logs out.
        /// </summary>
        public static void Clear()
        {
            library.Clear();
            useridlookup.Clear();
            notificationlookup.Clear();
        }
        public static List<UserContact> getRecievers(ulong NotificationID)
        {
            List<UserContact> recievers = new List<UserContact>();
            if (notificationlookup.ContainsKey(NotificationID))
            {
                // A user listed twice for this notification is added twice, and an unknown
                // notification gives an empty list.
                foreach (ulong userid in notificationlookup[NotificationID])
                {
                    recievers.Add(NotificationManager.AddressBook[userid]);
                }
            }
            return recievers;
        }
    }
}
