/*
 * Abstract handler contract: a subclass names its action through GetAction and processes a parsed
 * HTTPPacketBase in Excute, returning a bool.
 */
using UnityEngine;

namespace Game.Network
{
    public abstract class HTTPHandleBase
    {
        #region 公有方法  
        /// <summary>  
        /// 获取消息对应的协议头  
        /// </summary>  
        public abstract string GetAction();
        /// <summary>  
        /// 执行业务处理  
        /// </summary>  
        public abstract bool Excute(HTTPPacketBase packet);

        #endregion
    }
}
