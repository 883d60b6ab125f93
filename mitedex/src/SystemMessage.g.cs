using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Windows.Controls;

namespace mitedex {
    
    
    /// <summary>
    /// SystemMessage
    /// </summary>
    public partial class SystemMessage : UserControl {
        
        private ulong? systemmessageid = null;
        private string subject;
        private string content;
        private string startdate;
        private string enddate;
        private DataConnection dataconnection;
        private OperationResult operationresult = new OperationResult();
        private List<SystemMessage> systemmessages = new List<SystemMessage>();
        
        public event UploadStringCompletedEventHandler SelectCompleted;
        public event UploadStringCompletedEventHandler SaveCompleted;
        public event UploadStringCompletedEventHandler DeleteCompleted;
        
        public SystemMessage() {
        }
        
        public SystemMessage(ulong? SystemMessageID) {
            systemmessageid = SystemMessageID;
        }
        
        public SystemMessage(ulong? SystemMessageID, string Subject) {
            systemmessageid = SystemMessageID;
            subject = Subject;
        }
        
        public SystemMessage(ulong? SystemMessageID, string Subject, string Content) {
            systemmessageid = SystemMessageID;
            subject = Subject;
            content = Content;
        }
        
        public SystemMessage(ulong? SystemMessageID, string Subject, string Content, string StartDate) {
            systemmessageid = SystemMessageID;
            subject = Subject;
            content = Content;
            startdate = StartDate;
        }
        
        public SystemMessage(ulong? SystemMessageID, string Subject, string Content, string StartDate, string EndDate) {
            systemmessageid = SystemMessageID;
            subject = Subject;
            content = Content;
            startdate = StartDate;
            enddate = EndDate;
        }
        
        public ulong? SystemMessageID {
            get { return systemmessageid; }
            set { systemmessageid = value; }
        }
        
        public string Subject {
            get { return subject; }
            set { subject = value; }
        }
        
        public string MessageContent {
            get { return content; }
            set { content = value; }
        }
        
        public string StartDate {
            get { return startdate; }
            set { startdate = value; }
        }
        
        public string EndDate {
            get { return enddate; }
            set { enddate = value; }
        }
        
        public List<SystemMessage> SystemMessages {
            get { return systemmessages; }
        }
        
        public void Select() {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectSystemMessageCompleted);
            dataconnection.RequestSystemMessages(this);
        }
        
        public void Save() {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveSystemMessageCompleted);
            dataconnection.SaveSystemMessages(this);
        }
        
        public void Save(List<SystemMessage> SystemMessages) {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveSystemMessageCompleted);
            dataconnection.SaveSystemMessages(SystemMessages);
        }
        
        private void SelectSystemMessageCompleted(object sender, UploadStringCompletedEventArgs e) {
            if (e.Error == null) {
                systemmessages = Converter.ParseToSystemMessage(e.Result);
                if (SelectCompleted != null) SelectCompleted(sender, null);
            } else {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (SelectCompleted != null) SelectCompleted(sender, null);
            }
        }
        
        private void SaveSystemMessageCompleted(object sender, UploadStringCompletedEventArgs e) {
            if (e.Error == null) {
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (SaveCompleted != null) SaveCompleted(sender, null);
            } else {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (SaveCompleted != null) SaveCompleted(sender, null);
            }
        }
        
        public void Delete() {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteSystemMessageCompleted);
            dataconnection.DeleteSystemMessages(this);
        }
        
        public void Delete(List<SystemMessage> SystemMessages) {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteSystemMessageCompleted);
            dataconnection.DeleteSystemMessages(SystemMessages);
        }
        
        private void DeleteSystemMessageCompleted(object sender, UploadStringCompletedEventArgs e) {
            if (e.Error == null) {
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (DeleteCompleted != null) DeleteCompleted(sender, null);
            } else {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (DeleteCompleted != null) DeleteCompleted(sender, null);
            }
        }
        
        public override string ToString() {
            StringBuilder builder = new StringBuilder();
            builder.Append('\u0002');
            builder.Append(SystemMessageID);
            builder.Append('\u001F');
            builder.Append(Subject);
            builder.Append('\u001F');
            builder.Append(MessageContent);
            builder.Append('\u001F');
            builder.Append(StartDate);
            builder.Append('\u001F');
            builder.Append(EndDate);
            builder.Append('\u0003');
            return builder.ToString();
        }
        
        public void Draw() {
            InitializeComponent();
            txbMessageTime.Text = "[" + StartDate + "] Information: " + Subject;
            txbMessageContent.Text = MessageContent;
        }
    }
}
