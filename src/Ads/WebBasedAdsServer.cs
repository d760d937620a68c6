/*
 * Fetches one banner for a slot with a blocking HTTP GET and logs its show, hide and destroy.
 * ShowBanner requests only while nothing is cached, so a failed request, which leaves banner null,
 * is retried on the next show, as is any show after DestroyAd.
 */
using System;
using System.IO;
using System.Net.Http;
using UnityEngine;

namespace Ads
{
    /// <summary>
    /// Client of the web ad server. The slot's banner is fetched on the first show and kept until
    /// DestroyAd; a failed request is logged and shows nothing.
    /// </summary>
    public class WebBasedAdsServer
    {
        private readonly HttpClient client;
        private readonly string bannerUrl;
        private string banner;

        public WebBasedAdsServer(string serverUrl, string slotId, int timeout)
        {
            // Escaping keeps characters such as & or spaces in the slot id from breaking the
            // query.
            bannerUrl = serverUrl + "?slot=" + Uri.EscapeDataString(slotId);
            client = new HttpClient();
            client.Timeout = TimeSpan.FromMilliseconds(timeout);
        }

        public void ShowBanner()
        {
            if (banner == null)
                banner = requestBanner();
            if (banner != null)
                Debug.Log("Web banner shown: " + banner);
        }

        public void HideBanner()
        {
            Debug.Log("Web banner hidden");
        }

        public void DestroyAd()
        {
            banner = null;
            Debug.Log("Web banner destroyed");
        }

        private string requestBanner()
        {
            try
            {
                // A non-success status throws from EnsureSuccessStatusCode and is handled in the
                // catch like a network error or a timeout.
                using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, bannerUrl)))
                using (var reader = new StreamReader(response.EnsureSuccessStatusCode().Content.ReadAsStream()))
                    return reader.ReadToEnd();
            }
            catch (Exception e)
            {
                Debug.Log("Web banner request to " + bannerUrl + " failed: " + e.Message);
                return null;
            }
        }
    }
}
