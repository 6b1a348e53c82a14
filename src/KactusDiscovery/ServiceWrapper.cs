using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Abre un canal de T por net.tcp hacia net.tcp://{host}:{puerto}/{nombre de T}.
    /// </summary>
    public class ServiceWrapper<T>
    {
        private readonly T g_channel;

        public ServiceWrapper(string pStHost, string pStPuerto)
        {
            EndpointAddress direccion = new EndpointAddress(string.Format("net.tcp://{0}:{1}/{2}", pStHost, pStPuerto, typeof(T).Name));
            g_channel = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), direccion).CreateChannel();
        }

        public T Channel
        {
            get { return g_channel; }
        }
    }
}
