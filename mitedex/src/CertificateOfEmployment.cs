/*
 * Declares an empty certificate-of-employment type with only a parameterless constructor.
 */
namespace mitedex
{
    public class CertificateOfEmployment
    {
        public CertificateOfEmployment() { }
    }
}
