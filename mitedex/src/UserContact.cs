/*
 * Holds one user's identity, access level and employer IDs, and fetches an address book made of
 * such contacts. The five-argument constructor parses a comma-separated employer string into
 * EmployerList. Select asks a new DataConnection for the address book. The completion handler
 * parses the reply into AddressBook only when there is no error or cancellation, and raises
 * RequestCompleted in every case.
 */
using System;
using System.Net;
using System.Text;
using System.Collections.Generic;

namespace mitedex
{
    public class UserContact
    {
        private ulong? userid = null;
        private string username;
        private string fullname;
        private int? level = null; //0,1=user; 2=groupadmin; 3=systemadmin;
        /// <summary>
        /// Stays null for contacts made with the parameterless constructor; the parsing constructor
        /// sets an array here, which may be empty.
        /// </summary>
        private ulong?[] employerlist = null;
        private List<UserContact> addressbook = new List<UserContact>();

        private DataConnection dataconnection = null;

        public UserContact()
        { }

        /// <summary>
        /// EmployerLink must not be null, because foreach over a null string throws. Digits are
        /// gathered until a comma, and every other character is skipped. Each gathered run that
        /// parses to a nonzero value is kept in order, duplicates included. Example: "12, 0,x7,,3"
        /// gives 12, 7, 3.
        /// </summary>
        public UserContact(ulong? UserID, string Username, string Fullname, int? Level, string EmployerLink)
        {
            this.userid = UserID;
            this.username = Username;
            this.fullname = Fullname;
            this.level = Level;

            StringBuilder workstring = new StringBuilder();
            List<ulong?> templist = new List<ulong?>();
            ulong id=0;

            foreach (char ch in EmployerLink)
            {
                switch (ch)
                {
                    case ',':
                        // TryParse sets id to 0 on failure, so this zero check also drops empty
                        // runs and runs too long for ulong.
                        ulong.TryParse(workstring.ToString(), out id);
                        if (id != 0)
                        {
                            templist.Add(id);
                        }
                        id = 0;
                        workstring.Clear();
                        break;
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        workstring.Append(ch);
                        break;
                }
            }

            // Flushes the last run, which has no trailing comma.
            ulong.TryParse(workstring.ToString(), out id);
            if (id != 0)
            {
                templist.Add(id);
            }
            id = 0;
            workstring.Clear();

            this.employerlist = templist.ToArray();
        }

        public ulong? UserID
        {
            get
            {
                return this.userid;
            }
        }

        public string Username
        {
            get
            {
                return this.username;
            }
        }

        public string Fullname
        {
            get
            {
                return this.fullname;
            }
        }

        /// <summary>
        /// Returns a label, not the number. 2 and 3 map to the administrator names; null, 0, 1 and
        /// any other value give "User".
        /// </summary>
        public string Level
        {
            get
            {
                string lvl = "User";

                switch (this.level)
                {
                    case 2:
                            lvl = "Group Administrator";
                            break;
                    case 3:
                            lvl = "System Administrator";
                            break;
                }

                return lvl;
            }
        }

        public ulong?[] EmployerList
        {
            get
            {
                return this.employerlist;
            }
        }

        public List<UserContact> AddressBook
        {
            get
            {
                return this.addressbook;
            }
        }

        private UploadStringCompletedEventHandler requestcompleted;

        public event UploadStringCompletedEventHandler RequestCompleted
        {
            add
            {
                UploadStringCompletedEventHandler previous;
                UploadStringCompletedEventHandler current = this.requestcompleted;
                do
                {
                    previous = current;
                    UploadStringCompletedEventHandler combined = (UploadStringCompletedEventHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.requestcompleted, combined, previous);
                } while (current != previous);
            }

            remove
            {
                UploadStringCompletedEventHandler previous;
                UploadStringCompletedEventHandler current = this.requestcompleted;
                do
                {
                    previous = current;
                    UploadStringCompletedEventHandler combined = (UploadStringCompletedEventHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.requestcompleted, combined, previous);
                } while (current != previous);
            }
        }

        /// <summary>
        /// Each call creates a new connection; its reply goes to
        /// dataconnection_UploadStringCompleted.
        /// </summary>
        public void Select()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(this.dataconnection_UploadStringCompleted);
            this.dataconnection.RequestAddressBook();
        }

        /// <summary>
        /// On error or cancellation AddressBook keeps its previous list. RequestCompleted is raised
        /// with a null sender and null args either way, so handlers get no error details from the
        /// event.
        /// </summary>
        private void dataconnection_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
                this.addressbook = Converter.ParseToUserContact(e.Result);

            //fire off a completed event here:
            if (this.requestcompleted != null) this.requestcompleted(null, null);
        }
    }
}
