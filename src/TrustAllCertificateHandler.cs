using UnityEngine;
using UnityEngine.Networking;

public class TrustAllCertificateHandler : CertificateHandler
{
    protected override bool ValidateCertificate(byte[] certificateData)
    {
        return true;
    }
}
