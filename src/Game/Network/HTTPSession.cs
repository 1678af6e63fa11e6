/*
 * Tracks one GET request through Unity's WWW, polled by Update each frame. A reply goes to the
 * dispatch's OnReceive with the action given to Send; an error goes to OnDisconnect; a request
 * pending past TIME_OUT is disposed and reported through OnTimeOut.
 */
using UnityEngine;

namespace Game.Network
{
    /// <summary>
    /// One HTTP channel: a GET through WWW, whose reply text goes to the session's dispatch
    /// under the action that was sent.
    /// </summary>
    public class HTTPSession
    {
        /// <summary>
        /// Seconds of realtimeSinceStartup, so game time scaling does not stretch it.
        /// </summary>
        public const float TIME_OUT = 10.0f;

        private HTTPDispatch m_dispatch;
        private WWW m_www = null;
        private string m_strAction;
        private float m_fSendTime;

        public HTTPSession(IHTTPDispatchFactory factory)
        {
            m_dispatch = factory.Create(this);
        }

        public void Send(string url, string action)
        {
            m_strAction = action;
            m_fSendTime = Time.realtimeSinceStartup;
            m_www = new WWW(url);
        }

        public void Update()
        {
            if (m_www == null)
            {
                return;
            }
            WWW www = m_www;
            if (!www.isDone)
            {
                if (Time.realtimeSinceStartup - m_fSendTime > TIME_OUT)
                {
                    m_www = null;
                    www.Dispose();
                    m_dispatch.OnTimeOut();
                }
                return;
            }
            // Cleared before the callbacks, so a Send made inside them starts a request that the
            // Dispose below leaves alone.
            m_www = null;
            if (!string.IsNullOrEmpty(www.error))
            {
                m_dispatch.OnDisconnect();
            }
            else
            {
                m_dispatch.OnReceive(m_strAction, www.text);
            }
            www.Dispose();
        }
    }
}
