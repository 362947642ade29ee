/*
 * Runs HTTP requests one after another on a single hidden Unity object and hands each result to a
 * callback. Get creates that object on first use. Call queues a request with its callback and
 * starts the worker coroutine only when none is recorded. CallRoutine drains the queue in arrival
 * order, waiting frame by frame for each WWW transfer. A transfer that outlasts the timeout ends
 * in a 408 response; otherwise the ResponseModel is built from the response headers, text and, for
 * image requests, texture. The queue, timeout and worker are shared by every caller through the
 * one instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;

namespace Calnoro.Net
{
    public class API : MonoBehaviour
    {
        public delegate void OnFinish(ResponseModel response);

        /// <summary>
        /// Pairs a queued request with the callback that must receive its response.
        /// </summary>
        private class Task
        {
            public RequestModel request;
            public OnFinish onFinish;

            public Task(RequestModel request, OnFinish onFinish)
            {
                this.request = request;
                this.onFinish = onFinish;
            }
        }

        /// <summary>
        /// Stays null until the first Get, which creates it.
        /// </summary>
        private static API instance;

        /// <summary>
        /// Log writes to the console only while this is true.
        /// </summary>
        private bool isDebug = false; // Set true when debugging

        /// <summary>
        /// Applies to each request separately. It is counted from when that request's transfer
        /// starts, not from when Call queued it.
        /// </summary>
        private float timeout = 60; // seconds
        /// <summary>
        /// Holds the running worker, or null when idle; Call checks it so it starts a new worker
        /// only when none is recorded.
        /// </summary>
        private Coroutine callRoutine;
        private Queue<Task> taskQueue = new Queue<Task>();

        private static void Initialize()
        {
            if (instance == null)
            {
                // The object has no parent and is kept across scene loads, so queued requests keep
                // running after a scene change.
                GameObject apiGhost = new GameObject();
                apiGhost.name = "APIGhost";
                instance = apiGhost.AddComponent<API>();
                DontDestroyOnLoad(apiGhost);
            }
        }

        public static API Get()
        {
            if (instance == null)
            {
                Initialize();
            }
            return instance;
        }

        /// <summary>
        /// Set timeout in second. So if you use 10, that means 10 seconds
        /// </summary>
        public void SetTimeout(float timeout = 60.0f)
        {
            this.timeout = timeout;
        }

        /// <summary>
        /// Rejects a null request or callback with a logged error and queues nothing. Otherwise the
        /// request waits behind earlier ones, so callbacks fire in the order the calls were made.
        /// </summary>
        public void Call(RequestModel request, OnFinish onFinish)
        {
            if (request == null)
            {
                Debug.LogError("Missing request");
                return;
            }

            if (onFinish == null)
            {
                Debug.LogError("Missing callback");
                return;
            }

            taskQueue.Enqueue(new Task(request, onFinish));

            if (callRoutine == null)
            {
                callRoutine = StartCoroutine(CallRoutine());
            }
        }

        private IEnumerator CallRoutine()
        {
            // Requests queued by Call while this loop runs are picked up too, because the count is
            // checked again after each request.
            while (taskQueue.Count > 0)
            {
                Task task = taskQueue.Dequeue();
                RequestModel request = task.request;
                OnFinish onFinish = task.onFinish;

                // GET Method
                WWW www;
                // Only POST sends request.headers and the payload bytes; GET and the fallback
                // branch send the URL alone.
                if (request.method == RequestModel.Method.GET)
                {
                    www = new WWW(request.url);
                }
                // POST Method
                else if (request.method == RequestModel.Method.POST)
                {
                    www = new WWW(request.url, request.payloadBytes, request.headers);
                }
                // Default: GET Method
                else
                {
                    www = new WWW(request.url);
                }

                // Wait until finish
                bool isTimeout = false;
                float time = 0;
                // Time.deltaTime is scaled frame time, so the timeout follows Time.timeScale. With
                // the default 60 seconds at 60 frames per second it gives up after about 3600
                // frames, and with a time scale of 0 it never does.
                while (!www.isDone)
                {
                    // Calculate current time
                    time += Time.deltaTime;

                    // Check if current time is timeout
                    if (time > timeout)
                    {
                        isTimeout = true;
                    }

                    // Timeout
                    if (isTimeout)
                    {
                        break;
                    }

                    // Skip frame
                    yield return null;
                }

                // Is done by timeout
                if (isTimeout)
                {
                    // Clean up
                    if (www != null)
                    {
                        // The transfer is disposed, and the caller then gets status 408 with
                        // "Request Timeout", the default empty headers and an empty body, like any
                        // other error response.
                        www.Dispose();
                    }

                    // Invoke Callback
                    InvokeCallback(onFinish, new ResponseModel(new ResponseModel.Status(408)));
                }
                // Is done without timeout check
                else
                {
                    // Without a STATUS header the code is 0, which Status reports as an error with
                    // "Unknown Code".
                    ResponseModel.Status status = new ResponseModel.Status(GetStatusCode(www.responseHeaders));

                    if (status.isError)
                    {
                        // Any code other than 200 lands here. The headers are kept but the body is
                        // replaced by an empty string, so callers must go by the status alone.
                        InvokeCallback(onFinish, new ResponseModel(status, www.responseHeaders, string.Empty));
                    } else
                    {
                        // Text Content Type
                        if (request.contentType == RequestModel.ContentType.TEXT)
                        {
                            InvokeCallback(onFinish, new ResponseModel(status, www.responseHeaders, www.text));
                        }
                        // Image Content Type
                        else if (request.contentType == RequestModel.ContentType.IMAGE)
                        {
                            // Image requests carry the downloaded texture as well as the raw text.
                            InvokeCallback(onFinish, new ResponseModel(status, www.responseHeaders, www.text, www.texture));
                        }
                    }

                    // Clean up
                    www.Dispose();
                }
            }

            // Cleared only once the queue is empty, so the next Call starts a fresh worker.
            callRoutine = null;
        }

        private void InvokeCallback(OnFinish onFinish, ResponseModel response)
        {
            if (onFinish == null)
            {
                Debug.LogError("Missing callback");
                return;
            }

            onFinish.Invoke(response);
        }

        private int GetStatusCode(Dictionary<string, string> headers)
        {
            if (headers != null && headers.ContainsKey("STATUS"))
            {
                string status = headers["STATUS"];
                // Takes the first run of three digits in the status line; for example, "HTTP/1.1
                // 404 Not Found" gives 404.
                status = Regex.Match(status, @"\d{3}").Value;
                return int.Parse(status);
            }
            return 0;
        }

        private void Log(string log)
        {
            if (isDebug)
            {
                Debug.Log(log);
            }
        }
    }
}
