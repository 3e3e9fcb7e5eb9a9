/*
 * Wraps Unity's WWW requests in small classes whose constructors immediately start a coroutine on
 * CommonMono.instance, so creating the object sends the request and nothing needs to be called
 * afterwards. Get and Post pass the reply text to the success callback. Post<T> first parses the
 * reply with JsonUtility. All three pass the error text to the failure callback instead.
 * EncryptedPassword posts a single password field and races the request against a 5-second timer,
 * and whichever coroutine finishes first stops the other.
 */
using System.Collections;
using System;
using UnityEngine;

public class RestAPI
{
    public class Get
    {
        private string url;
        private Action<string> successCallback;
        private Action<string> failureCallback;

        public Get(string _url, Action<string> _successCallback = null, Action<string> _failureCallback = null)
        {
            url = _url;
            successCallback = _successCallback;
            failureCallback = _failureCallback;
            // The coroutine runs on CommonMono.instance, so that object must exist and stay active
            // until the reply arrives.
            CommonMono.instance.StartCoroutine(WWW_Text());
        }

        IEnumerator WWW_Text()
        {
            WWW req = new WWW(url);
            yield return req;
            // Only one outcome can fire: success when error is null or empty, failure otherwise.
            // If no callback was given for that outcome, nothing is reported.
            if (successCallback != null && string.IsNullOrEmpty(req.error))
            {
                successCallback(req.text);
            }
            if (failureCallback != null && !string.IsNullOrEmpty(req.error))
            {
                failureCallback(req.error);
            }
        }
    }

    public class Post
    {
        private string url;
        private WWWForm form;
        private Action<string> successCallback;
        private Action<string> failureCallback;

        public Post(string _url, WWWForm _form, Action<string> _successCallback = null, Action<string> _failureCallback = null)
        {
            url = _url;
            form = _form;
            successCallback = _successCallback;
            failureCallback = _failureCallback;
            CommonMono.instance.StartCoroutine(WWW_Text());
        }

        IEnumerator WWW_Text()
        {
            WWW req = new WWW(url, form);
            yield return req;
            if (successCallback != null && string.IsNullOrEmpty(req.error))
            {
                successCallback(req.text);
            }
            if (failureCallback != null && !string.IsNullOrEmpty(req.error))
            {
                failureCallback(req.error);
            }
        }
    }
    public class Post<T>
    {
        private string url;
        private WWWForm form;
        private Action<T> successCallback;
        private Action<string> failureCallback;

        public Post(string _url, WWWForm _form, Action<T> _successCallback = null, Action<string> _failureCallback = null)
        {
            url = _url;
            form = _form;
            successCallback = _successCallback;
            failureCallback = _failureCallback;
            CommonMono.instance.StartCoroutine(WWW_Text());
        }

        IEnumerator WWW_Text()
        {
            WWW req = new WWW(url, form);
            yield return req;
            // JsonUtility fills only the public fields of T whose names match the JSON keys.
            if (successCallback != null && string.IsNullOrEmpty(req.error))
            {
                successCallback(JsonUtility.FromJson<T>(req.text));
            }
            if (failureCallback != null && !string.IsNullOrEmpty(req.error))
            {
                failureCallback(req.error);
            }
        }
    }

    public class EncryptedPassword
    {
        private string url;
        private WWWForm form;
        private Action<string> successCallback;
        private Action<string> failureCallback;

        private Coroutine mainCoroutine;
        private Coroutine timeoutCoroutine;

        public EncryptedPassword(string _url, string _rawPassword, Action<string> _successCallback = null, Action<string> _failureCallback = null)
        {
            url = _url;
            form = new WWWForm();
            form.AddField("password", _rawPassword);
            successCallback = _successCallback;
            failureCallback = _failureCallback;
            // Both handles are kept so each coroutine can stop the other.
            mainCoroutine = CommonMono.instance.StartCoroutine(WWW_Pass());
            // This timer runs in parallel with the request started just above.
            timeoutCoroutine = CommonMono.instance.StartCoroutine(TimeoutCheck());
        }

        IEnumerator WWW_Pass()
        {
            WWW req = new WWW(url, form);
            yield return req;
            // Stopping the timer here keeps a reply that arrives within 5 seconds from also
            // reporting a timeout.
            CommonMono.instance.StopCoroutine(timeoutCoroutine);
            // A transport error is reported with its own text. A reply without pass_encript is
            // reported as WebServiceFailure.
            var response = string.IsNullOrEmpty(req.error) ? JsonUtility.FromJson<ReponseFormat>(req.text) : null;
            if (failureCallback != null)
            {
                if (!string.IsNullOrEmpty(req.error))
                {
                    failureCallback(req.error);
                }
                else if (string.IsNullOrEmpty(response.pass_encript))
                {
                    failureCallback("WebServiceFailure");
                }
            }
            if (successCallback != null && string.IsNullOrEmpty(req.error) && !string.IsNullOrEmpty(response.pass_encript))
            {
                successCallback(response.pass_encript);
            }
        }

        IEnumerator TimeoutCheck()
        {
            yield return new WaitForSeconds(5);
            // After 5 seconds the pending request coroutine is stopped, so a later reply never
            // reaches the callbacks.
            CommonMono.instance.StopCoroutine(mainCoroutine);
            if (failureCallback != null)
            {
                failureCallback("WebService Timeout");
            }
        }

        /// <summary>
        /// JsonUtility fills pass_encript only when the reply has a key with exactly that name.
        /// </summary>
        public class ReponseFormat
        {
            public string pass_encript;
        }
    }
}
