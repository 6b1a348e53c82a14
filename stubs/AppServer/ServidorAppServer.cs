// Stand-in for the application server behind IKNmParicWCF: it has no database and no real
// sign-in, and answers each call from what it is sent. Start: AppServer.exe <puerto>
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using KNmParicBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServidorAppServer : IKNmParicWCF
    {
        // Deltas por proveedor, para la vida del proceso.
        static readonly Dictionary<string, object> g_deltas = new Dictionary<string, object>();
        bool g_logueado;

        public static ServiceHost Abrir(int pPuerto)
        {
            ServiceHost host = new ServiceHost(typeof(ServidorAppServer));
            host.AddServiceEndpoint(typeof(IKNmParicWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + pPuerto + "/IKNmParicWCF");
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            Console.WriteLine("Escuchando en " + Abrir(int.Parse(args[0])).Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
        }

        void Verificar()
        {
            if (!g_logueado)
            {
                throw new FaultException("Sesion sin ProgramLogin");
            }
        }

        #region AppServer
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Verificar();
            lock (g_deltas)
            {
                g_deltas[ProviderName] = Delta;
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Verificar();
            RecsOut = Params == null ? 0 : Params.Length;
            lock (g_deltas)
            {
                object delta;
                return g_deltas.TryGetValue(ProviderName, out delta) ? delta : null;
            }
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Verificar();
            return string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            Verificar();
            lock (g_deltas)
            {
                return string.Join(",", g_deltas.Keys);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Verificar();
            return ProviderName;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Verificar();
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Verificar();
            Console.WriteLine("AS_Execute " + ProviderName + ": " + CommandText + " " + Params);
        }
        #endregion

        #region Programa
        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;
            if (pDataIN == null || pDataIN.Length < 2 || string.IsNullOrEmpty(pDataIN[0] as string) || string.IsNullOrEmpty(pDataIN[1] as string))
            {
                pStError = "Usuario o clave vacios";
                return 1;
            }
            pStError = "";
            pDataOUT = new object[] { pDataIN[0] };
            g_logueado = true;
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Verificar();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Verificar();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Verificar();
            Console.WriteLine("ActualizarSalidas " + pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Verificar();
            pDataOUT = new object[pArrPrograma.Length];
            for (int i = 0; i < pArrPrograma.Length; i++)
            {
                pDataOUT[i] = pArrPrograma[i] + "?" + pStParams + "&" + pStTipUsua + "&" + pStCodUsua;
            }
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Verificar();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Verificar();
            Console.WriteLine("AsignaEmpresa " + string.Join(",", pDataIN));
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Verificar();
            pDataOUT = null;
            if (pDataIN.Length == 0 || string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pStError = "Sentencia SQL vacia";
                return 1;
            }
            pStError = "";
            pDataOUT = new object[] { pDataIN[0] };
            return 0;
        }
        #endregion
    }
}
