namespace Game.Network
{
    /// <summary>
    /// Makes the dispatch of an HTTPSession (see HTTPDispatchFactory).
    /// </summary>
    public interface IHTTPDispatchFactory
    {
        HTTPDispatch Create(HTTPSession session);

        void Destory(HTTPDispatch dispatch);
    }
}
