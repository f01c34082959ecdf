using System;

namespace PocketNet
{
    /// <summary>
    /// Marks a method that the other side may call by name: NetSocket dispatches an incoming call
    /// to the method of that name carrying this attribute, on the listeners registered with
    /// RegisterRpcListener, or on the components beside the NetView the call is addressed to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PocketRPCAttribute : Attribute
    {
    }
}
