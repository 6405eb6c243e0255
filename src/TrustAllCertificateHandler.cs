/*
 * Lets Unity web requests accept a server certificate only when .NET can build a valid chain for
 * it.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Security.Cryptography.X509Certificates;

public class TrustAllCertificateHandler : CertificateHandler
{
    protected override bool ValidateCertificate(byte[] certificateData)
    {
        var certificate = new X509Certificate2(certificateData);
        var chain = new X509Chain();
        // Build uses the default chain policy; a false result rejects the connection.
        return chain.Build(certificate);
    }
}
