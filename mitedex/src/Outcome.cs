using System;
using System.Net;
using System.Collections.Generic;
using System.Text;

namespace mitedex
{
	/// <summary>
	/// One instance serves as a record and also as the query or command sent to the remote service.
	/// Replies arrive asynchronously and are stored back on the instance that made the call.
	/// </summary>
	public class Outcome
	{
		private ulong? outcomeid = null;
		public ulong? OutcomeID
		{
			get { return outcomeid; }
			set { outcomeid = value; }
		}

		private ulong? enquiryid = null;
		public ulong? EnquiryID
		{
			get { return enquiryid; }
			set { enquiryid = value; }
		}

		private String mitigatingfdate = null;
		public String MitigatingFactorsDate
		{
			get { return mitigatingfdate; }
			set { mitigatingfdate = value; }
		}

		private String mitigatingftime = null;
		public String MitigatingFactorsTime
		{
			get { return mitigatingftime; }
			set { mitigatingftime = value; }
		}

		private String mitigatingfplace = null;
		public String MitigatingFactorsPlace 
		{
			get { return mitigatingfplace; }
			set { mitigatingfplace = value; }
		}

		private String ineffectfrom = null;
		public String InEffectFrom
		{
			get { return ineffectfrom; }
			set { ineffectfrom = value; }
		}

		private String lastworkingday = null;
		public String LastWorkingDay
		{
			get { return lastworkingday; }
			set { lastworkingday = value; }
		}

		private String hrmanager = null;
		public String HumanResourceManager
		{
			get { return hrmanager; }
			set { hrmanager = value; }
		}

        private ulong? employerid = null;
        public ulong? EmployerID
        {
            get { return employerid; }
            set { employerid = value; }
        }

        private ulong? employeeid = null;
        public ulong? EmployeeID
        {
            get { return employeeid; }
            set { employeeid = value; }
        }

		private DataConnection dataconnection;

		private OperationResult operationresult = new OperationResult();

		/// <summary>
		/// Each save or delete reply replaces this value, and so does any failed request. A
		/// successful Select leaves the previous value in place, so a listener may see a stale
		/// result.
		/// </summary>
		public OperationResult Result{ get { return operationresult; } }

		private List<Outcome> outcomes = new List<Outcome>();

		/// <summary>
		/// Only a successful Select fills this, by swapping in a new list. Anyone still holding the
		/// old list keeps the old contents.
		/// </summary>
		public List<Outcome> Outcomes { get { return outcomes; } }

		//define outgoing event
		private UploadStringCompletedEventHandler RequestCompletedHandler;

		//manage the encapsulated event
		public event UploadStringCompletedEventHandler RequestCompleted
		{
			add{ RequestCompletedHandler += value; }

			remove{ RequestCompletedHandler -= value; }
		}
        
		/// <summary>
		/// Initializes a new instance of the <see cref="mitedex.Outcome"/> class.
		/// </summary>
		public Outcome ()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="mitedex.Outcome"/> class.
		/// </summary>
		/// <param name="OutcomeID">oucome identity number</param>
		public Outcome (ulong? OutcomeID)
		{
			this.outcomeid = OutcomeID;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="mitedex.Outcome"/> class.
		/// </summary>
		/// <param name="OutcomeID">oucome identity number</param>
		/// <param name="EnquiryID">Enquiry identity number</param>
		public Outcome (ulong? OutcomeID, ulong? EnquiryID)
		{
			// Some constructors assign backing fields and others assign properties. The setters
			// are plain, so either way has the same effect.
			this.OutcomeID = OutcomeID;
			this.EnquiryID = EnquiryID;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="mitedex.Outcome"/> class.
		/// </summary>
		/// <param name="OutcomeID">outcome identity number</param>
		/// <param name="EnquiryID">enquiry identity number</param>
		/// <param name="MitigatingFactorsDate">mitigating factors date</param>
		public Outcome (ulong? OutcomeID, ulong? EnquiryID, String MitigatingFactorsDate)
		{
			this.outcomeid = OutcomeID;
			this.EnquiryID = EnquiryID;
			this.mitigatingfdate = MitigatingFactorsDate;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="mitedex.Outcome"/> class.
		/// </summary>
		/// <param name="OutcomeID">outcome identity number</param>
		/// <param name="EnquiryID">enquiry identity number</param>
		/// <param name="MitigatingFactorsDate">mitigating factors date</param>
		/// <param name="MitigatingFactorsTime">mitigating factors time</param>
		public Outcome (ulong? OutcomeID, ulong? EnquiryID, String MitigatingFactorsDate, String MitigatingFactorsTime)
		{
			this.OutcomeID = OutcomeID;
			this.EnquiryID = EnquiryID;
			this.MitigatingFactorsDate = MitigatingFactorsDate;
			this.mitigatingftime = MitigatingFactorsTime;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="mitedex.Outcome"/> class.
		/// </summary>
		/// <param name="OutcomeID">outcome identity number</param>
		/// <param name="EnquiryID">enquiry identity number</param>
		/// <param name="MitigatingFactorsDate">mitigating factors date</param>
		/// <param name="MitigatingFactorsTime">mitigating factors time</param>
		/// <param name="MitigatingFactorsPlace">mitigating factors place</param>
		public Outcome (ulong? OutcomeID, ulong? EnquiryID, String MitigatingFactorsDate, String MitigatingFactorsTime, String MitigatingFactorsPlace)
		{
			this.OutcomeID = OutcomeID;
			this.EnquiryID = EnquiryID;
			this.MitigatingFactorsDate = MitigatingFactorsDate;
			this.MitigatingFactorsTime = MitigatingFactorsTime;
			this.mitigatingfplace = MitigatingFactorsPlace;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="mitedex.Outcome"/> class.
		/// </summary>
		/// <param name="OutcomeID">outcome identity number</param>
		/// <param name="EnquiryID">enquiry identity number</param>
		/// <param name="MitigatingFactorsDate">mitigating factors date</param>
		/// <param name="MitigatingFactorsTime">mitigating factors time</param>
		/// <param name="MitigatingFactorsPlace">mitigating factors place</param>
		/// <param name="InEffectFrom">date the outcome takes effect</param>
		public Outcome (ulong? OutcomeID, ulong? EnquiryID, String MitigatingFactorsDate, String MitigatingFactorsTime, String MitigatingFactorsPlace, String InEffectFrom)
		{
			this.OutcomeID = OutcomeID;
			this.EnquiryID = EnquiryID;
			this.MitigatingFactorsDate = MitigatingFactorsDate;
			this.MitigatingFactorsTime = MitigatingFactorsTime;
			this.mitigatingfplace = MitigatingFactorsPlace;
			this.InEffectFrom = InEffectFrom;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="mitedex.Outcome"/> class.
		/// </summary>
		/// <param name="OutcomeID">outcome identity number</param>
		/// <param name="EnquiryID">enquiry identity number</param>
		/// <param name="MitigatingFactorsDate">mitigating factors date</param>
		/// <param name="MitigatingFactorsTime">mitigating factors time</param>
		/// <param name="MitigatingFactorsPlace">mitigating factors place</param>
		/// <param name="InEffectFrom">date the outcome takes effect</param>
		/// <param name="LastWorkingDay">last working day</param>
		public Outcome (ulong? OutcomeID, ulong? EnquiryID, String MitigatingFactorsDate, String MitigatingFactorsTime, String MitigatingFactorsPlace, String InEffectFrom, String LastWorkingDay)
		{
			this.OutcomeID = OutcomeID;
			this.EnquiryID = EnquiryID;
			this.MitigatingFactorsDate = MitigatingFactorsDate;
			this.MitigatingFactorsTime = MitigatingFactorsTime;
			this.mitigatingfplace = MitigatingFactorsPlace;
			this.InEffectFrom = InEffectFrom;
			this.lastworkingday = LastWorkingDay;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="mitedex.Outcome"/> class.
		/// </summary>
		/// <param name="OutcomeID">outcome identity number</param>
		/// <param name="EnquiryID">enquiry identity number</param>
		/// <param name="MitigatingFactorsDate">mitigating factors date</param>
		/// <param name="MitigatingFactorsTime">mitigating factors time</param>
		/// <param name="MitigatingFactorsPlace">mitigating factors place</param>
		/// <param name="InEffectFrom">date the outcome takes effect</param>
		/// <param name="LastWorkingDay">last working day</param>
		/// <param name="HumanResourceManager">human resource manager</param>
		public Outcome (ulong? OutcomeID, ulong? EnquiryID, String MitigatingFactorsDate, String MitigatingFactorsTime, String MitigatingFactorsPlace, String InEffectFrom, String LastWorkingDay, String HumanResourceManager)
		{
			this.OutcomeID = OutcomeID;
			this.EnquiryID = EnquiryID;
			this.MitigatingFactorsDate = MitigatingFactorsDate;
			this.MitigatingFactorsTime = MitigatingFactorsTime;
			this.mitigatingfplace = MitigatingFactorsPlace;
			this.InEffectFrom = InEffectFrom;
			this.lastworkingday = LastWorkingDay;
			this.HumanResourceManager = HumanResourceManager;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="mitedex.Outcome"/> class.
		/// </summary>
		/// <param name="OutcomeID">outcome identity number</param>
		/// <param name="EnquiryID">enquiry identity number</param>
		/// <param name="MitigatingFactorsDate">mitigating factors date</param>
		/// <param name="MitigatingFactorsTime">mitigating factors time</param>
		public Outcome (ulong? OutcomeID, ulong? EnquiryID, String MitigatingFactorsDate, String MitigatingFactorsTime, String MitigatingFactorsPlace, String InEffectFrom, String LastWorkingDay, String HumanResourceManager, ulong EmployerID)
		{
			// EmployerID is not nullable here, so this overload always sets an employer.
			// EmployeeID stays null.
			this.OutcomeID = OutcomeID;
			this.EnquiryID = EnquiryID;
			this.MitigatingFactorsDate = MitigatingFactorsDate;
			this.MitigatingFactorsTime = MitigatingFactorsTime;
			this.mitigatingfplace = MitigatingFactorsPlace;
			this.InEffectFrom = InEffectFrom;
			this.lastworkingday = LastWorkingDay;
			this.HumanResourceManager = HumanResourceManager;
            this.EmployerID = EmployerID;
		}

        public Outcome(ulong? OutcomeID, ulong? EnquiryID, String MitigatingFactorsDate, String MitigatingFactorsTime, String MitigatingFactorsPlace, String InEffectFrom, String LastWorkingDay, String HumanResourceManager, ulong? EmployerID, ulong? EmployeeID)
		{
			this.OutcomeID = OutcomeID;
			this.EnquiryID = EnquiryID;
			this.MitigatingFactorsDate = MitigatingFactorsDate;
			this.MitigatingFactorsTime = MitigatingFactorsTime;
			this.mitigatingfplace = MitigatingFactorsPlace;
			this.InEffectFrom = InEffectFrom;
			this.lastworkingday = LastWorkingDay;
			this.HumanResourceManager = HumanResourceManager;
            this.EmployerID = EmployerID;
            this.EmployeeID = EmployeeID;
		}
		/// <summary>
		/// Selects the outcome based on the current object.
		/// </summary>
		public void Select()
		{
			// Every call creates a new connection. An earlier request's reply still fires and
			// writes to this object, so with overlapping calls the reply that arrives last wins.
			dataconnection = new DataConnection();
			dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectOutcomeCompleted);
			dataconnection.RequestOutcomes(this);
		}

		/// <summary>
		/// save the properties of the outcome object
		/// </summary>
		public void Save()
		{
			dataconnection = new DataConnection();
			dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveOutcomeCompleted);
			dataconnection.SaveOutcomes(this);
		}
		
		/// <summary>
		/// The list is sent instead of this instance, and this instance only receives the reply.
		/// Its own field values are sent only if it is in the list.
		/// </summary>
		public void Save(List<Outcome> Outcomes)
		{
			dataconnection = new DataConnection();
			dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveOutcomeCompleted);
			dataconnection.SaveOutcomes(Outcomes);
		}

		/// <summary>
		/// On failure Outcomes keeps its previous contents and Result carries the error message.
		/// </summary>
		private void SelectOutcomeCompleted(object sender, UploadStringCompletedEventArgs e)
		{
			if(e.Error == null)
			{
				outcomes = Converter.ParseToOutcome(e.Result);
				// The event args are always null. Listeners read Outcomes or Result from this
				// object rather than from the event.
				if (RequestCompletedHandler != null) RequestCompletedHandler(sender, null);
			}
			else
			{
				operationresult = new OperationResult(0 ,0, 0, null, e.Error.Message);
				if (RequestCompletedHandler != null) RequestCompletedHandler(sender, null);
			}
		}
		/// <summary>
		/// Both Save overloads share this handler, so the reply does not show whether one outcome
		/// or a list was saved.
		/// </summary>
		private void SaveOutcomeCompleted(object sender, UploadStringCompletedEventArgs e)
		{
			if(e.Error == null)
			{
				operationresult = Converter.ParseToOperationResult(e.Result);
				if (RequestCompletedHandler != null) RequestCompletedHandler(sender, null);
			}
			else
			{
				operationresult = new OperationResult(0 ,0, 0, null, e.Error.Message);
				if (RequestCompletedHandler != null) RequestCompletedHandler(sender, null);
			}
		}

		/// <summary>
		/// delete the specific outcome based on the outcome selected
		/// </summary>
		public void Delete()
		{
			dataconnection = new DataConnection();
			dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteOutcomeCompleted);
			dataconnection.DeleteOutcomes(this);
		}

		/// <summary>
		/// delete the outcome in the list of outcome objects
		/// </summary>
		/// <param name="Outcomes">list of outcomes</param>
		public void Delete(List<Outcome> Outcomes)
		{
			dataconnection = new DataConnection();
			dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteOutcomeCompleted);
			dataconnection.DeleteOutcomes(Outcomes);
		}

		/// <summary>
		/// This follows the same pattern as SaveOutcomeCompleted: either the parsed reply or the
		/// error message ends up in Result.
		/// </summary>
		private void DeleteOutcomeCompleted(object sender, UploadStringCompletedEventArgs e)
		{
			if(e.Error == null)
			{
				operationresult = Converter.ParseToOperationResult(e.Result);
				if (RequestCompletedHandler != null) RequestCompletedHandler(sender, null);
			}
			else
			{
				operationresult = new OperationResult(0 ,0, 0, null, e.Error.Message);
				if (RequestCompletedHandler != null) RequestCompletedHandler(sender, null);
			}
		}

		/// <summary>
		/// Converts the object as a string
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="mitedex.Outcome"/>.
		/// </returns>
		public override String ToString()
		{
			// Builds one record framed by the ASCII control characters STX (0x02) and ETX (0x03),
			// with fields separated by the unit separator (0x1F). A null field appends nothing, so
			// an absent value shows as two adjacent separators. For example, OutcomeID 5 with a
			// null EnquiryID starts as 0x02, '5', 0x1F, 0x1F. A text field that itself contains
			// one of these characters shifts every later field for a reader that splits on 0x1F.
			StringBuilder outcomeString = new StringBuilder();

			outcomeString.Append(Converter.Start);
			// The order of these appends is the field order a reader depends on. Reordering them
			// changes what each position means.
			outcomeString.Append(this.OutcomeID);
			outcomeString.Append(Converter.Delimiter);
			outcomeString.Append(this.EnquiryID);
			outcomeString.Append(Converter.Delimiter);
			outcomeString.Append(this.MitigatingFactorsDate);
			outcomeString.Append(Converter.Delimiter);
			outcomeString.Append(this.MitigatingFactorsTime);
			outcomeString.Append(Converter.Delimiter);
			outcomeString.Append(this.MitigatingFactorsPlace);
			outcomeString.Append(Converter.Delimiter);
			outcomeString.Append(this.InEffectFrom);
			outcomeString.Append(Converter.Delimiter);
			outcomeString.Append(this.LastWorkingDay);
			outcomeString.Append(Converter.Delimiter);
			outcomeString.Append(this.HumanResourceManager);
			outcomeString.Append(Converter.Delimiter);
			outcomeString.Append(this.HumanResourceManager);
			outcomeString.Append(Converter.Delimiter);
			outcomeString.Append(this.EmployerID);
			outcomeString.Append(Converter.Delimiter);
			outcomeString.Append(this.EmployeeID);
			// ETX closes the record, so several records can be concatenated and still be split
			// apart.
			outcomeString.Append(Converter.End);

			return outcomeString.ToString();
		}

	}
}
