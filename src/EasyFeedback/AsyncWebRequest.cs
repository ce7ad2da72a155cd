/*
 * Runs a UnityWebRequest as a coroutine. Post or Get builds the request into the shared Request
 * field, and sendRequest sends it and waits frame by frame. The caller's callback then receives
 * Request and any exception caught while sending.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System;

namespace EasyFeedback
{
    public class AsyncWebRequest
    {
        /// <summary>
        /// Attempts goes down by one on each try and is never reset, so one instance sends at most
        /// this many times in total. With 3 attempts and a Timeout of 15, a stalled request gives
        /// up after about 45 seconds.
        /// </summary>
        public int Attempts = 3;
        public float Timeout = 15;

        private float elapsedTime;
        public UnityWebRequest Request;
        public Exception UploadException;

        public IEnumerator Post(string uri, WWWForm data, Action<UnityWebRequest, Exception> onFinished = null)
        {
            Request = UnityWebRequest.Post(uri, data);
            yield return this.sendRequest();
            // The callback runs even when every attempt timed out; in that case UploadException
            // stays null.
            if (onFinished != null) onFinished(Request, UploadException);
        }

        public IEnumerator Get(string uri, Action<UnityWebRequest, Exception> onFinished = null)
        {
            Request = UnityWebRequest.Get(uri);
            yield return this.sendRequest();
            if (onFinished != null) onFinished(Request, UploadException);
        }

        IEnumerator sendRequest()
        {
            while (Attempts > 0)
            {
                Attempts--;

                AsyncOperation op = null;
                try
                {
                    op = Request.Send();
                }
                catch (System.Exception exception)
                {
                    // If Send throws, all remaining retries end at once.
                    UploadException = exception;
                    break;
                }

                elapsedTime = 0;
                while (!op.isDone && elapsedTime < Timeout)
                {
                    yield return new WaitForEndOfFrame();
                    // Timeout is counted in scaled seconds from Time.deltaTime, adding one frame's
                    // time after each end-of-frame wait.
                    elapsedTime += Time.deltaTime;
                }

                if (op.isDone) break;
            }
        }
    }
}
