/*
 * Subclasses WebClient so that each request it creates times out after 20 seconds.
 */
using System;
using System.Net;

namespace elriLix
{
    public class MyWebClient : WebClient
    {
        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest w = base.GetWebRequest(uri);
            w.Timeout = 20 * 1000;
            return w;
        }
    }
}
