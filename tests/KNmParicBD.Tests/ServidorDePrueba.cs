using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using AppServer;
using KNmParicBD;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KNmParicBD.Tests
{
    /// <summary>
    /// Aloja el servidor sustituto en un puerto libre y une a él un KNmParic por Set_Appserver.
    /// </summary>
    public abstract class ServidorDePrueba : IDisposable
    {
        readonly int g_puerto;
        ServiceHost g_host;
        protected readonly KNmParic paric = new KNmParic();

        protected ServidorDePrueba()
        {
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            g_puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            g_host = ServidorAppServer.Abrir(g_puerto);
            paric.Set_Appserver("localhost", g_puerto.ToString());
        }

        protected int Login(string pStUsuario, string pStClave, out object pDataOUT, out string pStError)
        {
            return paric.ProgramLogin(new object[] { pStUsuario, pStClave }, out pDataOUT, out pStError);
        }

        protected void Login()
        {
            object datos;
            string error;
            Assert.Equal(0, Login("ana", "clave", out datos, out error));
        }

        // El servidor corta el enlace: su host se cierra y se abre otra vez en el mismo puerto.
        protected void Caer()
        {
            g_host.Abort();
            g_host = ServidorAppServer.Abrir(g_puerto);
        }

        // Lo que el servidor escribe en su consola durante la accion.
        protected static string Consola(Action pAccion)
        {
            TextWriter anterior = Console.Out;
            StringWriter salida = new StringWriter();
            Console.SetOut(salida);
            try
            {
                pAccion();
            }
            finally
            {
                Console.SetOut(anterior);
            }
            return salida.ToString();
        }

        public void Dispose()
        {
            paric.Dispose();
            g_host.Abort();
        }
    }
}
