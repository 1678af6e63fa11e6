using UnityEngine;

namespace Game.Network
{ 
    /// <summary>
    /// Http消息包数据类型工厂，负责http消息的解析。
    /// 开发人员使用时，继承此类并实现具体的解析消息方法。
    /// </summary>
    public abstract class HTTPPacketFactory
    {

        /// <summary>
        /// 解析收到的Http协议文本
        /// </summary>
        public abstract HTTPPacketBase Create(string text);

        /// <summary>
        /// 获取此消息包对应的HTTP协议头
        /// </summary>
        public abstract string GetPacketAction();
    }

}
