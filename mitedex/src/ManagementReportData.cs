/*
 * Gathers one employee's disciplinary records into rows of text for a management report. A get
 * method builds four request objects for the employee (contraventions, repudiations, enquiries,
 * suspensions), subscribes a handler to each and starts all four with Select. Each handler copies
 * its results into a dictionary keyed by record ID and marks its own slot in completed. Whichever
 * handler finishes last fills Data through populateData and raises RequestComplete. Rows are built
 * from contraventions and enquiries, and each enquiry is traced back to a contravention where
 * possible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace mitedex
{
    public class ManagementReportData
    {
        /// <summary>
        /// The EmployeeID of this employee filters every request; the second constructor sets it.
        /// </summary>
        private Employee employee = new Employee();

        /// <summary>
        /// Replaced on each get call; the handlers read results from these fields, so they see the
        /// objects most recently started.
        /// </summary>
        private Contravention getcontravention = new Contravention();
        private Repudiation getrepudiation = new Repudiation();
        private TerminationOfService gettermination = new TerminationOfService();
        private Enquiry getenquiry = new Enquiry();
        private Suspension getsuspension = new Suspension();
        private PrecautionarySuspension getprecautionary = new PrecautionarySuspension();

        /// <summary>
        /// Each handler rebuilds its dictionary from scratch, so a later fetch replaces earlier
        /// results instead of merging with them.
        /// </summary>
        private Dictionary<ulong, Contravention> contraventions = new Dictionary<ulong, Contravention>();
        private Dictionary<ulong, Repudiation> repudiations = new Dictionary<ulong, Repudiation>();
        private Dictionary<ulong, Enquiry> enquiries = new Dictionary<ulong, Enquiry>();
        private Dictionary<ulong, Suspension> suspensions = new Dictionary<ulong, Suspension>();
        private Dictionary<ulong, TerminationOfService> terminations = new Dictionary<ulong, TerminationOfService>();
        private Dictionary<ulong, PrecautionarySuspension> precautionarysuspenions = new Dictionary<ulong, PrecautionarySuspension>();

        private Dictionary<ulong, Dictionary<ulong, Contravention>> employeecontraventions = new Dictionary<ulong, Dictionary<ulong, Contravention>>();
        private Dictionary<ulong, Dictionary<ulong, Repudiation>> employeerepudiations = new Dictionary<ulong, Dictionary<ulong, Repudiation>>();
        private Dictionary<ulong, Dictionary<ulong, Enquiry>> employeeenquiries = new Dictionary<ulong, Dictionary<ulong, Enquiry>>();

        private Dictionary<ulong, Dictionary<ulong, Suspension>> employeesuspension = new Dictionary<ulong, Dictionary<ulong, Suspension>>();

        /// <summary>
        /// One flag per request: 0 suspensions, 1 enquiries, 2 repudiations, 3 contraventions. Each
        /// get call resets all four to false.
        /// </summary>
        private bool[] completed = new bool[4];

        /// <summary>
        /// populateData assigns a new list, so a caller that keeps the old reference keeps the old
        /// rows.
        /// </summary>
        public List<List<string>> Data { get { return data; } }
        private List<List<string>> data = new List<List<string>>();

        public ManagementReportData() { }

        public ManagementReportData(Employee Employee)
        {
            employee = Employee;
        }

        /// <summary>
        /// Raised with this and null arguments after all four requests have finished, just after
        /// Data is rebuilt.
        /// </summary>
        public event RequestCompleteDelegate RequestComplete;

        /// <summary>
        /// Only the contravention and enquiry requests take StartDate and EndDate; repudiations and
        /// suspensions are requested for the employee without a range.
        /// </summary>
        public void getCertificateOfEmploymentData(string StartDate, string EndDate)
        {
            completed = new bool[4];
            getcontravention = new Contravention(null, employee.EmployeeID, null, null, null, null, null, null, null, null, "", StartDate, EndDate);
            getrepudiation = new Repudiation(null, employee.EmployeeID);
            getenquiry = new Enquiry(null, employee.EmployeeID, null, null, 0, "", "", 0, "", "", "", "", "", "", 0, "", "", "", "", "", 0, StartDate, EndDate);
            getsuspension = new Suspension(null, employee.EmployeeID);

            // Each handler is subscribed before Select, because the report only completes once
            // every handler has run.
            getcontravention.RequestCompleted += new UploadStringCompletedEventHandler(getcontravention_RequestCompleted);
            getrepudiation.RequestCompleted += new UploadStringCompletedEventHandler(getrepudiation_RequestCompleted);
            getenquiry.RequestCompleted += new UploadStringCompletedEventHandler(getenquiry_RequestCompleted);
            getsuspension.RequestCompleted += new UploadStringCompletedEventHandler(getsuspension_RequestCompleted);

            // The four requests run independently and may finish in any order; checkComplete does
            // not depend on which one finishes last.
            getcontravention.Select();
            getrepudiation.Select();
            getenquiry.Select();
            getsuspension.Select();
        }

        /// <summary>
        /// Same flow as the ranged overload, but without dates, so all of the employee's records
        /// are requested.
        /// </summary>
        public void getCertificateOfEmploymentData()
        {
            completed = new bool[4];
            getcontravention = new Contravention(null, employee.EmployeeID);
            getrepudiation = new Repudiation(null, employee.EmployeeID);
            getenquiry = new Enquiry(null, employee.EmployeeID);
            getsuspension = new Suspension(null, employee.EmployeeID);

            getcontravention.RequestCompleted += new UploadStringCompletedEventHandler(getcontravention_RequestCompleted);
            getrepudiation.RequestCompleted += new UploadStringCompletedEventHandler(getrepudiation_RequestCompleted);
            getenquiry.RequestCompleted += new UploadStringCompletedEventHandler(getenquiry_RequestCompleted);
            getsuspension.RequestCompleted += new UploadStringCompletedEventHandler(getsuspension_RequestCompleted);

            getcontravention.Select();
            getrepudiation.Select();
            getenquiry.Select();
            getsuspension.Select();
        }

        /// <summary>
        /// The history holds all of the employee's records, as the certificate without a range.
        /// </summary>
        public void getDisciplinaryHistoryData()
        {
            getCertificateOfEmploymentData();
        }

        /// <summary>
        /// If two records share a SuspendID, the first one is kept. A null SuspendID makes .Value
        /// throw InvalidOperationException.
        /// </summary>
        private void getsuspension_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            suspensions = new Dictionary<ulong, Suspension>();

            foreach (Suspension suspension in getsuspension.Suspensions)
            {
                ulong SuspendID = suspension.SuspendID.Value;

                if (!suspensions.ContainsKey(SuspendID))
                {
                    suspensions.Add(SuspendID, suspension);
                }
            }

            // The flag is set before checkComplete so that the handler that finishes last sees all
            // four flags true.
            completed[0] = true;
            checkComplete();
        }

        /// <summary>
        /// Same pattern as the suspension handler, keyed by EnquiryID, for slot 1.
        /// </summary>
        private void getenquiry_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            enquiries = new Dictionary<ulong, Enquiry>();

            foreach (Enquiry enquiry in getenquiry.Enquiries)
            {
                ulong EnquiryID = enquiry.EnquiryID.Value;

                if (!enquiries.ContainsKey(EnquiryID))
                {
                    enquiries.Add(EnquiryID, enquiry);
                }
            }

            completed[1] = true;
            checkComplete();
        }

        /// <summary>
        /// Same pattern, keyed by RepudiationID, for slot 2.
        /// </summary>
        private void getrepudiation_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            repudiations = new Dictionary<ulong, Repudiation>();

            foreach (Repudiation repudiation in getrepudiation.Repudiations)
            {
                ulong RepudiationID = repudiation.RepudiationID.Value;

                if (!repudiations.ContainsKey(RepudiationID))
                {
                    repudiations.Add(RepudiationID, repudiation);
                }
            }

            completed[2] = true;
            checkComplete();
        }

        /// <summary>
        /// Same pattern, keyed by ContraventionID, for slot 3; enquiry rows are later resolved
        /// against this dictionary.
        /// </summary>
        private void getcontravention_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            contraventions = new Dictionary<ulong, Contravention>();

            foreach (Contravention contravention in getcontravention.Contraventions)
            {
                ulong ContraventionID = contravention.ContraventionID.Value;

                if (!contraventions.ContainsKey(ContraventionID))
                {
                    contraventions.Add(ContraventionID, contravention);
                }
            }

            completed[3] = true;
            checkComplete();
        }

        /// <summary>
        /// Example: completions in the order suspension, enquiry, repudiation leave slot 3 false,
        /// so nothing happens; when contraventions arrive, all four are true and the report fires.
        /// </summary>
        private void checkComplete()
        {
            bool complete = true; 

            foreach (bool b in completed)
            {
                if (!b)
                {
                    complete = false;
                    break;
                }
            }

            if (complete) 
            {
                // If nothing is subscribed, populateData is skipped and Data keeps its previous
                // rows.
                if (RequestComplete != null)
                {
                    populateData();

                    RequestComplete(this, null);
                }
            }
        }

        /// <summary>
        /// A contravention row holds date, category, offence and status. An enquiry row holds date,
        /// up to two description columns and then either the outcome or the status.
        /// </summary>
        private void populateData()
        {
            data = new List<List<string>>();
            foreach (KeyValuePair<ulong, Contravention> contraventionpair in contraventions)
            {
                List<string> row = new List<string>();

                row.Add( contraventionpair.Value.ContraventionDate);
                // CategoryID is one-based, so ID 1 reads Categories[0]. OffenceID indexes Offences
                // unchanged.
                row.Add( ContraventionWizard.Categories[(int)contraventionpair.Value.CategoryID.Value - 1].Description );
                row.Add( ContraventionWizard.Offences[contraventionpair.Value.OffenceID.Value].Description );
                row.Add( contraventionpair.Value.ContraventionStatus );

                data.Add(row);
            }

            foreach (KeyValuePair<ulong, Enquiry> enquirypair in enquiries)
            {
                List<string> row = new List<string>();

                row.Add( enquirypair.Value.EnquiryDate );

                // Reference types other than these two add no description columns, which leaves
                // the row with only the date and the outcome or status.
                switch ((ReferenceType)enquirypair.Value.TypeReference)
                {
                    case ReferenceType.ContraventionReference:
                        // If the referenced contravention was not loaded, for example because it
                        // falls outside the date range, no columns are added here and the row gets
                        // no "Not Found" text.
                        if (contraventions.ContainsKey(enquirypair.Value.Reference.Value))
                        {
                            row.Add(ContraventionWizard.Categories[(int)contraventions[enquirypair.Value.Reference.Value].CategoryID.Value - 1].Description);
                            row.Add(ContraventionWizard.Offences[contraventions[enquirypair.Value.Reference.Value].OffenceID.Value].Description);
                        }
                        break;
                    case ReferenceType.EnquiryReference:
                        Enquiry check = enquirypair.Value;

                        // Follows enquiry-to-enquiry links toward a contravention. Example:
                        // enquiry 5 refers to enquiry 3, and 3 refers to contravention 9; check
                        // moves from 5 to 3 and then stops, because 3's type is a contravention
                        // reference. The limit of 100 steps bounds a cycle such as 5 to 3 to 5.
                        for (int i = 0; i < 100 && check.TypeReference == (int)ReferenceType.EnquiryReference && enquiries.ContainsKey(check.Reference.Value); i++)
                        {
                            // The walk stops early if the referenced enquiry was not among those
                            // loaded.
                            check = enquiries[check.Reference.Value];
                        }

                        // A chain that ends on an enquiry that was not loaded, or that hits the
                        // 100-step limit inside a cycle, falls to the "Not Found" branch.
                        if (check.TypeReference == (int)ReferenceType.ContraventionReference)
                        {
                            // A contravention that is referenced but not loaded adds nothing,
                            // unlike the "Not Found" case below.
                            if (contraventions.ContainsKey(check.Reference.Value))
                            {
                                row.Add(ContraventionWizard.Categories[(int)contraventions[check.Reference.Value].CategoryID.Value - 1].Description);
                                row.Add(ContraventionWizard.Offences[contraventions[check.Reference.Value].OffenceID.Value].Description);
                            }
                        }
                        else
                        {
                            row.Add("Not Found");
                            row.Add("Not Found");
                        }
                        break;
                }

                // A null Outcome is not equal to String.Empty, so it is added as null instead of
                // falling back to the status.
                if (enquirypair.Value.Outcome != String.Empty)
                {
                    row.Add(enquirypair.Value.Outcome);
                }
                else
                {
                    row.Add(enquirypair.Value.EnquiryStatus);
                }

                data.Add(row);
            }
        }
    }
}
