// Stand-in for the Unity engine (UnityEngine.Networking): decides whether a server certificate is accepted.
using System;

namespace UnityEngine.Networking
{
    public class CertificateHandler : IDisposable
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;

        internal bool Validate(byte[] certificateData) => ValidateCertificate(certificateData);

        public void Dispose()
        {
        }
    }
}
