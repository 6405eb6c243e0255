/*
 * Sends one email over SMTP with SSL, using shared static server settings and an optional file
 * attachment. The result reaches onCompleted through the client's SendCompleted event, or directly
 * from the catch block when setup throws.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using UnityEngine;
using System.IO;
using UnityEngine.Networking;
using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;

using System.Net.Mail;

public class SmtpMailer
{   
    public struct SmtpSettings
    {
        public string Host;   
        public int Port;    
        public string UserName;    
        public string Password;      
    }
    
    
    /// <summary>
    /// These values are read on every send, so they must be assigned before the first call.
    /// UserName is also used as the sender address.
    /// </summary>
    public static SmtpSettings Settings = new SmtpSettings{Host = "",Port = 0,UserName ="",Password ="",};
    
    public static void SendMailSsl15(String to,String subject,String body,String attachmentPath, Action<System.Object,System.ComponentModel.AsyncCompletedEventArgs> onCompleted){
        try
        {
            System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient(Settings.Host, Settings.Port);
            client.EnableSsl = true;
            client.Credentials = new System.Net.NetworkCredential(Settings.UserName, Settings.Password);
             
     
               // ServicePointManager is static, so this callback applies to the whole process. It
               // accepts a certificate only when no SSL policy errors are reported.
               System.Net.ServicePointManager.ServerCertificateValidationCallback = delegate(object s, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) {return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None ;}; 
               System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage( Settings.UserName, to);
            message.Subject = subject;
            message.Body = body;
            
            // If the file is missing, this is only logged and the message is still sent without
            // it.
            if (attachmentPath != null && !attachmentPath.Equals("")) {
				//Check if the file exists first then add it to attachment []
				if (System.IO.File.Exists (attachmentPath)) {
               message.Attachments.Add (new System.Net.Mail.Attachment (attachmentPath));
               Debug.Log ("Log: attached file: " + attachmentPath);
				} else {
				Debug.Log("Log: tried to attach file but did not exist: "+attachmentPath);
				}
				}
            // Each call creates its own client, so this handler runs once for this message.
            client.SendCompleted += new System.Net.Mail.SendCompletedEventHandler( onCompleted.Invoke);
            // The empty string becomes UserState in the completion arguments.
            client.SendAsync(message, "");
			Debug.Log ("Log: Sending");
        }
        catch (Exception exception)
        {
			Debug.LogWarning ("Log sending: " + exception);
			// Failures thrown during setup are reported as cancelled, with the exception in Error
			// and an empty sender.
			onCompleted.Invoke("", new System.ComponentModel.AsyncCompletedEventArgs(exception, true, ""));
        }
        
        
    }
}
