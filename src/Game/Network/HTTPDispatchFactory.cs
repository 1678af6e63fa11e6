/*
 * Generic factory that creates a dispatch of type T with its parameterless constructor, binds it
 * to the given session and returns it.
 */
using UnityEngine;

namespace Game.Network
{
    public class  HTTPDispatchFactory<T> : IHTTPDispatchFactory where T : HTTPDispatch,new()
    {
        #region 构造  
        public HTTPDispatchFactory()
        {

        }

        #endregion
        #region 公有方法  
        /// <summary>  
        /// 创建分发对象  
        /// </summary>  
        public virtual HTTPDispatch Create(HTTPSession session)
        {
            T t = new T();
            // The session is set before returning, so the caller gets a dispatch already tied to
            // it; Destory here does nothing.
            t.SetSession(session);
            return t;
        }

       

        #endregion
        #region 虚方法  
        /// <summary>  
        /// 销毁  
        /// </summary>  
        public virtual void Destory(HTTPDispatch dispatch)
        {
        }

        #endregion
    }

}
