/*
 * Exposes a COM object that forwards IKNmTelnotia and IAppServer calls to a WCF service channel
 * held in com. It turns COM values such as DBNull or single values into the object[] shapes the
 * contract expects, and wraps service errors in COMException. Set_Appserver must run first: it
 * records the endpoint and opens the channel, and until then the forwarding methods fail on the
 * null channel. ProgramLogin keeps its input so that InicializaServer can open a fresh channel to
 * the stored endpoint and log in again. Several methods then repeat their request once after a
 * CommunicationException; the others report the failure, often with the inactivity message.
 */
using Midas;
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;
using KactusDiscovery;

namespace KNmTelnotiaBD
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual), Guid("F6F2CCA5-703D-4434-8649-66D2B6865951"), ProgId("KNmTelnotiaBD.KNmTelnotia")]
    public class KNmTelnotia : IKNmTelnotia, IAppServer, IDisposable
    {
        /// <summary>
        /// Replaced whole by each Set_Appserver call, including the calls made during reconnection;
        /// the earlier channel is aborted first.
        /// </summary>
        private ServiceReference.IKNmTelnotiaWCF com = null;
        /// <summary>
        /// Login input kept by ProgramLogin and replayed by InicializaServer when the channel is
        /// rebuilt; it is null until the first ProgramLogin call.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// These receive the output and error text of the replayed login; only g_Txterror is read,
        /// as the text of the COMException raised when the re-login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// The last address and service name given to Set_Appserver, reused by InicializaServer to
        /// reach the same endpoint again.
        /// </summary>
        private string g_address;
        private string g_serviceName;

        /// <summary>
        /// Appended to the exception type name when a timeout or lost connection is reported. Some
        /// methods put two spaces between them and others none, so the text can read
        /// "System.TimeoutException" directly followed by this message.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        public KNmTelnotia()
        {
        }

        /// <summary>
        /// Forwards an update delta. On a communication loss it reconnects once and repeats the
        /// call; a failure in the repeat escapes unwrapped from the catch block. A timeout is
        /// reported with the inactivity message, as the server may already have applied the delta.
        /// </summary>
        public object AS_ApplyUpdates(
            System.String ProviderName, 
            System.Object Delta,             
            System.Int32 MaxErrors,
            out System.Int32 ErrorCount,
            ref System.Object OwnerData
        )
        {
            object resUpdate;

            try
            {
                resUpdate = com.AS_ApplyUpdates(
                    ProviderName,
                    Delta,                    
                    MaxErrors,
                    out ErrorCount,
                    ref OwnerData
                );

                // A null reply becomes DBNull.Value, so the COM client receives a null variant
                // rather than an empty one.
                if (resUpdate == null)
                    return DBNull.Value;
                else
                    return resUpdate;               
            }
            catch (FaultException fe)
            {
                // FaultException carries the server's own error and derives from
                // CommunicationException, so this handler must stay above that one; the compiler
                // rejects the reverse order, and server errors would otherwise trigger a
                // reconnect.
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();

                resUpdate = com.AS_ApplyUpdates(
                    ProviderName,
                    Delta,                    
                    MaxErrors,
                    out ErrorCount,
                    ref OwnerData
                );

                if (resUpdate == null)
                    return DBNull.Value;
                else
                    return resUpdate;
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                // Any other failure reaches the COM caller as a COMException whose text is the
                // exception type name directly followed by its message. This includes the
                // NullReferenceException raised when Set_Appserver has not run.
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetRecords(
            System.String ProviderName,
            System.Int32 Count, 
            out System.Int32 RecsOut, 
            System.Int32 Options, 
            System.String CommandText,
            ref System.Object Params,
            ref System.Object OwnerData)
        {
            // The service needs a non-null command text and an object[] of parameters, so COM
            // values are normalised first: a null text becomes "", and DBNull parameters become ""
            // and then the one-element array {""}.
            if (CommandText == null)
                CommandText = "";

            if (Params is DBNull)
                Params = "";

            object[] paramsArray;
            // An array is passed through unchanged; any other single value, for example 5, is
            // wrapped as {5}.
            if (Params is object[] && !(Params is DBNull))
                paramsArray = (object[])Params;
            else
            {
                paramsArray = new object[1];
                paramsArray[0] = Params;
            }

            object res;

            try
            {
                res = com.AS_GetRecords(
                    ProviderName,
                    Count,
                    out RecsOut,
                    Options,
                    CommandText,
                    ref paramsArray,
                    ref OwnerData
                );

                // The caller's Params always comes back as an empty string; values the server may
                // have written into paramsArray are not handed back.
                Params = "";

                return res;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // The channel is rebuilt, the login is repeated and the read is sent once more; an
                // exception from the repeat leaves the handler unwrapped.
                InicializaServer();

                res = com.AS_GetRecords(
                    ProviderName,
                    Count,
                    out RecsOut,
                    Options,
                    CommandText,
                    ref paramsArray,
                    ref OwnerData
                );

                Params = "";

                return res;
            }
            catch (TimeoutException te)
            {
                // Unlike the other forwarding methods, a timeout here is retried the same way as a
                // lost connection rather than reported.
                InicializaServer();

                res = com.AS_GetRecords(
                    ProviderName,
                    Count,
                    out RecsOut,
                    Options,
                    CommandText,
                    ref paramsArray,
                    ref OwnerData
                );

                Params = "";

                return res;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_DataRequest(System.String ProviderName, System.Object Data)
        {            
            object[] dataArray;

            // Data must be an object[] or DBNull, and DBNull is sent as {""}. The cast sits
            // outside the try, so any other type reaches the caller as an InvalidCastException
            // rather than a COMException.
            if (!(Data is DBNull))
                dataArray = (object[])Data;
            else
            {
                dataArray = new object[1];
                dataArray[0] = "";
            }
            
            try
            {
                return com.AS_DataRequest(ProviderName, dataArray);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();

                // Unlike AS_ApplyUpdates, the reply is returned as the service gave it, with no
                // DBNull substitution for null.
                return com.AS_DataRequest(ProviderName, dataArray);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                // Like the other read calls, a lost connection is retried once after reconnecting,
                // and a timeout is reported with the inactivity message.
                return com.AS_GetProviderNames();
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();

                return com.AS_GetProviderNames();
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetParams(System.String ProviderName, ref System.Object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();

                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_RowRequest(
            System.String ProviderName,
            System.Object Row,
            System.Int32 RequestType,
            ref System.Object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();

                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public void AS_Execute(
            System.String ProviderName,
            System.String CommandText,
            ref System.Object Params,
            ref System.Object OwnerData)
        {
            try
            {                
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // A lost connection is not retried here: the command is not sent again, and the
                // caller gets only the communication error text.
                throw new COMException(ce.Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {           
            try
            {
                //Guardar siempre parámetros de entrada en caso de reconexión
                g_data_in = p_data_in;

                // A non-array input fails at this cast and is reported by the general handler; the
                // input has already been stored, so a later reconnection replays it as given.
                object[] inArray = (object[])p_data_in;
                object[] outArray;

                int iRes = com.ProgramLogin(inArray, out outArray, out p_txtError);

                p_data_out = outArray;

                return iRes;
                
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // A lost connection or timeout is not retried. The caller gets result 0, the boxed
                // integer 0 as output and the exception text as the error.
                p_data_out = 0;
                p_txtError = ce.Message;

                return 0;
            }
            catch (TimeoutException te)
            {

                p_data_out = 0;
                p_txtError = te.Message;

                return 0;
            }
            catch (Exception e)
            {
                // Unlike the other methods, the general handler here passes only the message,
                // without the exception type name.
                throw new COMException(e.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] p_data_in;

            // DBNull input is sent as {""}; anything else must be an object[], and because this
            // cast is outside the try, an InvalidCastException reaches the caller unwrapped.
            if (pDataIN is DBNull)
            {
                p_data_in = new object[1];
                p_data_in[0] = "";
            }
            else
                p_data_in = (object[])pDataIN;
           
            try
            {
                object[] p_data_out;

                int iRes = com.Generic(p_data_in, out p_data_out);

                pDataOUT = p_data_out;

                return iRes;                
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // A lost connection is not retried here; it is reported like a timeout, with the
                // type name followed directly by the inactivity message.
                throw new COMException(ce.GetType().FullName + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // Neither a lost connection nor a timeout leads to a reconnect. Both produce the
                // type name, two spaces and the inactivity message, for example
                // "System.ServiceModel.CommunicationException" followed by that text.
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                // Nothing is returned, so success shows only as the absence of an exception;
                // failures are reported as in BuscarFechaServidor, with no reconnect.
                com.ActualizarSalidas(pStCodProg);                
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast is inside the try, so a non-array program list is reported as a
                // COMException naming System.InvalidCastException.
                object[] p_data_in = (object[])pArrPrograma;
                object[] p_data_out;
                                
                com.BuscarPathProgramaArreglo(p_data_in, pStParams, pStTipUsua, pStCodUsua, out p_data_out);

                pDataOUT = p_data_out;                
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }


        public int GenerarRMT(object pDataIN)
        {
            object[] p_data_in;

            try
            {
                // As in BuscarPathProgramaArreglo, a wrong input type becomes a COMException, not
                // a bare InvalidCastException.
                p_data_in = (object[])pDataIN;
                int iRes = com.GenerarRMT(p_data_in);

                return iRes;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            object[] p_data_in;
            try
            {
                // No result comes back from the service; a lost connection or timeout is reported
                // with the inactivity message and the request is not repeated.
                p_data_in = (object[])pDataIN;
                com.AsignaEmpresa(p_data_in);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// Reconnects and repeats once on a communication loss; a timeout is reported with the
        /// inactivity message, as the server may already have run the statement. The input is cast
        /// again in the handler because the compiler does not treat the first assignment as
        /// definite there.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            object[] p_data_in;
            object[] p_data_out;
            try
            {
                p_data_in = (object[])pDataIN;
                int iRes = com.EjecutarSQL(p_data_in, out p_data_out, out pStError);

                // pDataOUT and pStError are set only from a successful reply; every failing path
                // throws instead.
                pDataOUT = p_data_out;

                return iRes;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();

                p_data_in = (object[])pDataIN;
                int iRes = com.EjecutarSQL(p_data_in, out p_data_out, out pStError);

                pDataOUT = p_data_out;

                return iRes;
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// The channel is rebuilt from the stored endpoint and the last login is repeated with its
        /// stored input. The contract requires a session and the new channel opens a new one. A
        /// login result of 1 raises the server's error text; any other result lets the caller go on
        /// to repeat its request.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_address, g_serviceName);

            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }

        public void Set_Appserver(string address, string serviceName)
        {
            // These are stored before the channel is built, so InicializaServer reuses them even
            // if building the channel fails.
            g_address = address;
            g_serviceName = serviceName;

            // Abort is used rather than Close because the old channel may already be faulted, and
            // Close throws on a faulted channel.
            if (com != null)
                ((IClientChannel)com).Abort();

            //Instancia del servidor mediante el KactusDiscovery
            com = new ServiceWrapper<ServiceReference.IKNmTelnotiaWCF>(address, serviceName).Channel;
        }

        void OnChannelFaulted(object sender, EventArgs e)
        {
            
        }

        public void Dispose()
        {
            if (com != null)
            {
                // Close on a faulted channel throws, so a faulted channel is aborted and any other
                // is closed gracefully; com keeps its reference afterwards.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                    ((IClientChannel)com).Abort();
                else
                    ((IClientChannel)com).Close();
            }
        }   
    }
}
