/*
 * Base for HTTP packets: holds the action string, which only this class and subclasses can set,
 * beside public error code, error text and server time fields.
 */
using UnityEngine;

namespace Game.Network
{
    public abstract class HTTPPacketBase
    {
        #region 字段  
        protected string m_strAction;//请求协议头  
        public int m_iErrorCode;//错误码  
        public string m_strErrorDes;//消息错误描述  
        public long m_lServerTime;//服务器时间  

        #endregion
        public HTTPPacketBase()
        {

        }

        #region 虚方法  
        /// <summary>  
        /// 获取协议头  
        /// </summary>  
        public virtual string GetAction()
        {
            return this.m_strAction;
        }

        /// <summary>  
        /// 获取消息内容，通过重写此方法,可指定消息内容的格式。  
        /// </summary>  
        public virtual string GetRequire()
        {
            // Without an override, a packet produces an empty request body.
            return string.Empty;
        }

        #endregion
    }

}
