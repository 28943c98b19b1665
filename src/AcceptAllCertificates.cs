using UnityEngine.Networking;

/// <summary>
/// 모든 인증서를 허용하는 인증서 핸들러
/// </summary>
public class AcceptAllCertificates : CertificateHandler
{
    protected override bool ValidateCertificate(byte[] certificateData)
    {
        return true;
    }
}
