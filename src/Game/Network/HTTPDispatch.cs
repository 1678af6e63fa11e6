using System;
using System.Collections.Generic;

namespace Game.Network
{
    /// <summary>
    /// Turns the reply text of an action into a packet with the factory registered for that action,
    /// then runs the handle registered for the packet's action. Failures go to the On* callbacks.
    /// </summary>
    public class HTTPDispatch
    {
        protected HTTPSession m_session;
        private Dictionary<string, HTTPPacketFactory> m_factorys = new Dictionary<string, HTTPPacketFactory>();
        private Dictionary<string, HTTPHandleBase> m_handles = new Dictionary<string, HTTPHandleBase>();

        public HTTPDispatch()
        {
        }

        public void SetSession(HTTPSession session)
        {
            m_session = session;
        }

        public void RegistFactory(HTTPPacketFactory factory)
        {
            m_factorys.Add(factory.GetPacketAction(), factory);
        }

        public void RegistHandle(HTTPHandleBase handle)
        {
            m_handles.Add(handle.GetAction(), handle);
        }

        /// <summary>
        /// The reply text of the request sent for this action.
        /// </summary>
        public void OnReceive(string action, string text)
        {
            HTTPPacketFactory factory;
            HTTPHandleBase handle;
            HTTPPacketBase packet = null;
            if (m_factorys.TryGetValue(action, out factory))
            {
                try
                {
                    packet = factory.Create(text);
                }
                catch (Exception)
                {
                }
            }
            if (packet == null || !m_handles.TryGetValue(packet.GetAction(), out handle))
            {
                OnDataError();
                return;
            }
            handle.Excute(packet);
        }

        public virtual void OnDataError()
        {
        }

        public virtual void OnDisconnect()
        {
        }

        public virtual void OnTimeOut()
        {
        }
    }
}
