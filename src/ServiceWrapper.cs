using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Opens the channel to the application server: address is its host:port and serviceName the
    /// service's name.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string address, string serviceName)
        {
            Channel = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), "net.tcp://" + address + "/" + serviceName).CreateChannel();
        }
    }
}
