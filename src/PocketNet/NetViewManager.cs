using System.Collections.Generic;
using UnityEngine;

namespace PocketNet
{
    /// <summary>
    /// Keeps the live NetViews, so that a call addressed to a view id finds its object.
    /// </summary>
    public class NetViewManager : MonoBehaviour
    {
        internal static readonly List<NetView> s_kViews = new List<NetView>();

        internal static NetView Find(int a_iId)
        {
            foreach (NetView kView in s_kViews)
            {
                if (kView != null && kView.Id == a_iId)
                    return kView;
            }
            return null;
        }

        /// <summary>
        /// Destroys the views that served a lost connection.
        /// </summary>
        public void DestroyViewsServing(NetConnection a_kConnection)
        {
            foreach (NetView kView in s_kViews.ToArray())
            {
                if (kView.m_kConnection == a_kConnection)
                    Destroy(kView);
            }
        }
    }
}
