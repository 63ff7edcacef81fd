/*
 * Sends an HTTP request and retries it with prompted credentials when the server answers 401
 * Unauthorized. The public Request first tries the caller's credentials, or the process's default
 * credentials when none are given. On a 401 it asks the IAuthProvider for a user name and password
 * and retries. If that also gets a 401 and the name has a domain prefix, it retries once more with
 * the bare user name. Credentials that succeed are written back through the ref parameter, so the
 * caller can reuse them on its next call.
 */
using System;
using System.Net;
using System.IO;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class HttpAuthWebRequest
    {
        public static bool IsUnauthorized(WebException exception)
        {
            // Only protocol errors carry an HTTP response; timeouts, name-resolution and
            // connection failures count as not unauthorized.
            if (WebExceptionStatus.ProtocolError != exception.Status)
            {
                return false;
            }

            HttpWebResponse response = (HttpWebResponse)exception.Response;
            return HttpStatusCode.Unauthorized == response.StatusCode;
        }

        protected static bool DoesUsernameContainDomain(string username)
        {
            return (0 < username.IndexOf('\\'));
        }

        protected static string GetUsernameOnly(string username)
        {
            string[] allParts = username.Split('\\');
            if (allParts.Length < 2)
            {
                return username;
            }
            else
            {
                return allParts[1];
            }
        }

        protected static HttpWebResponse Request(string method, string url, ICredentials credentials)
        {
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = method;
            // A null credential set switches to the process's default credentials rather than
            // sending an anonymous request.
            if (null == credentials)
            {
                request.UseDefaultCredentials = true;
            }
            else
            {
                request.Credentials = credentials;
            }
            return request.GetResponse() as HttpWebResponse;
        }

        protected static HttpWebResponse Request(string method, string url, string username, string password, 
                                                ref ICredentials credentials)
        {
            ICredentials newCredentials = new NetworkCredential(username, password);
            HttpWebResponse response = Request(method, url, newCredentials);
            // This runs only after GetResponse returns, so a request that fails leaves the
            // caller's credentials as they were.
            credentials = newCredentials;
            return response;
        }

        public static HttpWebResponse Request(string method, string url, ref ICredentials credentials, 
                                              IAuthProvider provider)
        {
            try
            {
                return Request(method, url, credentials);
            }
            catch (WebException exception)
            {
                // Without a provider, or for any failure other than 401, the original exception is
                // passed on and no retry is made.
                if ((null == provider) || (!IsUnauthorized(exception)))
                {
                    throw exception;
                }

                string username = "";
                string password = "";

                // The provider returning false, for example when no credentials are supplied, ends
                // the attempt with the first 401 exception.
                if (false == provider.GetHttpAuthCredentils(url, out username, out password))
                {
                    throw exception;
                }

                try
                {
                    return Request(method, url, username, password, ref credentials);
                }
                catch (WebException exception2)
                {
                    // When the second attempt fails and no domain-stripped retry applies, the
                    // exception that is thrown is the first one, not exception2.
                    if (false == DoesUsernameContainDomain(username) || (!IsUnauthorized(exception2)))
                    {
                        throw exception;
                    }

                    // Retry with only the part after the backslash; any exception from this last
                    // attempt propagates unchanged.
                    username = GetUsernameOnly(username);
                    return Request(method, url, username, password, ref credentials);
                }
            }
        }
    }
}
