using System.IO;

namespace mitedex
{
    /// <summary>
    /// One file part of a multipart upload (DataConnection.UploadFiles): the form field name, the
    /// file name sent to the server, its content type and the stream it is read from.
    /// </summary>
    public class UploadFile
    {
        public string Name { get; set; }
        public string Filename { get; set; }
        public string ContentType { get; set; }
        public Stream Stream { get; set; }
    }
}
