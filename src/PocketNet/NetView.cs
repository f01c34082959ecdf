using UnityEngine;

namespace PocketNet
{
    /// <summary>
    /// The network identity of an object: calls sent through it name its Id, and calls addressed
    /// to its Id run the [PocketRPC] methods of the components beside it. Whoever places the
    /// object sets Id (the same number on every client) and CurrentRelation.
    /// </summary>
    public class NetView : MonoBehaviour
    {
        /// <summary>
        /// Owner: this client drives the object. Proxy: it mirrors an object driven elsewhere.
        /// </summary>
        public enum Relation
        {
            OwnerPlayer,
            OwnerPet,
            ProxyPlayer,
            ProxyPet,
        }

        public int Id { get; set; }
        public Relation CurrentRelation { get; set; }

        /// <summary>
        /// The connection this view last sent or received through: the one it serves.
        /// </summary>
        internal NetConnection m_kConnection;

        void Awake()
        {
            NetViewManager.s_kViews.Add(this);
        }

        void OnDestroy()
        {
            NetViewManager.s_kViews.Remove(this);
        }

        /// <summary>
        /// Calls a_kName on this view's object on the other clients. The connection is TCP, so every
        /// send is reliable and in order.
        /// </summary>
        public void SendReliable(string a_kName, NetConnection a_kConnection, params object[] a_kArgs)
        {
            if (a_kConnection != null)
                m_kConnection = a_kConnection;
            NetSocket.SendRpc(Id, a_kName, a_kConnection, a_kArgs);
        }
    }
}
