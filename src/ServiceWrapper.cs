using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Opens the channel to the application server: valueA is its address as host:port and
    /// valueB the service's name.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            Channel = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), "net.tcp://" + valueA + "/" + valueB).CreateChannel();
        }
    }
}
