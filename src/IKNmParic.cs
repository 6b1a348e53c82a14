/*
 * Exposes a COM-visible class that passes each data and application call from COM clients to a
 * session-based WCF service through the one channel held in com. Set_Appserver must run first to
 * build that channel. ProgramLogin records the login data that InicializaServer sends again after
 * it rebuilds the channel. Each method casts its COM variant arguments to the object[] shapes the
 * contract expects, calls the matching service operation and turns service faults and other errors
 * into COMException. Some methods rebuild the channel, log in again and retry once after a
 * communication failure or timeout. Others report such failures as COMException, or, in
 * ProgramLogin, as a return of 0 with the error text.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using KNmParicBD.ServiceReference;


namespace KNmParicBD
{
    //FUNCIONES DEL SERVIDOR

    #region "INTERFACE"
    [Guid("8E6D12E0-8824-4915-9644-431AD0567360")]
    [ComVisible(true)]
   public interface IKNmParic
    {
        //DE LA  CONEXION CON EL SERVIDOR
        void Set_Appserver(string pStHost, string pStPuerto);

        //De la aplicacion
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        /// <summary>
        /// Arguments typed object map to COM variants. The class casts them to object[] before
        /// sending, so callers pass arrays, except where Generic and the AppServer methods also
        /// accept DBNull.
        /// </summary>
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }

    #endregion


    #region "** CLASS **"
    /// <summary>
    /// AutoDual exposes the public members as a dual class interface alongside IKNmParic. The
    /// ProgId lets COM clients create the object by the name KNmParicBD.KNmParic.
    /// </summary>
    [Guid("296D2D39-5980-4EEF-863D-8421B71A6D61"), ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
    [ProgId("KNmParicBD.KNmParic")]
    public class KNmParic : Midas.IAppServer, IKNmParic, IDisposable
    {
        #region AppServer
        /// <summary>
        /// Text appended after the exception type name when several methods report a communication
        /// failure or timeout without retrying.
        /// </summary>
        private string g_MensajeInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Passes the update delta to the service. A null result is returned as DBNull.Value, which
        /// marshals to COM as a null variant rather than an empty one.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return result == null ? DBNull.Value : result;
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so its clause has to come
                // first. Otherwise server faults would trigger a reconnect and retry instead of
                // reaching the caller as COMException.
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // The retry runs inside the catch clause, so a second failure leaves the method as
                // the raw WCF exception, not a COMException. A failed re-login throws COMException
                // from InicializaServer before the retry.
                InicializaServer();
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return result == null ? DBNull.Value : result;
            }
            catch (TimeoutException)
            {
                // A timeout is retried the same way here, unlike the methods that report a timeout
                // as inactivity.
                InicializaServer();
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return result == null ? DBNull.Value : result;
            }
            catch (Exception ex)
            {
                // Other errors, such as an invalid cast, produce a message that is the full
                // exception type name directly followed by its message.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null CommandText is sent as an empty string. A DBNull Params becomes an empty
            // string, so the block below wraps it as a one-element array.
            if (CommandText == null)
            {
                CommandText = "";
            }
            if (Params is DBNull)
            {
                Params = "";
            }

            // The contract takes object[] by ref: an array is passed as is and any other value is
            // wrapped. Example: Params = 7 gives {7}; DBNull gives {""}; null gives {null}.
            object[] parametros;
            if (Params is object[] && !(Params is DBNull))
            {
                parametros = (object[])Params;
            }
            else
            {
                parametros = new object[1];
                parametros[0] = Params;
            }

            try
            {
                object valor = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref parametros, ref OwnerData);//lo llama del servidor
                // Params is set to an empty string on return. The array the service returns
                // through parametros is not copied back to the caller.
                Params = "";
                return valor;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object valor = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref parametros, ref OwnerData);//lo llama del servidor
                Params = "";
                return valor;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object valor = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref parametros, ref OwnerData);//lo llama del servidor
                Params = "";
                return valor;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] parametros;
            // Any non-DBNull Data has to be an object[]. This cast runs before the try, so a
            // non-array value reaches the caller as InvalidCastException rather than COMException.
            // DBNull is sent as {""}.
            if (!(Data is DBNull))
            {
                parametros = (object[])Data;
            }
            else
            {
                parametros = new object[1];
                parametros[0] = "";
            }
            
            try
            {
                return com.AS_DataRequest(ProviderName, parametros);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Only communication failures are retried here. A timeout is reported with the
                // inactivity text.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, parametros);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + g_MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Follows the same reconnect-and-retry rule as AS_DataRequest, with no arguments to
        /// convert.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + g_MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// OwnerData is passed by ref, so the value the service sets for it reaches the COM caller.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + g_MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Row and OwnerData go to the service unchanged. Only a communication failure is retried.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + g_MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Makes no retry. A communication failure is reported with only its message, and a timeout
        /// with the inactivity text.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                // Params and OwnerData are ref, so values set by the service are returned to the
                // caller.
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + g_MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        #endregion

        #region Server
        /// <summary>
        /// The one channel all service calls go through. The contract requires a session, so a
        /// replacement channel starts a new session, and InicializaServer repeats the login on it.
        /// </summary>
        ServiceReference.IKNmParicWCF com;
        /// <summary>
        /// Aborts the previous channel and opens a new one. Every call on this object goes
        /// through com, so this must be called before any other member.
        /// </summary>
        public void Set_Appserver(string pStHost, string pStPuerto)
        {
            g_StHost = pStHost;
            g_StPuerto = pStPuerto;
            if (com != null)
            {
                ((IClientChannel)com).Abort();
            }
            // The channel has to implement IClientChannel, because Set_Appserver and Dispose cast
            // com to it to abort or close.
            com = new KactusDiscovery.ServiceWrapper<IKNmParicWCF>(pStHost, pStPuerto).Channel;
        }

        private void InicializaServer()
        {
            // Rebuilds the channel from the host and port saved by the last Set_Appserver call.
            // If Set_Appserver was never called, both values are null.
            Set_Appserver(g_StHost, g_StPuerto);
            // ProgramLogin returns 0 instead of throwing on communication failures and timeouts,
            // so only a result of exactly 1 stops the retry, with the returned error text as the
            // COMException message. This call overwrites g_data_out and g_Txterror.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }
        #endregion

        #region "DECLARACIONES"
        /// <summary>
        /// Login input kept for InicializaServer to send again. g_data_out and g_Txterror only
        /// receive the output of that repeated login.
        /// </summary>
        object g_data_in;
        object g_data_out;
        string g_Txterror;
        #endregion

        #region "METODOS"
        /// <summary>
        /// Host and port from the last Set_Appserver call. InicializaServer reads them to rebuild
        /// the channel.
        /// </summary>
        string g_StHost;
        string g_StPuerto;
        #region "Carga de Datos"
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is stored before the service call. Even a login that fails becomes the
                // one InicializaServer sends again later.
                g_data_in = p_data_in;
                object[] data;
                // A p_data_in that is not an object[] fails this cast and surfaces as a
                // COMException carrying the cast message.
                int val = com.ProgramLogin((object[])p_data_in, out data, out p_txtError);//lo llama del servidor
                p_data_out = data;
                return val;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Communication failures and timeouts are returned, not thrown: the result is 0,
                // p_data_out is 0 and the exception message goes to p_txtError. No reconnect is
                // attempted.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }

        }
        #endregion

        #region "Generales"
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] codigo;
            // DBNull becomes {""}. Any other value has to be an object[], and this cast is outside
            // the try, so a wrong type escapes as InvalidCastException.
            if (pDataIN is DBNull)
            {
                codigo = new object[1];
                codigo[0] = "";
            }
            else 
            {
                codigo = (Object[])pDataIN;
            }

            try
            {
                object[] data;
                int val = com.Generic(codigo, out data);
                pDataOUT = data;
                return val;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Communication failures are not retried here. They are reported with the
                // inactivity text, the same as a timeout.
                throw new COMException(ex.GetType().FullName + g_MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + g_MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }


        
        /// <summary>
        /// Returns the service's DateTime. Failures are not retried, and these messages join the
        /// type name and text with two spaces.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }

        /// <summary>
        /// Sends the program code and expects no result. Errors are mapped the same way as in
        /// BuscarFechaServidor.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {

            try
            {
                com.ActualizarSalidas(pStCodProg);
                
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] lArrPrograma;
                // The cast is inside the try, so a pArrPrograma that is not an object[] becomes a
                // COMException. The returned array is handed back through pDataOUT.
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out lArrPrograma);
                pDataOUT = lArrPrograma;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // Returns the service's integer result unchanged. A non-array pDataIN surfaces as
                // COMException.
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // Sends the array and expects no result. Failures are not retried.
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] pDataOUTValue;
                // pDataOUT and pStError come straight from the service.
                int valor = com.EjecutarSQL((object[])pDataIN, out pDataOUTValue, out pStError);
                pDataOUT = pDataOUTValue;
                return valor;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // The SQL statement can run twice if the first attempt reached the server before
                // the connection failed.
                InicializaServer();
                object[] pDataOUTValue;
                int valor = com.EjecutarSQL((object[])pDataIN, out pDataOUTValue, out pStError);
                pDataOUT = pDataOUTValue;
                return valor;

            }
            catch (TimeoutException)
            {
                // A timeout is retried the same way, so a statement the server finished after the
                // client stopped waiting can run again.
                InicializaServer();
                object[] pDataOUTValue;
                int valor = com.EjecutarSQL((object[])pDataIN, out pDataOUTValue, out pStError);
                pDataOUT = pDataOUTValue;
                return valor;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        #endregion


        #endregion
        #region "PARA REFERENCIA"
        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Abort is used on a faulted channel because Close throws on a faulted channel. Only the
        /// current channel is released; channels replaced by Set_Appserver are aborted there.
        /// </summary>
        public void Dispose()
        {
            // com is null if Set_Appserver was never called, so there is nothing to release.
            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }
        #endregion

    }
    #endregion
}
